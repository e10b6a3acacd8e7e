/*
 * Tests the WCF helpers by hosting ItemService on a free loopback port within each test. GetItem
 * checks that ApplyDataContractResolver puts a ProxyDataContractResolver on the operation for both
 * the service and the client. Describe reads the request and sets the response through
 * WebOperationContextWrapper. SameContext compares OperationContextWrapper against the raw context
 * during a real call. FreeAddress, OpenWebHost and Resolver are shared helpers, and each host
 * lives only inside its test's using block.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using CSharp.Library.Resolver;
using CSharp.Library.WCF;
using Xunit;

namespace CSharp.Library.Tests
{
    [DataContract]
    public class Item
    {
        [DataMember]
        public string Name { get; set; }
    }

    [ServiceContract]
    public interface IItemService
    {
        /// <summary>
        /// ApplyDataContractResolver acts on this contract operation, so the service endpoint and
        /// the client channel both pick it up.
        /// </summary>
        [OperationContract, DataContractFormat, ApplyDataContractResolver]
        Item GetItem(string name);

        [OperationContract, WebGet(UriTemplate = "items/{id}")]
        string Describe(string id);

        [OperationContract, WebGet(UriTemplate = "context")]
        bool SameContext();
    }

    public class ItemService : IItemService
    {
        [DataContractFormat]
        public Item GetItem(string name)
        {
            return new Item { Name = name };
        }

        public string Describe(string id)
        {
            var web = new WebOperationContextWrapper(WebOperationContext.Current);
            var request = web.IncomingRequest;
            // BoundVariables holds the value matched for {id} in "items/{id}", so a GET of
            // items/42 puts "42" in the X-Item header.
            web.OutgoingResponse.Headers["X-Item"] = request.UriTemplateMatch.BoundVariables["id"];
            web.OutgoingResponse.ContentType = "text/xml; charset=utf-8";
            web.OutgoingResponse.StatusCode = HttpStatusCode.Accepted;
            // Returns the HTTP method and User-Agent so the test can see that both were read
            // through the wrapper.
            return request.Method + " " + request.UserAgent;
        }

        public bool SameContext()
        {
            var context = OperationContext.Current;
            var wrapper = new OperationContextWrapper(context);
            // Reference comparisons pass only if the wrapper returns the very objects held by the
            // current context.
            return wrapper.Host == context.Host
                && wrapper.IncomingMessageHeaders == context.IncomingMessageHeaders
                && wrapper.SessionId == context.SessionId;
        }
    }

    public class WcfTests
    {
        /// <summary>
        /// Port 0 makes the OS choose a free port, whose number is read before the listener is
        /// stopped so a host can bind it.
        /// </summary>
        private static Uri FreeAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new Uri("http://127.0.0.1:" + port + "/items");
        }

        /// <summary>
        /// WebServiceHost adds WebHttpBehavior to web endpoints itself, and the empty relative
        /// address puts the endpoint at the base URI. The caller must dispose the host.
        /// </summary>
        private static WebServiceHost OpenWebHost(Uri address)
        {
            var host = new WebServiceHost(typeof(ItemService), address);
            host.AddServiceEndpoint(typeof(IItemService), new WebHttpBinding(), "");
            host.Open();
            return host;
        }

        /// <summary>
        /// Reads the resolver from the serializer behavior of the GetItem operation on the given
        /// endpoint's contract description.
        /// </summary>
        private static object Resolver(ServiceEndpoint endpoint)
        {
            return endpoint.Contract.Operations.Find("GetItem").Behaviors
                .Find<DataContractSerializerOperationBehavior>().DataContractResolver;
        }

        [Fact]
        public void ApplyDataContractResolverSetsTheProxyResolver()
        {
            var address = FreeAddress();
            using (var host = new ServiceHost(typeof(ItemService), address))
            {
                var endpoint = host.AddServiceEndpoint(typeof(IItemService), new BasicHttpBinding(), "");
                host.Open();
                var factory = new ChannelFactory<IItemService>(new BasicHttpBinding(), new EndpointAddress(address));
                var client = factory.CreateChannel();

                // The call is made first, so the checks that follow look at endpoints already in
                // use.
                Assert.Equal("pen", client.GetItem("pen").Name);
                Assert.IsType<System.Data.Objects.ProxyDataContractResolver>(Resolver(endpoint));
                // The client's factory endpoint is checked as well as the host's, since the
                // attribute sits on the shared contract.
                Assert.IsType<System.Data.Objects.ProxyDataContractResolver>(Resolver(factory.Endpoint));
                factory.Close();
            }
        }

        [Fact]
        public void WebContextWrapperReadsTheRequestAndSetsTheResponse()
        {
            var address = FreeAddress();
            using (OpenWebHost(address))
            {
                // "items/42" matches the UriTemplate of Describe, binding id to "42".
                var request = (HttpWebRequest)WebRequest.Create(address + "/items/42");
                request.UserAgent = "tests";

                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    Assert.Equal(HttpStatusCode.Accepted, response.StatusCode);
                    Assert.Equal("42", response.Headers["X-Item"]);
                    Assert.StartsWith("text/xml", response.ContentType);
                    // The returned string arrives serialized in the response body, so the test
                    // looks for it inside the text rather than comparing the whole body.
                    Assert.Contains("GET tests", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void OperationContextWrapperHandsOnTheCurrentContext()
        {
            var address = FreeAddress();
            using (OpenWebHost(address))
            {
                Assert.Contains("true", new WebClient().DownloadString(address + "/context"));
            }
            // Wrapping the anonymous security context needs no running service, so this check is
            // made after the host is closed.
            Assert.True(new ServiceSecurityContextWrapper(ServiceSecurityContext.Anonymous).IsAnonymous);
        }
    }
}
