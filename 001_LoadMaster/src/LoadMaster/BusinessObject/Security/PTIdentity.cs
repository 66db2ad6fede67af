/*
 * Loads a user's identity through the data portal. GetPTIdentity sends the user name to
 * DataPortal_Fetch, which looks it up in the CompanyFrameWork database. It then fills the name,
 * authentication type, authenticated flag and roles.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Security;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject.Security
{
    /// <summary>
    /// The signed-in member: name and roles.
    /// </summary>
    [Serializable]
    public class PTIdentity : CslaIdentityBase<PTIdentity>
    {
        public static PTIdentity GetPTIdentity(string username)
        {
            return DataPortal.Fetch<PTIdentity>(username);
        }

        private void DataPortal_Fetch(string username)
        {
            using (IDalManager dalManager = DalFactory.GetManager(DataAccess.Database.CompanyFrameWork))
            {
                UserDto user = dalManager.GetProvider<IUserDal>().Fetch(username);
                Name = username;
                AuthenticationType = "Csla";
                // An unknown name still keeps its Name, but it is not authenticated and gets an
                // empty role list rather than null roles.
                IsAuthenticated = user != null;
                Roles = new MobileList<string>(user != null ? user.Roles : new string[0]);
            }
        }
    }
}
