/*
 * Maps each package to the stacked layers that the packing heuristics produce for it in one
 * volume. Packages whose result is null or empty are left out.
 */
using System.Collections.Generic;
using DimensionMapping;
using BlockSlicing;
using TypeCollections;
using LoadMaster.Compute.BaseType;

namespace DimensionMapping
{
    using LoadMaster;
    using LoadMaster.Compute;
    using LoadMaster.Compute.BaseType;
    using System.Collections.Generic;

    internal class DimensionMap : Dictionary<Package, StackLayerList>
    {
        public static DimensionMap BuildDimensionMap(PackageList packList, Volume volume, float leftWeight, int[] outputCuboidMapper)
        {
            // The same mapper array is set on every usable cuboid and on the volume before any
            // packing call, so all calls share it.
            packList.ForEach(package => package.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = outputCuboidMapper));
            DimensionMap fill = new DimensionMap();
            volume.DimMapper = outputCuboidMapper;
            foreach (Package package in packList)
            {
                StackLayerList lvolumes = PackingHeuristics.PackWithAllCuboids(volume, package, leftWeight);
                if ((lvolumes != null) && (lvolumes.Count > 0))
                {
                    // Dictionary.Add throws if a package equal to an earlier key appears again in
                    // packList.
                    fill.Add(package, lvolumes);
                }
            }
            return fill;
        }
    }
}
