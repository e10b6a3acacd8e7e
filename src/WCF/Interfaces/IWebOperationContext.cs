/*
 * Web operation context interface that exposes the incoming request and outgoing response as
 * interfaces.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace CSharp.Library.WCF.Interfaces
{
    public interface IWebOperationContext
    {
        IIncomingWebRequestContext IncomingRequest { get; }
        IOutgoingWebResponseContext OutgoingResponse { get; }
    }
}
