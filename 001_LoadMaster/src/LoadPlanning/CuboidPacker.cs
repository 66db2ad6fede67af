/*
 * Plans a load in two stacked tiers by trying several cap heights and keeping the best result.
 * PlanBlocks copies the plan's volume and packages. PackInTwoTiers then runs one trial for each
 * candidate height from FindMaxHeightOfVolume. Each trial calls PackFromFirstPackage twice: once
 * for a lower tier capped at that height and once for the space above it. The trial placing the
 * most total block volume wins, and its free volumes are written back to the plan.
 */
namespace LoadPlanning
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using LoadMaster.Compute.BaseType;
    using CargoLoading;

    internal class CuboidPacker : BlockPlanning.IBlockPlanner
    {
        /// <summary>
        /// Set by PlanBlocks and read by PackFromFirstPackage for the blocks already placed, so
        /// PlanBlocks must run before any packing call.
        /// </summary>
        private VolumeLoadPlan plan;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(VolumeLoadPlan loadPlan)
        {
            this.plan = loadPlan;
            // Volume and packages are cloned so the trials never change the plan's own objects;
            // the weight budget starts at the plan's clearance.
            Volume volume = loadPlan.GetVolume().Clone();
            PackageList packages = loadPlan.GetPackages().Clone();
            float remainingWeight = loadPlan.GetClearance();
            VolumeList r = new VolumeList();
            BlockList q2 = this.PackInTwoTiers(volume, ref packages, ref remainingWeight, ref r);
            loadPlan.SetVolumes(r);
            return q2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackInTwoTiers(Volume volume, ref PackageList packages, ref float remainingWeight, ref VolumeList freeVolumes)
        {
            // Candidates are 0 followed by up to eight of the tallest fitting cuboid heights, so
            // at most nine trials run.
            var heights = FindMaxHeightOfVolume(packages, volume);
            float num = 0f;
            BlockList list = null;
            BlockList list1 = null;
            VolumeList volumes = new VolumeList();
            VolumeList usedVol1 = new VolumeList();
            // These defaults leave packages and weight unchanged when no trial places anything,
            // since an empty trial has total volume 0 and never beats num.
            PackageList left = packages.Clone();
            float left_weight = remainingWeight;
            for (int flag = 0; flag < heights.Count; flag ++)
            {
                BlockList list3 = new BlockList();
                Volume design1 = volume.Clone();
                design1.ZSize = heights[flag];
                // Each trial restarts from the caller's packages and weight, so trials are
                // independent and only the winner's leftovers are kept.
                PackageList unusedPkg = packages.Clone();
                float maxWeight = remainingWeight;
                VolumeList usedVol = new VolumeList();
                VolumeList usedVol2 = new VolumeList();
                BlockList list5 = this.PackFromFirstPackage(design1, ref unusedPkg, ref maxWeight, ref usedVol);
                Volume design = volume.Clone();
                if (list5 != null && list5.Count > 0)
                {
                    list3.AddRange(list5);
                    // The second tier starts at the top of the first and gets the rest of the full
                    // height; e.g. ZPos 0 and ZSize 240 with a first tier topping at 110 give a
                    // second tier at ZPos 110 with ZSize 130.
                    float num7 = list5.MaxZOccupied - volume.ZPos;
                    design.ZSize = design.ZSize - num7;
                    design.ZPos = list5.MaxZOccupied;


                    BlockList list4 = this.PackFromFirstPackage(design, ref unusedPkg, ref maxWeight, ref usedVol2);
                    if (list4 != null && list4.Count > 0)
                    {
                        list3.AddRange(list4);
                    }
                    // The strict comparison keeps the earlier height on ties, and a trial only
                    // counts if its first tier placed something.
                    if (list3.TotalVolume > num)
                    {
                        num = list3.TotalVolume;

                        list = list5;
                        volumes = usedVol;
                        if (list4 != null && list4.Count > 0)
                        {
                            list1 = list4;
                            usedVol1 = usedVol2;
                        }
                        else
                        {
                            list1 = null;
                        }
                        left = unusedPkg;
                        left_weight = maxWeight;
                        // Stops trying heights once the best trial has no package quantity left
                        // unplaced.
                        if (unusedPkg.TotalNumber == 0)
                        {
                            break;
                        }
                    }
                }
            }

            BlockList list2 = new BlockList();
            if (list != null && list.Count > 0)
            {
                list2.AddRange(list);
                freeVolumes.AddRange(volumes);
            }
            if (list1 != null && list1.Count > 0)
            {
                list2.AddRange(list1);
                freeVolumes.AddRange(usedVol1);
            }


            packages = left;
            remainingWeight = left_weight;
            return list2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackFromFirstPackage(Volume volume, ref PackageList packages, ref float remainingWeight, ref VolumeList freeVolumes)
        {
            BlockList list = new BlockList();
            // The first package with a remaining quantity seeds the heuristic; when none is left,
            // an empty list returns and freeVolumes keeps the list passed in.
            Package pkg = GetFirstNotZero(packages);
            if (pkg == null)
            {
                return list;
            }

            list = BlockSlicing.PackingHeuristics.NewBlockListWhenTopLayerOverhungCrossAndHorizontal(pkg, packages, volume, remainingWeight, this.plan.GetBlocks(), out freeVolumes);

            // Placed quantities and weight are deducted from the caller's values, so the next tier
            // sees only what is left.
            packages.SubtractQuantities(list.ToPackageList());
            remainingWeight -= list.TotalWeight;
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Package GetFirstNotZero(PackageList packages)
        {
            foreach (Package p in packages)
            {
                if (p.Quantity > 0)
                {
                    return p;
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<float> FindMaxHeightOfVolume(PackageList allPackage, Volume blockCuboid)
        {
            List<float> heightList = new List<float>();
            allPackage.ForEach((Package p) =>
            {
                p.CuboidsForUse.ForEach((Cuboid c) =>
                {
                    // Only heights of cuboids the volume can hold are kept, and exactly equal
                    // float heights are stored once.
                    if (blockCuboid.HasAtLeastSizeOf(c) && !heightList.Contains(c.ZSize))
                    {
                        heightList.Add(c.ZSize);
                    }
                });
            });

            // Sorting ascending and then reading from the end yields the tallest first; e.g.
            // heights 50, 80 and 120 give 0, 120, 80, 50.
            heightList.Sort();
            List<float> result = new List<float> { 0f };
            for (int i = 1; i < 9; i++)
            {
                int index = heightList.Count - i;
                if (index >= 0)
                {
                    result.Add(heightList[index]);
                }
            }
            return result;
        }
    }
}
