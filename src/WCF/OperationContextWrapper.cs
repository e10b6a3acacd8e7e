/*
 * Wraps a WCF OperationContext behind IOperationContext. Methods and properties pass straight
 * through to the wrapped context, and the two setters write back into it. ServiceSecurityContext
 * is the one exception: it hands back a new ServiceSecurityContextWrapper around the context's
 * security context instead of the raw object. The tests check the pass-through by comparing Host,
 * IncomingMessageHeaders and SessionId against OperationContext.Current inside a running call.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using CSharp.Library.WCF.Interfaces;

namespace CSharp.Library.WCF
{
    public class OperationContextWrapper : IOperationContext
    {
        /// <summary>
        /// Kept as given with no null check; with a null context every member throws
        /// NullReferenceException when used.
        /// </summary>
        private OperationContext context;

        public OperationContextWrapper(OperationContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Forwards to the wrapped context, so it works only where that context has a duplex
        /// callback channel of type T.
        /// </summary>
        public T GetCallbackChannel<T>()
        {
            return this.context.GetCallbackChannel<T>();
        }

        public void SetTransactionComplete()
        {
            this.context.SetTransactionComplete();
        }

        public IContextChannel Channel
        {
            get { return this.context.Channel; }
        }

        public IExtensionCollection<OperationContext> Extensions
        {
            get { return this.context.Extensions; }
        }

        public bool HasSupportingTokens
        {
            get { return this.context.HasSupportingTokens; }
        }

        public ServiceHostBase Host
        {
            get { return this.context.Host; }
        }

        public MessageHeaders IncomingMessageHeaders
        {
            get { return this.context.IncomingMessageHeaders; }
        }

        public MessageProperties IncomingMessageProperties
        {
            get { return this.context.IncomingMessageProperties; }
        }

        public MessageVersion IncomingMessageVersion
        {
            get { return this.context.IncomingMessageVersion; }
        }

        public InstanceContext InstanceContext
        {
            get { return this.context.InstanceContext; }
        }

        public bool IsUserContext
        {
            get { return this.context.IsUserContext; }
        }

        public MessageHeaders OutgoingMessageHeaders
        {
            get { return this.context.OutgoingMessageHeaders; }
        }

        public MessageProperties OutgoingMessageProperties
        {
            get { return this.context.OutgoingMessageProperties; }
        }

        public RequestContext RequestContext
        {
            get { return this.context.RequestContext; }
            // Replaces the request context on the wrapped OperationContext itself, not on a copy.
            set { this.context.RequestContext = value; }
        }

        public IServiceSecurityContext ServiceSecurityContext
        {
            get
            {
                // Read once into a local so the null check and the wrapping use the same value.
                var securityContext = this.context.ServiceSecurityContext;
                // A null security context stays null rather than being wrapped, so callers can
                // test for null as with the raw property; each read otherwise builds a new
                // wrapper.
                return securityContext == null ? null : new ServiceSecurityContextWrapper(securityContext);
            }
        }

        public string SessionId
        {
            get { return this.context.SessionId; }
        }

        public ICollection<SupportingTokenSpecification> SupportingTokens
        {
            get { return this.context.SupportingTokens; }
        }
    }
}
