using System;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The units sizes and weights are shown in. Values are stored in metres and kilograms; the
    /// display value is the stored one times the current multiplier, rounded to the unit's
    /// accuracy.
    /// </summary>
    public sealed class SmartUnit
    {
        private static readonly SmartUnit _instance = new SmartUnit();

        private SmartUnit()
        {
            CurrentSizeUnitName = "m";
            CurrentSizeMultiply = 1f;
            CurrentWeightUnitName = "kg";
            CurrentWeightMultiply = 1f;
        }

        public static SmartUnit Instance
        {
            get { return _instance; }
        }

        public string CurrentSizeUnitName { get; private set; }

        public float CurrentSizeMultiply { get; private set; }

        public string CurrentWeightUnitName { get; private set; }

        public float CurrentWeightMultiply { get; private set; }

        /// <summary>
        /// A stored size in the current unit, to the millimetre.
        /// </summary>
        public float GetSizeWithFitAccuacy(float size)
        {
            return (float)Math.Round(size * CurrentSizeMultiply, 3);
        }

        /// <summary>
        /// A stored weight in the current unit, to the gram.
        /// </summary>
        public float GetWeightWithFitAccuacy(float weight)
        {
            return (float)Math.Round(weight * CurrentWeightMultiply, 3);
        }
    }
}
