/*
 * Plans block placement for a volume by cutting it into consecutive sections along Z, one package
 * sequence group at a time, from the highest order down. PlanBlocks builds the package list and
 * calls CutPassageSections, then hands the sections to the board and shifts their blocks into the
 * board's coordinates. CutPassageSections fills each group with CutStandardSections. When a group
 * is used up while lower orders still wait, AdjustSectionsDueToPackHeight scores three tail
 * rebuilds by packing density and keeps the best: RemoveCureentSetupToFill with FillUpTail,
 * AppendTailLayer with ArrangeSectionB4Tail, and ChangingTail. The board and finalTraction are
 * fields shared by these steps, so PlanBlocks must set the board before cutting starts.
 */
namespace SectionPacking
{
    using BlockPlanning;
    using BlockSlicing;
    using CargoLoading;
    using LoadMaster.Compute.BaseType;
    using VolumeFilling;
    using BlockFitting;
    using PackingPlan;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class SectionPacker : IBlockPlanner
    {
        /// <summary>
        /// Board of the current PlanBlocks call. The helpers read its blocks, directions, overhang
        /// flag and CombineDepth from here, so it must be assigned before CutPassageSections runs.
        /// </summary>
        private VolumeLoadPlan partitionBoard;
        /// <summary>
        /// Traction from the most recent CutStandardSections call in the cutting loop, passed to
        /// GetInnerBlocks. If no group is cut during a call, it keeps the value from the previous
        /// call.
        /// </summary>
        private float finalTraction;

        public BlockList PlanBlocks(VolumeLoadPlan partitionBoard)
        {
            this.partitionBoard = partitionBoard;

            // Cutting works on a clone, so the board's own volume keeps its position for the shift
            // below.
            Volume volume = partitionBoard.GetVolume().Clone();
            //1.包装排序加载做出位

            PackingLayoutPlanner singleBufferType = new PackingLayoutPlanner(partitionBoard.GetPackages(), new Comparison<Package>(PackingLayoutPlanner.CompareFitRotated), volume.YSize);
            // The planner was built with CompareFitRotated and the volume's Y size. The list it
            // returns carries the sequence orders that the cutting loop walks.
            PackageList packageListSortedbySetup = singleBufferType.UniquePackages();
            //2.切割列表输出,起点设为最左



            SectionList sectionList = CutPassageSections(volume, packageListSortedbySetup, partitionBoard.GetClearance());
            partitionBoard.PlaceSections(sectionList);
            var blockList = sectionList.GetInnerBlocks(finalTraction);
            // Blocks come out relative to the cloned volume and are moved by the board volume's X,
            // Y and Z position.
            blockList.ShiftBlocks(partitionBoard.GetVolume().XPos, partitionBoard.GetVolume().YPos, partitionBoard.GetVolume().ZPos);
            // Splitting is done by the same planner that produced the package list.
            blockList = singleBufferType.SplitBlocks(blockList);

            return blockList;
        }

        /// <summary>
        /// Walks the sequence orders from highest to lowest and stacks each group's sections one
        /// behind another along Z in volumeLeft. It stops at the first group that is not placed
        /// whole. Leftover packages then get a vertical repack of the last two sections and, when
        /// the packages are well under capacity, an optimisation pass. The weight argument is the
        /// remaining allowance and drops with every accepted section.
        /// </summary>
        private SectionList CutPassageSections(Volume volume, PackageList packageListSortedbySetup, float weight)
        {
            SectionList sectionsPassageCutted = new SectionList();
            Volume volumeLeft = volume.Clone();
            int orderMin = packageListSortedbySetup.MinOrder;
            int orderMax = packageListSortedbySetup.MaxOrder;
            bool isLastPackageGroup = false;
            // Marks the space already taken by blocks on the board before anything is cut.
            volumeLeft.RefreshRestLayerState(partitionBoard.GetBlocks());
            bool isTryToExpanExpandArrangeVerticaly = false;
            // Example: capacity 100 and packages totalling 90 give 90 < 95, so the optimisation
            // pass is allowed later; a total of 96 would skip it.
            if (packageListSortedbySetup.TotalVolume < volume.Capacity * .95f)
            {
                isTryToExpanExpandArrangeVerticaly = true;
            }
            for (int order = orderMax; order >= orderMin; order--)
            {
                // The lowest order is the last group, and the loaders are told so through
                // isLastPackageGroup.
                if (order == orderMin)
                {
                    isLastPackageGroup = true;
                }

                PackageList validPackageList = packageListSortedbySetup.GetPackagesBySequence(order);
                if (validPackageList.Count > 0)
                {
                    /////////////////标准切割算法
                    if (!volume.CanLoadAny(validPackageList))
                    {
                        break;
                    }
                    else
                    {
                        SectionList sectionsOneLayer = CutStandardSections(validPackageList, volumeLeft, weight, isLastPackageGroup, out finalTraction);
                        if (sectionsOneLayer != null && sectionsOneLayer.Count > 0)
                        {
                            // Placed packages leave the master list, and their weight leaves the
                            // allowance, before the tail adjustment sees them.
                            packageListSortedbySetup.SubtractQuantities(sectionsOneLayer.GetPackages());
                            weight -= sectionsOneLayer.TotalWeight;
                        }
                        //处理同高差问题

                    
                        if (validPackageList.TotalNumber == 0 && packageListSortedbySetup.GetPreviousSequencePackages(order).TotalNumber > 0)
                        {
                            AdjustSectionsDueToPackHeight(ref packageListSortedbySetup, ref weight, ref sectionsOneLayer, volumeLeft);
                        }

                        if (sectionsOneLayer != null && sectionsOneLayer.Count > 0)
                        {
                            // volumeLeft moves forward along Z by the layer's length and shrinks
                            // by the same amount, so the next group starts right behind this one.
                            volumeLeft.ZPos = volumeLeft.ZPos + sectionsOneLayer.TotalLength;
                            volumeLeft.ZSize = volumeLeft.ZSize - sectionsOneLayer.TotalLength;
                            sectionsPassageCutted.AddRange(sectionsOneLayer);
                        }
                        // A group that was not fully placed ends the walk; whatever remains is
                        // left for the steps below.
                        if (validPackageList.TotalNumber > 0)
                        {
                            break;
                        }
                    }



                }


            }


            if (sectionsPassageCutted.Count > 0)
            {
                // With packages left over, the last two sections (depth 2) are repacked together
                // with the leftovers before the optional optimisation.
                if (packageListSortedbySetup.TotalNumber > 0)
                {
                    //还剩余包装，说明还能混装

                    ExpandArrangeVertical(ref sectionsPassageCutted, ref packageListSortedbySetup, ref weight, ref volumeLeft, partitionBoard.GetBlocks(), true, 2);
                    // Optimisation runs only if packages still remain after the repack and the
                    // packages were under 95% of capacity.
                    if (packageListSortedbySetup.TotalNumber > 0 & isTryToExpanExpandArrangeVerticaly)
                    {

                        ContainerLoader.OptimizeSections(ref sectionsPassageCutted, ref packageListSortedbySetup, ref volumeLeft, ref weight, partitionBoard.GetBlocks());

                    }

                }
            }

            return sectionsPassageCutted;


        }

        /// <summary>
        /// Loads the group along the board's primary direction first. A second load along the
        /// secondary direction is tried only when overhang is not allowed, the group is smaller
        /// than the space, and the first load left packages out. The load with the larger placed
        /// volume wins and its traction is returned; if neither places any volume, an empty list
        /// and traction 0 come back.
        /// </summary>
        private SectionList CutStandardSections(PackageList packageListToCut, Volume standardVolume, float weight, bool isLastPackageGroup, out float finalTraiction)
        {


            SectionList sectionsOneLayer = new SectionList();
            finalTraiction = 0f;
            float maxVolumeSpaceRatio = 0f;

            float standardUsage = 0f;
            float traction_1 = 0;



            // 优先只排同品种


            SectionList sectionsOneLayer_1 = ContainerLoader.LoadVolume(standardVolume, packageListToCut, weight, this.partitionBoard.GetBlocks(), partitionBoard.GetPrimaryDirection(), isLastPackageGroup, !partitionBoard.GetAllowOverhang(), out traction_1);
            standardUsage = sectionsOneLayer_1.TotalVolume;
            // The 1E-05 margin means a load must exceed the best so far by more than that to be
            // taken, so a load of zero volume is never kept.
            if (standardUsage > maxVolumeSpaceRatio + 1E-05f)
            {
                sectionsOneLayer = sectionsOneLayer_1;
                maxVolumeSpaceRatio = standardUsage;
                finalTraiction = traction_1;
            }

            bool isAlpipackagesAllInChosedLayer = false;
            // Equal counts of packages in the group and blocks in the first load mean nothing was
            // left behind, so the second load is skipped.
            if (packageListToCut.TotalNumber == sectionsOneLayer_1.GetInnerBlocks(0f).TotalNumber)
            {
                isAlpipackagesAllInChosedLayer = true;
            }

            // 混合



            if (!partitionBoard.GetAllowOverhang() && packageListToCut.TotalVolume < standardVolume.Capacity && !isAlpipackagesAllInChosedLayer)
            {
                // The first load passed the inverse of AllowOverhang, which is true on this path;
                // the second passes false.
                SectionList sectionsOneLayer_2 = ContainerLoader.LoadVolume(standardVolume, packageListToCut, weight, this.partitionBoard.GetBlocks(), partitionBoard.GetSecondaryDirection(), isLastPackageGroup, false, out traction_1);

                standardUsage = sectionsOneLayer_2.TotalVolume;
                if (standardUsage > maxVolumeSpaceRatio + 1E-05f)
                {
                    sectionsOneLayer = sectionsOneLayer_2;
                    maxVolumeSpaceRatio = standardUsage;
                    finalTraiction = traction_1;
                }
            }

            return sectionsOneLayer;


        }

        /// <summary>
        /// Tries three tail rebuilds, each on its own clones of the package list, weight and
        /// sections. Each is scored by density = placed volume / (layer length × XSize × YSize),
        /// and the densest result is written back; if none beats the current layer, the inputs come
        /// back unchanged. Example: a layer of length 2000 in a 2000 × 2500 cross-section holding
        /// 8e9 of volume has density 0.8.
        /// </summary>
        private void AdjustSectionsDueToPackHeight(ref PackageList packageListSortedbySetup, ref float weight, ref SectionList sectionsOneLayer, Volume valCap)
        {
            float weightOld = weight;
            PackageList packageListSortedbySetupOld = packageListSortedbySetup.Clone();
            SectionList sectionsListOldest = sectionsOneLayer.Clone();
            float density = sectionsOneLayer.TotalVolume / (sectionsOneLayer.TotalLength * valCap.XSize * valCap.YSize);

            PackageList packageListSortedbySetupTry = packageListSortedbySetup.Clone();
            float weightTry = weight;
            SectionList sectionsListTry = sectionsOneLayer.Clone();
            float denstiyTry = 0;

            //策略A
            //Cut list try reducing by setup

            RemoveCureentSetupToFill(ref packageListSortedbySetupTry, ref weightTry, ref sectionsListTry);
            denstiyTry = sectionsListTry.TotalVolume / (sectionsListTry.TotalLength * valCap.XSize * valCap.YSize);

            if (denstiyTry > density)
            {
                packageListSortedbySetupOld = packageListSortedbySetupTry;
                weightOld = weightTry;
                sectionsListOldest = sectionsListTry;
                density = denstiyTry;
            }

            // Each strategy starts again from the untouched inputs, not from the previous winner.
            packageListSortedbySetupTry = packageListSortedbySetup.Clone();
            weightTry = weight;
            sectionsListTry = sectionsOneLayer.Clone();
            denstiyTry = 0;
            //策略B
            //尝试重排尾部几段
            AppendTailLayer(ref packageListSortedbySetupTry, ref weightTry, ref sectionsListTry, valCap);

            denstiyTry = sectionsListTry.TotalVolume / (sectionsListTry.TotalLength * valCap.XSize * valCap.YSize);

            if (denstiyTry > density)
            {
                packageListSortedbySetupOld = packageListSortedbySetupTry;
                weightOld = weightTry;
                sectionsListOldest = sectionsListTry;
                density = denstiyTry;
            }

            //策略C
            //只去掉最后一段，重排

            packageListSortedbySetupTry = packageListSortedbySetup.Clone();
            weightTry = weight;
            sectionsListTry = sectionsOneLayer.Clone();
            denstiyTry = 0;
            ChangingTail(ref packageListSortedbySetupTry, ref weightTry, ref sectionsListTry, valCap);

            denstiyTry = sectionsListTry.TotalVolume / (sectionsListTry.TotalLength * valCap.XSize * valCap.YSize);

            // density is not updated here because this is the last comparison.
            if (denstiyTry > density)
            {
                packageListSortedbySetupOld = packageListSortedbySetupTry;
                weightOld = weightTry;
                sectionsListOldest = sectionsListTry;
            }

            packageListSortedbySetup = packageListSortedbySetupOld;
            weight = weightOld;
            sectionsOneLayer = sectionsListOldest;
        }

        /// <summary>
        /// Rebuilds the front section of the tail shorter and packs a second section behind it. The
        /// tail is taken from the back until its length exceeds CombineDepth. Its front-most
        /// section is repacked with only its own packages at three shorter lengths, and then up to
        /// CombineDepth behind it is packed from all available packages. A candidate counts only if
        /// every tail package ends up placed; the densest one that beats the tail's density
        /// replaces all tail sections.
        /// </summary>
        private void ChangingTail(ref PackageList packageListSortedbySetup, ref float weight, ref SectionList sectionsOneLayer, Volume packval)
        {
            float depth = partitionBoard.GetLoadingOption().CombineDepth;
          
            SectionList TailList = new SectionList();
            Section sectionLast = null;
            for (int i = sectionsOneLayer.Count - 1; i >= 0; i--)
            {
                TailList.Add(sectionsOneLayer[i]);
                if (TailList.TotalLength > depth)
                {
                    break;
                }
            }
            // The section added last is the front-most one in the tail, the one that crosses the
            // depth boundary.
            sectionLast = TailList[TailList.Count - 1];

            // fullLength is how much of sectionLast lies inside the depth. Example: CombineDepth
            // 1000 and sections from the back of 400, 500 and 300 give a tail of 1200, sectionLast
            // 300, and fullLength 1000 − 900 = 100.
            float fullLength = depth - (TailList.TotalLength - sectionLast.Length);
            PackageList packageListReduced = packageListSortedbySetup.Clone();
            packageListReduced.AddQuantities(TailList.GetPackages());
            SectionList sectionInStandardBuffer = new SectionList();

            PackageList packageListSortedbySetupAppend = packageListSortedbySetup.Clone();

            float density = TailList.TotalVolume / (TailList.TotalLength * packval.XSize * packval.YSize);

            for (int i = 1; i <= 3; i++)
            {
                SectionList sectionInStandardBufferTry = new SectionList();
                // With fullLength 100, the tries shorten sectionLast by 33.3, 66.7 and 100, giving
                // lengths of 266.7, 233.3 and 200.
                float length = fullLength / 3f * i;

                float realLenth = sectionLast.Length - length;

                Volume valuReduced = packval.Clone();
                // The shortened space begins where the tail begins.
                valuReduced.ZPos = packval.ZPos + sectionsOneLayer.TotalLength - TailList.TotalLength;
                valuReduced.ZSize = realLenth;
                PackageList packageListToFill = sectionLast.InnerBlocks.ToPackageList();



                // For this refill the allowance gets back only sectionLast's weight.
                float weightTry = weight + sectionLast.Weight;
                VolumeList volumesTry;
                var blockListInFill = PackingHeuristics.PackGreedyByWeight(packageListToFill, valuReduced, weightTry, partitionBoard.GetBlocks(), true, false, out volumesTry);
                PackageList packageListSortedbySetupAppendTry = packageListReduced.Clone();

                if (blockListInFill != null && blockListInFill.Count > 0)
                {
                    Section sectionNew = new Section(blockListInFill, valuReduced, volumesTry, SectionDir.Z);
                    sectionInStandardBufferTry.Add(sectionNew);
                    packageListSortedbySetupAppendTry.SubtractQuantities(sectionNew.InnerBlocks.ToPackageList());

                    PackageList packageListSortedbySetupAppend_04 = packageListSortedbySetupAppendTry.Clone();// 切割余量 
                    // Removing the original list leaves the tail packages that the new section did
                    // not take, and all of these must fit into the second section.
                    packageListSortedbySetupAppend_04.SubtractQuantities(packageListSortedbySetup);
                    packageListSortedbySetupAppend_04.RemoveEmpty();

                    Volume valuReduced_04 = packval.Clone();
                    valuReduced_04.ZPos = packval.ZPos + sectionsOneLayer.TotalLength - TailList.TotalLength + sectionNew.Length;
                    // The second space is capped both by the end of the volume and by
                    // CombineDepth.
                    valuReduced_04.ZSize = Math.Min(packval.ZEnd - valuReduced_04.ZPos, partitionBoard.GetLoadingOption().CombineDepth);

                    BlockList blockListInFillAppend_04 = PackingHeuristics.PackGreedyByWeight(packageListSortedbySetupAppendTry, valuReduced_04, weightTry - sectionNew.Weight, partitionBoard.GetBlocks(), true, false, out volumesTry);


                    if (blockListInFillAppend_04 != null && blockListInFillAppend_04.Count > 0)
                    {
                        packageListSortedbySetupAppend_04.SubtractQuantities(blockListInFillAppend_04.ToPackageList());
                        packageListSortedbySetupAppendTry.SubtractQuantities(blockListInFillAppend_04.ToPackageList());



                        // Only a candidate that places every tail package is scored.
                        if (packageListSortedbySetupAppend_04.TotalNumber == 0)
                        {

                            Section sectionAppendNew = new Section(blockListInFillAppend_04, valuReduced_04, volumesTry, SectionDir.Z);

                            sectionInStandardBufferTry.Add(sectionAppendNew);

                            float densityTry = sectionInStandardBufferTry.TotalVolume / (sectionInStandardBufferTry.TotalLength * packval.XSize * packval.YSize);
                            if (densityTry > density)
                            {
                                density = densityTry;
                                sectionInStandardBuffer = sectionInStandardBufferTry;
                                packageListSortedbySetupAppend = packageListSortedbySetupAppendTry;
                            }
                        }


                    }
                }
            }


            //   彻底替换最后一组
            if (sectionInStandardBuffer != null && sectionInStandardBuffer.Count > 0)
            {
                foreach (var section in TailList) { sectionsOneLayer.Remove(section); }
                foreach (var section in sectionInStandardBuffer) { sectionsOneLayer.Add(section); }
                packageListSortedbySetup = packageListSortedbySetupAppend;
                // Weight changes by the difference between the new sections and the removed tail.
                weight = weight - (sectionInStandardBuffer.TotalWeight - TailList.TotalWeight);
            }

        }

        /// <summary>
        /// Grows a tail from the back one section at a time, giving back each section's packages
        /// and weight. For each tail it asks ArrangeSectionB4Tail for one section that repacks
        /// everything from the tail start to the end of the volume. The candidate that gives the
        /// highest layer density replaces every section from its index to the end.
        /// </summary>
        private void AppendTailLayer(ref PackageList packageListSortedbySetup, ref float weight, ref SectionList sectionsOneLayer, Volume packval)
        {
            SectionList TailList = new SectionList();
            PackageList restList = packageListSortedbySetup.Clone();
            float weightAppend = weight;
            float volTotallength = sectionsOneLayer.TotalVolume;
            float density = volTotallength / (packval.XSize * packval.YSize * sectionsOneLayer.TotalLength);
            int indexChosed = -1;
            Section sectionTop = null;
            for (int i = sectionsOneLayer.Count - 1; i >= 0; i--)

            {
                TailList.Add(sectionsOneLayer[i]);
                restList.AddQuantities(sectionsOneLayer[i].InnerBlocks.ToPackageList());
                weightAppend += sectionsOneLayer[i].Weight;



                // The length check comes after the section is added, so the longest tail tried is
                // the last one still within CombineDepth.
                if (TailList.TotalLength > partitionBoard.GetLoadingOption().CombineDepth) { break; }
                Section sectionInStandardBufferTry = ArrangeSectionB4Tail(packageListSortedbySetup, restList, weightAppend, sectionsOneLayer.TotalLength, packval, TailList);
                if (sectionInStandardBufferTry != null)
                {

                    // Density of the whole layer with the tail swapped for the candidate. Example:
                    // layer volume 8e9 over length 2000, with a 500-long tail holding 1.5e9
                    // replaced by a 400-long section holding 1.6e9, gives 8.1e9 /
                    // (XSize·YSize·1900).
                    float densityTry = (volTotallength - TailList.TotalVolume + sectionInStandardBufferTry.InnerBlocks.TotalVolume) / (packval.XSize * packval.YSize * (sectionsOneLayer.TotalLength - TailList.TotalLength + sectionInStandardBufferTry.Length));
                    if (densityTry > density)
                    {

                        indexChosed = i;
                        sectionTop = sectionInStandardBufferTry;
                        density = densityTry;
                    }
                }


            }
            if (sectionTop != null)
            {
                // Removal runs from the back, so the indexes below indexChosed stay valid while
                // the removed sections give back their weight and packages.
                for (int i = sectionsOneLayer.Count - 1; i >= indexChosed; i--)
                {
                    weight = weight + sectionsOneLayer[i].Weight;
                    packageListSortedbySetup.AddQuantities(sectionsOneLayer[i].InnerBlocks.ToPackageList());
                    sectionsOneLayer.RemoveAt(i);

                }


                sectionsOneLayer.Add(sectionTop);
                weight = weight - sectionTop.Weight;
                packageListSortedbySetup.SubtractQuantities(sectionTop.InnerBlocks.ToPackageList());

            }

        }

        /// <summary>
        /// Takes the sequence of the first block in the last section and fills the tail's spaces
        /// with the packages that GetPreviousSequencePackages returns for it. The layer must hold
        /// at least one section, and that last section at least one block.
        /// </summary>
        private void RemoveCureentSetupToFill(ref PackageList packageListSortedbySetup, ref float weight, ref SectionList sectionsOneLayer)
        {
            packageListSortedbySetup.SortBySequenceAndSize();

            int setupIndex = sectionsOneLayer[(sectionsOneLayer.Count - 1)].InnerBlocks[0].CuboidType.PackageType.PackSequence;
            PackageList setupCutted = packageListSortedbySetup.GetPreviousSequencePackages(setupIndex);
            FillUpTail(ref sectionsOneLayer, ref setupCutted, ref weight);

        }

        /// <summary>
        /// Collects, from the back, the free spaces (Acompanys) of the sections within
        /// CombineDepth. It then packs setupCutted into each collected section's spaces, front to
        /// back, and replaces a section only when the call returns blocks.
        /// </summary>
        private void FillUpTail(ref SectionList sectionsOneLayer, ref PackageList setupCutted, ref float weight)
        {
            Dictionary<Section, VolumeList> sectionWithAccompanies = new Dictionary<Section, VolumeList>();



            float width = partitionBoard.GetLoadingOption().CombineDepth;
            for (int i = sectionsOneLayer.Count - 1; i >= 0; i--)
            {

                // Example: CombineDepth 1000 and sections from the back of 400 and 500 leave width
                // 600, then 100. A third section of 800 is the boundary one and gives only its
                // spaces from Resident.ZEnd − 100.
                if (sectionsOneLayer[i].Length < width)
                {
                    width = width - sectionsOneLayer[i].Length;

                    sectionWithAccompanies.Add(sectionsOneLayer[i], sectionsOneLayer[i].Acompanys);
                }
                else
                {
                    // The section that crosses the depth boundary gives only the part of its
                    // spaces behind the boundary. Earlier sections lie outside the tail and are
                    // not collected.
                    VolumeList volAccompaniesTail = sectionsOneLayer[i].Acompanys.Clone();

                    volAccompaniesTail = GetTailAccompanies(volAccompaniesTail, sectionsOneLayer[i].Resident.ZEnd - width);
                    sectionWithAccompanies.Add(sectionsOneLayer[i], volAccompaniesTail);
                    break;
                }

            }


            setupCutted.SortBySequenceAndSize();


            for (int i = 0; i < sectionsOneLayer.Count; i++)
            {

                Section sectiontobeChanged = sectionsOneLayer[i];
                if (sectionWithAccompanies.ContainsKey(sectiontobeChanged))
                {
                    VolumeList volumesChanged = sectionWithAccompanies[sectiontobeChanged];

                    BlockList blockstobeChanged = sectiontobeChanged.InnerBlocks.Clone();
                    // The section is rebuilt from blockstobeChanged and volumesChanged as they
                    // stand after this by-ref call, and it keeps its Resident space.
                    BlockList blockChanged = LoadPlanner.PackPackages(ref volumesChanged, ref setupCutted, ref blockstobeChanged, ref weight, true, 7, false);

                    if (blockChanged != null && blockChanged.Count > 0)
                    {
                        Section sectionNew = new Section(blockstobeChanged, sectiontobeChanged.Resident, volumesChanged, SectionDir.Z);
                        sectionsOneLayer[i] = sectionNew;

                    }
                }
            }





        }

        /// <summary>
        /// Returns the parts of the spaces that lie at or behind tailStart along Z. Consumed spaces
        /// and spaces ending before tailStart are dropped, spaces starting after it are kept as
        /// they are, and spaces straddling it are cloned and cut to start at tailStart. Example: a
        /// space from Z 100 to 400 with tailStart 250 becomes one starting at 250 with size 150.
        /// Comparisons use a 1E-05 tolerance.
        /// </summary>
        private VolumeList GetTailAccompanies(VolumeList accompaniesTail, float tailStart)
        {
            VolumeList accompaniesNew = new VolumeList();
            foreach (Volume volume in accompaniesTail)
            {
                if (volume.IsConsumed())
                {
                    continue;
                }

                if (volume.ZEnd < tailStart + 1E-05f)
                {
                    continue;
                }

                if (volume.ZPos > tailStart - 1E-05f)
                {
                    accompaniesNew.Add(volume);
                }
                else
                {
                    Volume volumeNew = volume.Clone();
                    volumeNew.ZPos = tailStart;
                    volumeNew.ZSize = volume.ZEnd - tailStart;
                    accompaniesNew.Add(volumeNew);
                }
            }

            return accompaniesNew;
        }

        /// <summary>
        /// Packs one section from the start of the tail to the end of the volume. tailStart is the
        /// layer's total length, so ZPos + tailStart − tail length is where the tail begins.
        /// restPackage holds the remaining packages plus the tail's, so subtracting
        /// packageListToCut leaves the tail's packages. The section is returned only if all of
        /// those are placed; otherwise the method returns null.
        /// </summary>
        private Section ArrangeSectionB4Tail(PackageList packageListToCut, PackageList restPackage, float weight, float tailStart, Volume oringnalPackage, SectionList tailSections)
        {
            Volume valuReduced = oringnalPackage.Clone();
            valuReduced.ZPos = oringnalPackage.ZPos + tailStart - tailSections.TotalLength;
            valuReduced.ZSize = oringnalPackage.ZEnd - valuReduced.ZPos;
            restPackage.SortBySequenceAndSize();


            PackageList restPackageOn = restPackage.Clone();
            restPackageOn.SubtractQuantities(packageListToCut);
            restPackageOn.RemoveEmpty();

            VolumeList cuboidSpaceListLeft;
            BlockList blockList = PackingHeuristics.PackGreedyByWeight(restPackage, valuReduced, weight, partitionBoard.GetBlocks(), true, false, out cuboidSpaceListLeft);
            float contrain_1 = BlockPacker.GetLoadingRate(blockList, valuReduced);
            // Below a loading rate of 0.618, ArrangeBackst, which tries several depths, is run as
            // well, and the higher rate is kept.
            if (contrain_1 < 0.618f)
            {
                VolumeList cuboidSpaceListLeft2 = new VolumeList();

                BlockList blockList2 = ArrangeBackst(restPackage, valuReduced, weight, partitionBoard.GetBlocks(), out cuboidSpaceListLeft2);
                if (BlockPacker.GetLoadingRate(blockList2, valuReduced) > BlockPacker.GetLoadingRate(blockList, valuReduced))
                {
                    blockList = blockList2;
                    cuboidSpaceListLeft = cuboidSpaceListLeft2;

                }
            }



            restPackageOn.SubtractQuantities(blockList.ToPackageList());
            if (restPackageOn.TotalNumber == 0)
            {
                return new Section(blockList, valuReduced, cuboidSpaceListLeft, SectionDir.Z);
            }
            else
            {
                return null;



            }

        }

        /// <summary>
        /// Tries up to five section depths taken from the cuboid Z sizes of the packages that
        /// GetPreviousSequencePackages returns for the highest order. Each try packs by sequence on
        /// a fresh package clone seeded with the board's blocks, and the best loading rate is kept.
        /// The rate is measured against the full space, not the shortened one. If no try scores
        /// above zero, an empty block list and an empty space list are returned.
        /// </summary>
        private BlockList ArrangeBackst(PackageList packagesToUse, Volume cuboidSpacingPackage, float weight, BlockList blocksForBoard, out VolumeList cuboidSpacingLeftList)
        {





            int maxOrder = packagesToUse.MaxOrder;
            packagesToUse.GetPackagesBySequence(maxOrder);
            PackageList runt2 = packagesToUse.GetPreviousSequencePackages(maxOrder);



            List<float> lengthList = GetDeepthListFormPackage(runt2, cuboidSpacingPackage.ZSize);

            float Usage = 0;

            VolumeList cuboidSpacingLeftList1 = new VolumeList();

            BlockList blockListChosed = new BlockList();


            for (int i = 0; i < lengthList.Count; i++)
            {
                Volume cuboidSpacingLeftNew = cuboidSpacingPackage.Clone();
                cuboidSpacingLeftNew.ZSize = lengthList[i];
                VolumeList cuboidSpacingTryList = new VolumeList();
                cuboidSpacingTryList.Add(cuboidSpacingLeftNew.Clone());
                PackageList packagesToUseCuts = packagesToUse.Clone();


                float weightTry = weight;


                BlockList blockArrangeTryed = new BlockList();
                if (blocksForBoard.Count > 0)
                {
                    blockArrangeTryed.AddRange(blocksForBoard);
                }
                BlockList blockArrangetried = LoadPlanner.PackBySequence(ref cuboidSpacingTryList, ref packagesToUseCuts, ref blockArrangeTryed, ref weightTry);


                float newUsage = BlockPacker.GetLoadingRate(blockArrangetried, cuboidSpacingPackage);

                // Strict > keeps the earlier, deeper try on a tie.
                if (newUsage > Usage)
                {
                    Usage = newUsage;
                    blockListChosed = blockArrangetried;
                    cuboidSpacingLeftList1 = cuboidSpacingTryList;

                }




            }
            cuboidSpacingLeftList = cuboidSpacingLeftList1;

            return blockListChosed;
        }

        /// <summary>
        /// Gathers the distinct cuboid Z sizes no larger than lenMax and returns the five largest,
        /// biggest first. Example: sizes 200, 300, 300, 500 and 1200 with lenMax 1000 give 500,
        /// 300, 200. Duplicates are found by exact float equality.
        /// </summary>
        private List<float> GetDeepthListFormPackage(PackageList runt2, float lenMax)
        {

            List<float> sizeList = new List<float>();

            foreach (Package package in runt2)
            {

                foreach (Cuboid cuboid in package.CuboidsForUse)
                {
                    if (cuboid.ZSize > lenMax)
                    {
                        continue;
                    }

                    if (sizeList.Contains(cuboid.ZSize))
                    {
                        continue;
                    }

                    sizeList.Add(cuboid.ZSize);

                }
            }
            sizeList.Sort();

            List<float> lengthListReturn = new List<float>();
            for (int i = sizeList.Count - 1; i >= 0; i--)
            {
                lengthListReturn.Add(sizeList[i]);
                if (lengthListReturn.Count >= 5)
                {
                    break;
                }
            }

            return lengthListReturn;

        }

        /// <summary>
        /// Looks at the last one up to depth sections. For each tail it returns the tail's packages
        /// to a trial list, extends volumeLeft back by the tail's length, and packs the best layer
        /// there. The gain is the packed volume minus the tail's old volume. The tail with the
        /// largest positive gain is replaced by one new section over the extended space, and
        /// volumeLeft, weight and the package list are then moved past it.
        /// </summary>
        private void ExpandArrangeVertical(ref SectionList sectionsPassageCutted, ref PackageList packageListSortedbySetup, ref float weight, ref Volume volumeLeft, BlockList placedBlockList, bool isMixed, int depth)
        {

           volumeLeft.RefreshRestLayerState(placedBlockList);

            //扩充放置范围
            SectionList sectionTail = new SectionList();
            BlockList sectionsTailaddedBlocks = new BlockList();
            VolumeList volumeBuffers = new VolumeList();
           
            int indexChosed = -1;
            float maxspacerate = 0f;
            //纵向扫描，扩充区域。
     
            for (int i = sectionsPassageCutted.Count - 1; i >= 0 && i >= sectionsPassageCutted.Count - depth; i--)
            {
                sectionTail.Add(sectionsPassageCutted[i]);
                PackageList packageListTry = packageListSortedbySetup.Clone();
                foreach (var section in sectionTail)

                {
                    packageListTry.AddQuantities(section.InnerBlocks.ToPackageList());
                }

                Volume volumeLeftReset_01 = volumeLeft.Clone();
                volumeLeftReset_01.ZSize = volumeLeftReset_01.ZSize + sectionTail.TotalLength;
                volumeLeftReset_01.ZPos = volumeLeftReset_01.ZPos - sectionTail.TotalLength;

                // A trial list spanning more than one sequence order stops the scan, so mixed
                // orders are never repacked together.
                if (packageListTry.MaxOrder > packageListTry.MinOrder)
                {
                    break;
                }


                VolumeList volumeBufferTry = new VolumeList();
                BlockList sectionsTailaddedBlocksTry =
                     PackingHeuristics.PackBestLayer(packageListTry, volumeLeftReset_01, weight, placedBlockList, out volumeBufferTry);

                float spacerateTry = sectionsTailaddedBlocksTry.TotalVolume - sectionTail.TotalVolume;
                if ( spacerateTry> maxspacerate )
                {
                    indexChosed = i;
                    sectionsTailaddedBlocks = sectionsTailaddedBlocksTry;
                    maxspacerate = spacerateTry;
                    volumeBuffers = volumeBufferTry;

                    // When every package in the trial list is packed, the scan ends early.
                    if (sectionsTailaddedBlocksTry.TotalNumber == packageListTry.TotalNumber)
                    {
                        break;
                    }
                }



            }
            if (indexChosed >= 0)
            {

                // Removal runs from the back, giving back weight and packages and growing
                // volumeLeft backwards section by section.
                for (int i = sectionsPassageCutted.Count - 1; i >= indexChosed; i--)
                {
                    weight = weight + sectionsPassageCutted[i].Weight;
                    packageListSortedbySetup.AddQuantities(sectionsPassageCutted[i].InnerBlocks.ToPackageList());
                    volumeLeft.ZSize = volumeLeft.ZSize + sectionsPassageCutted[i].Length;
                    volumeLeft.ZPos = volumeLeft.ZPos - sectionsPassageCutted[i].Length;

                    sectionsPassageCutted.RemoveAt(i);

                }

                // The new section is built on volumeLeft as it stands after the tail was given
                // back, so it starts where the tail started.
                Section sectionTargeted = new Section(sectionsTailaddedBlocks, volumeLeft, volumeBuffers, SectionDir.Z);
                sectionsPassageCutted.Add(sectionTargeted);

                weight = weight - sectionTargeted.Weight;
                packageListSortedbySetup.SubtractQuantities(sectionTargeted.InnerBlocks.ToPackageList());
                volumeLeft.ZSize = volumeLeft.ZSize - sectionTargeted.Length;
                volumeLeft.ZPos = volumeLeft.ZPos + sectionTargeted.Length;

            }
        }





    }
}
