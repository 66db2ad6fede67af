/*
 * Validation attribute for properties that must be positive. Its message is the
 * MustGreaterThanZero entry of ErrorResources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using LoadMaster.Localization;

namespace LoadMaster.BusinessObject.Rules
{
    /// <summary>
    /// A size, weight or count that must be above zero.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class MustGreaterThanZeroAttribute : ValidationAttribute
    {
        public MustGreaterThanZeroAttribute()
        {
            ErrorMessageResourceType = typeof(ErrorResources);
            ErrorMessageResourceName = "MustGreaterThanZero";
        }

        public override bool IsValid(object value)
        {
            // Null passes. Any other value is converted to double, so 0 and -1 fail and 0.5
            // passes, and a value Convert cannot turn into a number throws.
            return value == null || Convert.ToDouble(value) > 0;
        }
    }
}
