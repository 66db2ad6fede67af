/*
 * Places packages one sequence at a time, from the highest order down to the lowest, through a
 * single VolumePacker that keeps its state across sequences. When a sequence fits completely,
 * unplaced packages from earlier sequences are packed into a layer near the back of what is
 * already loaded. When a sequence does not fit, its partial result is kept and planning stops.
 * Combined BlockListPackage blocks are then expanded into their inner blocks, and the packer's
 * active volumes are written back to the plan. The other helpers form a height-capped path:
 * PackByHeight groups packages into columns, FindBestLayout picks the best starting package by
 * fill rate, and PlanFlatLayer fills by weight.
 */
#pragma warning disable CS1591

namespace PalletLoading.Heuristics
{
    using BlockPlanning;
    using System;
    using LoadMaster.Compute.BaseType;
    using CargoLoading;
    using Packing;
    using DisplayOptions;
    using PackingPlan;
    using BlockSlicing;
    using ContainerPacking;
    using PackingPlanner;
    using Packing.Blocks;
    using LayerPacking;

    internal class LayeredLoadPlanner : IBlockPlanner
    {
        /// <summary>
        /// Set by PlanBlocks and read for loading options.
        /// </summary>
        VolumeLoadPlan plan;

        /// <summary>
        /// Arrange the cargo
        /// </summary>
        /// <returns>BlockList</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(VolumeLoadPlan loadPlan)
        {
            this.plan = loadPlan;
            var Volume = loadPlan.GetVolume().Clone();
            var packageList0 = loadPlan.GetPackages().Clone();
            float vol1Weight = loadPlan.GetClearance();
            // Sequences are visited from MaxOrder down to MinOrder.
            int maxLayer = packageList0.MaxOrder;
            int minLayer = packageList0.MinOrder;
            // The packer starts from a clone of the pre-occupied volumes held by PackingContext
            // and keeps its state through the whole loop.
            VolumePacker volumePacker = new VolumePacker(Volume, vol1Weight, PackingContext.GetPreOccupiedVolumes().Clone());
            BlockList vol1BlockList = new BlockList(); // 记录当前体积已装车货物
            for (int order = maxLayer; order >= minLayer; order--)
            {
                var packagesList = packageList0.GetPackagesBySequence(order);
                // Sequences with no remaining quantity are skipped.
                if (packagesList.TotalNumber == 0)
                {
                    continue;
                }

                packagesList = volumePacker.OptimizePackages(packagesList);
                // packagesList is passed by ref, and its remaining quantity afterwards decides
                // which branch runs next.
                var bList = volumePacker.PackBlocks(ref packagesList);
                if (packagesList.TotalNumber == 0)
                {
                    var otherPackages = packageList0.GetPreviousSequencePackages(order);
                    if (otherPackages.TotalNumber > 0)
                    {
                        // The extra layer starts CombineDepth before the deepest occupied Z. For
                        // example, MaxZOccupied 1200 and CombineDepth 300 give 900.
                        volumePacker.PackLayer(ref bList, ref otherPackages, bList.MaxZOccupied - plan.GetLoadingOption().CombineDepth);
                    }

                    vol1BlockList.AddRange(bList);
                }
                else
                {
                    vol1BlockList.AddRange(bList);
                    // Lower sequences are not loaded once a sequence cannot be fully placed.
                    break;
                }
            }

            BlockList RomveBlockList = ExpandCombinedBlocks(vol1BlockList);
            // Stores the packer's remaining volumes on the plan for later use.
            loadPlan.SetVolumes(volumePacker.GetActiveVolumes());

            return RomveBlockList;
        }

        /// <summary>
        /// 最大间距
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList PlanMaxDistance(PackageList parameterPackageList, Volume cargoVolume, float loadWeight)
        {
            var bList = new BlockList();
            var xoyVolume = cargoVolume.Clone();
            // Caps the height at the Y position of the first pre-occupied volume. For example,
            // YPos 0, YEnd 2400 and a pre-occupied YPos of 1800 give 1800. maxDis is the same
            // value.
            xoyVolume.YSize = Math.Min(cargoVolume.YEnd, PackingContext.GetPreOccupiedVolumes()[0].YPos) - cargoVolume.YPos;
            var maxDis = Math.Min(cargoVolume.YEnd, PackingContext.GetPreOccupiedVolumes()[0].YPos) - cargoVolume.YPos;
            var testPackageList = PackByHeight(cargoVolume, parameterPackageList, loadWeight, maxDis);

            return FindBestLayout(testPackageList, xoyVolume, loadWeight); // 获取最大值
        }

