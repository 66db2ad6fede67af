/*
 * Plans the blocks for one volume load plan by cutting the volume into consecutive sections along
 * Z. Each loop pass picks a package, preferring the stored one, packs a section into the remaining
 * volume, subtracts the packed quantities and weight, and moves the volume's Z start past the
 * section. Packages that cannot be loaded are parked and appended back to the working list
 * afterwards. When one package's layout can hold all its units, three mixed layouts are compared
 * by packed volume per Z depth used. The sections are placed on the plan, and their blocks,
 * shifted by the plan volume's position, are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DimensionMapping;
using BlockSlicing;
using LoadMaster.Compute.BaseType;
using CargoLoading;
using BlockPlanning;
using VolumePlanning;
using ContainerPacking;

namespace SectionPlanning
{
    internal class LoadPlanner : IBlockPlanner
    {
        /// <summary>
        /// Set at the start of PlanBlocks; helpers read the loading option's CombineDepth through
        /// it, and the end of PlanBlocks records the last packed package type on it.
        /// </summary>
        private VolumeLoadPlan currentPlan;

        public BlockList PlanBlocks(VolumeLoadPlan c)
        {
            this.currentPlan = c;
            // The loop moves this volume's ZPos forward and lowers ZSize after each section, while
            // the final shift reads c.GetVolume() again.
            Volume localVolume = c.GetVolume().Clone();
            // Remaining weight allowance; every packed section subtracts its weight, and it is
            // passed down as leftWeight.
            float num = c.GetClearance();
            LoadMaster.Compute.BaseType.PackageList list = c.GetPackages().Clone();
            list.SortByMethod(c.GetPrimaryDirection(), localVolume, num);
            SectionList collection = new SectionList();
            Package item = null;
            LoadMaster.Compute.BaseType.PackageList list3 = new LoadMaster.Compute.BaseType.PackageList();
            // The package stored on the plan is tried first, but only while it is in the available
            // list; it is cleared after one use.
            Package preferedPackage = c.GetPackage();
            while (true)
            {
                item = null;
                LoadMaster.Compute.BaseType.PackageList list6 = list.GetAvailablePackages();
                if ((preferedPackage != null) && (list6.IndexOf(preferedPackage) >= 0))
                {
                    item = list6[list6.IndexOf(preferedPackage)];
                    preferedPackage = null;
                }
                // A preferred package with no quantity left falls back to the first available
                // package.
                if ((item == null) || (item.Quantity <= 0))
                {
                    item = list6.FirstAvailablePackage;
                }
                if (item == null)
                {
                    break;
                }
                // A package that cannot be loaded into the remaining volume, or whose unit weight
                // exceeds the allowance beyond a 0.0001 tolerance, is parked instead of packed.
                if (!localVolume.CanLoadInto(item, true) || (item.Weight > (num + 0.0001f)))
                {
                    list3.Add(item);
                    list.Remove(item);
                    // If the parked package was the last of its pack sequence in the list,
                    // planning stops here and leaves any other packages unpacked.
                    if (list.GetPackagesBySequence(item.PackSequence).Count <= 0)
                    {
                        break;
                    }
                }
                else if (list6.Count == 1)
                {
                    // With only one package available there is nothing to mix, so the section
                    // holds that package alone and the Z start advances by the section length.
                    Section section = this.FillSingleVolume(localVolume, item, num);
                    collection.Add(section);
                    list.SubtractQuantities(section.InnerBlocks.ToPackageList());
                    num -= section.Weight;
                    localVolume.ZPos += section.Length;
                    localVolume.ZSize -= section.Length;
                }
                else
                {
                    BlockList blocks = PackingHeuristics.LoadWithUnlimitedQuantity(localVolume, item, num, 7);
                    // Example: if the unlimited layout places 40 units and 30 remain, 40 >= 30 so
                    // a mixed section is tried; with 50 remaining, the 40-unit layout becomes a
                    // full section on its own.
                    if (blocks.TotalNumber >= item.Quantity)
                    {
                        VolumeList emptyVolumeList = new VolumeList();
                        Section section2 = this.FindMixedCombine(localVolume, item, list6, num, ref emptyVolumeList);
                        // FindMixedCombine returns null when the package's first layout places
                        // fewer units than its quantity; then, or when it places nothing, a
                        // single-package section is used.
                        if ((section2 == null) || (section2.InnerBlocks.TotalNumber <= 0))
                        {
                            section2 = this.FillSingleVolume(localVolume, item, num);
                        }
                        if (section2 != null)
                        {
                            if (section2.InnerBlocks.TotalNumber > 0)
                            {
                                BlockList innerBlocks = section2.InnerBlocks;
                                // Unlike the single-package branch, the next start is the blocks'
                                // maximum occupied Z rather than the section length; ZSize is
                                // taken from ZEnd before ZPos is moved.
                                localVolume.ZSize = localVolume.ZEnd - innerBlocks.MaxZOccupied;
                                localVolume.ZPos = innerBlocks.MaxZOccupied;
                                num -= innerBlocks.TotalWeight;
                                list.SubtractQuantities(innerBlocks.ToPackageList());
                                // If the last block's package still has units left, it becomes
                                // preferred, so the next section continues with the package this
                                // one ended on.
                                if ((innerBlocks.Count >= 1) && (list[list.IndexOf(innerBlocks[innerBlocks.Count - 1].CuboidType.PackageType)].Quantity > 0))
                                {
                                    preferedPackage = innerBlocks[innerBlocks.Count - 1].CuboidType.PackageType;
                                }
                                collection.Add(section2);
                            }
                            else
                            {
                                // A section that places nothing removes the package from the list,
                                // so the loop cannot pick it again.
                                list3.Add(item);
                                list.Remove(item);
                            }
                        }
                    }
                    else
                    {
                        // The package needs more than this layout holds, so it stays preferred and
                        // the next pass continues with it.
                        preferedPackage = item;
                        VolumeList volumeList = VolumePlanner.CreateFreeVolumes(localVolume, blocks);
                        VolumeList volumes = new VolumeList();
                        volumes.AddRange(volumeList);
                        Section item2 = new Section(blocks, localVolume, volumes, SectionDir.Z);
                        collection.Add(item2);
                        num -= item2.Weight;
                        list.SubtractQuantities(blocks.ToPackageList());
                        localVolume.ZSize = localVolume.ZEnd - blocks.MaxZOccupied;
                        localVolume.ZPos = blocks.MaxZOccupied;
                    }
                }
            }
            if (list3.Count > 0)
            {
                list.AddRange(list3);
            }
            if (collection.Count > 0)
            {
                Section section3 = collection[collection.Count - 1];
                // The package of the final block is handed to the plan with SetPackage; PlanBlocks
                // itself starts from GetPackage as its preferred package.
                this.currentPlan.SetPackage(section3.InnerBlocks[section3.InnerBlocks.Count - 1].CuboidType.PackageType);
            }
            c.PlaceSections(collection);
            BlockList list9 = collection.GetInnerBlocks(0f);
            // The inner blocks of all sections are collected, then offset by the plan volume's X,
            // Y and Z position.
            list9.ShiftBlocks(c.GetVolume().XPos, c.GetVolume().YPos, c.GetVolume().ZPos);
            return list9;
        }

        /// <summary>
        /// Returns the free volumes lying in the last len of Z before maxZ. Volumes starting at or
        /// after the cut (maxZ - len) are moved out of existedVolumes, and volumes crossing it are
        /// split: the front part stays with a shrunk ZSize, and a clone of the back part is
        /// returned. Consumed volumes and those ending before the cut are ignored. Example: maxZ
        /// 100, len 30 gives a cut at 70, so a volume from 50 to 90 keeps 50–70 and returns 70–90.
        /// </summary>
        private VolumeList SplitVolume(ref VolumeList existedVolumes, float len, float maxZ)
        {
            VolumeList volumeList = new VolumeList();
            VolumeList list2 = new VolumeList();
            float num = maxZ - len;
            foreach (Volume volume in existedVolumes)
            {
                if (!volume.IsConsumed() && (volume.ZEnd >= (num - 0.0001f)))
                {
                    if (volume.ZPos > (num - 0.0001f))
                    {
                        volumeList.Add(volume);
                        list2.Add(volume);
                    }
                    else
                    {
                        Volume item = volume.Clone();
                        item.ZPos = num;
                        item.ZSize = volume.ZEnd - item.ZPos;
                        volumeList.Add(item);
                        volume.ZSize = num - volume.ZPos;
                    }
                }
            }
            foreach (Volume volume3 in list2)
            {
                existedVolumes.Remove(volume3);
            }
            return volumeList;
        }

        /// <summary>
        /// Packs one package into the whole volume and wraps the blocks, with the free volumes left
        /// around them, in a Z-direction section.
        /// </summary>
        private Section FillSingleVolume(Volume emptyVolume, Package singlePackage, float leftWeight)
        {
            BlockList fillUpBlocks = PackingHeuristics.GetRealBlockList(emptyVolume, singlePackage, leftWeight, 7);
            VolumeList volumeList = VolumePlanner.CreateFreeVolumes(emptyVolume, fillUpBlocks);
            return new Section(fillUpBlocks, emptyVolume, volumeList, SectionDir.Z);
        }

        /// <summary>
        /// Tries three layouts and keeps the one with the most block volume per unit of Z depth,
        /// measured from emptyVolume.ZPos: the package's own layout topped with other packages, a
        /// vertical through-fill, and a rectangular combine. Returns null when the first layout
        /// places fewer units than the package's quantity, and the other two are then not tried.
        /// leftVolumes receives the winner's free volumes.
        /// </summary>
        private Section FindMixedCombine(Volume emptyVolume, Package firstPackage, LoadMaster.Compute.BaseType.PackageList allPack, float leftWeight, ref VolumeList leftVolumes)
        {
            BlockList first = new BlockList();
            VolumeList firstLefts = new VolumeList();
            BlockList blocks = this.FromVerticalSideForMixCombine(emptyVolume, firstPackage, allPack, leftWeight, ref firstLefts);
            first = blocks;
            leftVolumes = firstLefts;
            if (firstPackage.Quantity > blocks.TotalNumber)
            {
                return null;
            }
            VolumeList outLeftVolumes = new VolumeList();
            BlockList list4 = this.FillThroughVertical(emptyVolume, firstPackage, allPack, leftWeight, ref outLeftVolumes);
            // Score example: 6 units of block volume ending 2 past ZPos scores 3 and beats 8
            // ending 4 past it, which scores 2, so a deeper layout must pack proportionally more
            // to win.
            if (((list4 != null) && (list4.TotalNumber > 0)) && ((list4.TotalVolume / (list4.MaxZOccupied - emptyVolume.ZPos)) > (first.TotalVolume / (first.MaxZOccupied - emptyVolume.ZPos))))
            {
                first = list4;
                leftVolumes = outLeftVolumes;
            }
            // The rectangular combine's depth comes from the first layout, not from the current
            // winner.
            float maxZOccupied = blocks.MaxZOccupied - emptyVolume.ZPos;
            VolumeList refLefts = new VolumeList();
            BlockList list6 = this.RectangularVerticalCombine(emptyVolume, firstPackage, allPack, leftWeight, maxZOccupied, ref refLefts);
            if ((list6.TotalVolume / (list6.MaxZOccupied - emptyVolume.ZPos)) > (first.TotalVolume / (first.MaxZOccupied - emptyVolume.ZPos)))
            {
                first = list6;
                leftVolumes = refLefts;
            }
            return new Section(first, emptyVolume, leftVolumes, SectionDir.Z);
        }

        /// <summary>
        /// Searches front block shapes of one package. For each usable cuboid it tries up to five
        /// counts across X, from the most that fit downward, and up to two Y layer counts. Each
        /// shape takes as many Z rows as the quantity needs within the combine depth and is passed
        /// to ByTransfillForVerticle. The result with the best volume per Z depth is kept, along
        /// with its left volumes.
        /// </summary>
        private BlockList FillThroughVertical(Volume emptyVolume, Package singlePackage, LoadMaster.Compute.BaseType.PackageList remainPack, float leftWeight, ref VolumeList leftVolumes)
        {
            BlockList list = new BlockList();
            float num = 0f;
            // Caps counts by units and by weight; e.g. 10 units of weight 3 with 20 left gives
            // min(10, 6) = 6.
            int quantity = Math.Min(singlePackage.Quantity, (int)(leftWeight / singlePackage.Weight));
            bool flag = false;
            VolumeList fitVolume = PackingContext.GetOverlappingPreOccupiedVolumes(emptyVolume);
            if (fitVolume.Count > 0)
            {
                flag = true;
            }
            foreach (Cuboid cuboid in singlePackage.CuboidsForUse)
            {
                // Adding 0.0001 before truncating keeps an exact fit from losing a unit to float
                // rounding, e.g. a ratio computed as 2.99999 still gives 3.
                int num4 = (int)((emptyVolume.XSize / cuboid.XSize) + 0.0001f);
                num4 = Math.Min(num4, quantity);
                int maxLayer = (int)((emptyVolume.YSize / cuboid.YSize) + 0.0001f);
                maxLayer = Math.Min(maxLayer, quantity);
                // When preoccupied volumes overlap this volume, the Y layer count comes from the
                // height left after subtracting the first one's YSize, replacing the quantity cap;
                // cuboid.MaxLayer still bounds it.
                if (flag)
                {
                    maxLayer = (int)(((emptyVolume.YSize - fitVolume[0].YSize) / cuboid.YSize) + 0.0001f);
                }
                maxLayer = Math.Min(cuboid.MaxLayer, maxLayer);
                float maxZSize = Math.Min(emptyVolume.ZSize, this.currentPlan.GetLoadingOption().CombineDepth);
                for (int j = num4; j > 0; j--)
                {
                    int num8;
                    if (j < (num4 - 4))
                    {
                        break;
                    }
                    int num9 = Math.Min(maxLayer, singlePackage.Quantity / j);
                    for (num8 = num9; num8 > 0; num8--)
                    {
                        if (num8 < (num9 - 1))
                        {
                            break;
                        }
                        int maxZCount = (int)((maxZSize / cuboid.ZSize) + 0.0001f);
                        // Rows are the ceiling of quantity over units per row, bounded by the rows
                        // that fit in maxZSize; e.g. 25 units at 4 by 2 per row gives (25 + 7) / 8
                        // = 4 rows.
                        maxZCount = Math.Min((singlePackage.Quantity + ((j * num8) - 1)) / (j * num8), maxZCount);
                        if (maxZCount != 0)
                        {
                            Block block2 = new Block(cuboid, j, num8, maxZCount, emptyVolume.XPos, emptyVolume.YPos, emptyVolume.ZPos);
                            VolumeList list4 = new VolumeList();
                            BlockList list5 = this.ByTransfillForVerticle(emptyVolume, singlePackage, block2, remainPack, leftWeight, ref list4);
                            if ((list5.Count > 0) && ((list5.TotalVolume / (list5.MaxZOccupied - emptyVolume.ZPos)) > num))
                            {
                                list = list5;
                                num = list5.TotalVolume / (list5.MaxZOccupied - emptyVolume.ZPos);
                                leftVolumes = list4;
                            }
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Runs ByStraightTransFill for the front block first with no extra depth, then up to three
        /// more times with a growing extra Z depth behind the block, keeping the best volume per Z
        /// depth. Each try gets its own Clone() of the package and package list because
        /// ByStraightTransFill lowers their quantities.
        /// </summary>
        private BlockList ByTransfillForVerticle(Volume emptyVolume, Package firstPackage, Block maxFillUp, LoadMaster.Compute.BaseType.PackageList remainPack, float leftWeight, ref VolumeList outLeftVolumes)
        {
            BlockList list = new BlockList();
            float num = 0f;
            VolumeList list2 = new VolumeList();
            Package package = firstPackage.Clone();
            LoadMaster.Compute.BaseType.PackageList list4 = remainPack.Clone();
            BlockList blocks = this.ByStraightTransFill(emptyVolume, package, maxFillUp, list4, leftWeight, ref list2, 0f);
            if (((blocks != null) && (blocks.Count > 0)) && ((blocks.TotalVolume / (blocks.MaxZOccupied - emptyVolume.ZPos)) > num))
            {
                list = blocks;
                outLeftVolumes = list2;
                num = blocks.TotalVolume / (blocks.MaxZOccupied - emptyVolume.ZPos);
            }
            float minCuboidZSize = firstPackage.MinCuboidZSize;
            float remainZMax = 0f;
            // A third of the smallest cuboid Z size times the share not needed for support, taken
            // from the first usable cuboid; e.g. Z size 0.6 and support rate 0.7 gives 0.06, so
            // the tries use 0.06, 0.12 and 0.18.
            float zStep = (minCuboidZSize * (1f - firstPackage.CuboidsForUse[0].MinSupportRate)) / 3f;
            for (int i = 1; i < 4; i++)
            {
                remainZMax = zStep * i;
                // Each cap sets i to 4 so this try is the last. The extra depth may not pass the
                // volume's end, exceed one cuboid's Z size, or push block plus extra beyond the
                // combine depth; if the combine depth leaves under 1E-05, no further try is made.
                if ((remainZMax + maxFillUp.ZEnd) > emptyVolume.ZEnd)
                {
                    remainZMax = emptyVolume.ZEnd - maxFillUp.ZEnd;
                    i = 4;
                }
                if (remainZMax > maxFillUp.CuboidType.ZSize)
                {
                    remainZMax = maxFillUp.CuboidType.ZSize;
                    i = 4;
                }
                if ((remainZMax + maxFillUp.ZSize) > this.currentPlan.GetLoadingOption().CombineDepth)
                {
                    remainZMax = this.currentPlan.GetLoadingOption().CombineDepth - maxFillUp.ZSize;
                    if (remainZMax < 1E-05f)
                    {
                        break;
                    }
                    i = 4;
                }
                list2 = new VolumeList();
                package = firstPackage.Clone();
                list4 = remainPack.Clone();
                blocks = this.ByStraightTransFill(emptyVolume, package, maxFillUp, list4, leftWeight, ref list2, remainZMax);
                if (((blocks != null) && (blocks.Count > 0)) && ((blocks.TotalVolume / (blocks.MaxZOccupied - emptyVolume.ZPos)) > num))
                {
                    list = blocks;
                    outLeftVolumes = list2;
                    num = blocks.TotalVolume / (blocks.MaxZOccupied - emptyVolume.ZPos);
                }
            }
            return list;
        }

        /// <summary>
        /// Places the front block, split down to the package's quantity if it is larger, then frees
        /// the space around it. The rest of the package is packed into that space, and the result
        /// is empty if it cannot all be placed. Leftovers are then filled with other packages
        /// through GetBlocksForMix. The package's quantity and remainPack are lowered as blocks are
        /// placed. When remainZMax is positive, a standby volume of that depth right behind the
        /// block is added to leftVolumes unfilled.
        /// </summary>
        private BlockList ByStraightTransFill(Volume emptyVolume, Package onlyPackage, Block maxBlockByLayer, LoadMaster.Compute.BaseType.PackageList remainPack, float leftWeight, ref VolumeList leftVolumes, float remainZMax)
        {
            BlockList list = new BlockList();
            BlockList list2 = new BlockList();
            list2.Add(maxBlockByLayer);
            if (list2.TotalNumber > onlyPackage.Quantity)
            {
                list2 = PackingHeuristics.SplitBlocksToQuantity(onlyPackage, list2);
            }
            Volume curVolume = emptyVolume.Clone();
            // curVolume is trimmed to the X and Z extent the front block occupies and keeps the
            // full Y size.
            curVolume.ZSize = list2.MaxZOccupied - emptyVolume.ZPos;
            curVolume.XSize = list2.MaxXOccupied - emptyVolume.XPos;
            Volume standby = curVolume.Clone();
            standby.ZPos = curVolume.ZEnd;
            standby.ZSize = remainZMax;
            // volRight covers the width past the block, the full height, and the block depth plus
            // remainZMax.
            Volume volRight = curVolume.Clone();
            volRight.ZSize += remainZMax;
            volRight.XPos = curVolume.XEnd;
            volRight.XSize = emptyVolume.XSize - curVolume.XSize;
            volRight.YSize = emptyVolume.YSize;
            VolumeList allNewVolumes = new VolumeList();
            allNewVolumes.Add(curVolume);
            VolumePlanner.SplitFreeVolume(allNewVolumes, list2, curVolume);
            allNewVolumes.Add(volRight);
            list.AddRange(list2);
            allNewVolumes.RefreshRestLayers(list);
            leftWeight -= list.TotalWeight;
            onlyPackage.Quantity -= list.TotalNumber;
            remainPack.SubtractQuantities(list.ToPackageList());
            if (onlyPackage.Quantity > 0)
            {
                BlockList comMax = PackingHeuristics.PackSinglePackage(ref allNewVolumes, onlyPackage, list, leftWeight);
                // The package must be placed in full; a partial fit discards everything, including
                // the front block, so callers skip this try because its Count is zero.
                if (comMax.TotalNumber < onlyPackage.Quantity)
                {
                    list.Clear();
                    return list;
                }
                list.AddRange(comMax);
                leftWeight -= comMax.TotalWeight;
                remainPack.SubtractQuantities(comMax.ToPackageList());
                onlyPackage.Quantity -= comMax.TotalNumber;
            }
            BlockList list4 = this.GetBlocksForMix(ref allNewVolumes, remainPack, list, leftWeight, 0);
            if (list4.Count > 0)
            {
                list.AddRange(list4);
            }
            leftVolumes = allNewVolumes;
            if (remainZMax > 0.0001f)
            {
                leftVolumes.Add(standby);
            }
            return list;
        }

        /// <summary>
        /// Packs the first package into the volume, then splits the free space at combineDepth
        /// before the blocks' deepest Z. Only the part beyond that cut is filled with other
        /// available packages, and both parts are returned as leftVolumes. Example: blocks reaching
        /// Z 9 with combine depth 4 give a cut at 5, so a free volume from 3 to 7 splits into 3–5,
        /// kept, and 5–7, offered for mixing.
        /// </summary>
        private BlockList FromVerticalSideForMixCombine(Volume emptyVolume, Package firstPackage, LoadMaster.Compute.BaseType.PackageList allPack, float leftWeight, ref VolumeList leftVolumes)
        {
            LoadMaster.Compute.BaseType.PackageList remainPack = allPack.Clone();
            BlockList blocks = PackingHeuristics.GetRealBlockList(emptyVolume, firstPackage, leftWeight, 7);
            VolumeList freeVolumes = VolumePlanner.CreateFreeVolumes(emptyVolume, blocks);
            VolumeList upperVolumes = new VolumeList();
            VolumeList lowerVolumes = new VolumeList();
            this.ForeachPackage(freeVolumes, ref upperVolumes, ref lowerVolumes, blocks.MaxZOccupied - this.currentPlan.GetLoadingOption().CombineDepth);
            remainPack.SubtractQuantities(blocks.ToPackageList());
            BlockList added = blocks.Clone();
            leftWeight -= blocks.TotalWeight;
            LoadMaster.Compute.BaseType.PackageList available = remainPack.GetAvailablePackages();
            BlockList mixBlocks = this.GetBlocksForMix(ref upperVolumes, available, added, leftWeight, 0);
            if ((mixBlocks != null) && (mixBlocks.TotalNumber > 0))
            {
                blocks.AddRange(mixBlocks);
            }
            lowerVolumes.AddRange(upperVolumes);
            leftVolumes = lowerVolumes;
            return blocks;
        }

        /// <summary>
        /// Tries packages of the highest pack sequence one by one, each on its own clones of the
        /// volumes, package list and placed blocks, through BlockFillToVolume. It keeps the result
        /// with the largest total volume and writes that result's volumes back into fillSplited. It
        /// stops after four packages have produced blocks. Calls at levels 0 and 1 search this way;
        /// a call at level 2 switches to greedy FillByOrder.
        /// </summary>
        private BlockList GetBlocksForMix(ref VolumeList fillSplited, LoadMaster.Compute.BaseType.PackageList remainPack, BlockList added, float leftWeight, int callLayers)
        {
            LoadMaster.Compute.BaseType.PackageList sRPList;
            if (callLayers > 1)
            {
                return FillByOrder(ref fillSplited, ref remainPack, ref added, leftWeight);
            }
            BlockList y = new BlockList();
            VolumeList list2 = fillSplited.Clone();
            sRPList = remainPack.GetPackagesBySequence(remainPack.MaxOrder);
            if (sRPList.TotalNumber == 0)
            {
                return y;
            }
            int tryCount = 4;
            foreach (Package package in sRPList)
            {
                if ((package.Quantity > 0) && (package.Weight <= leftWeight))
                {
                    VolumeList list4 = fillSplited.Clone();
                    LoadMaster.Compute.BaseType.PackageList list3 = remainPack.Clone();
                    BlockList fillUp = added.Clone();
                    BlockList list6 = this.BlockFillToVolume(package, ref list4, ref list3, ref fillUp, leftWeight, callLayers + 1);
                    if ((list6 != null) && (list6.Count != 0))
                    {
                        if (list6.TotalVolume > y.TotalVolume)
                        {
                            y = list6;
                            list2 = list4;
                        }
                        tryCount--;
                        if (tryCount <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            fillSplited = list2;
            return y;
        }

        /// <summary>
        /// Greedy fill without alternatives: walks pack sequences from MaxOrder down to MinOrder,
        /// packing each package with units left into copiedVolumes and lowering its Quantity and
        /// leftWeight. Within a sequence it stops at the first package placed only in part. After
        /// any sequence whose packages still report units left, it stops, so a lower sequence is
        /// reached only when the higher ones are used up.
        /// </summary>
        public static BlockList FillByOrder(ref VolumeList copiedVolumes, ref LoadMaster.Compute.BaseType.PackageList tmpPackList, ref BlockList addedBlocks, float leftWeight)
        {
            BlockList collection = new BlockList();
            int maxOrder = tmpPackList.MaxOrder;
            for (int i = maxOrder; i >= tmpPackList.MinOrder; i--)
            {
                LoadMaster.Compute.BaseType.PackageList list2 = tmpPackList.GetPackagesBySequence(i);
                foreach (Package package in list2)
                {
                    if (package.Quantity > 0)
                    {
                        BlockList list3 = PackingHeuristics.PackSinglePackage(ref copiedVolumes, package, addedBlocks, leftWeight);
                        if (list3.TotalNumber > 0)
                        {
                            collection.AddRange(list3);
                            leftWeight -= list3.TotalWeight;
                            package.Quantity -= list3.TotalNumber;
                            addedBlocks.AddRange(list3);
                            if (package.Quantity > 0)
                            {
                                break;
                            }
                        }
                    }
                }
                if (list2.TotalNumber > 0)
                {
                    break;
                }
            }
            return collection;
        }

        /// <summary>
        /// Packs one package into the given volumes. An empty result returns an empty list, and a
        /// partial placement is returned without further mixing. After a full placement it records
        /// the blocks and quantities, refreshes the volumes against all placed blocks and mixes
        /// other available packages through GetBlocksForMix at the next call level.
        /// </summary>
        private BlockList BlockFillToVolume(Package packToFill, ref VolumeList remainVolumes, ref LoadMaster.Compute.BaseType.PackageList tmpPackList, ref BlockList addedBlocks, float leftWeight, int callLayers)
        {
            BlockList list = PackingHeuristics.PackSinglePackage(ref remainVolumes, packToFill, addedBlocks, leftWeight);
            if ((list == null) || (list.Count <= 0))
            {
                return new BlockList();
            }
            if (list.TotalNumber < packToFill.Quantity)
            {
                return list;
            }
            tmpPackList.SubtractQuantities(list.ToPackageList());
            addedBlocks.AddRange(list);
            leftWeight -= list.TotalWeight;
            //...重新整理可用的碎片空间.
            remainVolumes.RefreshRestLayers(addedBlocks);
            LoadMaster.Compute.BaseType.PackageList pList = tmpPackList.GetAvailablePackages();
            BlockList list3 = this.GetBlocksForMix(ref remainVolumes, pList, addedBlocks, leftWeight, callLayers);
            if ((list3 != null) && (list3.Count > 0))
            {
                list.AddRange(list3);
            }
            return list;
        }

        /// <summary>
        /// Splits volumes at the Z coordinate passed as minFillWeight. Volumes ending before it go
        /// to outLefts and volumes starting after it go to filledVolumes. A volume crossing it is
        /// cut: a clone holding the back part goes to filledVolumes, and the original, shrunk to
        /// the front part, goes to outLefts. A cut at or below zero makes filledVolumes the input
        /// list itself and adds nothing to outLefts.
        /// </summary>
        private void ForeachPackage(VolumeList inputVolumes, ref VolumeList filledVolumes, ref VolumeList outLefts, float minFillWeight)
        {
            if (minFillWeight <= 0f)
            {
                filledVolumes = inputVolumes;
            }
            else
            {
                foreach (Volume volume in inputVolumes)
                {
                    if (volume.ZEnd < minFillWeight)
                    {
                        outLefts.Add(volume);
                    }
                    else if (volume.ZPos > minFillWeight)
                    {
                        filledVolumes.Add(volume);
                    }
                    else
                    {
                        Volume item = volume.Clone();
                        item.ZSize = volume.ZEnd - minFillWeight;
                        item.ZPos = minFillWeight;
                        filledVolumes.Add(item);
                        volume.ZSize = minFillWeight - volume.ZPos;
                        outLefts.Add(volume);
                    }
                }
            }
        }

        /// <summary>
        /// Tries front depths from rectZ minus the combine depth upward, in steps of the package's
        /// smaller footprint side, stopping before rectZ. Each try packs the package into that
        /// front depth, then runs FillThroughVertical on a slice behind it at most the combine
        /// depth long. The layout with the best volume per Z depth wins. Returns empty when rectZ
        /// is below the combine depth. Example: rectZ 10, combine depth 4 and sides 1.5 and 1 try
        /// depths 6, 7, 8 and 9.
        /// </summary>
        private BlockList RectangularVerticalCombine(Volume emptyVolume, Package firstPackage, LoadMaster.Compute.BaseType.PackageList allPack, float leftWeight, float rectZ, ref VolumeList refLefts)
        {
            if (rectZ < this.currentPlan.GetLoadingOption().CombineDepth)
            {
                return new BlockList();
            }
            BlockList list = new BlockList();
            float num = 0f;
            float num2 = rectZ - this.currentPlan.GetLoadingOption().CombineDepth;
            float num3 = Math.Min(firstPackage.Length, firstPackage.Width);
            while (num2 < rectZ)
            {
                BlockList list2 = new BlockList();
                VolumeList list3 = new VolumeList();
                Package package = firstPackage.Clone();
                LoadMaster.Compute.BaseType.PackageList list4 = allPack.Clone();
                float num5 = leftWeight;
                Volume volume = emptyVolume.Clone();
                volume.ZSize = num2;
                BlockList blocks = PackingHeuristics.LoadSinglePackage(volume, package, num5, 7);
                if ((blocks != null) && (blocks.Count > 0))
                {
                    package.Quantity -= blocks.TotalNumber;
                    list4.SubtractQuantities(blocks.ToPackageList());
                    num5 -= blocks.TotalWeight;
                    list2.AddRange(blocks);
                    VolumeList collection = VolumePlanner.CreateFreeVolumes(volume, blocks);
                    list3.AddRange(collection);
                    Volume item = emptyVolume.Clone();
                    item.ZPos = blocks.MaxZOccupied;
                    item.ZSize = Math.Min(emptyVolume.ZEnd - item.ZPos, this.currentPlan.GetLoadingOption().CombineDepth);
                    VolumeList outLeftVolumes = new VolumeList();
                    BlockList list7 = this.FillThroughVertical(item, package, list4, num5, ref outLeftVolumes);
                    if (list7.Count > 0)
                    {
                        list2.AddRange(list7);
                        list3.AddRange(outLeftVolumes);
                    }
                    else
                    {
                        // When nothing is placed behind the front part, the whole slice is
                        // returned as free volume.
                        list3.Add(item);
                    }
                    float num8 = list2.TotalVolume / (list2.MaxZOccupied - emptyVolume.ZPos);
                    if (num8 > num)
                    {
                        list = list2;
                        num = num8;
                        refLefts = list3;
                    }
                }
                num2 += num3;
            }
            return list;
        }
    }
}
