/*
 * Adapter that implements IServiceSecurityContext by forwarding each property to a wrapped WCF
 * ServiceSecurityContext. Each value is read on every access and never cached, so it follows the
 * wrapped context.
 */
using System.Collections.ObjectModel;
using System.IdentityModel.Policy;
using System.Security.Principal;
using System.ServiceModel;
using CSharp.Library.WCF.Interfaces;

namespace CSharp.Library.WCF
{
    public class ServiceSecurityContextWrapper : IServiceSecurityContext
    {
        private ServiceSecurityContext context;

        /// <summary>
        /// The context is stored as given; if it is null, every property throws
        /// NullReferenceException when read.
        /// </summary>
        public ServiceSecurityContextWrapper(ServiceSecurityContext context)
        {
            this.context = context;
        }

        public AuthorizationContext AuthorizationContext
        {
            get { return this.context.AuthorizationContext; }
        }

        public ReadOnlyCollection<IAuthorizationPolicy> AuthorizationPolicies
        {
            get { return this.context.AuthorizationPolicies; }
        }

        public bool IsAnonymous
        {
            get { return this.context.IsAnonymous; }
        }

        public IIdentity PrimaryIdentity
        {
            get { return this.context.PrimaryIdentity; }
        }

        public WindowsIdentity WindowsIdentity
        {
            get { return this.context.WindowsIdentity; }
        }
    }
}
