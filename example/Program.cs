/*
 * Hosts one WCF service on a free loopback port and calls it twice from the same process. Greeter
 * serves IGreeter at one base address through two endpoints: a REST endpoint under "web" and a
 * SOAP endpoint under "soap". Main first sends a plain GET through WebClient, which reaches Hello
 * and reads back its X-Agent response header. It then calls Greet through a SOAP channel. The host
 * stays open only inside the using block, so both calls have to finish there.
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

namespace CSharp.Library.Example
{
    [DataContract]
    public class Greeting
    {
        [DataMember]
        public string Text { get; set; }
    }

    [ServiceContract]
    public interface IGreeter
    {
        [OperationContract, WebGet(UriTemplate = "hello/{name}")]
        string Hello(string name);

        [OperationContract, DataContractFormat, ApplyDataContractResolver]
        Greeting Greet(string name);
    }

    public class Greeter : IGreeter
    {
        public string Hello(string name)
        {
            var web = new WebOperationContextWrapper(WebOperationContext.Current);
            // The request's User-Agent is copied into a response header, so the client in Main
            // gets back the "example" value it sent.
            web.OutgoingResponse.Headers["X-Agent"] = web.IncomingRequest.UserAgent;
            return web.IncomingRequest.Method + " hello " + name;
        }

        [DataContractFormat]
        public Greeting Greet(string name)
        {
            return new Greeting { Text = "Greetings, " + name };
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // Port 0 makes the OS pick a free port, whose number is read before the listener is
            // stopped so the host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/greeter");
            listener.Stop();

            using (var host = new ServiceHost(typeof(Greeter), address))
            {
                // WebHttpBehavior is what maps the WebGet UriTemplate "hello/{name}" onto Hello
                // for this endpoint.
                host.AddServiceEndpoint(typeof(IGreeter), new WebHttpBinding(), "web").Behaviors.Add(new WebHttpBehavior());
                host.AddServiceEndpoint(typeof(IGreeter), new BasicHttpBinding(), "soap");
                host.Open();

                var web = new WebClient();
                web.Headers[HttpRequestHeader.UserAgent] = "example";
                Console.WriteLine(web.DownloadString(address + "/web/hello/world"));
                // ResponseHeaders is filled by the preceding DownloadString, so this line must
                // follow the request.
                Console.WriteLine("X-Agent: " + web.ResponseHeaders["X-Agent"]);

                var factory = new ChannelFactory<IGreeter>(new BasicHttpBinding(), address + "/soap");
                Console.WriteLine(factory.CreateChannel().Greet("world").Text);
                factory.Close();
            }
        }
    }
}
