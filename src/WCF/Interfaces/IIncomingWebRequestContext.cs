/*
 * Interface with the incoming web request members of WCF's IncomingWebRequestContext, so callers
 * depend on an interface instead of the WCF type.
 */
using System;
using System.Net;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Security.Principal;

namespace CSharp.Library.WCF.Interfaces
{
    public interface IIncomingWebRequestContext
    {
        string Accept { get; }
        long ContentLength { get; }
        string ContentType { get; }
        WebHeaderCollection Headers { get; }
        string Method { get; }
        UriTemplateMatch UriTemplateMatch { get; set; }
        string UserAgent { get; }
    }
}
