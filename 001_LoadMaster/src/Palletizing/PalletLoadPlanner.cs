using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using BlockPlanning;
using BlockSlicing;
using CargoLoading;
using SequentialPacking;
using ContainerPacking;
using DisplayOptions;
using InterimPacking;
using LayerPacking;
using LoadPlanning.Fallback;
using VolumeFilling;
using MixedGroupPacking;
using MixPallets;
using Packing;
using Packing.Blocks;
using PackingPlan;
using PalletLayouts;
using PalletLoading.Greedy;
using PalletLoading.Sequential;
using SectionPacking;
using VolumePacking;

namespace Palletizing
{
    /// <summary>
    /// Plans one container load: unit pallets first, then pallets built from cases, mix pallets,
    /// and loose cargo last in the side, top and floor spaces.
    /// </summary>
    internal class PalletLoadPlanner : IContainerPacker
    {
        private InterimPackingContext interimContext;
        private LoadingOption loadingOption;
        private Package referencePackage;
        private LoadingOption options;
        private float usableHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PackedContainer PackContainer(PackingContext context)
        {
            interimContext = (InterimPackingContext)context;
            var cc = (InterimPackingContext)context;
            options = cc.GetOptions();
            loadingOption = cc.GetLoadingOption();
            var packages = cc.GetPackages().Clone();
            packages.RemoveEmpty();
            var container = cc.GetContainer();
            var pallets = cc.InterimBoxes;
            // Pallets must leave a forklift clearance below the roof, so every pallet height limit
            // below starts from this value.
            usableHeight = container.InnerY - options.HeightRestForForkman;
            VolumeList freeVolumes, topVolumes, sideVolumes;
            var blocks = PackLoad(context, packages, container, pallets, out freeVolumes, out topVolumes, out sideVolumes);
            return new PackedVolumeContainer(container, blocks, topVolumes, sideVolumes, freeVolumes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackLoad(PackingContext context, PackageList packages, Container container, ContainerList pallets, out VolumeList freeVolumes, out VolumeList topVolumes, out VolumeList sideVolumes)
        {
            var vol = new Volume(container);
            var remainingLoad = container.MaxLoad;
            var mixPallets = new PackageList();
            var looseCargo = new PackageList();
            ConvertPointedSkus(packages, ref looseCargo, ref mixPallets);
            var unitCargo = TakeUnitPackages(ref looseCargo);
            var unitCargoBackup = unitCargo.Clone();
            var looseCargoBackup = looseCargo.Clone();
            var placed = new BlockList();
            var frontBlocks = new BlockList();
            var preOccupied = PackingContext.GetOverlappingPreOccupiedVolumes(vol);
            PackageList palletizable;
            List<BlockListPackage> lowPallets;
            BlockList palletBlocks;
            if (preOccupied.Count > 0)
            {
                // The load is first planned as if the container began at the far end of the
                // reserved space, then moved back by the same offset. For example, reserved space
                // ending at 300 with the volume at 0 gives an offset of 300.
                var offset = preOccupied[0].ZEnd - vol.ZPos;
                var shifted = vol.Clone();
                shifted.ZPos = shifted.ZPos + offset;
                frontBlocks = PackPalletizedCargo(ref unitCargo, ref looseCargo, pallets, shifted, remainingLoad);
                frontBlocks.ShiftBlocks(0f, 0f, -offset);
                // If the moved-back load runs into the reserved space, the attempt is thrown away
                // and the quantities are restored from the backups taken before it.
                if (preOccupied.OverlapsBlocks(frontBlocks))
                {
                    unitCargo = unitCargoBackup;
                    looseCargo = looseCargoBackup;
                    var below = vol.Clone();
                    // The space beside the reserved block only reaches up to its underside, less
                    // the forklift clearance.
                    below.YSize = container.PreOccupiedVolumes[0].YPos - interimContext.GetOptions().HeightRestForForkman - vol.YPos;
                    var besideBlocks = PackBesidePreOccupied(ref unitCargo, ref looseCargo, pallets, below, remainingLoad, preOccupied[0].ZSize);
                    if (besideBlocks != null && besideBlocks.Count > 0)
                    {
                        placed.AddRange(besideBlocks);
                        remainingLoad = remainingLoad - besideBlocks.TotalWeight;
                        // The rest of the container starts where the beside-block load ends, and
                        // it loses that load's depth.
                        vol.ZPos = besideBlocks.MaxZOccupied;
                        vol.ZSize = vol.ZSize - (besideBlocks.MaxZOccupied - besideBlocks.MinZOccupied);
                    }
                    frontBlocks = PackPalletizedCargo(ref unitCargo, ref looseCargo, pallets, vol, remainingLoad);
                }
            }
            else
            {
                frontBlocks = PackPalletizedCargo(ref unitCargo, ref looseCargo, pallets, vol, remainingLoad);
            }
            if (frontBlocks != null && frontBlocks.Count > 0)
            {
                placed.AddRange(frontBlocks);
                remainingLoad = remainingLoad - frontBlocks.TotalWeight;
            }
            freeVolumes = new VolumeList();
            topVolumes = new VolumeList();
            sideVolumes = new VolumeList();
            // Unit packages that were not placed go back into the loose list, so later steps see
            // one merged list.
            looseCargo.AddQuantities(unitCargo);
            unitCargo.Clear();
            if (placed != null && placed.Count > 0)
            {
                // The layout is recomputed from the whole available volume so the free, top and
                // side space lists match every placed block.
                BlockPacking.BlockPacker.LayoutBlocks(ref placed, container.AvailableVolume.Clone(), ref freeVolumes, ref topVolumes, ref sideVolumes);
            }
            else
            {
                freeVolumes.Add(container.AvailableVolume.Clone());
            }
            palletizable = SelectPalletizable(looseCargo);
            lowPallets = new List<BlockListPackage>();
            // The weight limit is the container's maximum load minus what is already placed, not
            // the running remainingLoad value.
            palletBlocks = PackPalletsIntoVolumes(container, pallets, palletizable, freeVolumes, container.MaxLoad - placed.TotalWeight, ref lowPallets);
            if (palletBlocks != null && palletBlocks.Count > 0)
            {
                // Quantities are taken from the flattened content of the pallets, so the loose
                // list loses the real cases and not the pallet wrappers.
                looseCargo.SubtractQuantities(FlattenBlocks(palletBlocks).ExpandPackages());
                palletBlocks = palletBlocks.SplitIntoUnits();
                placed.AddRange(palletBlocks);
                freeVolumes = new VolumeList();
                topVolumes = new VolumeList();
                sideVolumes = new VolumeList();
                BlockPacking.BlockPacker.LayoutBlocks(ref placed, container.AvailableVolume.Clone(), ref freeVolumes, ref topVolumes, ref sideVolumes);
            }
            // Pallets lower than the height threshold are not placed as pallets. Their contents
            // leave the loose list and return as mix pallets, which get a second try on top or
            // floor space.
            if (lowPallets.Count > 0)
            {
                foreach (var item in lowPallets)
                {
                    looseCargo.SubtractScaledQuantities(item.GetFlattenedPackages(), item.Quantity);
                }
                foreach (var item in lowPallets)
                {
                    mixPallets.MergeScaledPackages(item.GetBlockList().ToPackageList(), item.Quantity);
                }
            }
            if (mixPallets.TotalNumber > 0)
            {
                PlaceMixPallets(context, ref mixPallets, container, ref placed, ref freeVolumes, ref topVolumes);
                if (mixPallets.TotalNumber > 0)
                {
                    // Mix pallets that still do not fit are broken back into their cases so the
                    // fill steps below can place them loose.
                    ReturnUnpackedMixPallets(ref looseCargo, ref mixPallets);
                }
            }
            var x1 = options.AllowGoodsDirectlyIntoContainer;
            var x2 = options.SideFill;
            var x3 = options.TopFill;
            if (x1 || x2 || x3)
            {
                var remaining = TakeLooseCargo(ref looseCargo);
                FillRemainingCargo(context, ref remaining, container, ref placed, ref freeVolumes, ref topVolumes, ref sideVolumes);
                looseCargo.AddQuantities(remaining);
                // Unit SKUs that are still unplaced are split into their inner cases and filled
                // once more, since smaller cases fit gaps a whole unit cannot.
                if (options.DividUnitSKUToFill)
                {
                    PackageList cases = SplitUnitsIntoCases(ref looseCargo);
                    FillRemainingCargo(context, ref cases, container, ref placed, ref freeVolumes, ref topVolumes, ref sideVolumes);
                }
            }
            // The result holds single cases, because every pallet block is expanded into its
            // contents.
            return FlattenBlocks(placed);
        }

        /// <summary>
        /// Places mix pallets first on top of placed pallets, if piling is allowed, then in the
        /// free floor space. The list and the remaining weight drop as pallets are placed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlaceMixPallets(PackingContext context, ref PackageList mixPallets, Container container, ref BlockList placed, ref VolumeList freeVolumes, ref VolumeList topVolumes)
        {
            mixPallets.SortBySequenceAndSize();
            float remainingLoad = container.MaxLoad - placed.TotalWeight;
            if (options.AllowPalletPileEachOther && placed != null && placed.Count > 0)
            {
                FillVolumes(ref topVolumes, ref placed, ref mixPallets, ref remainingLoad);
            }
            FillVolumes(ref freeVolumes, ref placed, ref mixPallets, ref remainingLoad);
        }

        /// <summary>
        /// Expands each unplaced mix pallet back into its contents, scaled by its quantity.
        /// Packages must be NestedContainerPackage, or the cast fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnUnpackedMixPallets(ref PackageList packages, ref PackageList mixPallets)
        {
            foreach (NestedContainerPackage item in mixPallets)
            {
                if (item.Quantity > 0)
                {
                    packages.MergeScaledPackages(item.Blocks.ToPackageList(), item.Quantity);
                }
            }
        }

        /// <summary>
        /// Tries two strategies: packing each free volume on its own, and a planned pallet layout.
        /// The layout result wins only if it fills strictly more valid volume; the small margin
        /// keeps float noise from flipping a tie.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsIntoVolumes(Container container, ContainerList pallets, PackageList packages, VolumeList volumes, float maxLoad, ref List<BlockListPackage> lowPallets)
        {
            BlockList result = null;
            var low = new List<BlockListPackage>();
            result = PackPalletsPerVolume(container, pallets, packages, volumes, maxLoad, ref low);
            BlockList best;
            if (PackingContext.HasBlockOverlap(result))
            {
                // When the first result overlaps the reserved block and moving it back past that
                // block would go beyond the container depth, it is first packed again in volumes
                // cut to the depth that remains.
                if (PackingContext.GetPreOccupiedVolumes()[0].ZSize + result.MaxZOccupied > container.InnerZ)
                {
                    var trimmed = volumes.Clone();
                    trimmed.TrimToZLimit(container.InnerZ - PackingContext.GetPreOccupiedVolumes()[0].ZSize);
                    low = new List<BlockListPackage>();
                    result = PackPalletsPerVolume(container, pallets, packages, trimmed, maxLoad, ref low);
                }
                // The result is moved deeper by the reserved block's depth so it clears that
                // block.
                result.ShiftBlocks(0f, 0f, PackingContext.GetPreOccupiedVolumes()[0].ZSize);
            }
            best = result;
            // The low pallet list must belong to the result that is returned, so it is swapped
            // along with it.
            lowPallets = low;
            low = new List<BlockListPackage>();
            result = PackByPalletLayout(container, pallets, packages, volumes, maxLoad, ref low);
            if (result.TotalValidVolume > best.TotalValidVolume + 0.00001f)
            {
                best = result;
                lowPallets = low;
            }
            return best;
        }

        /// <summary>
        /// Packs the volumes in order from one shared copy of the packages, so cases and weight
        /// used in one volume are not offered again in the next.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsPerVolume(Container container, ContainerList pallets, PackageList packages, VolumeList volumes, float maxLoad, ref List<BlockListPackage> lowPallets)
        {
            var w = new BlockList();
            var x = packages.Clone();
            lowPallets = new List<BlockListPackage>();
            foreach (Volume item in volumes)
            {
                var volume = item.Clone();
                var low = new List<BlockListPackage>();
                var blocks = PackPalletsInVolume(volume, x, maxLoad, pallets, container, ref low);
                if (blocks != null && blocks.Count > 0)
                {
                    w.AddRange(blocks);
                    x.SubtractQuantities(FlattenBlocks(blocks).ExpandPackages());
                    maxLoad -= blocks.TotalWeight;
                }
                if (low.Count > 0)
                {
                    foreach (var item2 in low)
                    {
                        x.SubtractScaledQuantities(item2.GetFlattenedPackages(), item2.Quantity);
                    }
                    lowPallets.AddRange(low);
                }
            }
            return w;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsInVolume(Volume volume, PackageList packages, float maxLoad, ContainerList pallets, Container container, ref List<BlockListPackage> lowPallets)
        {
            // The pallet height is capped both by the container's usable height and by the
            // forklift clearance.
            var height = Math.Min(container.HeightForUse, usableHeight);
            var w = packages.Clone();
            var fitting = FilterFittingPallets(volume, pallets);
            var z = BuildPallets(ref w, fitting, maxLoad, height);
            if (z.Count == 0)
            {
                return new BlockList();
            }
            z.SortBySequenceAndVolume();
            // Pallets lower than 60% of the container's usable height are taken out and handled as
            // mix pallets.
            ExtractLowPallets(z, interimContext.GetContainer().HeightForUse * 0.6f, ref lowPallets);
            return LayerPacker.FillByWeightLimit(volume, z, maxLoad);
        }

        /// <summary>
        /// Keeps pallet types that fit the volume's floor in either orientation. The comparison is
        /// strict, so a pallet exactly as wide as the volume is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContainerList FilterFittingPallets(Volume volume, ContainerList pallets)
        {
            var o = new ContainerList();
            foreach (var item in pallets)
            { // 返回在X或Z方向可放入的所有底盘类型
                if (item.ContainerWidth < volume.XSize && item.ContainerLength < volume.ZSize
                    || item.ContainerWidth < volume.ZSize && item.ContainerLength < volume.XSize)
                {
                    o.Add(item);
                }
            }
            return o;
        }

        /// <summary>
        /// Removes low pallets from the given list and appends them to lowPallets. Items already in
        /// lowPallets are also removed from the list, so callers pass a list that does not yet hold
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractLowPallets(PackageList pallets, float minHeight, ref List<BlockListPackage> lowPallets)
        {
            foreach (BlockListPackage item in pallets)
            {
                if (item.Height < minHeight)
                    lowPallets.Add(item);
            }
            foreach (var item in lowPallets)
            {
                pallets.Remove(item);
            }
        }

        /// <summary>
        /// Builds pallets greedily from the largest-area package in stock, using the best-scoring
        /// pallet type for it, until stock runs out or a pallet cannot be built. Packages with no
        /// suitable pallet are set aside and added back at the end. o is the weight budget and p is
        /// the height limit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildPallets(ref PackageList c, ContainerList e, float o, float p)
        {
            var r = new PackageList();
            var s = new LoadCoupleDict(e, c);
            c.SortByArea();
            var w = new PackageList();
            while (true)
            {
                var current = c.FirstInStock();

                if (current == null) break;

                var y = FindBestPallet(current, e, s);

                if (y == null)
                {
                    w.Add(current);
                    c.Remove(current);
                }
                else
                {
                    var z = c;
                    if (!loadingOption.MixGroups)
                        z = new PackageList(c.Where(d => d.GroupName == current.GroupName).ToList());
                    var aa = BuildPallet(z, y, o, p);
                    // If a pallet cannot be built, the whole loop stops and the remaining stock
                    // stays in c.
                    if (aa == null)
                        break;
                    // The copy count is limited by how many full sets the stock holds and by the
                    // weight budget. For example, a budget of 1000 with 240 per pallet gives 4
                    // copies; the small epsilon lets exact multiples count.
                    aa.Quantity = c.CountFittingSets(aa.GetFlattenedPackages());
                    aa.Quantity = Math.Min((int)((o / aa.Weight) + 0.0001f), aa.Quantity);
                    c.SubtractScaledQuantities(aa.GetFlattenedPackages(), aa.Quantity);
                    o = o - aa.Weight * aa.Quantity;
                    r.Add(aa);
                }
            }
            c.AddQuantities(w);
            return r;
        }

        /// <summary>
        /// Returns the pallet type of the best-scored placement for the package, or null if none is
        /// recorded. It sorts the cached list as it reads it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindBestPallet(Package c, ContainerList e, LoadCoupleDict o)
        {
            if (o.GetPackagePlacements().ContainsKey(c))
            {
                var p = o.GetPackagePlacements()[c];
                p.SortByScore();

                if (p.Count > 0)
                {
                    return p[0].GetContainer();
                }
            }
            return null;
        }

        /// <summary>
        /// Plans pallet footprints over the free volumes and then fills each footprint with stacked
        /// pallets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackByPalletLayout(Container c, ContainerList e, PackageList o, VolumeList p, float r, ref List<BlockListPackage> s)
        {
            var rt = new BlockList();
            var vlist = new List<PalletLayout>();
            p.SortByZThenX();
            if (PackingContext.GetPreOccupiedVolumes().OverlapsAnyVolume(p))
            {
                var nv1 = p.Clone();
                // Volumes that overlap the reserved block are planned past its far end, and the
                // layout positions are then moved back by the same distance.
                nv1.Translate(0f, 0f, PackingContext.GetPreOccupiedVolumes()[0].ZEnd);
                vlist = PlanPalletLayouts(nv1, e, c);
                foreach (var item in vlist)
                {
                    item.GetDimensions()[2] -= PackingContext.GetPreOccupiedVolumes()[0].ZEnd;
                }
            }
            else
            {
                vlist = PlanPalletLayouts(p.Clone(), e, c);
            }

            if (vlist != null && vlist.Count > 0)
            {
                var varr = o.Clone();
                rt = FillLayouts(ref varr, c, e, ref r, vlist, p, ref s);
            }
            return rt;
        }

        /// <summary>
        /// Takes the plain cases that can go in loose: no unit or combined SKUs, no pointed SKU
        /// that has a remainder rule, no pointed case container, and only items in stock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList TakeLooseCargo(ref PackageList c)
        {
            var e = new PackageList();
            foreach (Package item in c)
            {
                if (item.CaseType != EncaseType.UnitSKU && item.CaseType != EncaseType.CombineSKU)
                {
                    if (item.CaseManner != EncaseManner.PoinitedSKU || item.DealRemainder == 0)
                    {
                        if (item.CaseManner != EncaseManner.PointedCaseContainer && item.Quantity > 0)
                        {
                            e.Add(item);
                        }
                    }
                }
            }
            foreach (Package item in e)
            {
                c.Remove(item);
            }
            return e;
        }

        /// <summary>
        /// Replaces each unit SKU with its inner case, times its inner quantity. For example, 3
        /// units of 12 become 36 cases. Other items are copied over unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList SplitUnitsIntoCases(ref PackageList c)
        {
            var e = new PackageList();
            foreach (Package item in c)
            {
                if (item.Quantity > 0)
                {
                    if (item.CaseType == EncaseType.UnitSKU && item.UnderCase != null)
                    {
                        var p = item.UnderCase.Clone();
                        p.Quantity = item.InnerQuantity * item.Quantity;
                        e.AddPackage(p);
                    }
                    else
                    {
                        e.AddPackage(item);
                    }
                }
            }
            return e;
        }

        /// <summary>
        /// Converts pointed SKUs into whole outer units. For example, 50 items with 12 per unit
        /// give 4 units and leave 2. With the PartUnit rule, the remainder becomes one mix pallet,
        /// built from the cached packing of that unit type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList ConvertPointedSkus(PackageList c, ref PackageList e, ref PackageList o)
        {
            foreach (var item in c)
            {
                if (item.CaseManner != EncaseManner.PoinitedSKU)
                    continue;
                var s = item.UpCase.Clone();
                s.Quantity = item.Quantity / s.InnerQuantity;
                s.PackSequence = item.PackSequence;
                s.CaseType = EncaseType.UnitSKU;
                s.XInterstice = options.XInterstice;
                s.ZInterstice = options.ZInterstice;
                s.YInterstice = options.YInterstice;
                s.RebuildCuboids();
                if (s.Quantity > 0)
                {
                    e.Add(s);
                    item.Quantity = item.Quantity - s.Quantity * s.InnerQuantity;
                }
                if (item.Quantity > 0 && item.DealRemainder == RemainderDeal.PartUnit)
                {
                    var oa = interimContext.GetPackedCache()[item.UpCase.GoodsTypeID];
                    var w = oa.Blocks.Clone();
                    var x = PackingHeuristics.SplitBlocksToQuantity(item, w);
                    var z = new NestedContainerPackage(new PackedContainer(oa.Container, x),
                        interimContext.GetOptions().XInterstice,
                        interimContext.GetOptions().YInterstice,
                        interimContext.GetOptions().ZInterstice,
                        interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                    z.Quantity = 1;
                    o.Add(z);
                    item.Quantity = 0;
                }
            }
            // The remaining quantities of every input package, including those of pointed SKUs
            // that were reduced, are merged into the loose list.
            e.AddQuantities(c);
            return e;
        }

        /// <summary>
        /// Packs unit pallets into the space beside the reserved block, then optionally piles cases
        /// on them. Unused pallets go back to c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackBesidePreOccupied(ref PackageList c, ref PackageList o, ContainerList p, Volume r, float s, float w)
        {
            var x = BuildUnitPallets(ref c, p, r, s);
            var y = PackSlice(ref x, r, s);
            if (y != null && y.Count > 0)
            {
                y = y.SplitIntoUnits();
                if (options.PreferPackUnitSKU && options.AllowPalletPileEachOther)
                {
                    PileOnPallets(ref y, ref o, p, r.YSize, s);
                }
            }
            ReturnUnpacked(x, ref c);
            return y;
        }

        /// <summary>
        /// Tries each distinct footprint as the lead package and keeps the layout with the best
        /// fill of the slab. The fill is the packed volume divided by width × height × occupied
        /// depth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackSlice(ref PackageList c, Volume e, float o)
        {
            BlockList p;
            float r;
            p = null;
            r = 0;
            var vb = new PackingLayoutPlanner(c, new Comparison<Package>(PackingLayoutPlanner.CompareByFootprint), e.YSize);
            var varr = vb.UniquePackages();
            foreach (var item in varr)
            {
                // Every footprint group is stretched to the full slab height, so only the floor
                // layout is compared.
                item.Height = e.YSize;
                item.RebuildCuboids();
            }
            foreach (var item in varr)
            {
                var varr1 = varr.Clone();
                var freeVolumes = new VolumeList();
                var blk = PackingHeuristics.PackWithOptions(item, varr1, e, o, new BlockList(), out freeVolumes, false, false, 2, false, false, 2, true, true, 0);
                // If no depth is occupied, this divides by zero; the float result then does not
                // pass the strict comparison with a real number.
                var r1 = blk.TotalVolume / (e.XSize * e.YSize * (blk.MaxZOccupied - blk.MinZOccupied));
                if (r1 > r)
                {
                    r = r1;
                    p = blk;
                }
            }
            if (p != null && p.Count > 0)
            {
                p = vb.SplitBlocks(p);
                c.SubtractQuantities(p.ToPackageList());
            }
            return p;
        }

        /// <summary>
        /// Packs unit pallets under the forklift clearance, optionally piles loose cargo on them,
        /// and returns unused pallets to c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletizedCargo(ref PackageList c, ref PackageList e, ContainerList o, Volume p, float r)
        {
            var s = p.Clone();
            if (s.YEnd > usableHeight)
                s.YSize = usableHeight - s.YPos;
            var w = BuildUnitPallets(ref c, o, s, r);
            var x = PackBestBlocks(ref w, s, r);
            x = x.SplitIntoUnits();
            if (options.PreferPackUnitSKU && options.AllowPalletPileEachOther)
            {
                PileOnPallets(ref x, ref e, o, s.YSize, r);
            }
            ReturnUnpacked(w, ref c);
            return x;
        }

        /// <summary>
        /// Fills the planned layouts in order. If a layout other than the last one comes out empty,
        /// everything collected so far is dropped, including the low pallets, and an empty list is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FillLayouts(ref PackageList c, Container e, ContainerList o, ref float p, List<PalletLayout> r, VolumeList s, ref List<BlockListPackage> w)
        {
            BlockList x = new BlockList();
            for (int y = 0; y < r.Count; y++)
            {
                var z = r[y];
                float aa = Math.Min(e.HeightForUse, usableHeight);
                if (PackingContext.GetPreOccupiedVolumes().Count > 0)
                {
                    var ab = PackingContext.GetPreOccupiedVolumes()[0];
                    // Layouts starting before the far end of the reserved block sit under it, so
                    // their height ends at its underside, less the forklift clearance.
                    if (z.GetDimensions()[2] < ab.ZEnd)
                    {
                        aa = Math.Min(aa, ab.YPos - options.HeightRestForForkman);
                    }
                }
                var ac = FillLayout(ref c, ref p, aa, z, ref w);
                if (ac != null && ac.Count > 0)
                {
                    x.AddRange(ac);
                }
                else if (y < r.Count - 1)
                {
                    x.Clear();
                    w.Clear();
                    break;
                }
                if (c.TotalNumber <= 0) break;
            }
            return x;
        }

        /// <summary>
        /// Builds up to as many pallets as the layout has positions, within the weight budget, sets
        /// the low ones aside and places the rest on the layout's grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FillLayout(ref PackageList c, ref float e, float o, PalletLayout p, ref List<BlockListPackage> r)
        {
            int w;
            PackageList x;
            w = p.GetLayerCount();
            x = new PackageList();
            while (w > 0)
            {
                var y = BuildPallet(c, p.Pallet, e, o);
                if (y == null)
                    break;
                y.Quantity = c.CountFittingSets(y.GetFlattenedPackages());
                y.Quantity = Math.Min((int)((e / y.Weight) + 0.0001f), y.Quantity);
                y.Quantity = Math.Min(y.Quantity, w);
                c.SubtractScaledQuantities(y.GetFlattenedPackages(), y.Quantity);
                e = e - y.Weight * y.Quantity;
                w -= y.Quantity;
                x.Add(y);
            }
            ExtractLowPallets(x, interimContext.GetContainer().HeightForUse * 0.6f, ref r);
            var z = ArrangeOnLayout(x, p.LocType, p.XNum, p.ZNum, float.MaxValue, p);
            z.ShiftBlocks(p.GetDimensions()[0], p.GetDimensions()[1], p.GetDimensions()[2]);
            return z;
        }

        /// <summary>
        /// Places pallets row by row: o per row and p rows at most, using cuboid orientation e.
        /// Each placed pallet lowers the source quantity and the weight budget r.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList ArrangeOnLayout(PackageList c, int e, int o, int p, float r, PalletLayout s)
        {
            var w = new BlockList();
            float x = 0, y = 0;
            int z = 0, aa = 0;
            var wid = s.Pallet.WidthForUse; var len = s.Pallet.LengthForUse;
            // Type 1 is the turned orientation, so the width and length steps are swapped.
            if (s.LocType == 1)
            {
                wid = s.Pallet.LengthForUse; len = s.Pallet.WidthForUse;
            }
            foreach (var item in c)
            {
                for (int ab = item.Quantity, ac = 0; ac < ab; ac++)
                {
                    if (r - item.Weight < 0)
                        break;
                    r -= item.Weight;
                    var ad = new Block(item.CuboidsForUse[e], 1, 1, 1, x + aa * wid, 0, y + z * len);
                    w.Add(ad);
                    item.Quantity--;
                    aa++;
                    if (aa == o)
                    {
                        aa = 0;
                        z++;
                        if (z >= p)
                            return w;
                    }
                }
            }
            return w;
        }

        /// <summary>
        /// Plans pallet footprints by packing light dummy packages, one per pallet type, into the
        /// volumes, with an effectively unlimited weight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<PalletLayout> PlanPalletLayouts(VolumeList c, ContainerList e, Container o)
        {
            Volume p;
            PackageList r;
            BlockList s;
            float w;
            BlockList x;
            p = new Volume(o);
            r = CreatePalletPackages(p, e);
            s = new BlockList();
            w = 1000000f;
            x = LoadPlanner.PackVolumesGreedily(ref c, ref r, ref s, ref w);
            x = x.SplitIntoUnits();
            x.SortByZThenX();
            return ToPalletLayouts(x, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<PalletLayout> ToPalletLayouts(BlockList c, ContainerList e)
        {
            var o = new List<PalletLayout>();
            foreach (var item in c)
            {
                var palletType = e.FindById(item.CuboidType.PackageType.ID);
                var layout = new PalletLayout(new float[] { item.XPos, item.YPos, item.ZPos }, item.XNum, item.ZNum, item.CuboidType.LocType, palletType);
                o.Add(layout);
            }
            return o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList CreatePalletPackages(Volume c, ContainerList e)
        {
            var l1 = new PackageList();
            foreach (var item in e)
            {
                var tVol = CreatePalletPackage(c, item);
                l1.Add(tVol);
            }
            return l1;
        }

        /// <summary>
        /// Creates a dummy box of the pallet's footprint, just below the volume height, with
        /// near-zero weight so weight never limits the layout. The quantity is twice the number of
        /// footprints that fit by area. For example, a 240 × 1200 floor with 120 × 100 pallets
        /// gives 24 footprints and 48 boxes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Package CreatePalletPackage(Volume c, Container e)
        {
            float len = e.ContainerLength, wid = e.ContainerWidth;
            if (e is PalletContainer)
            {
                len = e.LengthForUse;
                wid = e.WidthForUse;
            }

            Package r = new Package(e.ID)
            {
                Name = e.ContainerName,
                Length = len,
                Width = wid,
                Height = c.YSize - 0.01f,
                Weight = 0.001f,
                XInterstice = options.XInterstice,
                ZInterstice = options.ZInterstice,
                YInterstice = options.YInterstice,
                PackConstrains = new LoadMaster.Compute.BaseType.PackConstrain[]
                {
                    new LoadMaster.Compute.BaseType.PackConstrain(0, true, false, 1, 0.0f),
                    new LoadMaster.Compute.BaseType.PackConstrain(1, true, false, 1, 0.0f),
                }
            };
            r.AllCuboids = r.BuildCuboids();
            r.ResetCuboidsForUse();
            r.Quantity = (int)(c.XSize * c.ZSize / (len * wid));
            r.Quantity = r.Quantity * 2;
            return r;
        }

        /// <summary>
        /// Fills the side, then the top, then the floor spaces, each only when its option is on,
        /// with one shared weight budget.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillRemainingCargo(PackingContext c, ref PackageList e, Container o, ref BlockList p, ref VolumeList r, ref VolumeList s, ref VolumeList w)
        {
            e.SortBySequenceAndSize();
            float x = o.MaxLoad - p.TotalWeight;
            if (e.TotalNumber > 0 && c.GetOptions().SideFill)
            {
                w.MergeZSimilarNeighbours();
                FillVolumes(ref w, ref p, ref e, ref x);
            }
            if (e.TotalNumber > 0 && c.GetOptions().TopFill)
            {
                PackageList y = new PackageList();
                // When pallets may not be piled, unit packages are held back from the top fill and
                // added back afterwards.
                if (!options.AllowPalletPileEachOther)
                {
                    y = TakeUnitPackages(ref e);
                }
                // Neighbouring top spaces are merged several times so that chains of spaces can
                // join into larger ones.
                if (interimContext.GetOptions().AllowNakedCrossOnPallet)
                {
                    s.MergeZSimilarNeighbours();
                    s.MergeZSimilarNeighbours();
                    s.MergeZSimilarNeighbours();
                    s.MergeZSimilarNeighbours();
                    s.MergeZSimilarNeighbours();
                    s.MergeZSimilarNeighbours();
                    FillVolumes(ref s, ref p, ref e, ref x);
                }
                else
                {
                    // Without naked cross placement, each top space is filled on its own, so cargo
                    // cannot span two pallets.
                    var vs = new VolumeList();
                    foreach (var item in s)
                    {
                        var v = new VolumeList { item };

                        FillVolumes(ref v, ref p, ref e, ref x);
                        vs.AddRange(v);
                    }
                    s = vs;
                }
                if (y != null && y.Count > 0)
                {
                    e.AddQuantities(y);
                }
            }
            if (e.TotalNumber > 0 && c.GetOptions().AllowGoodsDirectlyIntoContainer)
            {
                FillVolumes(ref r, ref p, ref e, ref x);
            }
        }

        /// <summary>
        /// Tries to pile loose cases onto each placed pallet block that has room above it for at
        /// least a minimum pallet. The block is then replaced by the combined package in the same
        /// orientation and position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileOnPallets(ref BlockList c, ref PackageList e, ContainerList o, float p, float r)
        {
            var ph = SelectPalletizable(e);
            r -= c.TotalWeight;
            for (int s = 0; s < c.Count; s++)
            {
                var target = c[s];

                if (p - target.YEnd + 0.000001f > loadingOption.MinPalletHeight)
                {
                    var y = target.CuboidType.PackageType.Clone() as BlockListPackage;
                    if (y != null)
                    {
                        var z = FindPileBase(y, o, options.PilePalletRequiredOverlapRate);
                        if (z != null)
                        {
                            var aa = PileOnto(y, z, ph, p, r + y.Weight);
                            if (aa != null)
                            {
                                var ab = aa.GetBlockList().ExpandPackages();
                                // Only the added cases are taken from the loose list: the combined
                                // contents minus what the pallet already held.
                                ab.SubtractQuantities(y.GetBlockList().ExpandPackages());
                                ph.SubtractQuantities(ab);
                                var ac = aa.CuboidsForUse.Find(d => d.LocType == target.CuboidType.LocType);
                                var ad = new Block(ac, target.XNum, target.YNum, target.ZNum, target.XPos, target.YPos, target.ZPos);
                                c[s] = ad;
                                r -= aa.Weight - y.Weight;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the pallet type that best matches the footprint of the upright block orientations
        /// (types 0 and 1) that cover the pallet. A match counts only if its fit ratio is above the
        /// required overlap rate o.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindPileBase(BlockListPackage c, ContainerList e, float o)
        {
            Container p;
            float r;
            p = null;
            r = 0;
            foreach (var item in e)
            {
                bool lar1 = false;
                foreach (var item2 in c.CuboidsForUse)
                {
                    if (item2.LocType > 1)
                        continue;
                    if (item2.XSize + 0.00001f > item.ContainerWidth
                      && item2.ZSize + 0.00001f > item.ContainerLength)
                    {
                        lar1 = true;
                    }
                    if (lar1)
                    {
                        var s = BlockFitting.BlockPacker.FitRatio(item2, item.ContainerWidth, item.ContainerLength);
                        if (s > r)
                        {
                            r = s;
                            p = item;
                        }
                    }
                }
            }
            if (r > o + 0.00001f)
                return p;
            return null;
        }

        /// <summary>
        /// Selects the loose cases that can be palletised: in stock, with a case manner set, no
        /// pointed SKU without a remainder rule, and no unit or part SKU.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList SelectPalletizable(PackageList c)
        {
            var ph = new PackageList();
            foreach (var item in c)
            {
                if (item.Quantity <= 0 || item.CaseManner == 0) continue;
                if (item.CaseManner == EncaseManner.PoinitedSKU && item.DealRemainder == 0) continue;
                if (item.CaseType == EncaseType.UnitSKU || item.CaseType == EncaseType.PartSKU) continue;
                ph.Add(item);
            }
            return ph;
        }

        /// <summary>
        /// Takes the unit packages out of c and turns them into pallets by the chosen strategy.
        /// Anything not used goes back to c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildUnitPallets(ref PackageList c, ContainerList e, Volume o, float p)
        {
            var r = TakeUnitPackages(ref c);
            var s = new PackageList();
            if (options.PreferPackUnitSKU)
            {
                s = PlanUnitPallets(ref r, o, p);
            }
            else
            {
                s = BuildAndPilePallets(ref r, ref c, e, o, p);
            }
            if (r.TotalNumber > 0)
            {
                c.AddQuantities(r);
            }
            return s;
        }

        /// <summary>
        /// Takes unit, part and combined SKUs and nested packages out of c. The removal happens
        /// after the scan, since a list cannot change while it is being enumerated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList TakeUnitPackages(ref PackageList c)
        {
            var ph = new PackageList();
            foreach (var item in c)
            {
                if (item.CaseType == EncaseType.UnitSKU || item.CaseType == EncaseType.PartSKU
                        || item.CaseType == EncaseType.CombineSKU || item is NestedContainerPackage)
                {
                    ph.Add(item);
                }
            }
            foreach (var item in ph)
            {
                c.Remove(item);
            }
            return ph;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildAndPilePallets(ref PackageList c, ref PackageList e, ContainerList o, Volume p, float r)
        {
            PackageList ss = PlanUnitPallets(ref c, p, r);
            if (options.AllowPalletPileEachOther)
            {
                PilePallets(ref ss, ref e, o, p.YSize, r);
            }
            return ss;// 返回整理成托盘的结果
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildPallet(PackageList c, Container e, float o, float p)
        {
            if (e is PalletContainer)
            {
                return BuildPalletStack(c, e, o, p);
            }
            return BuildBoxStack(c, e, o, p);
        }

        /// <summary>
        /// Stacks boxes as repeated layers of the best single packed box until the height p or the
        /// weight o runs out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildBoxStack(PackageList c, Container e, float o, float p)
        {
            var r = c.Clone();
            var s = new BlockList();
            while (true)
            {
                if (p + 0.00001f < e.ContainerHeight)
                {
                    break;
                }
                var w = PackBox(r, e, o);
                if (w == null)
                    break;
                w.Quantity = 1;
                int x = r.CountFittingSets(w.Blocks.ToPackageList());
                // The number of layers is limited by height, weight and the full sets in stock.
                // For example, a height of 230 with 50 per box gives 4.
                int y = (int)((p / w.Height) + 0.00001f);
                y = Math.Min((int)((o / w.Weight) + 0.00001f), y);
                y = Math.Min(y, x);
                var ab = new Block(w.CuboidsForUse[0], 1, y, 1, 0f, 0f, 0f);
                ab.YPos = s.MaxYOccupied;
                r.SubtractScaledQuantities(w.Blocks.ToPackageList(), ab.CuboidNum);
                p -= ab.YSize;
                o -= ab.Weight;
                s.Add(ab);
            }
            if (s.Count > 0)
                return new BlockListPackage(s);
            return null;
        }

        /// <summary>
        /// Packs a box up to its own capacity, within the weight budget left after the box's own
        /// weight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage PackBox(PackageList c, Container e, float o)
        {
            var p = Math.Min(o - e.ContainerWeight, e.MaxLoad);
            var r = new PackageList();
            foreach (var item in c)
            {
                if (item.Quantity > 0 && item.Weight < p)
                    r.Add(item);
            }
            if (r.Count <= 0)
                return null;
            if (loadingOption.PreferUnit)
            {
                NestedContainerPackage s = TryPackUnitLoad(c, e, p);
                if (s != null)
                {
                    return s;
                }
            }
            Volume w = new Volume(e);
            IBlockPlanner x;
            x = new SectionPacker();
            var y = new BlockList();
            VolumeLoadPlan z = new VolumeLoadPlan(w, r, p, y, null, x, loadingOption, false);
            var aa = z.ProvideBlocks();
            if (aa != null && aa.Count > 0)
            {
                return new NestedContainerPackage(new PackedContainer(e, aa),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
            }
            return null;
        }

        /// <summary>
        /// Builds a pallet stack of repeated layers. Without piling, only one pallet is made and
        /// the loop runs once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildPalletStack(PackageList c, Container e, float o, float p)
        {
            var r = c.Clone();
            var s = new BlockList();
            do
            {
                if (r.TotalNumber == 0 || o < 0.00001f || p < e.ContainerHeight)
                {
                    break;
                }
                var w = PackPallet(r, e, o, p);
                // A load below the minimum pallet height is not turned into a pallet.
                if (w == null || w.Height < loadingOption.MinPalletHeight - 0.00001f)
                {
                    break;
                }
                w.Quantity = 1;
                int x = r.CountFittingSets(w.Blocks.ExpandPackages());
                x = Math.Min((int)((p / w.Height) + 0.00001f), x);
                x = Math.Min((int)((o / w.Weight) + 0.00001f), x);
                if (!options.AllowPalletPileEachOther)
                {
                    x = 1;
                }
                r.SubtractScaledQuantities(w.Blocks.ExpandPackages(), x);
                var aa = new Block(w.CuboidsForUse[0], 1, x, 1, 0f, 0f, 0f);
                aa.YPos = s.MaxYOccupied;
                o -= aa.Weight;
                p -= aa.YSize;
                s.Add(aa);
            }
            while (options.AllowPalletPileEachOther && !(p < loadingOption.MinPalletHeight - 0.00001f));
            if (s.Count > 0)
                return new BlockListPackage(s);
            return null;
        }

        /// <summary>
        /// Packs one pallet, preferring a single SKU unit load when that is enabled. Without group
        /// mixing, each group is tried alone and the best group result is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage PackPallet(PackageList c, Container e, float o, float p)
        {
            float x = Math.Min(o - e.ContainerWeight, e.MaxLoad);
            var candidates = new PackageList();
            foreach (var item in c)
            {
                if (item.Quantity > 0 && item.Weight < x)
                {
                    candidates.Add(item);
                }
            }
            if (candidates.Count <= 0)
                return null;
            if (loadingOption.PreferUnit)
            {
                var d2 = e.Clone();
                d2.ApplyHeight(p);
                NestedContainerPackage s = TryPackUnitLoad(c, d2, x);
                if (s != null)
                {
                    return s;
                }
            }
            var w = new BlockList();
            var vlx = new BlockList();
            var aa = GetGroupNames(candidates);
            if (loadingOption.MixGroups || aa.Count == 1)
            {
                vlx = PackOntoPallet(candidates, e, x, p);
                if (vlx.IsBetterThan(w))
                {
                    w = vlx;
                }
            }
            else
            {
                // 按货物组
                foreach (var item in aa)
                {
                    var ab = candidates.GetPackagesByGroup(item);
                    vlx = PackOntoPallet(ab, e, x, p);
                    if (vlx.IsBetterThan(w))
                    {
                        w = vlx;
                    }
                }
            }
            if (w != null && w.Count > 0)
            {
                return new NestedContainerPackage(new PackedContainer(e, w),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
            }
            return null;
        }

        /// <summary>
        /// Returns a pallet holding only one SKU, if some SKU is big enough and fills the pallet
        /// past the volume rate and the minimum height. Only pallet containers can pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage TryPackUnitLoad(PackageList c, Container e, float o)
        {
            foreach (var item in c)
            {
                if (item.TotalVolume < e.AvailableVolume.Capacity * loadingOption.MinVolRateForUnitLoad)
                    continue;

                IContainerPacker mir;
                mir = new MixedGroupPacker();
                if (e is BoxContainer)
                {
                    mir = new SequentialPacking.ContainerPacker();
                }
                var w = new PackingContext(e, new PackageList { item.Clone() }, null, mir, loadingOption, true);
                PackedContainer y = mir.PackContainer(w);
                if (y.VolumeRate > loadingOption.MinVolRateForUnitLoad && e is PalletContainer && y.Blocks.MaxYOccupied + e.ContainerHeight > loadingOption.MinPalletHeight && y.Blocks.TotalWeight <= o)
                {
                    return new NestedContainerPackage(y, options.XInterstice, options.YInterstice, options.ZInterstice, options.DefaultLoadBearingLevelOfMixPallet);
                }
            }
            return null;
        }

        /// <summary>
        /// Packs onto the pallet, within the height left above the deck. When the cargo would fit
        /// by volume but some of it is lost, a second planner is tried and the denser result is
        /// kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackOntoPallet(PackageList c, Container e, float o, float p)
        {
            Volume r = new Volume(e);
            if (e is PalletContainer)
            {
                r.YSize = Math.Min(r.YSize, p - e.ContainerHeight);
            }
            bool resHasLostSome = false;
            if (c.TotalVolume < r.Capacity)
            {
                resHasLostSome = true;
            }

            IBlockPlanner zhe2;
            zhe2 = new FallbackCuboidPacker();
            if (loadingOption.PileMode == 1)
            {
                zhe2 = new SequentialBlockPlanner();
            }
            VolumeLoadPlan w = new VolumeLoadPlan(r, c, o, new BlockList(), referencePackage, zhe2, loadingOption, true);
            var res2 = w.ProvideBlocks();
            if (resHasLostSome && res2.TotalNumber < c.TotalNumber)
            {
                zhe2 = new SectionPacker();
                if (loadingOption.PileMode == 1)
                {
                    zhe2 = new GreedyBlockPlanner();
                }
                w = new VolumeLoadPlan(r, c, o, new BlockList(), referencePackage, zhe2, loadingOption, true);
                var res3 = w.ProvideBlocks();
                if (res3.TotalNumber == c.TotalNumber)
                {
                    CompressHeight(ref res3, r, c, o, zhe2, options);
                }
                if (res3.TotalVolume > res2.TotalVolume + 0.00001f)
                {
                    res2 = res3;
                }
            }
            // In pile mode 1, the reference package is kept for the next pallet so the same
            // pattern is repeated.
            if (loadingOption.PileMode == 1) { referencePackage = w.GetPackage(); }
            return res2;
        }

        /// <summary>
        /// Makes the volume lower three times by halving the gap between the lower and upper height
        /// bounds, and keeps the lowest plan that still holds every package. The lower bound starts
        /// at the cargo volume divided by the floor area.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CompressHeight(ref BlockList c, Volume e, PackageList o, float p, IBlockPlanner r, LoadingOption s)
        {
            var aa = o.TotalVolume / (e.XSize * e.ZSize);
            float w = c.MaxYOccupied;
            int x = 3;
            while (x-- > 0)
            {
                float y = aa / 2 + w / 2;
                var z = e.Clone();
                z.YSize = y;
                var res4 = new VolumeLoadPlan(z, o, p, new BlockList(), referencePackage, r, s, true);
                var ata = res4.ProvideBlocks();
                if (ata.TotalNumber == o.TotalNumber)
                {
                    w = ata.MaxYOccupied;
                    c = ata;
                }
                else
                {
                    aa = y;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> GetGroupNames(PackageList c)
        {
            var groups = new List<string>();
            foreach (var item in c)
            {
                if (!groups.Contains(item.GroupName))
                {
                    groups.Add(item.GroupName);
                }
            }
            return groups;
        }

        /// <summary>
        /// The layout option fields are reused to carry the piling settings to the planner.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList PlanUnitPallets(ref PackageList c, Volume e, float o)
        {
            var r = new ColumnPlanner(new LayoutOptions
            {
                RequiredOverlapRate = options.PilePalletRequiredOverlapRate,
                FullLayersOnly = options.PreferPileSameTypePalletFirst,
                MixGroups = options.MixGroups,
                AllowPile = options.AllowPalletPileEachOther
            });
            return r.PackAll(ref c, e, o);
        }

        /// <summary>
        /// Works from the tallest pallet in stock downward, piling loose cases on each. A pallet
        /// that is too tall for whole piling is split first. Piled results and processed pallets
        /// are put back into c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PilePallets(ref PackageList c, ref PackageList e, ContainerList o, float p, float r)
        {
            c.SortByHeight();

            var processed = new PackageList();
            var piled = new PackageList();

            while (true)
            {
                // The loop stops when no pallet is in stock or no loose cargo remains.
                Package x = LastInStock(c);
                if (x == null || e.TotalNumber <= 0)
                {
                    break;
                }

                var y = FindPileContainer(x, o, options.PilePalletRequiredOverlapRate);
                if (y != null)
                {
                    if (p - x.Height > loadingOption.MinPalletHeight)
                    {
                        PileWholePallet(c, e, y, piled, x, p, r);
                    }
                    else
                    {
                        PileSplitPallet(c, e, y, piled, x, p, r);
                    }
                }
                processed.Add(x);
                c.Remove(x);
            }

            if (processed.Count > 0)
                c.AddRange(processed);

            if (piled.Count > 0)
                c.AddRange(piled);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Package LastInStock(PackageList c)
        {
            for (var z1 = c.Count - 1; z1 >= 0; z1--)
            {
                var x = c[z1];
                if (x.Quantity > 0)
                {
                    return x;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits each copy of the pallet into two parts and piles cases onto each part. It stops
        /// after a round in which nothing piled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileSplitPallet(PackageList c, PackageList e, Container o, PackageList p, Package r, float s, float w)
        {
            var x = 0;
            while (r.Quantity > 0)
            {
                if (e.TotalNumber <= 0)
                    break;
                PackageList y = new PackageList();
                if (!SplitPallet(r, ref y, s))
                    break;
                foreach (var item3 in y)
                {
                    var z = PileOnto(item3, o, e, s, w);
                    if (z != null)
                    {
                        p.Add(z);
                        var aa = z.GetBlockList().ExpandPackages();
                        aa.SubtractQuantities(((BlockListPackage)item3).GetBlockList().ExpandPackages());
                        e.SubtractQuantities(aa);
                        x++;
                    }
                    else
                    {
                        p.Add(item3);
                    }
                }

                r.Quantity -= 1;
                if (x == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Splits a pallet into two parts at mid height. It returns true only when exactly two
        /// parts result; e must be empty on entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SplitPallet(Package c, ref PackageList e, float o)
        {
            BlockListPackage cc = c as BlockListPackage;
            if (cc != null)
            {
                var p = cc.GetBlockList().Clone();
                if (p.Count == 1)
                {
                    var r = p[0];
                    if (r.YNum == 1)
                    {
                        e.Add(c.Clone());// 不需要拆分
                    }
                    else
                    {
                        var s = r.Clone();
                        // For example, YNum 5 splits into 2 and 3 layers, with the upper part
                        // re-based to height 0.
                        s.YNum = r.YNum / 2;
                        var w = r.Clone();
                        w.YNum = r.YNum - s.YNum;
                        w.YPos = 0;
                        var x = new BlockListPackage(new BlockList { w });
                        x.Quantity = 1;
                        e.Add(x);
                        var y = new BlockListPackage(new BlockList { s });
                        y.Quantity = 1;
                        e.Add(y);
                    }
                }
                else
                {
                    float aa = 0;
                    BlockList ab = new BlockList();
                    // Index 0 is never taken, so the lower part always keeps at least one block.
                    for (int ac = p.Count - 1; ac > 0; ac--)
                    {// 从最上层开始
                        if (aa + p[ac].YSize > o / 2)
                            break;
                        aa += p[ac].YSize;
                        ab.Insert(0, p[ac]);
                    }
                    if (ab.Count <= 0)
                    {
                        ab.Add(p[p.Count - 1]);
                    }
                    foreach (var item in ab)
                    {
                        p.Remove(item);
                    }
                    ab.ShiftBlocks(0, -ab.MinYOccupied, 0);
                    if (ab.Count > 0)
                    {
                        var ad = new BlockListPackage(ab);
                        ad.Quantity = 1;
                        e.Add(ad);
                    }
                    if (p.Count > 0)
                    {
                        var ae = new BlockListPackage(p);
                        ae.Quantity = 1;
                        e.Add(ae);
                    }
                }
            }
            else
            {
                var ag = c.Clone();
                ag.Quantity = 1;
                e.Add(ag);
            }
            if (e.Count == 2) // 托盘只分成两份
                return true;
            return false;
        }

        /// <summary>
        /// Piles one copy at a time until piling fails or the copies run out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileWholePallet(PackageList c, PackageList e, Container o, PackageList p, Package r, float s, float w)
        {
            while (r.Quantity > 0)
            {
                var x = PileOnto(r, o, e, s, w);
                if (x == null)
                {
                    break;
                }

                p.Add(x);

                var y = x.GetBlockList().ExpandPackages();
                y.SubtractQuantities(((BlockListPackage)r).GetBlockList().ExpandPackages());
                e.SubtractQuantities(y);

                r.Quantity -= 1;
            }
        }

        /// <summary>
        /// Picks the pallet type that best covers the package footprint in either orientation; the
        /// fit ratio must be above o.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindPileContainer(Package c, ContainerList e, float o)
        {
            Container p = null;
            float r = 0;
            foreach (var item in e)
            {
                float s = BlockFitting.BlockPacker.RectFitRatio(c.Length, c.Width, item.LengthForUse, item.WidthForUse);
                if (s > r)
                {
                    r = s;
                    p = item;
                }
                s = BlockFitting.BlockPacker.RectFitRatio(c.Length, c.Width, item.WidthForUse, item.LengthForUse);
                if (s > r)
                {
                    r = s;
                    p = item;
                }
            }
            if (r > o)
            {
                return p;
            }
            return null;
        }

        /// <summary>
        /// Builds a pallet of loose cases on top of the given stack within the height and weight
        /// left, and adds it as a new top block. c must be a BlockListPackage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage PileOnto(Package c, Container e, PackageList o, float p, float r)
        {
            BlockListPackage cc = c as BlockListPackage;
            p = Math.Min(p - cc.Height - e.ContainerHeight, e.HeightForUse);
            r = Math.Min(e.MaxLoad, r - cc.Weight);
            Volume s = new Volume(e);
            s.YSize = p;
            IBlockPlanner w = null;
            if (loadingOption.PileMode == 1)
            {
                w = new GreedyBlockPlanner();
            }
            else
            {
                w = new FallbackCuboidPacker();
            }
            VolumeLoadPlan x = new VolumeLoadPlan(s, o, r, new BlockList(), null, w, loadingOption, false);
            BlockList y = x.ProvideBlocks();
            // The piled layer must reach the minimum pallet height, less the pallet's own deck.
            if (y != null && y.Count > 0 && y.MaxYOccupied - y.MinYOccupied > loadingOption.MinPalletHeight - e.ContainerHeight - 0.000001f)
            {
                var aa = new NestedContainerPackage(new PackedContainer(e, y),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                BlockList ab = cc.GetBlockList().Clone();
                Block ac = new Block(BlockFitting.BlockPacker.FindBestFitCuboid(aa, ab), 1, 1, 1, 0, ab.MaxYOccupied, 0);
                ab.Add(ac);
                return new BlockListPackage(ab);
            }
            return null;
        }

        /// <summary>
        /// Expands pallet blocks into their content blocks at container positions, repeated for
        /// each pallet copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FlattenBlocks(BlockList c)
        {
            var r1 = new BlockList();
            foreach (var item in c)
            {
                if (item.CuboidType.PackageType is BlockListPackage)
                {
                    var package = ((BlockListPackage)item.CuboidType.PackageType).GetBlockList().Clone();
                    // Turned pallets swap the X and Z axes, and every content orientation swaps
                    // with its turned pair (0↔1, 2↔3, 4↔5).
                    if (item.CuboidType.LocType == 1) // 侧方向的托盘摆放
                    {
                        foreach (var item2 in package)
                        {
                            var i3 = 0;
                            switch (item2.CuboidType.LocType)
                            {
                                case 0: case 2: case 4: i3 = item2.CuboidType.LocType + 1; break;
                                case 1: case 3: case 5: i3 = item2.CuboidType.LocType - 1; break;
                            }
                            var ii2 = new Block(item2.CuboidType.PackageType.AllCuboids[i3].Clone(), item2.ZNum, item2.YNum, item2.XNum, item2.ZPos, item2.YPos, item2.XPos);
                            ii2.Translate(item.XPos, item.YPos, item.ZPos);
                            ii2.XNum *= item.XNum;
                            ii2.ZNum *= item.ZNum;
                            r1.Add(ii2);
                        }
                    }
                    else
                    {
                        foreach (var item2 in package)
                        {
                            var i1 = item2.Clone();
                            i1.Translate(item.XPos, item.YPos, item.ZPos);
                            i1.XNum *= item.XNum;
                            i1.ZNum *= item.ZNum;
                            r1.Add(i1);
                        }
                    }
                }
                else
                {
                    r1.Add(item);
                }
            }
            return r1;
        }

        /// <summary>
        /// Returns the contents of unused pallets to e. Combined and nested pallets are expanded to
        /// their inner packages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnUnpacked(PackageList c, ref PackageList e)
        {
            var r = new PackageList();
            foreach (var item in c)
            {
                if (item.Quantity != 0)
                {
                    BlockListPackage cc = item as BlockListPackage;
                    if (cc != null)
                    {
                        r.MergeScaledPackages(cc.GetBlockList().ToPackageList(), item.Quantity);
                    }
                }
            }
            foreach (var item in r)
            {
                switch (item.CaseType)
                {
                    case EncaseType.UnitSKU:
                        e.AddPackage(item);
                        break;
                    case EncaseType.CombinePallet:
                    case EncaseType.NestPallet:
                        PackageList ii2 = item.NestUnit.Blocks.ExpandPackages();
                        e.AddQuantities(ii2);
                        break;
                    default:
                        e.AddPackage(item);
                        break;
                }
            }
        }

        /// <summary>
        /// Packs the volumes using copies, then commits the new blocks, weight and quantities only
        /// on success. The volume list c is updated in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillVolumes(ref VolumeList c, ref BlockList e, ref PackageList o, ref float p)
        {
            BlockList r;
            PackageList s;
            float w;
            BlockList x;
            r = e.Clone();
            s = o.Clone();
            w = p;
            x = LoadPlanner.PackVolumesGreedily(ref c, ref s, ref r, ref w);
            if (x != null && x.Count > 0)
            {
                e.AddRange(x);
                p = p - x.TotalWeight;
                o.SubtractQuantities(x.ToPackageList());
            }
        }

        /// <summary>
        /// Keeps the better of vertical packing and footprint packing, and takes only the winner's
        /// quantities from c.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackBestBlocks(ref PackageList c, Volume e, float o)
        {
            var res0 = new BlockList();
            var varr = e.Clone();
            var res1 = PackVertically(c.Clone(), varr, o);
            if (res1.IsBetterThan(res0))
            {
                res0 = res1;
            }
            var res2 = PackByFootprint(c.Clone(), varr, o);
            if (res2.IsBetterThan(res0))
            {
                res0 = res2;
            }
            c.SubtractQuantities(res0.ToPackageList());
            return res0;
        }

        /// <summary>
        /// Takes the tallest packages first, until their total footprint exceeds the floor area or
        /// the weight runs out. They are then packed as full-height columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackByFootprint(PackageList c, Volume e, float o)
        {
            c.SortByHeight();
            float p = e.XSize * e.ZSize;
            float r = o;
            var s = new PackageList();
            foreach (var item in c)
            {
                Package w = null;
                // When the whole quantity is too heavy, only as many as the weight allows are
                // taken, and that count is taken from the source copy.
                if (item.Weight * item.Quantity < r)
                {
                    w = item;
                }
                else
                {
                    w = item.Clone();
                    w.Quantity = (int)((r / w.Weight) + 0.00001f);
                    item.Quantity -= w.Quantity;
                }
                s.Add(w);
                p -= w.Quantity * w.Length * w.Width;
                if (p < 0)
                {
                    break;
                }
            }
            PackingLayoutPlanner vb;
            vb = new PackingLayoutPlanner(s, new Comparison<Package>(PackingLayoutPlanner.CompareByFootprint), e.YSize);
            var varrs = vb.UniquePackages();
            foreach (var item in varrs)
            {
                item.Height = e.YSize;
                item.RebuildCuboids();
            }
            var v2 = new VolumeList { e.Clone() };
            var lb = new BlockList();
            var bl = LoadPlanner.PackBySequence(ref v2, ref varrs, ref lb, ref o);
            bl = bl.SplitIntoUnits();
            vb.ProcessAllGroups();
            return vb.SplitBlocks(bl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackVertically(PackageList c, Volume e, float o)
        {
            IBlockPlanner p;
            p = new BlockPacking.BlockPacker();
            var r2 = new VolumeLoadPlan(e, c, o, new BlockList(), null, p, options, false);
            r2.SetPrimaryDirection(FillMode.Vertical);

            return r2.ProvideBlocks();
        }
    }
}
