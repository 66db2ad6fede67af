/*
 * Fills each container type in turn, one copy at a time, with everything still to pack, as long as
 * stock remains. It moves to the next type once no packages remain or a packing places nothing.
 * Each result is recorded once.
 */
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute;
using ContainerPacking;
using LoadCaching;
using Packing.Collections;
using InterimPacking;
using LoadPlanning;
using Reporting;

namespace App.Loading.Plans
{
    class SequentialPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver packer)
        {
            foreach (Container container in packer.Containers)
            {
                while (container.Quantity > 0)
                {
                    if (packer.Packages.TotalNumber == 0)
                    {
                        break;
                    }
                    // Gets a clone of the packages so the packing works on a copy, while
                    // RecordPackedContainer reduces the packer's own quantities.
                    PackedContainer packedContainer = packer.PackIntoContainer(container, packer.Packages.Clone());
                    if (packedContainer == null || packedContainer.Blocks.TotalNumber <= 0)
                    {
                        break;
                    }
                    packer.RecordPackedContainer(packedContainer, false);
                }
            }
        }
    }
}
