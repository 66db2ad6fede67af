using System;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The units sizes and weights are shown in. Values are stored in metres and kilograms; the
    /// display value is the stored one times the current multiplier, rounded to the unit's
    /// accuracy.
    /// </summary>
    public sealed class SmartUnit
    {
        /// <summary>
        /// The units a user can choose, by the index that the user profile keeps. Index 1, metres
        /// and kilograms, is a new profile's.
        /// </summary>
        public static readonly string[] SizeUnitNames = { "mm", "m", "cm", "in", "ft" };

        private static readonly float[] SizeMultiplies = { 1000f, 1f, 100f, 39.3700787f, 3.2808399f };

        public static readonly string[] WeightUnitNames = { "g", "kg", "t", "lb" };

        private static readonly float[] WeightMultiplies = { 1000f, 1f, 0.001f, 2.20462262f };

        private static readonly SmartUnit _instance = new SmartUnit();

        private SmartUnit()
        {
            Apply(new UserProfileDto { SizeUnitIndex = 1, WeightUnitIndex = 1 });
        }

        public static SmartUnit Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The signed-in user's profile: units, language and theme.
        /// </summary>
        public UserProfileDto Profile { get; private set; }

        public string CurrentSizeUnitName { get; private set; }

        public float CurrentSizeMultiply { get; private set; }

        public string CurrentWeightUnitName { get; private set; }

        public float CurrentWeightMultiply { get; private set; }

        /// <summary>
        /// Reads the user's profile and takes its units.
        /// </summary>
        public void LoadProfile(string userName)
        {
            using (IDalManager dalManager = DalFactory.GetManager(DataAccess.Database.CompanyFrameWork))
            {
                UserProfileDto profile = dalManager.GetProvider<IUserProfileDal>().Fetch(userName);
                profile.UserName = userName;
                Apply(profile);
            }
        }

        /// <summary>
        /// Stores the profile as changed and takes its units.
        /// </summary>
        public void SaveProfile()
        {
            using (IDalManager dalManager = DalFactory.GetManager(DataAccess.Database.CompanyFrameWork))
            {
                dalManager.GetProvider<IUserProfileDal>().Update(Profile);
            }
            Apply(Profile);
        }

        private void Apply(UserProfileDto profile)
        {
            Profile = profile;
            CurrentSizeUnitName = SizeUnitNames[profile.SizeUnitIndex];
            CurrentSizeMultiply = SizeMultiplies[profile.SizeUnitIndex];
            CurrentWeightUnitName = WeightUnitNames[profile.WeightUnitIndex];
            CurrentWeightMultiply = WeightMultiplies[profile.WeightUnitIndex];
        }

        /// <summary>
        /// A stored size in the current unit, to three decimals.
        /// </summary>
        public float GetSizeWithFitAccuacy(float size)
        {
            return (float)Math.Round(size * CurrentSizeMultiply, 3);
        }

        /// <summary>
        /// A stored weight in the current unit, to three decimals.
        /// </summary>
        public float GetWeightWithFitAccuacy(float weight)
        {
            return (float)Math.Round(weight * CurrentWeightMultiply, 3);
        }
    }
}
