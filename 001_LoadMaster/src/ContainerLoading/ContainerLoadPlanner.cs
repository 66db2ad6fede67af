/*
 * Plans one container load in stages. Goods are first grouped into piled columns by a column
 * planner, a section planner lays those columns into the container, and the free space left around
 * the placed blocks is measured as inner, outer and top volume lists. Whatever did not fit is
 * broken back down: inner-case blocks are grouped by a pack index and recombined into whole
 * patterns, and other blocks go back to the loose goods list. Loose goods can then be packed into
 * the measured free volumes, with each pattern placed all-or-nothing before the remaining goods.
 * Per-call state (the options, the pattern dictionaries, and the pack-index map with its counter)
 * lives in fields that PackContainer resets, and the pack index written onto each block is the key
 * that ties it back to its goods in that map.
 */
using System;
using System.Collections.Generic;
using BlockComposition;
using BlockPacking;
using BlockPlanning;
using CargoLoading;
using ContainerPacking;
using DisplayOptions;
using LoadCaching;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using Packing;
using Packing.Blocks;
using VolumePacking;

namespace ContainerLoading
{
    /// <summary>
    /// The fields hold per-call state that PackContainer resets on every call, so overlapping calls
    /// on one instance would share and overwrite it.
    /// </summary>
    internal class ContainerLoadPlanner : IContainerPacker
    {
        /// <summary>
        /// Maps each pack index written onto blocks to the goods package whose pattern those blocks
        /// came from; CollectInnerCases, CombineSurplusInnerCases and LoadSurplusInnerCases look
        /// keys up here, so every index stamped by SetInnerCaseSku must be added here first.
        /// </summary>
        private Dictionary<int, Package> _innerCasePackageMap;
        /// <summary>
        /// Next free pack index. It is used and then incremented in the same statement, so indexes
        /// within one call are 0, 1, 2 and so on, and the map's Add never sees a duplicate key.
        /// </summary>
        private int totalInnerCaseCount;
        /// <summary>
        /// Pattern block lists keyed by goods type; GenerateCachesForMiddle slices them by height
        /// and DivideIntoPatternPackages turns them into per-set quantities.
        /// </summary>
        private Dictionary<Guid, BlockList> _normalPatterns;
        /// <summary>
        /// Pattern package lists keyed by goods type. A goods type present here is loaded one
        /// complete pattern at a time, and CombineSurplusInnerCases counts how many full sets the
        /// leftovers still make.
        /// </summary>
        private Dictionary<Guid, PackageList> _specialTypePackages;
        private LoadingOption _LoadingOption;

        #region 接口方法

        /// <summary>
        /// Order matters: the column and section planners must run before the free volumes can be
        /// measured, and the leftover breakdown needs the section planner's unplaced remainder.
        /// </summary>
        public PackedContainer PackContainer(PackingContext context)
        {
            // Restarting the index at zero matches the fresh map created below, so indexes from an
            // earlier call cannot collide.
            totalInnerCaseCount = 0;
            _LoadingOption = context.GetOptions();
            // The context must really be a PackageLoadContext; otherwise the cast yields null and
            // the GetContainer call below fails.
            PackageLoadContext loadContext = context as PackageLoadContext;
            PackageList goodsToLoad = context.GetPackages().Clone();
            // Works on the clone, so the context's own list is left untouched. The returned list
            // without inner cases is the one the column planner consumes.
            PackageList noInnerCaseGoodsToLoad = context.SplitUpCasePackages(goodsToLoad);
            // The full available list is kept separately and is used only for the final
            // loose-goods pass in LoadLeftGoods.
            goodsToLoad = goodsToLoad.GetAvailablePackages();
            Container container = loadContext.GetContainer();
            Dictionary<Guid, PackedContainer> packedContainers = loadContext.GetPackedContainers();
            _specialTypePackages = loadContext.GetPackageLists();
            _normalPatterns = loadContext.GetBlockLists();
            _innerCasePackageMap = new Dictionary<int, Package>();
            // Sorting first fixes the order in which the column planner meets the goods.
            noInnerCaseGoodsToLoad.SortByPartitionAndSize();
            // Passing false always selects the plain column-planner path here; the cached stacking
            // path below is reached only when isMiddle is true.
            PackageList packages = PackageSpecialTypeGoodsToLoad(ref noInnerCaseGoodsToLoad, container, packedContainers, false);
            // After this call, packages holds only the quantities the section planner could not
            // place, because NormalPallet subtracts the placed ones.
            BlockList blockOutput = NormalPallet(container, ref packages);
            VolumeList innerAvailableVolumes = new VolumeList();
            VolumeList outerAvailableVolumes = new VolumeList();
            VolumeList topAvailableVolumes = new VolumeList();
            // With no placed blocks, the whole available volume becomes a single inner volume and
            // the outer and top lists stay empty.
            CalculateLeftAvailableVolumes(container, ref blockOutput, ref innerAvailableVolumes, ref outerAvailableVolumes, ref topAvailableVolumes);
            // Neighbouring outer volumes are merged only when naked cross-stacking is allowed,
            // giving larger spaces for the later fill passes.
            if (_LoadingOption.AllowNakedCrossOnPallet)
            {
                outerAvailableVolumes.MergeZSimilarNeighbours();
                outerAvailableVolumes.MergeXDirSimilarNeighbourVolumes();
            }
            Dictionary<int, PackageList> surplusInnerCase = new Dictionary<int, PackageList>();
            // Breaks the unplaced column packages back into loose goods and pack-index groups of
            // inner cases; complete patterns rebuilt from those groups are added back into the
            // goods list.
            SetInnerCaseSku(packages, ref noInnerCaseGoodsToLoad, ref surplusInnerCase);
            // The placed blocks are flattened before any fill pass adds more blocks to the result.
            BlockList afterSurplusInnerCaseBlockList = BlockPacker.FlattenPackages(blockOutput);
            // When direct loading is off, the leftover goods are simply not placed and the result
            // holds only the palletised blocks.
            if (_LoadingOption.AllowGoodsDirectlyIntoContainer)
            {
                afterSurplusInnerCaseBlockList = FillLeftVolumeWithMixedGoods(ref goodsToLoad, ref noInnerCaseGoodsToLoad, ref surplusInnerCase, container, afterSurplusInnerCaseBlockList, ref innerAvailableVolumes, ref outerAvailableVolumes, ref topAvailableVolumes);
            }
            // The third volume slot is passed an empty list, and the outer volumes are not part of
            // the returned container.
            return new PackedVolumeContainer(container, afterSurplusInnerCaseBlockList, new VolumeList(), topAvailableVolumes, innerAvailableVolumes);
        }
        #endregion

