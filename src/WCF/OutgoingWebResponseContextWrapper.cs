/*
 * Wraps a WCF OutgoingWebResponseContext behind IOutgoingWebResponseContext. Every getter, setter
 * and method forwards to the wrapped context at call time, so changes made through the wrapper
 * land on the response actually sent. The tests show this end to end: a status of Accepted, a
 * content type and a custom header set through the wrapper all reach the HTTP client.
 */
using System;
using System.Net;
using System.ServiceModel.Web;
using CSharp.Library.WCF.Interfaces;

namespace CSharp.Library.WCF
{
    public class OutgoingWebResponseContextWrapper : IOutgoingWebResponseContext
    {
        private OutgoingWebResponseContext context;

        public OutgoingWebResponseContextWrapper(OutgoingWebResponseContext context)
        {
            this.context = context;
        }

        public void SetStatusAsCreated(Uri locationUri)
        {
            // WCF sets status 201 Created here and puts locationUri into the Location header.
            this.context.SetStatusAsCreated(locationUri);
        }

        public void SetStatusAsNotFound()
        {
            // Sets status 404 Not Found on the real response.
            this.context.SetStatusAsNotFound();
        }

        public void SetStatusAsNotFound(string description)
        {
            this.context.SetStatusAsNotFound(description);
        }

        public long ContentLength
        {
            get { return this.context.ContentLength; }
            set { this.context.ContentLength = value; }
        }

        public string ContentType
        {
            get { return this.context.ContentType; }
            set { this.context.ContentType = value; }
        }

        public string ETag
        {
            get { return this.context.ETag; }
            set { this.context.ETag = value; }
        }

        public WebHeaderCollection Headers
        {
            // Returns the live header collection, so headers added to it are sent with the
            // response.
            get { return this.context.Headers; }
        }

        public DateTime LastModified
        {
            get { return this.context.LastModified; }
            set { this.context.LastModified = value; }
        }

        public string Location
        {
            get { return this.context.Location; }
            set { this.context.Location = value; }
        }

        public HttpStatusCode StatusCode
        {
            get { return this.context.StatusCode; }
            // Setting Accepted here makes the client receive 202, as the web test checks.
            set { this.context.StatusCode = value; }
        }

        public string StatusDescription
        {
            get { return this.context.StatusDescription; }
            set { this.context.StatusDescription = value; }
        }

        public bool SuppressEntityBody
        {
            get { return this.context.SuppressEntityBody; }
            set { this.context.SuppressEntityBody = value; }
        }
    }
}
