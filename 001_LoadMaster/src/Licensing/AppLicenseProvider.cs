using System;
using System.ComponentModel;

namespace Licensing2
{
    /// <summary>
    /// The licence check of the program's start. No licence exists for this build, so every
    /// request is refused.
    /// </summary>
    public class AppLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, "This copy of the program is not licensed, so it cannot start.");
            }
            return null;
        }
    }
}
