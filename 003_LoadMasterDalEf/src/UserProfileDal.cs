/*
 * Reads and updates a user's size and weight unit preferences in the subscription database, and
 * defines the FuncProfile feature flags. Fetch resolves the username to a user ID and projects
 * that user's profile row. Update finds the row by the DTO's UserID, copies the two unit indexes
 * onto it and saves.
 */
using Csla.Data;
using System.Linq;
using LoadMaster.Dal;
using System.Security.Cryptography;
using LoadMaster.Localization;

namespace LoadMaster.DalEf
{
    public class UserProfileDal : IUserProfileDal
    {
        public UserProfileDto Fetch(string username)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                var user = ctx.ObjectContext.Users.Where(r => r.Username == username).FirstOrDefault();
                if (user != null)
                {
                    // This returns null when the user exists but has no profile row, while an
                    // unknown username yields an empty UserProfileDto. FriendlyName is not
                    // projected.
                    return ctx.ObjectContext.UserProfiles.Where(r => r.UserID == user.ID).Select(r => new UserProfileDto { UserID = r.UserID, SizeUnitIndex = r.SizeUnitIndex, WeightUnitIndex = r.WeightUnitIndex }).FirstOrDefault();
                }
                return new UserProfileDto();
            }
        }

        public void Update(UserProfileDto data)
        {
            using (var ctx = ObjectContextManager<SubscriptionEntities>.GetManager(DalFactory.SubcriptionEntityStr, DalFactory.UseDatabaseName))
            {
                var obj = ctx.ObjectContext.UserProfiles.Where(r => r.UserID == data.UserID).FirstOrDefault();

                if (obj == null)
                {
                    throw new DataNotFoundException("User profile not find");
                }
                obj.SizeUnitIndex = data.SizeUnitIndex;
                obj.WeightUnitIndex = data.WeightUnitIndex;

                // SaveChanges returns the number of entries written, and a count of zero is
                // treated as a failed update.
                int result = ctx.ObjectContext.SaveChanges();
                if (result == 0)
                {
                    throw new UpdateFailureException("LoadingTask");
                }
            }

        }
    }

    /// <summary>
    /// Each member occupies its own bit, so features can be combined with bitwise OR. For example,
    /// Basic | ManualEdit gives 0x00000005.
    /// </summary>
    public enum FuncProfile : uint
    {
        // Alone or combine
        Basic = 0x00000001,
        Multi_AutoSelect = 0x00000002,
        ManualEdit = 0x00000004,
        MixPallet = 0x00000008,
        Platform = 0x00000010,
        Multi_Stage = 0x00000020,
        AirContainer = 0x00000040,
        AbnormityCargo = 0x00000080,
    }
}
