/*
 * Packs the remaining packages one container at a time, each time choosing the in-stock container
 * whose packing of all remaining packages reaches the highest VolumeRate.
 */
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Reporting;

namespace LoadPlanning.SingleContainer
{
     class SingleContainerPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver c)
        {
            c.PreferUnitLoad();

            while (c.Packages.TotalNumber > 0 )
            {
                PackedContainer cs = GetMaxLoadContainer(c);
                // Stops when no container beat the empty starting result, so nothing could be
                // packed.
                if (cs.Blocks.Count == 0) break;
                c.RecordPackedContainer(cs, true);
            }
        }

        private PackedContainer GetMaxLoadContainer(AbstractSolver c)
        {
            PackedContainer ret = new PackedContainer();
            
            foreach (Container con in c.Containers)
            {
                if (con.Quantity > 0)
                {
                    PackedContainer packedPallet = c.PackIntoContainer(con, c.Packages.Clone());
                    if (packedPallet == null)
                        continue;

                    // Strictly greater, so on a tie the earlier container in c.Containers is kept.
                    if (packedPallet.VolumeRate > ret.VolumeRate)
                        ret = packedPallet;
                }
            }
           
            return ret;
        }
    }
}
