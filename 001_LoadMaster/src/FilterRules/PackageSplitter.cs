/*
 * Moves selected packages out of a caller's package list into a new list, which is returned, and
 * leaves the rest in place. One method selects packages whose CanFitIn check fails for the given
 * containers. The other selects packages flagged IsPadding.
 */
using System.Collections.Generic;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
namespace FilterRules
{
    /// <summary>
    /// HelperForOptimise
    /// </summary>
    internal class PackageSplitter
    {
        internal static PackageList ExtractNonFitting(ContainerList containers, ref PackageList packages)
        {
            PackageList nonFitting = new PackageList();
            foreach (Package package in packages)
            {
                if (!package.CanFitIn(containers))
                {
                    nonFitting.Add(package);
                }
            }
            // Removal happens in a second pass so the list being walked by the first loop is not
            // changed while it is enumerated.
            foreach (Package package in nonFitting)
            {
                packages.Remove(package);
            }
            return nonFitting;
        }

        internal static PackageList ExtractPadding(ref PackageList packages)
        {
            PackageList paddingList = new PackageList();
            foreach (Package package in packages)
            {
                if (package.IsPadding)
                {
                    paddingList.Add(package);
                }
            }
            foreach (Package package in paddingList)
            {
                packages.Remove(package);
            }
            return paddingList;
        }
    }
}
