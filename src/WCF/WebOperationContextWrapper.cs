/*
 * Adapter that implements IWebOperationContext over a WCF WebOperationContext.
 */
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using CSharp.Library.WCF.Interfaces;

namespace CSharp.Library.WCF
{
    public class WebOperationContextWrapper : IWebOperationContext
    {
        private WebOperationContext context;

        public WebOperationContextWrapper(WebOperationContext context)
        {
            this.context = context;
        }

        public IIncomingWebRequestContext IncomingRequest
        {
            // Builds a new wrapper on every read, so two reads give different objects over the
            // request context.
            get { return new IncomingWebRequestContextWrapper(this.context.IncomingRequest); }
        }

        public IOutgoingWebResponseContext OutgoingResponse
        {
            get { return new OutgoingWebResponseContextWrapper(this.context.OutgoingResponse); }
        }
    }
}
