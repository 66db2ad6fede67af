// Stand-in for the CSLA .NET framework: the application's contexts and current user.
using System;
using System.Collections.Specialized;
using System.Security.Principal;

namespace Csla
{
    /// <summary>
    /// Named values kept for the running application.
    /// </summary>
    [Serializable]
    public class ContextDictionary : HybridDictionary
    {
    }

    public static class ApplicationContext
    {
        private static IPrincipal _user = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);

        /// <summary>
        /// The signed-in user; an anonymous one until someone logs in.
        /// </summary>
        public static IPrincipal User
        {
            get { return _user; }
            set { _user = value ?? new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]); }
        }

        public static ContextDictionary LocalContext { get; } = new ContextDictionary();

        public static ContextDictionary ClientContext { get; } = new ContextDictionary();

        public static ContextDictionary GlobalContext { get; } = new ContextDictionary();
    }
}