        #region 私有方法
        #region 装剩余混装货物
        private BlockList FillLeftVolumeWithMixedGoods(ref PackageList allGoodsToLoad, ref PackageList goodsToLoad, ref Dictionary<int, PackageList> surplusInnerCase, Container container, BlockList blockOutput, ref VolumeList innerAvailableVolumes, ref VolumeList outerAvailableVolumes, ref VolumeList topAvailableVolumes)
        {
            // Remaining load capacity, for example MaxLoad 20000 minus 14500 already placed gives
            // 5500 for the fill passes.
            float remainingWeight = container.MaxLoad - blockOutput.TotalWeight;
            #region 将余下货物装进去
            LeftGoodsToLoad(ref blockOutput, ref allGoodsToLoad, ref goodsToLoad, ref surplusInnerCase, ref innerAvailableVolumes, ref outerAvailableVolumes, ref topAvailableVolumes, remainingWeight);
            #endregion
            return blockOutput;
        }

        /// <summary>
        /// Selects between the cached stacking path (isMiddle true) and the plain column-planner
        /// path; both consume goodsToLoad by reference.
        /// </summary>
        private PackageList PackageSpecialTypeGoodsToLoad(ref PackageList goodsToLoad, Container container, Dictionary<Guid, PackedContainer> packedContainers, bool isMiddle)
        {
            PackageList packages = null;
            if (isMiddle)
            {
                packages = GetMixedGoodsWithMiddleCalculation(ref goodsToLoad, container, packedContainers);
            }
            else
            {
                packages = GetMixedGoodsWithoutMiddleCalculation(ref goodsToLoad, container);
            }
            return packages;
        }

        /// <summary>
        /// Lets the column planner pile goods over the whole container volume up to its maximum
        /// load, requiring the configured overlap rate. When same-type piling is preferred, only
        /// full layers are built.
        /// </summary>
        private PackageList GetMixedGoodsWithoutMiddleCalculation(ref PackageList goodsToLoad, Container container)
        {
            ColumnPlanner planner = new ColumnPlanner(new LayoutOptions
            {
                SimilarFootprintFirst = false,
                FullLayersOnly = _LoadingOption.PreferPileSameTypePalletFirst,
                RequiredOverlapRate = _LoadingOption.PilePalletRequiredOverlapRate,
                AllowPile = true
            });
            Volume volume = new Volume(container);
            return planner.PackAll(ref goodsToLoad, volume, container.MaxLoad);
        }

        /// <summary>
        /// Builds the per-package stack cache first, then pairs and merges stacks; the context's
        /// packed-container dictionary decides which goods types are cached.
        /// </summary>
        private PackageList GetMixedGoodsWithMiddleCalculation(ref PackageList goodsToLoad, Container container, Dictionary<Guid, PackedContainer> packedContainers)
        {
            Dictionary<Package, PackageList> cache = GenerateCacheWithMiddleCalculation(goodsToLoad, container, packedContainers);
            return ApplyToPalletPackages(goodsToLoad, cache, container, packedContainers);
        }
        #endregion

        #region 剩余商品装箱
        private void LeftGoodsToLoad(ref BlockList blockOutput, ref PackageList allGoodsToLoad, ref PackageList goodsToLoad, ref Dictionary<int, PackageList> surplusInnerCase, ref VolumeList innerAvailableVolumes, ref VolumeList outerAvailableVolumes, ref VolumeList topAvailableVolumes, float remainingWeight)
        {
            // Inner-case goods are placed first, while their weight is passed by value.
            // The weight of the blocks they add is then deducted before LoadLeftGoods runs.
            float weightBeforeInnerCases = blockOutput.TotalWeight;
            LoadInnerCasePackages(ref blockOutput, ref goodsToLoad, ref innerAvailableVolumes, ref topAvailableVolumes, ref outerAvailableVolumes, remainingWeight);
            remainingWeight -= blockOutput.TotalWeight - weightBeforeInnerCases;
            LoadLeftGoods(ref blockOutput, ref allGoodsToLoad, ref outerAvailableVolumes, ref topAvailableVolumes, ref innerAvailableVolumes, ref remainingWeight);
        }

