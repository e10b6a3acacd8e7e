/*
 * Interface for the authorization, anonymity and identity members of WCF's ServiceSecurityContext,
 * implemented by ServiceSecurityContextWrapper.
 */
using System.Collections.ObjectModel;
using System.IdentityModel.Policy;
using System.IdentityModel.Tokens;
using System.Net.Sockets;
using System.Security.Principal;

namespace CSharp.Library.WCF.Interfaces
{
    public interface IServiceSecurityContext
    {
        AuthorizationContext AuthorizationContext { get; }
        ReadOnlyCollection<IAuthorizationPolicy> AuthorizationPolicies { get; }
        bool IsAnonymous { get; }
        IIdentity PrimaryIdentity { get; }
        WindowsIdentity WindowsIdentity { get; }
    }
}
