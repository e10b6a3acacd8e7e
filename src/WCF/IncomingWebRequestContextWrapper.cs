/*
 * Wraps a WCF IncomingWebRequestContext behind IIncomingWebRequestContext. Every member reads
 * straight from the wrapped context, and the one setter writes straight to it, so values are never
 * cached and always reflect the live request.
 */
using System;
using System.Net;
using System.ServiceModel.Web;
using CSharp.Library.WCF.Interfaces;

namespace CSharp.Library.WCF
{
    public class IncomingWebRequestContextWrapper : IIncomingWebRequestContext
    {
        /// <summary>
        /// Stored as given; a null context makes every member throw NullReferenceException on first
        /// use.
        /// </summary>
        private IncomingWebRequestContext context;

        public IncomingWebRequestContextWrapper(IncomingWebRequestContext context)
        {
            this.context = context;
        }

        public string Accept
        {
            get { return this.context.Accept; }
        }

        public long ContentLength
        {
            get { return this.context.ContentLength; }
        }

        public string ContentType
        {
            get { return this.context.ContentType; }
        }

        public WebHeaderCollection Headers
        {
            get { return this.context.Headers; }
        }

        public string Method
        {
            get { return this.context.Method; }
        }

        public UriTemplateMatch UriTemplateMatch
        {
            get { return this.context.UriTemplateMatch; }
            // Writes through to the request context, so other code reading the same request sees
            // the new match.
            set { this.context.UriTemplateMatch = value; }
        }

        public string UserAgent
        {
            get { return this.context.UserAgent; }
        }
    }
}