        /// <summary>
        /// Each pass of the inner loop tries to place one complete pattern for the current goods.
        /// On success the goods quantity drops by one; on failure every piece of state is restored
        /// and the loop moves to the next goods, so a pattern is never left half placed.
        /// </summary>
        private void LoadInnerCasePackages(ref BlockList blocks, ref PackageList goods, ref VolumeList innerVolumes, ref VolumeList topVolumes, ref VolumeList outerVolumes, float remainingWeight)
        {
            // workBlocks carries every block placed so far into each PackPackages call, while
            // blocks receives only pattern sets that were completed.
            BlockList workBlocks = blocks.Clone();
            for (int i = 0; i < goods.Count; i++)
            {
                // Only goods whose type has a pattern list are handled here; other goods wait for
                // LoadLeftGoods.
                if (_specialTypePackages.ContainsKey(goods[i].GoodsTypeID))
                {
                    while (goods[i].Quantity > 0)
                    {
                        // Snapshots taken before each attempt are what the failure branch
                        // restores; AddCustomPackage mutates all of these by reference.
                        VolumeList outerBackup = outerVolumes.Clone();
                        VolumeList topBackup = topVolumes.Clone();
                        VolumeList innerBackup = innerVolumes.Clone();
                        float weightBackup = remainingWeight;
                        BlockList blocksBackup = workBlocks.Clone();
                        // The stored pattern is cloned so that placing one set does not drain the
                        // shared definition used by later sets and by CombineSurplusInnerCases.
                        PackageList patternPackages = _specialTypePackages[goods[i].GoodsTypeID].Clone();
                        BlockList newBlocks = AddCustomPackage(ref outerVolumes, ref topVolumes, ref innerVolumes, ref remainingWeight, ref patternPackages, ref workBlocks);
                        // Zero left means every piece of the pattern found space; for example, a
                        // pattern of 12 pieces with 11 placed counts as a failure and is rolled
                        // back.
                        if (patternPackages.TotalNumber == 0)
                        {
                            _innerCasePackageMap.Add(totalInnerCaseCount, goods[i]);
                            SetInnerCaseSku(newBlocks, totalInnerCaseCount++, goods[i].ID);
                            blocks.AddRange(newBlocks);
                            goods[i].Quantity -= 1;
                        }
                        else
                        {
                            // Reassigning the references discards any partial placement from this
                            // attempt. The caller's blocks list was never touched, because it is
                            // only appended to on success.
                            outerVolumes = outerBackup;
                            topVolumes = topBackup;
                            innerVolumes = innerBackup;
                            remainingWeight = weightBackup;
                            workBlocks = blocksBackup;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs the whole goods list in one AddCustomPackage call with no rollback, so partial
        /// placement is kept and the goods list and remaining weight are left reduced for the
        /// caller.
        /// </summary>
        private void LoadLeftGoods(ref BlockList blocks, ref PackageList goods, ref VolumeList outerVolumes, ref VolumeList topVolumes, ref VolumeList innerVolumes, ref float remainingWeight)
        {
            BlockList workBlocks = blocks.Clone();
            BlockList newBlocks = AddCustomPackage(ref outerVolumes, ref topVolumes, ref innerVolumes, ref remainingWeight, ref goods, ref workBlocks);
            if (newBlocks != null && newBlocks.Count > 0)
            {
                blocks.AddRange(newBlocks);
            }
        }

        /// <summary>
        /// Places each pack-index group all-or-nothing with the same backup-and-restore scheme as
        /// LoadInnerCasePackages, starting from an empty working block list. A second pass then
        /// checks whether any group still has cases left.
        /// </summary>
        private void LoadSurplusInnerCases(ref BlockList blocks, ref Dictionary<int, PackageList> surplusInnerCase, ref VolumeList topFillVolumes, ref VolumeList sideFillVolumes, ref VolumeList restVolumes, ref float remainingWeight)
        {
            BlockList workBlocks = new BlockList();
            foreach (int key in surplusInnerCase.Keys)
            {
                VolumeList topFillBackup = topFillVolumes.Clone();
                VolumeList sideFillBackup = sideFillVolumes.Clone();
                VolumeList restBackup = restVolumes.Clone();
                BlockList blocksBackup = workBlocks.Clone();
                float weightBackup = remainingWeight;
                // Clones the group so that a failed attempt leaves the dictionary's counts
                // unchanged; only a success subtracts what was placed from the stored group.
                PackageList innerCases = surplusInnerCase[key].Clone();
                BlockList newBlocks = AddCustomPackage(ref topFillVolumes, ref sideFillVolumes, ref restVolumes, ref remainingWeight, ref innerCases, ref workBlocks);
                if (innerCases.TotalNumber == 0)
                {
                    SetInnerCaseSku(newBlocks, key, _innerCasePackageMap[key].ID);
                    surplusInnerCase[key].SubtractQuantities(newBlocks.ToPackageList());
                    if (newBlocks != null && newBlocks.Count > 0)
                    {
                        blocks.AddRange(newBlocks);
                    }
                }
                else
                {
                    restVolumes = restBackup;
                    sideFillVolumes = sideFillBackup;
                    topFillVolumes = topFillBackup;
                    workBlocks = blocksBackup;
                    remainingWeight = weightBackup;
                }
            }
            // When any group still has cases, every block in blocks whose pack index is a key of
            // the dictionary is removed, not only the blocks of that one group; repeating this for
            // further groups removes nothing more.
            foreach (int key in surplusInnerCase.Keys)
            {
                if (surplusInnerCase[key].TotalNumber > 0)
                {
                    BlockList removedBlocks = new BlockList();
                    foreach (Block block in blocks)
                    {
                        if (surplusInnerCase.ContainsKey(block.GetPackIndex()))
                        {
                            removedBlocks.Add(block);
                        }
                    }
                    foreach (Block block in removedBlocks)
                    {
                        blocks.Remove(block);
                    }
                }
            }
        }

        /// <summary>
        /// Places each pack-index group with no clone and no rollback, so partly placed groups
        /// stay, and returns only the new blocks without adding them to any existing list.
        /// </summary>
        private BlockList LoadInnerCaseGroups(ref Dictionary<int, PackageList> surplusInnerCase, ref VolumeList topFillVolumes, ref VolumeList sideFillVolumes, ref VolumeList restVolumes, ref float remainingWeight)
        {
            BlockList result = new BlockList();
            BlockList workBlocks = new BlockList();
            foreach (int key in surplusInnerCase.Keys)
            {
                PackageList innerCases = surplusInnerCase[key];
                BlockList newBlocks = AddCustomPackage(ref topFillVolumes, ref sideFillVolumes, ref restVolumes, ref remainingWeight, ref innerCases, ref workBlocks);
                SetInnerCaseSku(newBlocks, key, _innerCasePackageMap[key].ID);
                if (newBlocks != null && newBlocks.Count > 0)
                {
                    result.AddRange(newBlocks);
                }
            }
            return result;
        }

        /// <summary>
        /// Tries up to three volume lists in order of priority, and each later pass sees only what
        /// the earlier ones left; for example, with 10 packages, if the first pass places 6 the
        /// second pass gets 4. The first two passes depend on the TopFill and SideFill options,
        /// while the last always runs. LoadInnerCasePackages and LoadLeftGoods pass the outer, top
        /// and inner lists in that order.
        /// </summary>
        private BlockList AddCustomPackage(ref VolumeList topFillVolumes, ref VolumeList sideFillVolumes, ref VolumeList restVolumes, ref float remainingWeight, ref PackageList tempPackages, ref BlockList blocks)
        {
            BlockList result = new BlockList();
            // Every pass is skipped once the package list is empty, which avoids calls that have
            // nothing to place.
            if (tempPackages.TotalNumber > 0 && _LoadingOption.TopFill)
            {
                BlockList newBlocks = VolumeFilling.LoadPlanner.PackPackages(ref topFillVolumes, ref tempPackages, ref blocks, ref remainingWeight, true, 7, true);
                if (newBlocks != null && newBlocks.Count > 0)
                    result.AddRange(newBlocks);
            }
            if (tempPackages.TotalNumber > 0 && _LoadingOption.SideFill)
            {
                BlockList newBlocks = VolumeFilling.LoadPlanner.PackPackages(ref sideFillVolumes, ref tempPackages, ref blocks, ref remainingWeight, true, 7, true);
                if (newBlocks != null && newBlocks.Count > 0)
                {
                    result.AddRange(newBlocks);
                }
            }
            // The last list is tried regardless of the options, so goods can still land there when
            // both fill options are off.
            if (tempPackages.TotalNumber > 0)
            {
                BlockList newBlocks = VolumeFilling.LoadPlanner.PackPackages(ref restVolumes, ref tempPackages, ref blocks, ref remainingWeight, true, 7, true);
                if (newBlocks != null && newBlocks.Count > 0)
                    result.AddRange(newBlocks);
            }
            return result;
        }
        #endregion

        #region 货物正好承载
        /// <summary>
        /// Runs in two steps: the unplaced packages are split into loose goods and pack-index
        /// groups, and then whole pattern sets recovered from the groups are added back to the
        /// loose goods.
        /// </summary>
        private void SetInnerCaseSku(PackageList packages, ref PackageList goodsLeft, ref Dictionary<int, PackageList> surplusInnerCase)
        {
            CollectInnerCases(packages, ref goodsLeft, ref surplusInnerCase);
            PackageList fullPackages = CombineSurplusInnerCases(ref surplusInnerCase, _innerCasePackageMap);
            if (fullPackages != null && fullPackages.Count > 0)
            {
                goodsLeft.AddQuantities(fullPackages);
            }
        }

        /// <summary>
        /// Every package with a non-zero quantity must be a BlockListPackage, because the cast
        /// result is dereferenced without a check.
        /// </summary>
        private void CollectInnerCases(PackageList packages, ref PackageList goodsLeft, ref Dictionary<int, PackageList> surplusInnerCase)
        {
            foreach (Package package in packages)
            {
                if (package.Quantity != 0)
                {
                    BlockListPackage blockPackage = package as BlockListPackage;
                    foreach (Block block in blockPackage.GetBlockList())
                    {
                        if (block.CuboidType.PackageType.CaseType == EncaseType.InnerCase)
                        {
                            Package innerPackage = block.ToPackage();
                            // Scales a block's count by how many copies of its package were
                            // unplaced; for example, 4 inner cases in a block of a package with
                            // quantity 3 adds 12 to that pack index's group.
                            innerPackage.Quantity *= blockPackage.Quantity;
                            if (!surplusInnerCase.ContainsKey(block.GetPackIndex()))
                            {
                                PackageList packageListTemp = new PackageList();
                                packageListTemp.Add(innerPackage);
                                surplusInnerCase.Add(block.GetPackIndex(), packageListTemp);
                            }
                            else
                            {
                                surplusInnerCase[block.GetPackIndex()].AddPackage(innerPackage);
                            }
                        }
                        else
                        {
                            // Blocks that are not inner cases go back to the loose goods list,
                            // scaled by the same package quantity.
                            goodsLeft.AddPackageScaled(block.ToPackage(), blockPackage.Quantity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each group it counts how many complete pattern sets the leftovers still form,
        /// removes those sets from the group and returns one clone of the mapped goods package per
        /// group with that count as its quantity. Every key must exist in the pack-index map, and
        /// its goods type must exist in the pattern dictionary.
        /// </summary>
        private PackageList CombineSurplusInnerCases(ref Dictionary<int, PackageList> surplusInnerCase, Dictionary<int, Package> packageMap)
        {
            PackageList result = new PackageList();
            foreach (int key in surplusInnerCase.Keys)
            {
                PackageList innerCases = surplusInnerCase[key];
                Package package = packageMap[key];
                PackageList pattern = _specialTypePackages[package.GoodsTypeID];
                // If this returns 2, two times each pattern quantity is subtracted below and the
                // emitted clone carries quantity 2; a result of 0 leaves the group untouched.
                int cch = innerCases.CountFittingSets(pattern);
                if (cch > 0)
                {
                    Package fullPackage = package.Clone();
                    fullPackage.Quantity = cch;
                    result.Add(fullPackage);
                    innerCases.SubtractScaledQuantities(pattern, cch);
                }
            }
            return result;
        }

        /// <summary>
        /// Total case count left over across all pack-index groups.
        /// </summary>
        private int _SumAllPackageNumber(Dictionary<int, PackageList> surplusInnerCase)
        {
            int totalNumber = 0;
            foreach (int key in surplusInnerCase.Keys)
            {
                totalNumber += surplusInnerCase[key].TotalNumber;
            }
            return totalNumber;
        }

        /// <summary>
        /// Keyed by goods-type Guid rather than pack index, each type's block pattern is used as a
        /// per-set recipe. The number of whole sets that PackageList.Divide reports is removed from
        /// both the loose goods and that type's group, and the matching package is emitted with
        /// that quantity.
        /// </summary>
        private PackageList DivideIntoPatternPackages(ref PackageList goodsLeft, ref Dictionary<Guid, PackageList> surplusInnerCase, PackageList packages, Dictionary<Guid, PackedContainer> packedContainers)
        {
            PackageList result = new PackageList();
            foreach (Guid id in surplusInnerCase.Keys)
            {
                PackageList tempPackages1 = _normalPatterns[id].ToPackageList();
                int cch = PackageList.Divide(goodsLeft, tempPackages1);
                if (cch > 0)
                {
                    Package package = packages.FindByIdentifier(id).Clone();
                    package.Quantity = cch;
                    result.Add(package);
                    goodsLeft.SubtractScaledQuantities(tempPackages1, cch);
                    surplusInnerCase[id].SubtractScaledQuantities(tempPackages1, cch);
                }
            }
            return result;
        }
        #endregion

        #region 计算剩余商品装箱
        /// <summary>
        /// Fills the three volume lists by reference from the layout of the placed blocks inside a
        /// clone of the container's available volume, so the container keeps its own volume
        /// unchanged.
        /// </summary>
        private void CalculateLeftAvailableVolumes(Container container, ref BlockList output, ref VolumeList innerAvailableVolumes, ref VolumeList outerAvailableVolumes, ref VolumeList topAvailableVolumes)
        {
            if (output != null && output.Count > 0)
            {
                // Without naked cross-stacking, the blocks are split into units before layout,
                // which changes how the free volumes are measured.
                if (!_LoadingOption.AllowNakedCrossOnPallet)
                    output = output.SplitIntoUnits();
                BlockPacker.LayoutBlocks(ref output, container.AvailableVolume.Clone(), ref innerAvailableVolumes, ref outerAvailableVolumes, ref topAvailableVolumes);
            }
            else
            {
                innerAvailableVolumes.Add(container.AvailableVolume.Clone());
            }
        }

        /// <summary>
        /// Runs the section planner over the container's available volume with no pre-placed
        /// blocks, using the default (zero) fill mode as the primary direction. The placed
        /// quantities are subtracted from the packages, so the caller is left holding the unplaced
        /// remainder.
        /// </summary>
        private BlockList NormalPallet(Container container, ref PackageList packages)
        {
            Volume volume = container.AvailableVolume.Clone();
            float maxLoad = container.MaxLoad;
            IBlockPlanner planner = new SectionPlanning.LoadPlanner();
            VolumeLoadPlan loadPlan = new VolumeLoadPlan(volume, packages, maxLoad, new BlockList(), null, planner, _LoadingOption, false);
            loadPlan.SetPrimaryDirection(default(FillMode));
            BlockList blocks = loadPlan.ProvideBlocks();
            packages.SubtractQuantities(blocks.ToPackageList());
            return blocks;
        }
        #endregion

        #region 定制箱
        /// <summary>
        /// Walks the cached stacks in sequence-and-volume order. A package's stacks are emitted as
        /// they are, unless a package of similar footprint can be merged into its last, partly
        /// filled stack; in that case the merged cuboid is emitted and the partner becomes the next
        /// package examined. Each processed package goes into history so that it is chosen only
        /// once.
        /// </summary>
        private PackageList ApplyToPalletPackages(PackageList packages, Dictionary<Package, PackageList> cache, Container container, Dictionary<Guid, PackedContainer> packedContainers)
        {
            float maxLoad = container.MaxLoad;
            float lengthXWidth = container.LengthForUse * container.WidthForUse;
            PackageList result = new PackageList();
            packages.SortBySequenceAndVolume();
            List<Package> history = new List<Package>();
            Package bottomPackage = null;
            while (true)
            {
                if (bottomPackage == null)
                {
                    // A new base is fetched only when the previous step did not hand over a paired
                    // package to continue with.
                    bottomPackage = GetAvailableComparePackage(packages, cache, history);
                }
                if (bottomPackage == null)
                    break;
                PackageList packageList = cache[bottomPackage];
                // A package whose stacks exceed the load or floor area is emitted whole and the
                // loop stops, leaving any later packages out of the result.
                if (packageList.TotalWeight > maxLoad || packageList.TotalArea > lengthXWidth)
                {
                    result.AddRange(packageList);
                    history.Add(bottomPackage);
                    break;
                }
                // Checks whether the last stack is already as tall as a full column of this
                // package; for example, HeightForUse 2.5 and package height 1.0 give floor(2.5) ×
                // 1.0 = 2.0, so a last stack of height 2.0 leaves no room for merging.
                if (packageList[packageList.Count - 1].Height + 0.00001f > (int)(container.HeightForUse / bottomPackage.Height + 0.00001f) * bottomPackage.Height)
                {
                    result.AddRange(packageList);
                    history.Add(bottomPackage);
                    bottomPackage = null;
                    continue;
                }
                // The partner must differ from the base, must not be in history and must still
                // have cached stacks; the first such package in sorted order wins.
                Package pairPackage = GetMatchedGoods(bottomPackage, packages, history, cache);
                if (pairPackage == null)
                {
                    result.AddRange(packageList);
                    history.Add(bottomPackage);
                    bottomPackage = null;
                    continue;
                }
                // All stacks except the last are emitted unchanged, and the last stack is replaced
                // by the merged cuboid.
                PackageList newList = packageList.Clone();
                newList.RemoveAt(packageList.Count - 1);
                if (newList.Count > 0)
                {
                    result.AddRange(newList);
                }
                // BuildTypedCuboid also edits the partner's cached list, shrinking or removing its
                // last stacks.
                BlockListPackage typedCuboid = BuildTypedCuboid(packageList[packageList.Count - 1], pairPackage, ref cache, container, packedContainers);
                result.Add(typedCuboid);
                history.Add(bottomPackage);
                // The partner continues as the base so that its edited remaining stacks are
                // processed next, before it is recorded in history.
                bottomPackage = pairPackage;
                // If the merge used up all of the partner's stacks, it is dropped from the cache
                // and a fresh base is looked up.
                if (cache[pairPackage].Count == 0)
                {
                    cache.Remove(pairPackage);
                    bottomPackage = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Footprints match when length and width each differ by less than 10 percent of the
        /// base's; for example, a base 1.20 long accepts lengths strictly between 1.08 and 1.32.
        /// </summary>
        private Package GetMatchedGoods(Package bottomPackage, PackageList packages, List<Package> history, Dictionary<Package, PackageList> cache)
        {
            foreach (Package package in packages)
            {
                if (history.Contains(package))
                    continue;
                if (package.Equals(bottomPackage))
                    continue;
                if (cache.ContainsKey(package) && cache[package].TotalNumber > 0)
                {
                    if (Math.Abs(package.Length - bottomPackage.Length) < 0.1 * bottomPackage.Length)
                    {
                        if (Math.Abs(package.Width - bottomPackage.Width) < 0.1 * bottomPackage.Width)
                        {
                            return package;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first package in sorted order that has a non-empty cached stack list and has
        /// not been processed.
        /// </summary>
        private Package GetAvailableComparePackage(PackageList packages, Dictionary<Package, PackageList> cache, List<Package> history)
        {
            foreach (Package package in packages)
            {
                if (!cache.ContainsKey(package) || history.Contains(package))
                    continue;
                if (cache[package].Count > 0)
                {
                    return package;
                }
            }
            return null;
        }

        /// <summary>
        /// The top stack's blocks are kept as they are. Units taken from the partner's last stacks
        /// go underneath them, and any of the partner's partial-layer blocks that fit go on top.
        /// The partner's cached list is then rewritten to reflect what was taken.
        /// </summary>
        private BlockListPackage BuildTypedCuboid(Package topPackage, Package bottomPackage, ref Dictionary<Package, PackageList> cache, Container container, Dictionary<Guid, PackedContainer> packedContainers)
        {
            BlockList allBlocks = new BlockList();
            BlockListPackage topPackageTypedCuboid = topPackage as BlockListPackage;
            allBlocks.AddRange(topPackageTypedCuboid.GetBlockList().Clone());

            // This is the live cache list, so the assignments and removals below change what
            // ApplyToPalletPackages sees for the partner.
            PackageList packageList = cache[bottomPackage];
            int thePackageNum = packageList.Count;

            // The code treats SecondBlocks() as a stack's full-column part and ClonedBlocks() as
            // the partial part above it; both stacks read here must be BlockListMerge.
            BlockListMerge packageType = packageList[packageList.Count - 1] as BlockListMerge;
            BlockListMerge semiPackageType = null;
            if (packageList.Count >= 2)
            {
                semiPackageType = packageList[packageList.Count - 2] as BlockListMerge;
            }

            // Container height still free above the top stack, which is the budget for adding the
            // partner's units.
            float originalHeigths = container.HeightForUse - topPackage.Height;
            bool isSwapNeeded = false;
            // Pulls whole units of the partner into the merge while height allows. The
            // second-to-last stack is drawn on only after the last one, and doing so marks that a
            // swap may be needed.
            DecreaseTopLayerPackageVertically(ref allBlocks, ref originalHeigths, bottomPackage, ref packageType, ref semiPackageType, ref isSwapNeeded);
            #region 放置topLayer物体到另外一面
            // A null packageType means its blocks were fully consumed by the vertical step, so
            // nothing is left to move on top.
            if (packageType != null)
            {
                TryPutTopLayerPackageToOtherEndNormalType(ref allBlocks, ref originalHeigths, ref packageType);
            }
            #endregion

            #region 判断是否需要交换
            // The swap can fold the last stack into the one before it; the cache list is then
            // rewritten, with the last entry removed if it vanished.
            if (isSwapNeeded && packageType != null && semiPackageType != null)
            {
                SwapPackageType(ref packageType, ref semiPackageType, container.HeightForUse);
                if (packageList.Count >= 2)
                {
                    packageList[packageList.Count - 2] = semiPackageType;
                }
                if (packageType == null)
                {
                    packageList.RemoveAt(packageList.Count - 1);
                }
                else
                {
                    packageList[packageList.Count - 1] = packageType;
                }

            }
            #endregion
            #region 如果原来物件已经完全消失了
            else if (packageType == null)
            {

                // Uses the count captured before any edit, so the entry removed is the partner's
                // original last stack.
                packageList.RemoveAt(thePackageNum - 1);
            }
            #endregion
            // Only blocks that are not inner cases become the merged cuboid's second list, which
            // is the part the code reads back through SecondBlocks().
            BlockList tempBlocks1 = new BlockList();
            foreach (Block block in allBlocks)
            {
                if (block.CuboidType.PackageType.CaseType != EncaseType.InnerCase)
                {
                    tempBlocks1.Add(block);
                }
            }
            if (allBlocks != null && allBlocks.Count > 0)
            {
                // An empty block set yields null, so callers adding the result can add a null
                // entry.
                return new BlockListMerge(allBlocks, tempBlocks1);
            }
            return null;
        }
        #endregion

        #region 决定topLayerPackage的高度，并生成新的BlockType 列表, 并决定是否需要交换
        /// <summary>
        /// Only acts when at least one partner unit fits above the top stack. Units are taken first
        /// from the last stack's full blocks and then from the previous stack, and height counts
        /// the total units taken. They become one block at the origin, and every existing block is
        /// raised by its height so the top stack rests on it.
        /// </summary>
        private void DecreaseTopLayerPackageVertically(ref BlockList allBlocks, ref float originalHeigths, Package bottomPackage, ref BlockListMerge packageType, ref BlockListMerge semiPackageType, ref bool isSwapNeeded)
        {
            if (originalHeigths > bottomPackage.Height + 0.00001f)
            {
                int height = 0;
                if (packageType.SecondBlocks().Count > 0)
                {
                    MinusTopPackageHeight(ref originalHeigths, bottomPackage, ref packageType, ref height);
                }
                if (originalHeigths > bottomPackage.Height + 0.00001f && semiPackageType != null)
                {
                    MinusTopPackageHeight(ref originalHeigths, bottomPackage, ref semiPackageType, ref height);
                    isSwapNeeded = true;
                }
                if (height > 0)
                {
                    // A single column one unit wide and deep with height units of the partner's
                    // first cuboid; for example, height 3 with a unit 0.5 tall raises the existing
                    // blocks by 1.5.
                    Block block = new Block(bottomPackage.AllCuboids[0], 1, height, 1, 0f, 0f, 0f);
                    allBlocks.ShiftBlocks(0, block.YSize, 0);
                    allBlocks.Add(block);
                }
            }
        }

        /// <summary>
        /// Removes as many units from the first full block as fit in the free height; for example,
        /// free height 1.3 with units 0.4 tall allows floor(3.25) = 3 units, capped by the block's
        /// own count. The remaining blocks are moved down by the removed height and the merged
        /// cuboid is rebuilt.
        /// </summary>
        private static void MinusTopPackageHeight(ref float originalHeigths, Package bottomPackage, ref BlockListMerge packageType, ref int height)
        {
            Block removedBlock = packageType.SecondBlocks()[0];
            // The small epsilon keeps values such as 2.9999998 from a float division counting as 2
            // instead of 3.
            int yNum = Math.Min(removedBlock.YNum, (int)(originalHeigths / bottomPackage.Height + 0.00001f));
            height += yNum;
            originalHeigths = originalHeigths - yNum * bottomPackage.Height;
            removedBlock.YNum -= yNum;
            if (removedBlock.YNum <= 0)
            {
                packageType.SecondBlocks().Remove(removedBlock);
            }
            else
            {
                // A partly reduced block moves up by the removed height, so the downward shift
                // applied to all full blocks below leaves it at its original position.
                removedBlock.YPos += bottomPackage.Height * yNum;
            }
            packageType.SecondBlocks().ShiftBlocks(0, -yNum * bottomPackage.Height, 0);
            if (packageType.ClonedBlocks().Count > 0)
            {
                packageType.ClonedBlocks().ShiftBlocks(0, -yNum * bottomPackage.Height, 0);
            }
            // Rebuilding is needed because the merged cuboid caches its block lists; the result is
            // null once both lists are empty.
            packageType = BuildTypedCuboid(packageType.SecondBlocks(), packageType.ClonedBlocks());
        }

        /// <summary>
        /// Stacks the partial blocks directly on the full ones by shifting them so their lowest
        /// point meets the full blocks' highest point; for example, full blocks topping at 1.8 with
        /// partial blocks starting at 0 are moved up 1.8. The shift is applied in place to the
        /// caller's list.
        /// </summary>
        private static BlockListMerge BuildTypedCuboid(BlockList fullBlocks, BlockList remainingBlocks)
        {
            BlockList allBlocks = new BlockList();
            allBlocks.AddRange(fullBlocks);
            remainingBlocks.ShiftBlocks(0, fullBlocks.MaxYOccupied - remainingBlocks.MinYOccupied, 0);
            allBlocks.AddRange(remainingBlocks);
            BlockListMerge typedCuboid = null;
            if (allBlocks != null && allBlocks.Count > 0)
            {
                typedCuboid = new BlockListMerge(allBlocks, fullBlocks);
            }
            return typedCuboid;
        }
        #endregion

        #region TypedCuboid 交换pallet
        /// <summary>
        /// When both stacks together are shorter than the container, the top stack's partial blocks
        /// are stacked onto the previous stack's partial blocks and the top stack is set to null,
        /// telling the caller to drop it.
        /// </summary>
        private void SwapPackageType(ref BlockListMerge topLayerPackageType, ref BlockListMerge preTopLayerPackageType, float contanerHeight)
        {
            if (topLayerPackageType.Height + preTopLayerPackageType.Height < contanerHeight)
            {
                BlockList tempBlocks1 = preTopLayerPackageType.ClonedBlocks();
                BlockList tempBlocks2 = topLayerPackageType.ClonedBlocks();
                tempBlocks2.ShiftBlocks(0, tempBlocks1.MaxYOccupied - tempBlocks2.MinYOccupied, 0);
                tempBlocks1.AddRange(tempBlocks2);

                preTopLayerPackageType = BuildTypedCuboid(preTopLayerPackageType.SecondBlocks(), tempBlocks1);

                topLayerPackageType = null;
            }
        }
        #endregion

        #region 放置topLayer物体到另外一面
        /// <summary>
        /// Moves the stack's partial-layer blocks onto the merged cuboid. If the whole partial
        /// layer fits in the free height, all of it moves; otherwise only the lower slice that fits
        /// moves and the rest stays with the stack.
        /// </summary>
        private void TryPutTopLayerPackageToOtherEndNormalType(ref BlockList allBlocks, ref float originalHeigths, ref BlockListMerge packageType)
        {
            BlockList tempLayerBlocks = packageType.ClonedBlocks();
            BlockList tempRemainingBlocks = new BlockList();
            BlockList tempRemainingBlocks1 = new BlockList();
            // Compares the partial layer's total span with the free height, using the same
            // tolerance as the other height checks.
            if (originalHeigths > ((tempLayerBlocks.MaxYOccupied - tempLayerBlocks.MinYOccupied) + 0.00001f))
            {
                tempRemainingBlocks.AddRange(tempLayerBlocks);
            }
            else
            {
                tempRemainingBlocks = RemoveStickyBlockSpecialNormalType(ref tempLayerBlocks, ref originalHeigths);
                tempRemainingBlocks1 = tempLayerBlocks;
            }
            // Raises the moved blocks so that their bottom rests on the current top of the merged
            // blocks.
            tempRemainingBlocks.ShiftBlocks(0, -tempRemainingBlocks.MinYOccupied + allBlocks.MaxYOccupied, 0);
            allBlocks.AddRange(tempRemainingBlocks);
            // The stack keeps its full blocks plus whatever partial blocks did not move; it
            // becomes null if none remain.
            packageType = BuildTypedCuboid(packageType.SecondBlocks(), tempRemainingBlocks1);
        }
        #endregion

        #region 商品数据处理
        /// <summary>
        /// Only packages that produce at least one stack get a cache entry, so missing keys mean no
        /// stacking applies to that package.
        /// </summary>
        private Dictionary<Package, PackageList> GenerateCacheWithMiddleCalculation(PackageList packages, Container container, Dictionary<Guid, PackedContainer> specialTypePackages)
        {
            Dictionary<Package, PackageList> result = new Dictionary<Package, PackageList>();
            foreach (Package package in packages)
            {
                PackageList dimensions = GenerateCachesForMiddle(package, container, specialTypePackages);
                if (dimensions != null && dimensions.Count > 0)
                {
                    result.Add(package, dimensions);
                }
            }
            return result;
        }

        /// <summary>
        /// For goods whose type is a key of the packed-container dictionary, builds one stack per
        /// loop pass: a column of as many units as fit, topped with a slice of a pattern copy when
        /// there is room. Starting a pattern copy uses one unit of quantity and registers a new
        /// pack index. Any unused pattern remainder becomes its own stack at the end, and the
        /// package's quantity is overwritten with what the loop left.
        /// </summary>
        private PackageList GenerateCachesForMiddle(Package package, Container container, Dictionary<Guid, PackedContainer> specialTypePackages)
        {
            PackageList dimensionPackageList = new PackageList();
            // Types that are not keys return an empty list, and their quantity is left unchanged.
            if (specialTypePackages.ContainsKey(package.GoodsTypeID))
            {
                BlockList blockList = _normalPatterns[package.GoodsTypeID];
                int totalNumber = package.Quantity;
                BlockList tempBlocks = new BlockList();
                while (totalNumber > 0)
                {
                    BlockList fullBlocks = new BlockList();
                    BlockList remainingBlocks = new BlockList();
                    float availableHeight = container.HeightForUse;

                    #region 粘上满层的包材
                    // One column of whole package units; for example, HeightForUse 2.4 with units
                    // 0.8 tall and 5 units left gives YNum = min(5, 3) = 3.
                    Block fullBlock = new Block(package.AllCuboids[0], 1, 1, 1, 0f, 0f, 0f);
                    fullBlock.YNum = Math.Min(totalNumber, (int)(availableHeight / package.Height + 0.00001f));
                    if (fullBlock.YNum > 0)
                    {
                        fullBlocks.Add(fullBlock);
                        totalNumber -= fullBlock.CuboidNum;
                        availableHeight -= fullBlock.YSize;
                    }
                    #endregion
                    #region 判断是否需要包材并处理剩余包材
                    // A pattern slice is added only if the pattern's top cuboid is no taller than
                    // the height still free.
                    if (IsNextBlockNeeded(blockList, availableHeight))
                    {
                        // A new pattern copy is started only when no earlier copy is still being
                        // sliced and goods remain. Registering it here makes its pack index
                        // resolvable in the map later.
                        if (tempBlocks.Count == 0 && totalNumber > 0)
                        {
                            tempBlocks = blockList.Clone();
                            _innerCasePackageMap.Add(totalInnerCaseCount, package);
                            SetInnerCaseSku(tempBlocks, totalInnerCaseCount++, package.ID);
                            totalNumber--;
                        }
                        // tempBlocks keeps the part of the pattern copy still to be placed, and
                        // the free height is reduced by the slice taken.
                        remainingBlocks = HandleRemainingBlock(ref tempBlocks, ref availableHeight);
                    }
                    #endregion

                    #region 循环新包材伏贴并处理包材
                    // If the current copy was used up in this stack and room remains, a second
                    // copy is started and its top slice is stacked on the first.
                    if (tempBlocks.Count == 0 && totalNumber > 0 && IsNextBlockNeeded(blockList, availableHeight))
                    {
                        tempBlocks = blockList.Clone();
                        _innerCasePackageMap.Add(totalInnerCaseCount, package);
                        SetInnerCaseSku(tempBlocks, totalInnerCaseCount++, package.ID);
                        totalNumber--;
                        BlockList tempRemainingBlocks1 = HandleRemainingBlock(ref tempBlocks, ref availableHeight);
                        // Places the second slice directly on top of the first slice.
                        tempRemainingBlocks1.ShiftBlocks(0, remainingBlocks.MaxYOccupied - tempRemainingBlocks1.MinYOccupied, 0);

                        remainingBlocks.AddRange(tempRemainingBlocks1);

                    }
                    #endregion
                    BlockListMerge typedCuboid = BuildTypedCuboid(fullBlocks, remainingBlocks);

                    dimensionPackageList.Add(typedCuboid);
                }
                #region 处理剩余的包材和边余的包材
                // Part of a pattern copy that no stack took becomes a stack with no full units.
                if (tempBlocks != null && tempBlocks.Count > 0)
                {
                    tempBlocks.ShiftBlocks(0, tempBlocks.MinYOccupied, 0);
                    BlockListMerge typedCuboid = BuildTypedCuboid(new BlockList(), tempBlocks);
                    dimensionPackageList.Add(typedCuboid);
                }

                #endregion
                package.Quantity = totalNumber;
            }
            return dimensionPackageList;
        }

        /// <summary>
        /// True when the height of the list's last block's cuboid fits in the free height; for
        /// example, a cuboid 0.5 tall fits into 0.5 because of the tolerance.
        /// </summary>
        private bool IsNextBlockNeeded(BlockList blocks, float availableHeight)
        {
            if (blocks[blocks.Count - 1].CuboidType.YSize < availableHeight + 0.00001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stamps every block with the pack index used by grouping and lookups, and with the goods
        /// ID as its container Guid.
        /// </summary>
        private void SetInnerCaseSku(BlockList blocks, int key, Guid value)
        {
            foreach (Block block in blocks)
            {
                block.SetPackIndex(key);
                block.SetContainerGuid(value);
            }
        }

        /// <summary>
        /// Cuts the top slice of the given height off a stacked list. Blocks starting at or above
        /// the cut move whole, straddling blocks are split by whole units, and the rest stays in
        /// the list, which is reassigned by reference. The free height is reduced by the slice's
        /// span.
        /// </summary>
        private BlockList HandleRemainingBlock(ref BlockList output, ref float availableHeight)
        {
            // The cut line lies the free height below the list's top; for example, a top of 3.0
            // with 1.0 free puts the cut at 2.0.
            float requiredHeight = output.MaxYOccupied - availableHeight;
            BlockList fullBlocks = new BlockList();
            BlockList remainingBlocks = new BlockList();
            // Walking backwards collects the blocks in reverse order of the list.
            for (int i = output.Count - 1; i >= 0; i--)
            {
                if (output[i].YPos > requiredHeight - 0.00001f)
                {
                    fullBlocks.Add(output[i]);
                    continue;
                }
                if (output[i].YEnd > requiredHeight - 0.00001f)
                {
                    Block block = output[i];
                    Block cloneBlock = block.Clone();
                    // Whole units above the cut; for example, a block ending at 2.5 with units 0.5
                    // tall and the cut at 2.0 gives (0.5 / 0.5) = 1 unit taken, and the original
                    // keeps the rest.
                    cloneBlock.YNum = (int)((block.YEnd - requiredHeight) / block.CuboidType.YSize + 0.00001f);
                    if (cloneBlock.YNum > 0)
                    {
                        fullBlocks.Add(cloneBlock);
                        block.YNum -= cloneBlock.YNum;
                    }
                    if (block.YNum > 0)
                    {
                        remainingBlocks.Add(block);
                    }
                }
                else
                {
                    remainingBlocks.Add(output[i]);
                }
            }
            // The caller's list now holds only what stays below the cut, so later calls keep
            // slicing from what is left.
            output = remainingBlocks;
            availableHeight -= fullBlocks.MaxYOccupied - fullBlocks.MinYOccupied;
            return fullBlocks;

        }

        /// <summary>
        /// Mirrors HandleRemainingBlock from the bottom: it keeps the lower slice that fits in the
        /// free height, splitting straddling blocks by whole units and raising the rest. The list
        /// is reassigned to what is left and the free height is reduced by the slice's span.
        /// </summary>
        private BlockList RemoveStickyBlockSpecialNormalType(ref BlockList blocks, ref float availableHeight)
        {
            // The limit is measured from the lowest block, so the slice starts at the list's own
            // base and not at zero.
            float limitHeight = blocks.MinYOccupied + availableHeight;
            BlockList fullBlocks = new BlockList();
            BlockList remainingBlocks = new BlockList();
            foreach (Block block in blocks)
            {
                if (block.YEnd < limitHeight + 0.00001f)
                {
                    fullBlocks.Add(block);
                    continue;
                }
                if (block.YPos < limitHeight + 0.00001f)
                {
                    Block cloneBlock = block.Clone();
                    // For example, a block at 0.4 with units 0.3 tall and the limit at 1.0 gives
                    // (0.6 / 0.3) = 2 units taken.
                    cloneBlock.YNum = (int)((limitHeight - block.YPos) / block.CuboidType.YSize + 0.00001f);
                    if (cloneBlock.YNum > 0)
                    {
                        fullBlocks.Add(cloneBlock);
                        block.YNum -= cloneBlock.YNum;
                        // The part left over moves up by the height taken, so in that example it
                        // now starts at 1.0.
                        block.YPos += cloneBlock.YSize;
                    }
                    if (block.YNum > 0)
                    {
                        remainingBlocks.Add(block);
                    }
                }
                else
                {
                    remainingBlocks.Add(block);
                }
            }
            blocks = remainingBlocks;
            availableHeight -= fullBlocks.MaxYOccupied - fullBlocks.MinYOccupied;
            return fullBlocks;

        }
        #endregion
        #endregion
    }
}
