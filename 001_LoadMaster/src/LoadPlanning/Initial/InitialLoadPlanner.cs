/*
 * Fills the solver's packed list with sample packings: every shaped item from GetSuitesByPkgs and
 * every remaining single package is packed, in a very large quantity, into each container in turn.
 */
using System;

using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Packing.Items;
using Reporting;

namespace LoadPlanning.Initial
{
    class InitialLoadPlanner : IReportWriter
    {
        public void WriteReport(AbstractSolver c)
        {
            c.PreferUnitLoad();

            // retList is the solver's own list, so each packing lands in c.PackedContainers
            // directly; container Quantity is not checked.
            PackedContainerList retList = c.PackedContainers;
            PackageList packages = c.Packages;
            ContainerList containers = c.Containers;
            var shapedPackages = c.GetSuitesByPkgs(ref packages);

            //boxed array
            foreach (PackableItem p in shapedPackages)
            {
                foreach (Container con in containers)
                {
                    PackageList pack = p.ScalePackages(1000000);

                    PackedContainer packed = c.PackIntoContainer(con, pack);

                    if (packed != null)
                        retList.Add(packed);
                }
            }

            //unshaped array
            foreach (Package p in packages)
            {
                foreach (Container con in containers)
                {
                    // The package is cloned so the solver's package keeps its quantity;
                    // Int32.MaxValue / 2 makes the count practically unlimited.
                    Package pk = p.Clone();
                    pk.Quantity = Int32.MaxValue / 2;
                    PackageList pack = new PackageList();
                    pack.Add(pk);

                    PackedContainer packed = c.PackIntoContainer(con, pack);

                    if (packed != null)
                        retList.Add(packed);
                }
            }            
        }
    }
}
