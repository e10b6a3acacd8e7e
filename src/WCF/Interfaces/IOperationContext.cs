/*
 * Interface with the members of WCF's OperationContext: callback channel, transaction completion,
 * channel, extensions, host, instance context, incoming and outgoing message headers and
 * properties, session, and supporting tokens. ServiceSecurityContext returns this library's
 * IServiceSecurityContext instead of the WCF class, so the security details are also read through
 * an interface.
 */
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;

namespace CSharp.Library.WCF.Interfaces
{
    public interface IOperationContext
    {
        T GetCallbackChannel<T>();
        void SetTransactionComplete();
        IContextChannel Channel { get; }
        IExtensionCollection<System.ServiceModel.OperationContext> Extensions { get; }
        bool HasSupportingTokens { get; }
        ServiceHostBase Host { get; }
        MessageHeaders IncomingMessageHeaders { get; }
        MessageProperties IncomingMessageProperties { get; }
        MessageVersion IncomingMessageVersion { get; }
        InstanceContext InstanceContext { get; }
        bool IsUserContext { get; }
        MessageHeaders OutgoingMessageHeaders { get; }
        MessageProperties OutgoingMessageProperties { get; }
        RequestContext RequestContext { get; set; }
        IServiceSecurityContext ServiceSecurityContext { get; }
        string SessionId { get; }
        ICollection<SupportingTokenSpecification> SupportingTokens { get; }
    }
}
