/*
 * License limit kinds: a trial length in days or a runtime in minutes.
 */
namespace Licensing
{
    internal enum LicenseLimit
    {
        Trial_Days,
        Runtime_Minutes,
    }
}
