/*
 * Plans the load on top of a pallet. Packages are grouped by how they may be encased, turned into
 * stacked unit loads, and laid out as blocks on the pallet. Loose goods then fill the side, top
 * and stair spaces left over, and nested unit loads are flattened into plain blocks at the end.
 * PlanBlocks drives the whole run and stores the plan context in a field that the helpers read.
 * The helpers pass package lists by ref and change quantities in place, so later stages see only
 * the stock that earlier stages left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using System.Diagnostics;
using MixPallets;
using Packing.Blocks;


namespace PalletStrategy
{
    /// <summary>
    /// Block planner for pallets. PlanBlocks is the only public entry point, and every private
    /// helper relies on the context it sets.
    /// </summary>
    internal class PalletPackingStrategy : BlockPlanning.IBlockPlanner
    {
        /// <summary>
        /// Set by PlanBlocks with an 'as' cast, so it is null if the context is not a pallet plan.
        /// Helpers read loading options, containers and targets through it, so none of them may run
        /// before PlanBlocks.
        /// </summary>
        private PalletLoadPlans.VolumeLoadPlan ctx = null;
        public BlockList PlanBlocks(CargoLoading.VolumeLoadPlan myContext)
        {

            // Unit-load building runs in three stages: single-SKU, then pointed-container, then
            // mixed. After that come block layout, loose filling and flattening.
            ctx = myContext as PalletLoadPlans.VolumeLoadPlan;

            Volume remainVol = ctx.GetVolume().Clone();
            // The usable height runs from the volume's base up to the target height rather than to
            // the volume's own top.
            remainVol.YSize = ctx.GetYTarget() - remainVol.YPos;

            PackageList walletPkgs = ctx.GetPackages().Clone();

            ContainerList packedContainers = ctx.GetContainerList().Clone();

            // The value from GetClearance is used as the weight budget for everything placed on
            // this pallet.
            float palletRemainWeight = ctx.GetClearance();

            // Packages are split by encasing manner. The last list starts empty and collects the
            // unit loads that the stages below produce.
            PackageList regPkgs = new PackageList(walletPkgs.Where(p => p.CaseManner == EncaseManner.Naked).ToList());
            PackageList singleSKuEncasePkgs = new PackageList(walletPkgs.Where(p => p.CaseManner == EncaseManner.PoinitedSKU).ToList());
            PackageList wholeEncasePkgs = new PackageList(walletPkgs.Where(p => p.CaseManner == EncaseManner.PointedCaseContainer).ToList());
            PackageList sKuMixInPalletPkgs = new PackageList(walletPkgs.Where(p => p.CaseManner == EncaseManner.MixOnPallet).ToList());
            PackageList unitSkuPkgs = new PackageList();



            if (singleSKuEncasePkgs.Count > 0)
            {
                SingleSkuOver(ref unitSkuPkgs, remainVol, palletRemainWeight, ref singleSKuEncasePkgs, ref wholeEncasePkgs, ref sKuMixInPalletPkgs, ref packedContainers);
            }

            // A later stage runs only while the unit loads' footprint area is under twice the
            // floor area. For a 1200 × 1000 floor the limit is 2,400,000; once the unit loads
            // exceed it, the pointed-container and mixed stages are skipped.
            if (unitSkuPkgs.TotalArea < remainVol.ZSize * remainVol.XSize * 2f && wholeEncasePkgs.TotalNumber > 0)
            {
                OverWholeSKU(ref unitSkuPkgs, remainVol, palletRemainWeight, ref wholeEncasePkgs, ref sKuMixInPalletPkgs);
            }

            if (unitSkuPkgs.TotalArea < remainVol.ZSize * remainVol.XSize * 2f && sKuMixInPalletPkgs.TotalNumber > 0)
            {
                MixSkuOver(ref unitSkuPkgs, remainVol, palletRemainWeight, ref sKuMixInPalletPkgs);
            }

            // Short unit loads are rebuilt and their sequence is lowered before the two packing
            // strategies compete in PackUnitSKU.
            SetTopHeightForUnitSKU(ref unitSkuPkgs);
            EnableOverOtherBrother(unitSkuPkgs);
            // PackUnitSKU also reduces unitSkuPkgs to the units it could not place, and the
            // DividUnitSKUToFill branch below depends on that.
            BlockList blocks = PackUnitSKU(ref unitSkuPkgs, remainVol, palletRemainWeight);

            VolumeList SideVols = new VolumeList();
            VolumeList TopVols = new VolumeList();
            VolumeList TopStairVols = new VolumeList();
            // Layout places the blocks in the volume and returns three kinds of leftover space:
            // side, top and stair. The filling pass uses each kind under a different option.
            BlockPacking.BlockPacker.LayoutBlocks(ref blocks, remainVol, ref SideVols, ref TopVols, ref TopStairVols);
            if (ctx.GetLoadingOption().AllowGoodsDirectlyIntoContainer || ctx.GetLoadingOption().SideFill || ctx.GetLoadingOption().TopFill)
            {
                // Loose filling starts from the original packages, keeping only those that may be
                // placed without a unit load.
                PackageList spreadRegPkg = Package4PileMixWhole(walletPkgs);

                // Weight already used by the laid-out blocks is taken off the budget before
                // filling, so the fill cannot go past the pallet's limit.
                palletRemainWeight -= blocks.TotalWeight;

                RemainingSpaceFilling(ref spreadRegPkg, ref palletRemainWeight, ref blocks, ref SideVols, ref TopVols, ref TopStairVols);

                if (ctx.GetLoadingOption().DividUnitSKUToFill)
                {
                    // Unplaced unit loads are broken back into their contents and merged into
                    // what the filter kept, which the second fill pass then uses.
                    SelectRegPackageFromUnitSku(unitSkuPkgs, spreadRegPkg);
                    RemainingSpaceFilling(ref spreadRegPkg, ref palletRemainWeight, ref blocks, ref SideVols, ref TopVols, ref TopStairVols);
                }
            }
            // Blocks whose package is itself a block list are expanded into their inner blocks, so
            // the result holds only plain blocks.
            return MergeSimpleBlock(blocks);
        }

        /// <summary>
        /// Units shorter than 90% of the trimmed average height are broken into their contents,
        /// scaled by unit quantity. Those contents are column-planned again, and the rebuilt units
        /// replace the short ones in the list.
        /// </summary>
        private void SetTopHeightForUnitSKU(ref PackageList unitSkuPkgs)
        {
            float avgHeight = CalcSkuPkgs(unitSkuPkgs);
            avgHeight = avgHeight * 0.9f;
            var bigUnits = unitSkuPkgs.Where(c => c.Height < avgHeight).ToList();
            PackageList mergedPkgs = new PackageList();
            bigUnits.ForEach(
                (c) =>
                {
                    // Each unit picked here must be a BlockListPackage; the cast assumes it.
                    PackageList innerPkgs = ((BlockListPackage)c).GetBlockList().ToPackageList();
                    mergedPkgs.MergeScaledPackages(innerPkgs, c.Quantity);
                }
                );
            foreach (Package p in bigUnits)
            {
                unitSkuPkgs.Remove(p);
            }
            // selectPackage plans against the whole context volume and clearance, not the
            // height-trimmed volume that PlanBlocks uses.
            PackageList repackedPkgs = selectPackage(ref mergedPkgs, ctx.GetVolume(), ctx.GetClearance());
            if (repackedPkgs != null && repackedPkgs.Count > 0)
            {
                unitSkuPkgs.AddRange(repackedPkgs);
            }
        }
        /// <summary>
        /// Lowers PackSequence by 5 on every unit shorter than 90% of the trimmed average height.
        /// This changes where those units fall whenever a later sort uses PackSequence.
        /// </summary>
        private void EnableOverOtherBrother(PackageList unitSkuPkgs)
        {
            float avgHeight = CalcSkuPkgs(unitSkuPkgs);
            avgHeight = avgHeight * 0.9f;
            unitSkuPkgs.Where(c => c.Height < avgHeight).ToList().ForEach(p => p.PackSequence -= 5);
        }

        /// <summary>
        /// 求单件平均高度（去除偏差大的件）
        /// </summary>
        /// <returns></returns>
        private float CalcSkuPkgs(PackageList pkgs)
        {
            PackageList removedPkgs = new PackageList();
            float avgHeight = pkgs.Sum(p => p.Height) / pkgs.Count;
            while (true)
            {
                List<Package> removeList = pkgs.Where(c =>
                      Math.Abs(c.Height - avgHeight) > avgHeight * 0.1f
                      ).ToList();

                if (removeList.Count() == 0)
                    break;

                removeList.ForEach(
                    (c) =>
                    {
                        removedPkgs.Add(c);
                        pkgs.Remove(c);
                    }
                    );

                // If every entry is dropped in one pass, the loop stops and the last mean is
                // returned. For example, 100, 100, 100, 200 returns 125.
                if (pkgs.Count == 0)
                    break;
                //平均值
                avgHeight = pkgs.Sum(p => p.Height) / pkgs.Count;
            }
            if (removedPkgs.Count > 0)
            {
                pkgs.AddRange(removedPkgs);
            }
            return avgHeight;
        }

        /// <summary>
        /// Fills leftover space with loose packages in three passes, each gated by its option:
        /// stair volumes, then top volumes, then side volumes. Each pass takes placed quantities
        /// and weight out of the shared lists and budget, and appends blocks.
        /// </summary>
        private void RemainingSpaceFilling(ref PackageList pkgs, ref float remainWeight, ref BlockList blocks, ref VolumeList sideVols, ref VolumeList topVols, ref VolumeList topStairVols)
        {
            // The list is sorted by sequence and size before filling, so the greedy packer takes
            // packages in that order.
            pkgs.SortBySequenceAndSize();
            if (pkgs.TotalNumber > 0 && ctx.GetLoadingOption().SideFill)
            {
                // The side-fill option packs into the stair volumes.
                topStairVols.MergeZSimilarNeighbours();
                VolumeFilling.LoadPlanner.PackVolumesGreedily(ref topStairVols, ref pkgs, ref blocks, ref remainWeight);
            }
            if (pkgs.TotalNumber > 0 && ctx.GetLoadingOption().TopFill)
            {
                PackageList unitPkgs = new PackageList();
                // When pallets may not stack on each other, unit loads are held out of top filling
                // and given back afterward. They then stay available for the side pass.
                if (!ctx.GetLoadingOption().AllowPalletPileEachOther)
                {
                    unitPkgs = SeparateUnitPkgs(ref pkgs);
                }
                // With cross placement allowed, the top volumes are merged with their neighbours
                // of similar depth and packed as one list. Otherwise each top volume is packed on
                // its own, so no package spans two of them.
                if (ctx.GetLoadingOption().AllowNakedCrossOnPallet)
                {
                    topVols.MergeZSimilarNeighbours();
                    topVols.MergeZSimilarNeighbours();
                    topVols.MergeZSimilarNeighbours();
                    topVols.MergeZSimilarNeighbours();
                    topVols.MergeZSimilarNeighbours();
                    topVols.MergeZSimilarNeighbours();
                    VolumeFilling.LoadPlanner.PackVolumesGreedily(ref topVols, ref pkgs, ref blocks, ref remainWeight);
                }
                else
                {
                    VolumeList arrangedTops = new VolumeList();
                    foreach (Volume vol in topVols)
                    {
                        VolumeList lst = new VolumeList();
                        lst.Add(vol);
                        VolumeFilling.LoadPlanner.PackVolumesGreedily(ref lst, ref pkgs, ref blocks, ref remainWeight);
                        arrangedTops.AddRange(lst);
                    }
                    topVols = arrangedTops;
                }
                if (unitPkgs != null && unitPkgs.Count > 0)
                {
                    pkgs.AddQuantities(unitPkgs);
                }
            }
            // Direct placement into the container uses the side volumes.
            if (pkgs.TotalNumber > 0 && ctx.GetLoadingOption().AllowGoodsDirectlyIntoContainer)
            {
                VolumeFilling.LoadPlanner.PackVolumesGreedily(ref sideVols, ref pkgs, ref blocks, ref remainWeight);
            }
        }

        /// <summary>
        /// Removes unit, part and combined single-SKU packages and nested-container packages from
        /// the list, and returns them as a separate list.
        /// </summary>
        private PackageList SeparateUnitPkgs(ref PackageList pkgs)
        {
            PackageList unitPkgs = new PackageList();
            foreach (Package p in pkgs)
            {
                if (p.CaseType == EncaseType.UnitSKU || p.CaseType == EncaseType.PartSKU || p.CaseType == EncaseType.CombineSKU || p is NestedContainerPackage)
                {
                    unitPkgs.Add(p);
                }
            }
            foreach (Package p in unitPkgs)
            {
                pkgs.Remove(p);
            }
            return unitPkgs;
        }

        /// <summary>
        /// Builds the loose-fill list from packages that still have stock. UnitSKU and CombineSKU
        /// case types are left out. Single-SKU-manner packages pass only if their remainder is
        /// spread. Pointed-container packages pass only if the option lets them pack directly.
        /// </summary>
        private PackageList Package4PileMixWhole(PackageList Encase)
        {
            PackageList encaseTransition = new PackageList();
            foreach (Package p in Encase.Where(c => c.Quantity > 0).ToList())
            {
                if (p.CaseType != EncaseType.UnitSKU && p.CaseType != EncaseType.CombineSKU)
                {
                    if (p.CaseManner != EncaseManner.PoinitedSKU || p.DealRemainder == RemainderDeal.Spread)
                    {
                        if (p.CaseManner != EncaseManner.PointedCaseContainer || ctx.GetLoadingOption().AllowPointedContainerPackagesToPackDirectly)
                        {
                            encaseTransition.Add(p);
                        }
                    }
                }
            }
            return encaseTransition;
        }

        /// <summary>
        /// Runs block packing and section packing, each on its own clone of the list, and keeps
        /// whichever result IsBetterThan reports as better. It starts from an empty list, so if
        /// neither beats empty, nothing is placed. Placed quantities are then subtracted from the
        /// caller's list.
        /// </summary>
        private BlockList PackUnitSKU(ref PackageList unitSkuPkgs, Volume vol, float remainWeight)
        {
            BlockList bestBlocks = new BlockList();
            Volume space = vol.Clone();
            BlockList blocks = PackByBlocks(unitSkuPkgs.Clone(), space, remainWeight);
            if (blocks.IsBetterThan(bestBlocks))
            {
                bestBlocks = blocks;
            }
            blocks = PackBySections(unitSkuPkgs.Clone(), space, remainWeight);
            if (blocks.IsBetterThan(bestBlocks))
            {
                bestBlocks = blocks;
            }
            unitSkuPkgs.SubtractQuantities(bestBlocks.ToPackageList());
            return bestBlocks;
        }

        /// <summary>
        /// Packs the units with the generic block packer, filling by layer.
        /// </summary>
        private BlockList PackByBlocks(PackageList pkgs, Volume vol, float remainWeight)
        {
            BlockPlanning.IBlockPlanner planner = new BlockPacking.BlockPacker();
            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(vol, pkgs, remainWeight, new BlockList(), null, planner, ctx.GetLoadingOption(), false);
            plan.SetPrimaryDirection(LoadMaster.Compute.FillMode.ByLayer);
            return plan.ProvideBlocks();
        }

        /// <summary>
        /// Sorts by area, then takes packages greedily while the unit weight still fits. The area
        /// budget is twice the floor area. A package whose total weight reaches the remaining
        /// weight is cut down. Example: 500 left, unit weight 120, quantity 5 gives 600 ≥ 500, so 4
        /// are taken and 1 stays. The pick stops once the area or the weight is used up.
        /// </summary>
        private BlockList PackBySections(PackageList pkgs, Volume vol, float remainWeight)
        {
            pkgs.SortByArea();
            float remainArea = vol.XSize * vol.ZSize * 2f;
            float weightLeft = remainWeight;
            PackageList selectedPkgs = new PackageList();
            foreach (Package pkg in pkgs)
            {
                if (pkg.Weight > weightLeft + 1e-05f)
                    continue;
                Package part = null;
                if (pkg.Weight * pkg.Quantity < weightLeft)
                {
                    part = pkg;
                }
                else
                {
                    part = pkg.Clone();
                    part.Quantity = (int)(weightLeft / part.Weight + 1e-05f);
                    pkg.Quantity -= part.Quantity;
                }
                selectedPkgs.Add(part);
                remainArea -= part.Quantity * part.Length * part.Width;
                weightLeft -= part.TotalWeight;
                if (remainArea < 1e-05f)
                    break;
                if (weightLeft < 1e-05f)
                    break;
            }
            // The layout planner reduces the selection to unique packages for section packing, and
            // later splits the resulting blocks back using the same planner.
            PackingPlan.PackingLayoutPlanner layoutPlanner = new PackingPlan.PackingLayoutPlanner(selectedPkgs, new Comparison<Package>(PackingPlan.PackingLayoutPlanner.CompareByFootprint), vol.YSize);
            PackageList uniquePkgs = layoutPlanner.UniquePackages();
            LoadingOption option = ctx.GetLoadingOption().Clone();
            // Interstices are zeroed in a cloned option, so section packing places units with no
            // gaps and the shared options stay unchanged.
            option.XInterstice = 0f;
            option.YInterstice = 0f;
            option.ZInterstice = 0f;
            SectionPacking.SectionPacker packer = new SectionPacking.SectionPacker();
            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(vol, uniquePkgs, remainWeight, new BlockList(), null, packer, option, true);
            BlockList blocks = plan.ProvideBlocks();
            blocks = blocks.SplitIntoUnits();
            return layoutPlanner.SplitBlocks(blocks);
        }

        /// <summary>
        /// Flattens nested block lists. Each inner block is moved by the outer block's position,
        /// and its X and Z counts are multiplied by the outer counts.
        /// </summary>
        private BlockList MergeSimpleBlock(BlockList blocks)
        {
            BlockList mergedBlocks = new BlockList();
            foreach (Block block in blocks)
            {
                if (block.CuboidType.PackageType is BlockListPackage)
                {
                    BlockList innerBlocks = ((BlockListPackage)block.CuboidType.PackageType).GetBlockList().Clone();
                    // An outer block with LocType 1 is treated as turned. Each inner block's
                    // LocType is swapped within its pair, 0↔1, 2↔3 or 4↔5, and the block is
                    // rebuilt with X and Z counts and positions exchanged. A LocType outside 0–5
                    // falls back to 0.
                    if (block.CuboidType.LocType == 1)
                    {
                        foreach (Block inner in innerBlocks)
                        {
                            int locType = 0;
                            switch (inner.CuboidType.LocType)
                            {
                                case 0:
                                case 2:
                                case 4:
                                    locType = inner.CuboidType.LocType + 1;
                                    break;
                                case 1:
                                case 3:
                                case 5:
                                    locType = inner.CuboidType.LocType - 1;
                                    break;
                            }
                            Block rotated = new Block(inner.CuboidType.PackageType.AllCuboids[locType].Clone(), inner.ZNum, inner.YNum, inner.XNum, inner.ZPos, inner.YPos, inner.XPos);
                            rotated.Translate(block.XPos, block.YPos, block.ZPos);
                            rotated.XNum *= block.XNum;
                            rotated.ZNum *= block.ZNum;
                            mergedBlocks.Add(rotated);
                        }
                        continue;
                    }
                    foreach (Block inner in innerBlocks)
                    {
                        Block moved = inner.Clone();
                        moved.Translate(block.XPos, block.YPos, block.ZPos);
                        moved.XNum *= block.XNum;
                        moved.ZNum *= block.ZNum;
                        mergedBlocks.Add(moved);
                    }
                    continue;
                }
                mergedBlocks.Add(block);
            }
            return mergedBlocks;
        }

        /// <summary>
        /// Expands each remaining unit load into its contents, multiplied by the unit's quantity,
        /// and merges them into the given list. Each entry must be a BlockListPackage.
        /// </summary>
        private void SelectRegPackageFromUnitSku(PackageList unitSkuPkgs, PackageList pkgs)
        {
            unitSkuPkgs.ForEach(
                (c) =>
                {
                    BlockListPackage unit = c as BlockListPackage;
                    if (unit.Quantity > 0)
                    {
                        pkgs.MergeScaledPackages(unit.GetBlockList().ExpandPackages(), unit.Quantity);
                    }
                });
        }
        /// <summary>
        /// Turns mixed-on-pallet packages into mixed unit loads. The loop takes the first package
        /// in stock and finds its best-scoring container. It builds one box from all packages, or
        /// only the same group when mixing groups is off, and records how many copies the stock and
        /// the weight allow. Packages that have no container are set aside and given back at the
        /// end.
        /// </summary>
        private void MixSkuOver(ref PackageList unitSkuPkgs, Volume container, float containerRemainWeight, ref PackageList sKuMixInPalletPkgs)
        {
            float height = container.YSize;
            // Only containers whose footprint fits inside the pallet footprint take part.
            ContainerList containers = GetEnableContainer(container, ctx.GetContainerList());
            LoadCoupleDict dic = new LoadCoupleDict(containers, sKuMixInPalletPkgs);
            sKuMixInPalletPkgs.SortByArea();
            sKuMixInPalletPkgs.ForEach(p => Trace.TraceInformation(string.Format(ColumnKeys.StringTable.GetString(62612), p.Name, p.SortKey, p.Quantity, p.TotalVolume)));
            //最终没有安排的多个混放商品。
            PackageList cantPkgs = new PackageList();
            Trace.TraceInformation(string.Format(ColumnKeys.StringTable.GetString(62284), sKuMixInPalletPkgs.TotalNumber, sKuMixInPalletPkgs.TotalVolume));
            while (true)
            {
                Package pkg = sKuMixInPalletPkgs.FirstInStock();
                if (pkg == null) break;
                // A package with no container pairing is parked, so FirstInStock moves on to the
                // next one.
                Container c = GetContaienr(pkg, containers, dic);
                if (c == null)
                {
                    cantPkgs.Add(pkg);
                    sKuMixInPalletPkgs.Remove(pkg);
                    continue;
                }
                PackageList pkgs = sKuMixInPalletPkgs;
                if (!ctx.GetLoadingOption().MixGroups)
                    pkgs = new PackageList(sKuMixInPalletPkgs.Where(p => p.GroupName == pkg.GroupName).ToList());
                BlockListPackage boxItem = CreateBoxItem(pkgs, c, containerRemainWeight, height, false, null, false);
                // If no box can be built, the loop ends, even if stock remains.
                if (boxItem == null) break;
                // The box quantity is the number of full copies the stock supplies, capped by
                // weight. Example: 5 copies available, weight budget 1000, box weight 300 gives
                // min(3, 5) = 3.
                boxItem.Quantity = sKuMixInPalletPkgs.CountFittingSets(boxItem.GetFlattenedPackages());
                boxItem.Quantity = Math.Min((int)(containerRemainWeight / boxItem.Weight + 0.0001f), boxItem.Quantity);
                sKuMixInPalletPkgs.SubtractScaledQuantities(boxItem.GetFlattenedPackages(), boxItem.Quantity);

                Trace.TraceInformation(string.Format(ColumnKeys.StringTable.GetString(62392), boxItem.Weight, sKuMixInPalletPkgs.TotalNumber, sKuMixInPalletPkgs.TotalVolume));

                if (sKuMixInPalletPkgs.TotalNumber == 152)
                {
                    sKuMixInPalletPkgs.ForEach(p =>
                    {
                        if (p.Quantity > 0)
                            Trace.TraceInformation(string.Format(ColumnKeys.StringTable.GetString(62704), p.Name, p.Quantity));
                    });
                }
                unitSkuPkgs.Add(boxItem);
            }

            //没有容器使用的单SKU加回去。
            sKuMixInPalletPkgs.AddQuantities(cantPkgs);
        }

        /// <summary>
        /// Sorts the package's container pairings by score and returns the first. Returns null when
        /// there are none.
        /// </summary>
        private Container GetContaienr(Package pkg, ContainerList containers, LoadCoupleDict dic)
        {
            if (dic.GetPackagePlacements().ContainsKey(pkg))
            {
                var couple = dic.GetPackagePlacements()[pkg];
                couple.SortByScore();
                if (couple.Count > 0)
                    return couple[0].GetContainer();
            }
            return null;
        }

        /// <summary>
        /// Accepts a container only if its width and length are both strictly smaller than the
        /// volume's footprint, in either orientation.
        /// </summary>
        private ContainerList GetEnableContainer(Volume vol, ContainerList containers)
        {
            //高度不重要
            ContainerList containerList = new ContainerList();
            foreach (Container container in containers)
            {
                if ((container.ContainerWidth < vol.XSize && container.ContainerLength < vol.ZSize)
                     ||
                    (container.ContainerWidth < vol.ZSize && container.ContainerLength < vol.XSize))
                {
                    containerList.Add(container);
                }
            }
            return containerList;
        }
        /// <summary>
        /// Converts single-SKU packages into outer-case unit loads and column-plans them,
        /// optionally piling similar goods on top. The planned units join unitSkuPkgs. Cases that
        /// were not planned are turned back into inner units and added to singlePkgs.
        /// </summary>
        private void SingleSkuOver(ref PackageList unitSkuPkgs, Volume container, float containerRemainWeight, ref PackageList singlePkgs, ref PackageList wholeEncaseList, ref PackageList mixPkgs, ref ContainerList containers)
        {
            PackageList spreadSingleList = SpreadSinglePkgs(ref singlePkgs);
            PackageList newList = selectPackage(ref spreadSingleList, container, containerRemainWeight);
            if (ctx.GetLoadingOption().AllowPalletPileEachOther) PileSimilarPkgs(ref newList, ref wholeEncaseList, ref mixPkgs, ref containers, container, containerRemainWeight);
            unitSkuPkgs.AddRange(newList);

            //单SKU部分
            if (spreadSingleList.TotalNumber > 0)
            {
                foreach (Package c in spreadSingleList)
                {
                    Package p = c.UnderCase.Clone();
                    // Each unplaced case gives back its inner count times its quantity. Example:
                    // 12 per case × 3 cases = 36 units.
                    p.Quantity = c.InnerQuantity * c.Quantity;
                    singlePkgs.AddPackage(p);
                }
            }
        }
        /// <summary>
        /// 相似货品叠放，做成箱子放到托盘上。
        /// </summary>
        private void PileSimilarPkgs(ref PackageList EncasePallet, ref PackageList EncaseNaked, ref PackageList mixPkgs, ref ContainerList containers, Volume vol, float PalletRemainWeight)
        {
            EncasePallet.SortByHeight();
            PackageList deliveriedWholePkgs = new PackageList();
            PackageList left = new PackageList();
            // The height is measured from the volume's base to the target height.
            float remainHeight = ctx.GetYTarget() - vol.YPos;
            while (EncasePallet.Count != 0)
            {
                var light = EncasePallet[EncasePallet.Count - 1];
                Container c = GetFitContainerKind(light, EncaseNaked, mixPkgs);

                var similarPkgs = EncaseNaked.Where(p => c != null && !string.IsNullOrEmpty(p.PointedContainerName) && p.PointedContainerName.Equals(c.ContainerName)).ToList();
                similarPkgs.AddRange(mixPkgs.Where(p => p.Quantity > 0).ToList());
                PackageList SimilarPkgs = new PackageList(similarPkgs);

                if (c != null)
                {
                    if (remainHeight - light.Height > ctx.GetLoadingOption().MinPalletHeight)
                        MixPile(EncasePallet, SimilarPkgs, c, left, light, remainHeight, PalletRemainWeight);
                    else if (!ctx.GetLoadingOption().PreferPileSameTypePalletFirst)
                        PreferPilePallet(EncasePallet, SimilarPkgs, c, left, light, remainHeight, PalletRemainWeight);
                }

                deliveriedWholePkgs.Add(light);
                EncasePallet.Remove(light);
            }
            if (deliveriedWholePkgs.Count > 0)
            {
                EncasePallet.AddRange(deliveriedWholePkgs);
            }
            if (left.Count > 0)
            {
                EncasePallet.AddRange(left);
            }
        }
        /// <summary>
        /// Splits one copy of the unit into two parts with DownSide and tries to build a box on
        /// each part. Both successes and failed parts go into 'left', and each round uses up one
        /// unit. The count is never reset, so the early exit fires only if no box has been made in
        /// any round.
        /// </summary>
        private void PreferPilePallet(PackageList EncasePallet, PackageList similarPkgs, Container c, PackageList left, Package light, float remainHeight, float PalletRemainWeight)
        {
            int count = 0;
            while (light.Quantity > 0)
            {
                if (similarPkgs.TotalNumber <= 0)
                    break;//没有相似品。
                PackageList list = new PackageList();
                if (!DownSide(light, ref list, remainHeight))
                    break;
                foreach (var item in list)
                {
                    BlockListPackage v = TryCreateBox(item, c, similarPkgs, remainHeight, PalletRemainWeight);
                    if (v != null)
                    {
                        left.Add(v);
                        PackageList vlist = v.GetBlockList().ExpandPackages();
                        vlist.SubtractQuantities(((BlockListPackage)item).GetBlockList().ExpandPackages());
                        similarPkgs.SubtractQuantities(vlist);
                        count++;
                    }
                    else
                        left.Add(item);
                }
                light.Quantity -= 1;
                //如果一次都没有做成箱子就返回
                if (count == 0)
                    break;
            }
        }

        /// <summary>
        /// Splits a unit load into two parts. The method returns true only when exactly two were
        /// made. A single block with YNum above 1 is cut by layers: for YNum 5, upper gets 2 and
        /// lower gets 3 at y 0. A multi-block unit takes blocks from the top while their summed
        /// height stays within half the given height, taking at least the topmost one. Those blocks
        /// are shifted down to y 0. Block 0 always stays in the bottom part. A one-layer block or a
        /// plain package yields one part.
        /// </summary>
        private bool DownSide(Package pkg, ref PackageList list, float height)
        {
            BlockListPackage unit = pkg as BlockListPackage;
            if (unit != null)
            {
                BlockList blocks = unit.GetBlockList().Clone();
                if (blocks.Count == 1)
                {
                    Block block = blocks[0];
                    if (block.YNum == 1)
                    {
                        list.Add(pkg.Clone());
                    }
                    else
                    {
                        Block upper = block.Clone();
                        upper.YNum = block.YNum / 2;
                        Block lower = block.Clone();
                        lower.YNum = block.YNum - upper.YNum;
                        lower.YPos = 0f;
                        BlockListPackage lowerPkg = new BlockListPackage(new BlockList() { lower });
                        lowerPkg.Quantity = 1;
                        list.Add(lowerPkg);
                        BlockListPackage upperPkg = new BlockListPackage(new BlockList() { upper });
                        upperPkg.Quantity = 1;
                        list.Add(upperPkg);
                    }
                }
                else
                {
                    float topHeight = 0f;
                    BlockList topBlocks = new BlockList();
                    for (int i = blocks.Count - 1; i > 0; i--)
                    {
                        if (topHeight + blocks[i].YSize > height / 2f)
                            break;
                        topHeight += blocks[i].YSize;
                        topBlocks.Insert(0, blocks[i]);
                    }
                    if (topBlocks.Count <= 0)
                    {
                        topBlocks.Add(blocks[blocks.Count - 1]);
                    }
                    foreach (Block b in topBlocks)
                    {
                        blocks.Remove(b);
                    }
                    topBlocks.ShiftBlocks(0f, -topBlocks.MinYOccupied, 0f);
                    if (topBlocks.Count > 0)
                    {
                        BlockListPackage topPkg = new BlockListPackage(topBlocks);
                        topPkg.Quantity = 1;
                        list.Add(topPkg);
                    }
                    if (blocks.Count > 0)
                    {
                        BlockListPackage bottomPkg = new BlockListPackage(blocks);
                        bottomPkg.Quantity = 1;
                        list.Add(bottomPkg);
                    }
                }
            }
            else
            {
                Package single = pkg.Clone();
                single.Quantity = 1;
                list.Add(single);
            }
            return list.Count == 2;
        }

        /// <summary>
        /// For each copy of the unit, builds a box of similar goods on top of it, until the unit
        /// runs out or a box fails. The goods used are the new package's contents minus the base
        /// unit's own contents.
        /// </summary>
        private void MixPile(PackageList EncasePallet, PackageList similarGoods, Container c, PackageList left, Package item, float remainHeight, float maxWeight)
        {
            while (item.Quantity > 0)
            {
                BlockListPackage p = TryCreateBox(item, c, similarGoods, remainHeight, maxWeight);
                if (p == null) break;
                left.Add(p);
                PackageList l = p.GetBlockList().ExpandPackages();
                l.SubtractQuantities(((BlockListPackage)item).GetBlockList().ExpandPackages());
                similarGoods.SubtractQuantities(l);
                item.Quantity -= 1;
            }
        }

        /// <summary>
        /// 尝试多个商品混合构成一个箱子。
        /// </summary>
        private BlockListPackage TryCreateBox(Package tall, Container c, PackageList circumPkgs, float remainHeight, float PalletRemainWeight)
        {
            BlockListPackage tallUnit = tall as BlockListPackage;
            remainHeight = Math.Min(remainHeight - tallUnit.Height - c.ContainerHeight, c.HeightForUse);
            float maxLoad = Math.Min(c.MaxLoad, PalletRemainWeight - tallUnit.Weight);
            Volume remainVol = new Volume(c);
            remainVol.YSize = remainHeight;
            BlockPlanning.IBlockPlanner planner = null;
            // PileMode 1 selects the greedy planner; any other value uses the fallback cuboid
            // packer.
            if (ctx.GetLoadingOption().PileMode == 1)
                planner = new PalletLoading.Greedy.GreedyBlockPlanner();
            else
                planner = new LoadPlanning.Fallback.FallbackCuboidPacker();

            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(remainVol, circumPkgs, maxLoad, new BlockList(), null, planner, ctx.GetLoadingOption(), false);
            BlockList blocks = plan.ProvideBlocks();
            // The box is accepted only if its goods are taller than the minimum pallet height less
            // the container height. The packed container is then nested, turned to its
            // best-fitting cuboid, and set as one block on top of the unit's blocks.
            if (blocks != null && blocks.Count > 0 && blocks.MaxYOccupied - blocks.MinYOccupied > ctx.GetLoadingOption().MinPalletHeight - c.ContainerHeight - 1e-06f)
            {//足够高
                NestedContainerPackage tallUnitSku = new NestedContainerPackage(new PackedContainer(c, blocks), ctx.GetLoadingOption().XInterstice, ctx.GetLoadingOption().YInterstice, ctx.GetLoadingOption().ZInterstice, ctx.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                BlockList listUnsku = tallUnit.GetBlockList().Clone();
                Block block = new Block(BlockFitting.BlockPacker.FindBestFitCuboid(tallUnitSku, listUnsku), 1, 1, 1, 0f, listUnsku.MaxYOccupied, 0f);
                listUnsku.Add(block);

                return new BlockListPackage(listUnsku);
            }
            return null;
        }

        /// <summary>
        /// Scores each container by how well the goods' footprint fits its usable footprint, trying
        /// both orientations. All containers are scored when mixed goods are in stock; only
        /// containers that still have pointed goods are scored for pointed stock. The best one is
        /// returned only if its ratio is strictly above the required overlap rate.
        /// </summary>
        private Container GetFitContainerKind(Package goods, PackageList pointedGoods, PackageList similarNakedGoods)
        {
            Container cn = null;//最适合放上面的容器。
            float maxOccupy = 0f;
            if (similarNakedGoods.TotalNumber > 0)
            {
                foreach (Container c in ctx.GetContainerList())
                {
                    float ratio = BlockFitting.BlockPacker.RectFitRatio(goods.Length, goods.Width, c.LengthForUse, c.WidthForUse);
                    if (ratio > maxOccupy)
                    {
                        maxOccupy = ratio;
                        cn = c;
                    }
                    ratio = BlockFitting.BlockPacker.RectFitRatio(goods.Length, goods.Width, c.WidthForUse, c.LengthForUse);
                    if (ratio > maxOccupy)
                    {
                        maxOccupy = ratio;
                        cn = c;
                    }
                }
            }
            if (pointedGoods.TotalNumber > 0)
            {
                foreach (Container c in ctx.GetPackagesByContainer().Keys)
                {
                    if (pointedGoods.Where(p => p.PointedContainerName.Equals(c.ContainerName)).Sum(p => p.Quantity) > 0)
                    {
                        float ratio = BlockFitting.BlockPacker.RectFitRatio(goods.Length, goods.Width, c.LengthForUse, c.WidthForUse);
                        if (ratio > maxOccupy)
                        {
                            maxOccupy = ratio;
                            cn = c;
                        }
                        ratio = BlockFitting.BlockPacker.RectFitRatio(goods.Length, goods.Width, c.WidthForUse, c.LengthForUse);
                        if (ratio > maxOccupy)
                        {
                            maxOccupy = ratio;
                            cn = c;
                        }
                    }
                }
            }

            if (maxOccupy > ctx.GetLoadingOption().PilePalletRequiredOverlapRate)
                return cn;
            return null;
        }

        /// <summary>
        /// Column-plans the list inside the volume with the overlap, full-layer, group-mix and pile
        /// settings from the loading options. SingleSkuOver treats what is left in the list
        /// afterward as unplaced.
        /// </summary>
        private PackageList selectPackage(ref PackageList allInPallets, Volume vol, float containerremainWeight)
        {
            Packing.ColumnPlanner planner = new Packing.ColumnPlanner(new DisplayOptions.LayoutOptions()
            {
                RequiredOverlapRate = ctx.GetLoadingOption().PilePalletRequiredOverlapRate,
                FullLayersOnly = ctx.GetLoadingOption().PreferPileSameTypePalletFirst,
                MixGroups = ctx.GetLoadingOption().MixGroups,
                AllowPile = ctx.GetLoadingOption().AllowPalletPileEachOther
            });
            return planner.PackAll(ref allInPallets, vol, containerremainWeight);
        }

        /// <summary>
        /// For each container that has pointed packages, builds unit loads from the whole-encased
        /// packages named for it, using mixed packages as filler.
        /// </summary>
        private void OverWholeSKU(ref PackageList unitSkuPkgs, Volume container, float containerRemainWeight, ref PackageList wholeEncasePkgs, ref PackageList mixPkgs)
        {
            foreach (Container c in ctx.GetPackagesByContainer().Keys)
            {
                PackageList pointedPkgs = new PackageList(wholeEncasePkgs.Where(p => p.PointedContainerName.Equals(c.ContainerName)).ToList());
                if (pointedPkgs.Sum(p => p.Quantity) != 0)
                {
                    PackIntoContainer(ref unitSkuPkgs, c, container, containerRemainWeight, ref pointedPkgs, ref mixPkgs);
                }
            }
        }

        private void PackIntoContainer(ref PackageList unitSkuPkgs, Container c, Volume vol, float maxWeight, ref PackageList pkgs, ref PackageList extraPkgs)
        {
            List<BlockListPackage> boxes = CreateBoxItems(ref pkgs, c, maxWeight, vol.YSize, ref extraPkgs, true);
            if (boxes != null && boxes.Count() > 0)
            {
                unitSkuPkgs.AddRange(boxes);
            }
        }

        /// <summary>
        /// Builds boxes until one fails. Each box's quantity is the number of full copies of its
        /// contents that the combined main and extra stock can supply, and that many are taken off
        /// the combined list.
        /// </summary>
        private List<BlockListPackage> CreateBoxItems(ref PackageList pkgs, Container c, float maxWeight, float height, ref PackageList extraPkgs, bool fillWithExtra)
        {
            List<BlockListPackage> boxes = new List<BlockListPackage>();
            PackageList allPkgs = new PackageList();
            allPkgs.AddRange(pkgs);
            allPkgs.AddRange(extraPkgs);
            while (pkgs.TotalNumber > 0)
            {
                BlockListPackage box = CreateBoxItem(pkgs, c, maxWeight, height, false, extraPkgs, fillWithExtra);
                if (box == null)
                    break;
                PackageList contents = box.GetBlockList().ExpandPackages();
                box.Quantity = allPkgs.CountFittingSets(contents);
                boxes.Add(box);
                allPkgs.SubtractScaledQuantities(contents, box.Quantity);
            }
            return boxes;
        }

        /// <summary>
        /// Stacks nested containers upward from y 0. Each layer repeats one box as many times as
        /// the lowest of three limits: copies in stock, height, and weight. Example: height 2000
        /// with box height 600 gives 3; weight 1000 with box weight 400 gives 2; 5 copies in stock
        /// gives 5; so 2 are stacked. Pallets that may not pile stop after one box of one copy.
        /// </summary>
        private BlockListPackage CreateBoxItem(PackageList pkgs, Container container, float maxWeight, float height, bool mustFillAllDatas, PackageList extraPkgs, bool fillWithExtra)
        {
            PackageList candidates = pkgs.Clone();
            PackageList extras = new PackageList();
            if (extraPkgs != null)
            {
                extras = extraPkgs.Clone();
            }
            BlockList blocks = new BlockList();
            PackageList allPkgs = new PackageList();
            allPkgs.AddRange(candidates);
            if (extraPkgs != null)
            {
                allPkgs.AddRange(extras);
            }
            do
            {
                // The loop stops when no stock or weight is left, the container no longer fits in
                // the height, or a box container's inner height is taller than the space.
                if (candidates.TotalNumber == 0 || maxWeight < 1e-05f || height < container.ContainerHeight || container is BoxContainer && container.InnerY > height + 1e-05f)
                    break;
                NestedContainerPackage box = CreateNestedPackage(candidates, container, maxWeight, height, extraPkgs, fillWithExtra);
                if (box == null)
                    break;
                // With mustFillAllDatas set, a volume rate below the unit-load minimum rejects the
                // whole item, so the stock stays loose.
                if (mustFillAllDatas && box.NestUnit.VolumeRate < ctx.GetLoadingOption().MinVolRateForUnitLoad)
                {
                    //体积率不够，停止这一SKU的打包直接打散。
                    return null;
                }
                // A pallet box lower than the minimum pallet height ends stacking without being
                // added.
                if (container is PalletContainer && box.Height < ctx.GetLoadingOption().MinPalletHeight - 1e-05f)
                    break;

                box.Quantity = 1;
                int fillnum = allPkgs.CountFittingSets(box.Blocks.ExpandPackages());
                fillnum = Math.Min((int)(height / box.Height + 1e-05f), fillnum);
                fillnum = Math.Min((int)(maxWeight / box.Weight + 1e-05f), fillnum);

                if (container is PalletContainer && !ctx.GetLoadingOption().AllowPalletPileEachOther)
                    fillnum = 1;

                allPkgs.SubtractScaledQuantities(box.Blocks.ExpandPackages(), fillnum);
                Block ubox = new Block(box.CuboidsForUse[0], 1, fillnum, 1, 0f, 0f, 0f);
                ubox.YPos = blocks.MaxYOccupied;
                maxWeight -= ubox.Weight;
                height -= ubox.YSize;
                blocks.Add(ubox);

                if (container is PalletContainer && !ctx.GetLoadingOption().AllowPalletPileEachOther)
                    break;
            } while (!(container is PalletContainer) || !(height < ctx.GetLoadingOption().MinPalletHeight - 1e-05f));

            if (mustFillAllDatas && blocks.MaxYOccupied / height < ctx.GetLoadingOption().MinVolRateForUnitLoad)
                return null;
            if (blocks.Count > 0)
                return new BlockListPackage(blocks);
            return null;
        }

        /// <summary>
        /// Keeps packages that have stock and whose unit weight is under the load limit. The limit
        /// is the smaller of the weight left after the container's own weight and the container's
        /// maximum load. A pallet copy also takes the given height. A single-SKU unit is tried
        /// first when preferred; otherwise, or if that fails, a solver packs the packages, and
        /// extra packages may then be added.
        /// </summary>
        private NestedContainerPackage CreateNestedPackage(PackageList pkgs, Container container, float maxWeight, float height, PackageList extraPkgs, bool fillWithExtra)
        {
            float loadLimit = Math.Min(maxWeight - container.ContainerWeight, container.MaxLoad);
            PackageList fitPkgs = new PackageList();
            foreach (Package pkg in pkgs)
            {
                if (pkg.Quantity > 0 && pkg.Weight < loadLimit)
                    fitPkgs.Add(pkg);
            }
            if (fitPkgs.Count <= 0)
                return null;
            Container box = container.Clone();
            if (box is PalletContainer)
            {
                box.ApplyHeight(height);
            }
            box.MaxLoad = loadLimit;
            if (ctx.GetLoadingOption().PreferUnit)
            {
                NestedContainerPackage unit = TryPackUnit(fitPkgs, box);
                if (unit != null)
                    return unit;
            }
            PackedContainer packed = PackIntoSingleContainer(fitPkgs, box);
            if (packed != null)
            {
                if (fillWithExtra && extraPkgs != null && extraPkgs.TotalNumber > 0)
                {
                    FillWithExtraPackages(ref packed, extraPkgs, box);
                }
                return new NestedContainerPackage(packed, ctx.GetLoadingOption().XInterstice, ctx.GetLoadingOption().YInterstice, ctx.GetLoadingOption().ZInterstice, ctx.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
            }
            return null;
        }

        /// <summary>
        /// Repacks the container's contents together with the extra packages into one copy of the
        /// container. The result is kept only if every original content is placed again. The
        /// extras' PackSequence is lowered by 1 on the caller's own objects.
        /// </summary>
        private void FillWithExtraPackages(ref PackedContainer packed, PackageList extraPkgs, Container box)
        {
            PackageList contents = packed.Blocks.ExpandPackages();
            PackageList allPkgs = new PackageList();
            allPkgs.AddRange(contents.Clone());
            extraPkgs.ForEach(p => p.PackSequence = p.PackSequence - 1);
            allPkgs.AddRange(extraPkgs);
            ContainerList containers = new ContainerList();
            Container single = packed.Container.Clone();
            single.Quantity = 1;
            containers.Add(single);
            Reporting.IReportWriter writer = new App.Loading.Plans.SequentialPlanner();
            LoadingOption option = ctx.GetLoadingOption().Clone();
            option.ContainerSelectMode = 0;
            LoadPlanning.AbstractSolver calculator = new LoadPlanning.AbstractSolver(allPkgs.Clone(), containers, writer, null, option);
            calculator.Pack();
            if (calculator.PackedContainers.Count > 0)
            {
                PackedContainer result = calculator.PackedContainers[0];
                contents.SubtractQuantities(result.Blocks.ToPackageList());
                if (contents.TotalNumber == 0)
                {
                    packed = result;
                }
            }
        }

        /// <summary>
        /// Tries each package alone, skipping any whose total volume is below the minimum share of
        /// the container's capacity. Box containers use the sequential packer and others the
        /// mixed-group packer. A result is accepted only for pallets whose volume rate and loaded
        /// height beat the minimums, so other containers always get null here.
        /// </summary>
        private NestedContainerPackage TryPackUnit(PackageList pkgs, Container box)
        {
            foreach (Package p in pkgs)
            {
                if (p.TotalVolume < box.AvailableVolume.Capacity * ctx.GetLoadingOption().MinVolRateForUnitLoad)
                    continue;
                ContainerPacking.IContainerPacker packer = new MixedGroupPacking.MixedGroupPacker();
                if (box is BoxContainer)
                {
                    packer = new SequentialPacking.ContainerPacker();
                }
                ContainerPacking.PackingContext context = new ContainerPacking.PackingContext(box, new PackageList() { p.Clone() }, null, packer, ctx.GetLoadingOption(), true);
                PackedContainer packed = packer.PackContainer(context);
                if (packed.VolumeRate > ctx.GetLoadingOption().MinVolRateForUnitLoad && box is PalletContainer && packed.Blocks.MaxYOccupied + box.ContainerHeight > ctx.GetLoadingOption().MinPalletHeight)
                {
                    return new NestedContainerPackage(packed, ctx.GetLoadingOption().XInterstice, ctx.GetLoadingOption().YInterstice, ctx.GetLoadingOption().ZInterstice, ctx.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                }
            }
            return null;
        }

        /// <summary>
        /// Packs the list into a single copy of the container with a solver using the mixed-group
        /// packer and ContainerSelectMode 0. Returns the first packed container, or null.
        /// </summary>
        private PackedContainer PackIntoSingleContainer(PackageList pkgs, Container box)
        {
            ContainerList containers = new ContainerList();
            Container single = box.Clone();
            single.Quantity = 1;
            containers.Add(single);
            Reporting.IReportWriter writer = new App.Loading.Plans.SequentialPlanner();
            LoadingOption option = ctx.GetLoadingOption().Clone();
            option.ContainerSelectMode = 0;
            LoadPlanning.AbstractSolver calculator = new LoadPlanning.AbstractSolver(pkgs.Clone(), containers, writer, new MixedGroupPacking.MixedGroupPacker(), option);
            calculator.Pack();
            if (calculator.PackedContainers.Count > 0)
            {
                return calculator.PackedContainers[0];
            }
            return null;
        }

        /// <summary>
        /// 分解单SKU打包到容器。
        /// </summary>
        private PackageList SpreadSinglePkgs(ref PackageList packages)
        {
            PackageList combineEncasePallet = new PackageList();
            foreach (Package p in packages)
            {
                Package newPkg = p.UpCase.Clone();
                newPkg.Quantity = p.Quantity / newPkg.InnerQuantity;
                newPkg.PackSequence = p.PackSequence;
                newPkg.CaseType = EncaseType.UnitSKU;
                newPkg.RebuildCuboids();
                //外箱数量有多少个。
                if (newPkg.Quantity > 0)
                {
                    combineEncasePallet.Add(newPkg);
                    //查看单SKU剩下了多少个数量。
                    p.Quantity -= newPkg.Quantity * newPkg.InnerQuantity;
                }
                if (p.Quantity > 0 && p.DealRemainder == RemainderDeal.PartUnit)
                {
                    PackedContainer pk = ctx.GetPackedContainers()[p.UpCase.GoodsTypeID];
                    BlockList tempList = pk.Blocks.Clone();
                    BlockList singleSkuList = BlockSlicing.PackingHeuristics.SplitBlocksToQuantity(p, tempList);
                    NestedContainerPackage box = new NestedContainerPackage(new PackedContainer(pk.Container, singleSkuList), ctx.GetLoadingOption().XInterstice, ctx.GetLoadingOption().YInterstice, ctx.GetLoadingOption().ZInterstice, ctx.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                    box.Quantity = 1;
                    box.CaseType = EncaseType.PartSKU;
                    combineEncasePallet.Add(box);
                    p.Quantity = 0;
                }

            }
            return combineEncasePallet;
        }
    }
}
