/*
 * WCF operation attribute that sets a ProxyDataContractResolver on the operation's
 * DataContractSerializer behavior, on both the client and the service side. This lets Entity
 * Framework proxy types serialize as their entity types. Binding parameters and validation are
 * left as no-ops.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Data.Objects;
using System.Runtime.Serialization;

namespace CSharp.Library.Resolver
{
    public class ApplyDataContractResolverAttribute : System.Attribute, IOperationBehavior
    {
        public void AddBindingParameters(OperationDescription description, BindingParameterCollection parameters)
        {

        }

        public void ApplyClientBehavior(OperationDescription description, ClientOperation proxy)
        {
            // Requires a DataContractSerializerOperationBehavior on the operation; Find returns
            // null when there is none, for example when another serializer is in use.
            DataContractSerializerOperationBehavior serializerBehavior = description.Behaviors.Find<DataContractSerializerOperationBehavior>();
            serializerBehavior.DataContractResolver = new ProxyDataContractResolver();
        }

        public void ApplyDispatchBehavior(OperationDescription description, DispatchOperation dispatch)
        {
            DataContractSerializerOperationBehavior serializerBehavior = description.Behaviors.Find<DataContractSerializerOperationBehavior>();
            serializerBehavior.DataContractResolver = new ProxyDataContractResolver();
        }

        public void Validate(OperationDescription description)
        {

        }
    }
}
