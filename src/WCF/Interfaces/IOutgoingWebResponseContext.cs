/*
 * Declares the members of the WCF outgoing web response that OutgoingWebResponseContextWrapper
 * forwards, covering status, entity headers and body suppression. Code written against this
 * interface never touches OutgoingWebResponseContext directly.
 */
using System;
using System.Net;

namespace CSharp.Library.WCF.Interfaces
{
    public interface IOutgoingWebResponseContext
    {
        void SetStatusAsCreated(Uri locationUri);
        void SetStatusAsNotFound();
        void SetStatusAsNotFound(string description);
        long ContentLength { get; set; }
        string ContentType { get; set; }
        string ETag { get; set; }
        WebHeaderCollection Headers { get; }
        DateTime LastModified { get; set; }
        string Location { get; set; }
        HttpStatusCode StatusCode { get; set; }
        string StatusDescription { get; set; }
        bool SuppressEntityBody { get; set; }
    }
}
