/*
 * Reads and writes the unit, culture and theme settings kept in a user's Profile, finding the user
 * by exact name through the same context manager as UserDal. Both methods use Single, so an
 * unknown name throws, and both reach the settings through the user's Profile navigation.
 */
using System;
using System.Linq;
using Csla.Data.EF6;
using LoadMaster.DataAccess;
using LoadMaster.Identity;

namespace LoadMaster.DalEf
{
    public class UserProfileDal:IUserProfileDal
    {
        public UserProfileDto Fetch(string username)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.Single(r => r.UserName.Equals(username));
                return new UserProfileDto()
                {
                    SizeUnitIndex = user.Profile.SizeIndex,
                    WeightUnitIndex = user.Profile.weightIndex,
                    Culture = user.Profile.Cultrue,
                    Theme = user.Profile.Theme
                };
            }
        }

        /// <summary>
        /// Copies all four settings onto the existing profile and saves once. The DTO's UserName
        /// only selects the user and is not written.
        /// </summary>
        public void Update(UserProfileDto profile)
        {
            using (var mgr = DbContextManager<ApplicationDbContext>.GetManager(DalFactory.SubcriptionEntityStr))
            {
                var user = mgr.DbContext.Users.Single(r => r.UserName.Equals(profile.UserName));

                user.Profile.SizeIndex = profile.SizeUnitIndex;
                user.Profile.weightIndex = profile.WeightUnitIndex;
                user.Profile.Cultrue = profile.Culture;
                user.Profile.Theme = profile.Theme;
                mgr.DbContext.SaveChanges();
            }
        }

    }
}
