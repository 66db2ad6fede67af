// Stand-in for the CSLA .NET framework: the base of an application's identity and a principal
// over it.
using System;
using System.Security.Principal;
using Csla.Core;

namespace Csla.Security
{
    /// <summary>
    /// A read-only identity with its roles, loaded by the data portal.
    /// </summary>
    [Serializable]
    public abstract class CslaIdentityBase<T> : ReadOnlyBase<T>, IIdentity where T : CslaIdentityBase<T>
    {
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        public static readonly PropertyInfo<bool> IsAuthenticatedProperty = RegisterProperty<bool>(c => c.IsAuthenticated);
        public static readonly PropertyInfo<string> AuthenticationTypeProperty = RegisterProperty<string>(c => c.AuthenticationType);
        public static readonly PropertyInfo<MobileList<string>> RolesProperty = RegisterProperty<MobileList<string>>(c => c.Roles);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            protected set { LoadProperty(NameProperty, value); }
        }

        public bool IsAuthenticated
        {
            get { return GetProperty(IsAuthenticatedProperty); }
            protected set { LoadProperty(IsAuthenticatedProperty, value); }
        }

        public string AuthenticationType
        {
            get { return GetProperty(AuthenticationTypeProperty); }
            protected set { LoadProperty(AuthenticationTypeProperty, value); }
        }

        public MobileList<string> Roles
        {
            get { return GetProperty(RolesProperty); }
            protected set { LoadProperty(RolesProperty, value); }
        }
    }

    /// <summary>
    /// A principal whose roles are those of its identity.
    /// </summary>
    [Serializable]
    public class CslaPrincipal : GenericPrincipal
    {
        public CslaPrincipal(IIdentity identity) : base(identity, new string[0])
        {
        }

        public override bool IsInRole(string role)
        {
            var roles = Identity.GetType().GetProperty("Roles")?.GetValue(Identity, null) as System.Collections.Generic.IEnumerable<string>;
            return roles != null && System.Linq.Enumerable.Contains(roles, role);
        }
    }
}