        /// <summary>
        /// 寻找最大值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList FindBestLayout(PackageList pList, Volume cargoVolume, float loadWeight) // 寻找最大值
        {
            BlockList bList = null;
            var maxV = 0.0f;

            // The planner is built with the column height and a footprint comparison; its unique
            // packages are the candidates, and SplitBlocks later turns the chosen result back into
            // ordinary blocks.
            PackingLayoutPlanner testMaxDis = new PackingLayoutPlanner(pList, PackingLayoutPlanner.CompareByFootprint, cargoVolume.YSize);

            var packList1 = testMaxDis.UniquePackages();
            foreach (var pPackage in packList1)
            {
                // Each candidate is stretched to the full Y size of the volume, so every column
                // fills the height.
                pPackage.Height = cargoVolume.YSize;
                pPackage.RebuildCuboids();
            }

            packList1.SortByFit(cargoVolume);

            foreach (var p in packList1)
            {
                // The loop stops at the first package whose sequence is below the highest one, so
                // later entries in the sorted list are never tried.
                if (p.PackSequence < packList1.MaxOrder)
                {
                    break;
                }

                var packListT = packList1.Clone();
                var vList = new VolumeList();
                // Each candidate starts its pack from a clone of the list, so one trial does not
                // affect the next.
                var packList2 = PackingHeuristics.PackWithOptions(p, packListT, cargoVolume, loadWeight, new BlockList(),
                    out vList, false,
                    false, 2, false, false, 2, true, true, 0);

                // 空间利用率计算保存
                var lv = packList2.TotalVolume / (cargoVolume.XSize * cargoVolume.YSize *
                                                  (packList2.MaxZOccupied - packList2.MinZOccupied));
                // The fill rate is total volume over X times Y times the occupied depth span. For
                // example, 3.6 over 2 × 1.8 × 1.25 = 4.5 gives 0.8. Only a strictly higher rate
                // replaces the current best.
                if (lv <= maxV)
                {
                    continue;
                }

                maxV = lv;
                bList = packList2;
            }

            if (bList != null && bList.Count > 0)
            {
                bList = testMaxDis.SplitBlocks(bList);
            }

            return bList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList PlanFlatLayer(Volume cargoVolume, PackageList parameterPackageList, float loadWeight)
        {
            // 平铺计算
            BlockList vol1BlockList = new BlockList();
            BlockList vol1BlockList2 = null; // 记录当前体积已装车货物

            vol1BlockList2 = LayerPacker.FillByWeightLimit(cargoVolume, parameterPackageList.Clone(), loadWeight);
            // The fill result is kept only if it beats an empty list; otherwise the empty list is
            // returned.
            if (vol1BlockList2.IsBetterThan(vol1BlockList))
            {
                vol1BlockList = vol1BlockList2;
            }

            return vol1BlockList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList ExpandCombinedBlocks(BlockList blockList)
        {
            // Each block whose package is a BlockListPackage is replaced by its inner blocks,
            // moved by the outer block's position. All other blocks pass through unchanged.
            BlockList r = new BlockList();
            foreach (var x in blockList)
            {
                if (x.CuboidType.PackageType is BlockListPackage)
                {
                    var innerBlocks = ((BlockListPackage)x.CuboidType.PackageType).GetBlockList().Clone();
                    // For outer LocType 1, each inner LocType is swapped in pairs (0 and 1, 2 and
                    // 3, 4 and 5). The counts and positions go to the constructor in Z, Y, X
                    // order, which exchanges X and Z. Other LocType values map to 0.
                    if (x.CuboidType.LocType == 1)
                    {
                        foreach (var z in innerBlocks)
                        {
                            int locType = 0;
                            switch (z.CuboidType.LocType)
                            {
                                case 0:
                                case 2:
                                case 4:
                                    locType = z.CuboidType.LocType + 1;
                                    break;
                                case 1:
                                case 3:
                                case 5:
                                    locType = z.CuboidType.LocType - 1;
                                    break;
                            }
                            Cuboid cuboid = z.CuboidType.PackageType.AllCuboids.Find(S => S.LocType == locType)
                                .Clone();
                            Block b = new Block(cuboid, z.ZNum, z.YNum, z.XNum, z.ZPos, z.YPos, z.XPos);
                            b.Translate(x.XPos, x.YPos, x.ZPos);
                            // The inner counts are multiplied by the outer X and Z counts; the Y
                            // count is not changed.
                            b.XNum *= x.XNum;
                            b.ZNum *= x.ZNum;
                            r.Add(b);
                        }
                    }
                    else
                    {
                        foreach (var z in innerBlocks)
                        {
                            z.CuboidType.Clone();
                            Block b = z.Clone();
                            b.Translate(x.XPos, x.YPos, x.ZPos);
                            // Same repetition rule as the swapped case, but the inner block is
                            // kept in its own orientation.
                            b.XNum *= x.XNum;
                            b.ZNum *= x.ZNum;
                            r.Add(b);
                        }
                    }
                }
                else
                {
                    r.Add(x);
                }
            }

            return r;
        }

        /// <summary>
        /// 不同的方式不同的解
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PackageList PackByHeight(Volume cargoVolume, PackageList pList, float loadWeight, float yHeight)
        {
            // The column planner requires 0.99 overlap, allows piling and accepts partial layers.
            ColumnPlanner planner = new ColumnPlanner(new LayoutOptions()
            {
                RequiredOverlapRate = 0.99f,
                FullLayersOnly = false,
                ShowGrid = true,
                AllowPile = true
            });

            var packList = pList.Clone();
            foreach (var i in packList)
            {
                // Gaps are zeroed on the clones so that columns are built tight.
                i.XInterstice = 0;
                i.ZInterstice = 0;
                i.RebuildCuboids();
            }

            var heightCappedVolume = cargoVolume.Clone();
            // Column height is limited to yHeight.
            heightCappedVolume.YSize = Math.Min(heightCappedVolume.YSize, yHeight);
            var packageList2 = planner.PackAll(ref packList, heightCappedVolume, loadWeight);
            foreach (BlockListPackage packages in packageList2)
            {
                // Each column takes back the gaps of the original package, found through the
                // package type of the column's first inner block.
                packages.XInterstice = pList[pList.IndexOf(packages.GetBlockList()[0].CuboidType.PackageType)]
                    .XInterstice;
                packages.ZInterstice = pList[pList.IndexOf(packages.GetBlockList()[0].CuboidType.PackageType)]
                    .ZInterstice;
                packages.RebuildCuboids();
            }

            return packageList2;
        }
    }
}
