using LoadMaster.Compute.BaseType;
using ContainerPacking;
using LoadMaster.Compute;
using Packing.Collections;
using InterimPacking;
using LoadPlanning;
using Reporting;

namespace App.Loading.VolumeRates
{
    /// <summary>
    /// Tries to give each package a unit load of its own. Each one is packed alone into every
    /// container type with stock, and the packing with the highest volume rate is kept. It is
    /// recorded, repeated as often as the order allows, only when that rate is above
    /// MinVolRateForUnitLoad.
    /// </summary>
    class VolumePacker : IReportWriter
    {
        public void WriteReport(AbstractSolver packer)
        {
            PackageList packageList = packer.Packages;
            foreach (Package package in packageList)
            {
                PackedContainer packedContainer = this.FindBestContainer(package, packer);
                if (packedContainer != null && packedContainer.VolumeRate > packer.Option.MinVolRateForUnitLoad)
                {
                    packer.RecordPackedContainer(packedContainer, true);
                }
            }
        }

        private PackedContainer FindBestContainer(Package package, AbstractSolver packer)
        {
            float bestRate = 0f;
            PackedContainer result = null;
            foreach (Container container in packer.Containers)
            {
                if (container.Quantity > 0)
                {
                    PackageList packageList = new PackageList();
                    Package clone = package.Clone();
                    packageList.Add(clone);
                    // Skips a packing attempt when the package's volume cannot reach the minimum
                    // rate. For example, a valid capacity of 60 and a minimum of 0.8 need a volume
                    // of at least 48.
                    if (packageList.TotalVolume >= container.ValidCapacity * packer.Option.MinVolRateForUnitLoad)
                    {
                        PackedContainer packedContainer = packer.PackIntoContainer(container, packageList);
                        // Only a strictly higher rate replaces the current best, so on a tie the
                        // earlier container wins. If nothing rises above 0, the result is null.
                        if (packedContainer != null && packedContainer.VolumeRate > bestRate)
                        {
                            bestRate = packedContainer.VolumeRate;
                            result = packedContainer;
                        }
                    }
                }
            }
            return result;
        }
    }
}
