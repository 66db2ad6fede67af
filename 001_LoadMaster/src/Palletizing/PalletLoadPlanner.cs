/*
 * Plans how a container is loaded with palletized cargo and returns the placed blocks with the
 * free, top and side volumes left over. PackContainer sets the shared fields, and PackLoad runs
 * the stages in order. First it sorts the input into unit pallets, loose cases and mix pallets.
 * Then it packs unit pallets at the front, around the first pre-occupied volume if there is one.
 * Next it builds pallets from loose cases, trying two strategies and keeping the better, then
 * places the mix pallets and fills what is left into side, top and floor volumes. Each stage
 * subtracts what it placed from the package lists the later stages read. Pallet blocks are
 * flattened into their inner package blocks at the end.
 */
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
    /// The working fields are overwritten by each PackContainer call and read by the helpers during
    /// that call, so two concurrent PackContainer calls on one instance would disturb each other.
    /// </summary>
    internal class PalletLoadPlanner : IContainerPacker
    {
        /// <summary>
        /// Holds the context passed to PackContainer. Helpers read the container, the options, the
        /// loading option and the packed cache from it.
        /// </summary>
        private InterimPackingContext interimContext;
        /// <summary>
        /// Comes from GetLoadingOption. It supplies MixGroups, PreferUnit, PileMode,
        /// MinPalletHeight and MinVolRateForUnitLoad.
        /// </summary>
        private LoadingOption loadingOption;
        /// <summary>
        /// Stays null until PackOntoPallet runs with PileMode 1, which stores plan.GetPackage()
        /// here. Every later VolumeLoadPlan built in PackOntoPallet and CompressHeight receives it.
        /// </summary>
        private Package referencePackage;
        /// <summary>
        /// Comes from GetOptions, so it is a separate LoadingOption from loadingOption. It supplies
        /// the interstices, the fill and pile flags, and HeightRestForForkman.
        /// </summary>
        private LoadingOption options;
        /// <summary>
        /// Inner container height minus HeightRestForForkman, set in PackContainer. For example,
        /// InnerY 2.4 with a rest of 0.1 gives 2.3. It caps pallet heights in PackPalletizedCargo,
        /// PackPalletsInVolume and FillLayouts.
        /// </summary>
        private float usableHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PackedContainer PackContainer(PackingContext context)
        {
            // The cast throws InvalidCastException if the context is not an InterimPackingContext.
            // The helper methods rely on this field, so it must be set before PackLoad runs.
            interimContext = (InterimPackingContext)context;
            var interimPackingContext = (InterimPackingContext)context;
            options = interimPackingContext.GetOptions();
            loadingOption = interimPackingContext.GetLoadingOption();
            // The later stages work on the list returned by Clone, with empty entries removed, and
            // subtract quantities from it as they place cargo.
            var packages = interimPackingContext.GetPackages().Clone();
            packages.RemoveEmpty();
            var container = interimPackingContext.GetContainer();
            var pallets = interimPackingContext.InterimBoxes;
            // usableHeight must be set before PackLoad, because PackPalletizedCargo and the pallet
            // builders read it.
            usableHeight = container.InnerY - options.HeightRestForForkman;
            VolumeList freeVolumes, topVolumes, sideVolumes;
            // PackLoad returns the flattened blocks and fills the three volume lists through its
            // out parameters.
            var blocks = PackLoad(context, packages, container, pallets, out freeVolumes, out topVolumes, out sideVolumes);
            return new PackedVolumeContainer(container, blocks, topVolumes, sideVolumes, freeVolumes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackLoad(PackingContext context, PackageList packages, Container container, ContainerList pallets, out VolumeList freeVolumes, out VolumeList topVolumes, out VolumeList sideVolumes)
        {
            // remainingLoad is the weight budget. It drops after the front stages commit blocks.
            // Later stages instead recompute it as container.MaxLoad minus placed.TotalWeight.
            var vol = new Volume(container);
            var remainingLoad = container.MaxLoad;
            var mixPallets = new PackageList();
            var looseCargo = new PackageList();
            // ConvertPointedSkus adds unit packages made from PoinitedSKU items, plus all other
            // packages, to looseCargo. Partial-unit remainders go to mixPallets as single nested
            // pallets.
            ConvertPointedSkus(packages, ref looseCargo, ref mixPallets);
            // Unit, part and combined SKUs and nested packages move into unitCargo, so the front
            // pallet stage packs only those.
            var unitCargo = TakeUnitPackages(ref looseCargo);
            // The backups let the pre-occupied branch restore both lists if its first attempt
            // collides with the reserved volume.
            var unitCargoBackup = unitCargo.Clone();
            var looseCargoBackup = looseCargo.Clone();
            var placed = new BlockList();
            var frontBlocks = new BlockList();
            var preOccupied = PackingContext.GetOverlappingPreOccupiedVolumes(vol);
            PackageList palletizable;
            List<BlockListPackage> lowPallets;
            BlockList palletBlocks;
            // Only the first overlapping pre-occupied volume drives this branch.
            if (preOccupied.Count > 0)
            {
                // The first attempt packs in a volume that starts at the reserved volume's Z end,
                // then shifts the blocks back toward the front by the same offset. For example,
                // with vol.ZPos 0 and ZEnd 3, the packing starts at Z 3 and the blocks then move
                // by -3.
                var offset = preOccupied[0].ZEnd - vol.ZPos;
                var shifted = vol.Clone();
                shifted.ZPos = shifted.ZPos + offset;
                frontBlocks = PackPalletizedCargo(ref unitCargo, ref looseCargo, pallets, shifted, remainingLoad);
                frontBlocks.ShiftBlocks(0f, 0f, -offset);
                // If the shifted blocks collide with the reserved volume, the attempt is
                // discarded. Both cargo lists go back to their backups and packing restarts under
                // and beside the reserved space.
                if (preOccupied.OverlapsBlocks(frontBlocks))
                {
                    unitCargo = unitCargoBackup;
                    looseCargo = looseCargoBackup;
                    var below = vol.Clone();
                    // Height of the space below the reserved volume, keeping the forklift rest.
                    // For example, reserved YPos 1.5, rest 0.1 and vol.YPos 0 give a height of
                    // 1.4.
                    below.YSize = container.PreOccupiedVolumes[0].YPos - interimContext.GetOptions().HeightRestForForkman - vol.YPos;
                    var besideBlocks = PackBesidePreOccupied(ref unitCargo, ref looseCargo, pallets, below, remainingLoad, preOccupied[0].ZSize);
                    if (besideBlocks != null && besideBlocks.Count > 0)
                    {
                        placed.AddRange(besideBlocks);
                        remainingLoad = remainingLoad - besideBlocks.TotalWeight;
                        // The main volume is moved behind the blocks placed beside the reserved
                        // space and shortened by their Z span. For example, ZPos 0 and ZSize 12
                        // with blocks spanning 0 to 3 give ZPos 3 and ZSize 9.
                        vol.ZPos = besideBlocks.MaxZOccupied;
                        vol.ZSize = vol.ZSize - (besideBlocks.MaxZOccupied - besideBlocks.MinZOccupied);
                    }
                    // A second front pass packs the remaining unit cargo into the shortened main
                    // volume.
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
            // Unit cargo not placed at the front joins looseCargo, so all later stages read one
            // list.
            looseCargo.AddQuantities(unitCargo);
            unitCargo.Clear();
            if (placed != null && placed.Count > 0)
            {
                // LayoutBlocks takes placed by ref, together with a clone of the available volume,
                // and fills the three volume lists that the later stages pack into.
                BlockPacking.BlockPacker.LayoutBlocks(ref placed, container.AvailableVolume.Clone(), ref freeVolumes, ref topVolumes, ref sideVolumes);
            }
            else
            {
                // With nothing placed, the whole available volume is the only free volume, and the
                // top and side lists stay empty.
                freeVolumes.Add(container.AvailableVolume.Clone());
            }
            palletizable = SelectPalletizable(looseCargo);
            lowPallets = new List<BlockListPackage>();
            // Only palletizable loose cases are offered here. The weight budget is whatever placed
            // blocks have not used up.
            palletBlocks = PackPalletsIntoVolumes(container, pallets, palletizable, freeVolumes, container.MaxLoad - placed.TotalWeight, ref lowPallets);
            if (palletBlocks != null && palletBlocks.Count > 0)
            {
                // The flattened contents of the new pallet blocks are subtracted from looseCargo.
                // The blocks are split into units, and all placed blocks are laid out again, so
                // the three volume lists are rebuilt from scratch.
                looseCargo.SubtractQuantities(FlattenBlocks(palletBlocks).ExpandPackages());
                palletBlocks = palletBlocks.SplitIntoUnits();
                placed.AddRange(palletBlocks);
                freeVolumes = new VolumeList();
                topVolumes = new VolumeList();
                sideVolumes = new VolumeList();
                BlockPacking.BlockPacker.LayoutBlocks(ref placed, container.AvailableVolume.Clone(), ref freeVolumes, ref topVolumes, ref sideVolumes);
            }
            // Pallets judged too low were kept out of the pallet result. Their contents are taken
            // from looseCargo, scaled by their quantity, and re-added as mix pallets so they are
            // placed with the other mix pallets.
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
            // Mix pallets are placed before loose filling. Any left over are broken back into
            // loose packages.
            if (mixPallets.TotalNumber > 0)
            {
                PlaceMixPallets(context, ref mixPallets, container, ref placed, ref freeVolumes, ref topVolumes);
                if (mixPallets.TotalNumber > 0)
                {
                    ReturnUnpackedMixPallets(ref looseCargo, ref mixPallets);
                }
            }
            var floorFill = options.AllowGoodsDirectlyIntoContainer;
            var sideFill = options.SideFill;
            var topFill = options.TopFill;
            // FillRemainingCargo checks each of the three flags again on its own. This outer test
            // only skips the whole fill stage when none is set.
            if (floorFill || sideFill || topFill)
            {
                // TakeLooseCargo removes plain cases from looseCargo. Whatever the fill leaves is
                // merged back afterwards.
                var remaining = TakeLooseCargo(ref looseCargo);
                FillRemainingCargo(context, ref remaining, container, ref placed, ref freeVolumes, ref topVolumes, ref sideVolumes);
                looseCargo.AddQuantities(remaining);
                if (options.DividUnitSKUToFill)
                {
                    // When DividUnitSKUToFill is set, unit SKUs still in looseCargo are offered a
                    // second fill as their inner cases. SplitUnitsIntoCases builds a new list and
                    // does not reduce looseCargo.
                    PackageList cases = SplitUnitsIntoCases(ref looseCargo);
                    FillRemainingCargo(context, ref cases, container, ref placed, ref freeVolumes, ref topVolumes, ref sideVolumes);
                }
            }
            // Pallet blocks are replaced by their inner blocks, so the result lists individual
            // packages.
            return FlattenBlocks(placed);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlaceMixPallets(PackingContext context, ref PackageList mixPallets, Container container, ref BlockList placed, ref VolumeList freeVolumes, ref VolumeList topVolumes)
        {
            // The budget comes from placed.TotalWeight. Top volumes are offered first only when
            // pallets may pile on each other and something has already been placed. Free volumes
            // are filled last. FillVolumes lowers mixPallets quantities as pallets are placed.
            mixPallets.SortBySequenceAndSize();
            float remainingLoad = container.MaxLoad - placed.TotalWeight;
            if (options.AllowPalletPileEachOther && placed != null && placed.Count > 0)
            {
                FillVolumes(ref topVolumes, ref placed, ref mixPallets, ref remainingLoad);
            }
            FillVolumes(ref freeVolumes, ref placed, ref mixPallets, ref remainingLoad);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnUnpackedMixPallets(ref PackageList packages, ref PackageList mixPallets)
        {
            // The foreach casts every entry to NestedContainerPackage, so mixPallets must hold
            // only that type. Each remaining pallet adds its inner packages, multiplied by its
            // quantity.
            foreach (NestedContainerPackage item in mixPallets)
            {
                if (item.Quantity > 0)
                {
                    packages.MergeScaledPackages(item.Blocks.ToPackageList(), item.Quantity);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsIntoVolumes(Container container, ContainerList pallets, PackageList packages, VolumeList volumes, float maxLoad, ref List<BlockListPackage> lowPallets)
        {
            BlockList result = null;
            var low = new List<BlockListPackage>();
            // The first strategy packs pallets volume by volume. The second plans a grid of pallet
            // positions, and the better of the two is kept.
            result = PackPalletsPerVolume(container, pallets, packages, volumes, maxLoad, ref low);
            BlockList best;
            // If the per-volume result overlaps pre-occupied space, it is moved back by the
            // reserved depth. When that would pass InnerZ, it is first repacked in volumes trimmed
            // to InnerZ minus the reserved depth. For example, InnerZ 12, reserved depth 2 and
            // MaxZ 11 give 13, so the volumes are trimmed to 10 before the shift.
            if (PackingContext.HasBlockOverlap(result))
            {
                if (PackingContext.GetPreOccupiedVolumes()[0].ZSize + result.MaxZOccupied > container.InnerZ)
                {
                    var trimmed = volumes.Clone();
                    trimmed.TrimToZLimit(container.InnerZ - PackingContext.GetPreOccupiedVolumes()[0].ZSize);
                    low = new List<BlockListPackage>();
                    result = PackPalletsPerVolume(container, pallets, packages, trimmed, maxLoad, ref low);
                }
                result.ShiftBlocks(0f, 0f, PackingContext.GetPreOccupiedVolumes()[0].ZSize);
            }
            // lowPallets always follows the chosen result, so the caller subtracts only the low
            // pallets of the strategy it keeps.
            best = result;
            lowPallets = low;
            low = new List<BlockListPackage>();
            result = PackByPalletLayout(container, pallets, packages, volumes, maxLoad, ref low);
            // The layout result replaces the per-volume one only if its valid volume is larger by
            // more than 0.00001, so a tie keeps the per-volume result.
            if (result.TotalValidVolume > best.TotalValidVolume + 0.00001f)
            {
                best = result;
                lowPallets = low;
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsPerVolume(Container container, ContainerList pallets, PackageList packages, VolumeList volumes, float maxLoad, ref List<BlockListPackage> lowPallets)
        {
            var packed = new BlockList();
            // One remaining-stock list is shared across all volumes in list order. Each volume's
            // placed contents and low pallets are subtracted, so later volumes cannot reuse them.
            // The weight budget drops by each volume's placed weight.
            var remaining = packages.Clone();
            lowPallets = new List<BlockListPackage>();
            foreach (Volume item in volumes)
            {
                var volume = item.Clone();
                var low = new List<BlockListPackage>();
                var blocks = PackPalletsInVolume(volume, remaining, maxLoad, pallets, container, ref low);
                if (blocks != null && blocks.Count > 0)
                {
                    packed.AddRange(blocks);
                    remaining.SubtractQuantities(FlattenBlocks(blocks).ExpandPackages());
                    maxLoad -= blocks.TotalWeight;
                }
                if (low.Count > 0)
                {
                    foreach (var item2 in low)
                    {
                        remaining.SubtractScaledQuantities(item2.GetFlattenedPackages(), item2.Quantity);
                    }
                    lowPallets.AddRange(low);
                }
            }
            return packed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletsInVolume(Volume volume, PackageList packages, float maxLoad, ContainerList pallets, Container container, ref List<BlockListPackage> lowPallets)
        {
            // The height limit is the smaller of the container's usable height and the
            // forklift-limited usableHeight.
            var height = Math.Min(container.HeightForUse, usableHeight);
            // BuildPallets reduces this clone, so packages stays unchanged. PackPalletsPerVolume
            // subtracts what was actually placed.
            var stock = packages.Clone();
            var fitting = FilterFittingPallets(volume, pallets);
            var builtPallets = BuildPallets(ref stock, fitting, maxLoad, height);
            // An empty result returns early. Nothing is added to lowPallets, and no layer packing
            // is attempted.
            if (builtPallets.Count == 0)
            {
                return new BlockList();
            }
            builtPallets.SortBySequenceAndVolume();
            // Pallets lower than 60% of the container's HeightForUse are moved to lowPallets
            // instead of being layered. For example, HeightForUse 2.5 gives a threshold of 1.5.
            ExtractLowPallets(builtPallets, interimContext.GetContainer().HeightForUse * 0.6f, ref lowPallets);
            return LayerPacker.FillByWeightLimit(volume, builtPallets, maxLoad);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContainerList FilterFittingPallets(Volume volume, ContainerList pallets)
        {
            var fitting = new ContainerList();
            foreach (var item in pallets)
            { // 返回在X或Z方向可放入的所有底盘类型
                // A pallet type is kept if it fits strictly inside the volume in either
                // orientation, so an exact fit is rejected. For example, width 1.0 and length 1.2
                // in a volume of X 2.35 and Z 1.1 fail the first test (1.2 is not below 1.1) but
                // pass the second (1.0 < 1.1, 1.2 < 2.35).
                if (item.ContainerWidth < volume.XSize && item.ContainerLength < volume.ZSize
                    || item.ContainerWidth < volume.ZSize && item.ContainerLength < volume.XSize)
                {
                    fitting.Add(item);
                }
            }
            return fitting;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractLowPallets(PackageList pallets, float minHeight, ref List<BlockListPackage> lowPallets)
        {
            // The comparison is strict, so a pallet exactly at minHeight stays. Matching pallets
            // are collected first and removed in a separate loop, so pallets is not changed while
            // it is enumerated.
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
        /// suitable pallet are set aside and added back at the end. maxWeight is the weight budget and
        /// maxHeight is the height limit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildPallets(ref PackageList packages, ContainerList pallets, float maxWeight, float maxHeight)
        {
            var built = new PackageList();
            // The placement table is built from the unsorted packages. FindBestPallet looks
            // packages up in it by reference.
            var loadCouples = new LoadCoupleDict(pallets, packages);
            packages.SortByArea();
            var setAside = new PackageList();
            while (true)
            {
                // After SortByArea, FirstInStock gives the next package with stock left. The loop
                // ends when none is left.
                var current = packages.FirstInStock();

                if (current == null) break;

                var palletType = FindBestPallet(current, pallets, loadCouples);

                if (palletType == null)
                {
                    // A package with no scored pallet type is removed so the loop can move on. It
                    // is added back after the loop.
                    setAside.Add(current);
                    packages.Remove(current);
                }
                else
                {
                    var source = packages;
                    if (!loadingOption.MixGroups)
                        source = new PackageList(packages.Where(d => d.GroupName == current.GroupName).ToList());
                    var pallet = BuildPallet(source, palletType, maxWeight, maxHeight);
                    // If a pallet cannot be built, the whole loop stops and the remaining stock
                    // stays in packages.
                    if (pallet == null)
                        break;
                    // The count is the number of complete copies of the pallet's contents left in
                    // stock, capped by weight. The 0.0001 added before truncation keeps an exact
                    // division from falling one short. For example, a budget of 1000 with a pallet
                    // weight of 300 gives 3, so 5 available sets become 3.
                    pallet.Quantity = packages.CountFittingSets(pallet.GetFlattenedPackages());
                    pallet.Quantity = Math.Min((int)((maxWeight / pallet.Weight) + 0.0001f), pallet.Quantity);
                    packages.SubtractScaledQuantities(pallet.GetFlattenedPackages(), pallet.Quantity);
                    maxWeight = maxWeight - pallet.Weight * pallet.Quantity;
                    built.Add(pallet);
                }
            }
            packages.AddQuantities(setAside);
            return built;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindBestPallet(Package package, ContainerList pallets, LoadCoupleDict loadCouples)
        {
            // Placements are sorted by score in place inside the table, and the first one's
            // container is returned. The result is null when the package is not in the table or
            // has no placements.
            if (loadCouples.GetPackagePlacements().ContainsKey(package))
            {
                var placements = loadCouples.GetPackagePlacements()[package];
                placements.SortByScore();

                if (placements.Count > 0)
                {
                    return placements[0].GetContainer();
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackByPalletLayout(Container container, ContainerList pallets, PackageList packages, VolumeList volumes, float maxLoad, ref List<BlockListPackage> lowPallets)
        {
            var result = new BlockList();
            var layouts = new List<PalletLayout>();
            // This sorts the caller's list in place, by Z and then X.
            volumes.SortByZThenX();
            // If any volume overlaps pre-occupied space, layouts are planned in copies moved back
            // by the reserved ZEnd. Index 2 of a layout's dimensions is its Z position, so
            // subtracting ZEnd brings it back to container coordinates.
            if (PackingContext.GetPreOccupiedVolumes().OverlapsAnyVolume(volumes))
            {
                var shifted = volumes.Clone();
                shifted.Translate(0f, 0f, PackingContext.GetPreOccupiedVolumes()[0].ZEnd);
                layouts = PlanPalletLayouts(shifted, pallets, container);
                foreach (var item in layouts)
                {
                    item.GetDimensions()[2] -= PackingContext.GetPreOccupiedVolumes()[0].ZEnd;
                }
            }
            else
            {
                layouts = PlanPalletLayouts(volumes.Clone(), pallets, container);
            }

            // Layouts are filled from a clone of the stock. The caller subtracts only what the
            // chosen strategy places.
            if (layouts != null && layouts.Count > 0)
            {
                var stock = packages.Clone();
                result = FillLayouts(ref stock, container, pallets, ref maxLoad, layouts, volumes, ref lowPallets);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList TakeLooseCargo(ref PackageList packages)
        {
            var loose = new PackageList();
            foreach (Package item in packages)
            {
                // A package is taken as a loose case only when all of these hold: it is not a unit
                // or combined SKU, it is not a PoinitedSKU with a nonzero DealRemainder, it is not
                // a PointedCaseContainer, and it has stock left. PartSKU packages pass the first
                // test.
                if (item.CaseType != EncaseType.UnitSKU && item.CaseType != EncaseType.CombineSKU)
                {
                    if (item.CaseManner != EncaseManner.PoinitedSKU || item.DealRemainder == 0)
                    {
                        if (item.CaseManner != EncaseManner.PointedCaseContainer && item.Quantity > 0)
                        {
                            loose.Add(item);
                        }
                    }
                }
            }
            foreach (Package item in loose)
            {
                packages.Remove(item);
            }
            return loose;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList SplitUnitsIntoCases(ref PackageList packages)
        {
            // Builds a new list and leaves packages unchanged. Entries with no stock are skipped.
            var cases = new PackageList();
            foreach (Package item in packages)
            {
                if (item.Quantity > 0)
                {
                    // A unit SKU with an UnderCase becomes its inner cases. For example, 3 units
                    // with InnerQuantity 12 give 36 cases.
                    if (item.CaseType == EncaseType.UnitSKU && item.UnderCase != null)
                    {
                        var innerCase = item.UnderCase.Clone();
                        innerCase.Quantity = item.InnerQuantity * item.Quantity;
                        cases.AddPackage(innerCase);
                    }
                    else
                    {
                        cases.AddPackage(item);
                    }
                }
            }
            return cases;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList ConvertPointedSkus(PackageList packages, ref PackageList looseCargo, ref PackageList mixPallets)
        {
            foreach (var item in packages)
            {
                // Only PoinitedSKU items are converted. Other packages reach looseCargo through
                // the AddQuantities call after the loop.
                if (item.CaseManner != EncaseManner.PoinitedSKU)
                    continue;
                var unit = item.UpCase.Clone();
                // Whole units are formed by integer division. For example, 50 items with
                // InnerQuantity 12 give 4 units, which use 48 items and leave 2.
                unit.Quantity = item.Quantity / unit.InnerQuantity;
                unit.PackSequence = item.PackSequence;
                unit.CaseType = EncaseType.UnitSKU;
                // The unit takes the interstices from options, and its cuboids are rebuilt so the
                // new gaps are applied.
                unit.XInterstice = options.XInterstice;
                unit.ZInterstice = options.ZInterstice;
                unit.YInterstice = options.YInterstice;
                unit.RebuildCuboids();
                if (unit.Quantity > 0)
                {
                    looseCargo.Add(unit);
                    item.Quantity = item.Quantity - unit.Quantity * unit.InnerQuantity;
                }
                // With PartUnit handling, leftover items become one mix pallet. The cached packing
                // of the unit's goods type is cut down to the leftover quantity, and the item's
                // quantity is then set to zero.
                if (item.Quantity > 0 && item.DealRemainder == RemainderDeal.PartUnit)
                {
                    var cachedPacking = interimContext.GetPackedCache()[item.UpCase.GoodsTypeID];
                    var blocks = cachedPacking.Blocks.Clone();
                    var partBlocks = PackingHeuristics.SplitBlocksToQuantity(item, blocks);
                    var mixPallet = new NestedContainerPackage(new PackedContainer(cachedPacking.Container, partBlocks),
                        interimContext.GetOptions().XInterstice,
                        interimContext.GetOptions().YInterstice,
                        interimContext.GetOptions().ZInterstice,
                        interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                    mixPallet.Quantity = 1;
                    mixPallets.Add(mixPallet);
                    item.Quantity = 0;
                }
            }
            // Every input package, including converted items with any remainder still left, is
            // merged into looseCargo.
            looseCargo.AddQuantities(packages);
            return looseCargo;
        }

        /// <summary>
        /// Packs unit pallets into the space beside the reserved block, then optionally piles cases
        /// on them. Unused pallets go back to unitCargo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackBesidePreOccupied(ref PackageList unitCargo, ref PackageList looseCargo, ContainerList pallets, Volume volume, float maxLoad, float reservedDepth)
        {
            var unitPallets = BuildUnitPallets(ref unitCargo, pallets, volume, maxLoad);
            // PackSlice lowers the quantities of unitPallets for what it places and returns null
            // if it finds no packing.
            var blocks = PackSlice(ref unitPallets, volume, maxLoad);
            if (blocks != null && blocks.Count > 0)
            {
                // Blocks are split into single units so PileOnPallets can pile onto each pallet
                // separately.
                blocks = blocks.SplitIntoUnits();
                if (options.PreferPackUnitSKU && options.AllowPalletPileEachOther)
                {
                    PileOnPallets(ref blocks, ref looseCargo, pallets, volume.YSize, maxLoad);
                }
            }
            // Unit pallets with quantity left after packing are broken back into unitCargo.
            ReturnUnpacked(unitPallets, ref unitCargo);
            return blocks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackSlice(ref PackageList packages, Volume volume, float maxLoad)
        {
            BlockList best;
            float bestFill;
            best = null;
            bestFill = 0;
            var planner = new PackingLayoutPlanner(packages, new Comparison<Package>(PackingLayoutPlanner.CompareByFootprint), volume.YSize);
            // Each unique package's height is set to the full volume height and its cuboids are
            // rebuilt, so every candidate is packed as a full-height column.
            var uniquePackages = planner.UniquePackages();
            foreach (var item in uniquePackages)
            {
                item.Height = volume.YSize;
                item.RebuildCuboids();
            }
            // Each unique package is tried as the lead package, and the run with the highest fill
            // over the occupied Z span wins. For example, blocks of volume 6 in X 2 and Y 2
            // spanning Z 2 fill 0.75. A later run must beat the fill strictly to replace the
            // current best.
            foreach (var item in uniquePackages)
            {
                var candidates = uniquePackages.Clone();
                var freeVolumes = new VolumeList();
                var blocks = PackingHeuristics.PackWithOptions(item, candidates, volume, maxLoad, new BlockList(), out freeVolumes, false, false, 2, false, false, 2, true, true, 0);
                var fill = blocks.TotalVolume / (volume.XSize * volume.YSize * (blocks.MaxZOccupied - blocks.MinZOccupied));
                if (fill > bestFill)
                {
                    bestFill = fill;
                    best = blocks;
                }
            }
            // The winning blocks are split back into the planner's original packages before their
            // quantities are subtracted. If nothing scored above zero, best stays null.
            if (best != null && best.Count > 0)
            {
                best = planner.SplitBlocks(best);
                packages.SubtractQuantities(best.ToPackageList());
            }
            return best;
        }

        /// <summary>
        /// Packs unit pallets under the forklift clearance, optionally piles loose cargo on them,
        /// and returns unused pallets to unitCargo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackPalletizedCargo(ref PackageList unitCargo, ref PackageList looseCargo, ContainerList pallets, Volume volume, float maxLoad)
        {
            // The volume is clipped so nothing rises above usableHeight. For example, YPos 0 and
            // YEnd 2.6 with usableHeight 2.3 give YSize 2.3.
            var clipped = volume.Clone();
            if (clipped.YEnd > usableHeight)
                clipped.YSize = usableHeight - clipped.YPos;
            var unitPallets = BuildUnitPallets(ref unitCargo, pallets, clipped, maxLoad);
            // PackBestBlocks subtracts the placed quantities from unitPallets. Those left over are
            // returned by ReturnUnpacked.
            var blocks = PackBestBlocks(ref unitPallets, clipped, maxLoad);
            blocks = blocks.SplitIntoUnits();
            if (options.PreferPackUnitSKU && options.AllowPalletPileEachOther)
            {
                PileOnPallets(ref blocks, ref looseCargo, pallets, clipped.YSize, maxLoad);
            }
            ReturnUnpacked(unitPallets, ref unitCargo);
            return blocks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FillLayouts(ref PackageList packages, Container container, ContainerList pallets, ref float maxLoad, List<PalletLayout> layouts, VolumeList volumes, ref List<BlockListPackage> lowPallets)
        {
            BlockList result = new BlockList();
            for (int y = 0; y < layouts.Count; y++)
            {
                var layout = layouts[y];
                // Every layout is capped by usableHeight. A layout that starts in front of the
                // reserved volume's Z end must also stay below that volume, minus the forklift
                // rest. For example, reserved YPos 1.5 with a rest of 0.1 caps it at 1.4.
                float maxHeight = Math.Min(container.HeightForUse, usableHeight);
                if (PackingContext.GetPreOccupiedVolumes().Count > 0)
                {
                    var reserved = PackingContext.GetPreOccupiedVolumes()[0];
                    if (layout.GetDimensions()[2] < reserved.ZEnd)
                    {
                        maxHeight = Math.Min(maxHeight, reserved.YPos - options.HeightRestForForkman);
                    }
                }
                var blocks = FillLayout(ref packages, ref maxLoad, maxHeight, layout, ref lowPallets);
                // Only the last layout may come out empty. An earlier empty layout drops every
                // block from this call and clears lowPallets, so the caller sees an empty result.
                if (blocks != null && blocks.Count > 0)
                {
                    result.AddRange(blocks);
                }
                else if (y < layouts.Count - 1)
                {
                    result.Clear();
                    lowPallets.Clear();
                    break;
                }
                // Stops early once the stock is used up.
                if (packages.TotalNumber <= 0) break;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FillLayout(ref PackageList packages, ref float maxLoad, float maxHeight, PalletLayout layout, ref List<BlockListPackage> lowPallets)
        {
            int freePositions;
            PackageList pallets;
            // freePositions starts at the layout's position count. Each round builds one pallet
            // type from the current stock and uses as many positions as it can fill.
            freePositions = layout.GetLayerCount();
            pallets = new PackageList();
            while (freePositions > 0)
            {
                var pallet = BuildPallet(packages, layout.Pallet, maxLoad, maxHeight);
                if (pallet == null)
                    break;
                // The quantity is the smallest of the complete sets in stock, the weight budget
                // and the free positions. For example, 6 sets, a budget for 3 and 4 positions give
                // 3, leaving 1 position.
                pallet.Quantity = packages.CountFittingSets(pallet.GetFlattenedPackages());
                pallet.Quantity = Math.Min((int)((maxLoad / pallet.Weight) + 0.0001f), pallet.Quantity);
                pallet.Quantity = Math.Min(pallet.Quantity, freePositions);
                packages.SubtractScaledQuantities(pallet.GetFlattenedPackages(), pallet.Quantity);
                maxLoad = maxLoad - pallet.Weight * pallet.Quantity;
                freePositions -= pallet.Quantity;
                pallets.Add(pallet);
            }
            // Low pallets are dropped from the arrangement after their positions were already
            // counted, so those positions stay empty.
            ExtractLowPallets(pallets, interimContext.GetContainer().HeightForUse * 0.6f, ref lowPallets);
            // The weight limit is float.MaxValue because the budget was already applied when
            // quantities were set. The resulting blocks are then moved to the layout's X, Y and Z
            // origin.
            var blocks = ArrangeOnLayout(pallets, layout.LocType, layout.XNum, layout.ZNum, float.MaxValue, layout);
            blocks.ShiftBlocks(layout.GetDimensions()[0], layout.GetDimensions()[1], layout.GetDimensions()[2]);
            return blocks;
        }

        /// <summary>
        /// Places pallets row by row: perRow per row and maxRows rows at most, using cuboid orientation
        /// locType. Each placed pallet lowers the source quantity and the weight budget maxLoad.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList ArrangeOnLayout(PackageList pallets, int locType, int perRow, int maxRows, float maxLoad, PalletLayout layout)
        {
            var blocks = new BlockList();
            float startX = 0, startZ = 0;
            int row = 0, column = 0;
            var wid = layout.Pallet.WidthForUse; var len = layout.Pallet.LengthForUse;
            // Step sizes follow layout.LocType: with 1, the X step is the pallet length and the Z
            // step is its width. FillLayout passes the same value as locType, so the cuboid and
            // the step sizes agree.
            if (layout.LocType == 1)
            {
                wid = layout.Pallet.LengthForUse; len = layout.Pallet.WidthForUse;
            }
            foreach (var item in pallets)
            {
                for (int count = item.Quantity, i = 0; i < count; i++)
                {
                    if (maxLoad - item.Weight < 0)
                        break;
                    maxLoad -= item.Weight;
                    // Positions fill X first. For example, with perRow 3 the fourth pallet lands
                    // at column 0 of row 1, at X 0 and Z len.
                    var block = new Block(item.CuboidsForUse[locType], 1, 1, 1, startX + column * wid, 0, startZ + row * len);
                    blocks.Add(block);
                    // Each placed pallet lowers its Quantity, so afterward Quantity counts the
                    // pallets that were not placed.
                    item.Quantity--;
                    column++;
                    if (column == perRow)
                    {
                        column = 0;
                        row++;
                        if (row >= maxRows)
                            return blocks;
                    }
                }
            }
            return blocks;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<PalletLayout> PlanPalletLayouts(VolumeList volumes, ContainerList pallets, Container container)
        {
            Volume volume;
            PackageList palletPackages;
            BlockList placed;
            float maxWeight;
            BlockList blocks;
            volume = new Volume(container);
            // Each pallet type becomes a near-full-height dummy package. The greedy packer then
            // lays these out in the volumes, and each resulting block is one layout.
            palletPackages = CreatePalletPackages(volume, pallets);
            placed = new BlockList();
            // The dummy packages weigh 0.001 each, so this large cap keeps weight from limiting
            // the layout.
            maxWeight = 1000000f;
            blocks = LoadPlanner.PackVolumesGreedily(ref volumes, ref palletPackages, ref placed, ref maxWeight);
            blocks = blocks.SplitIntoUnits();
            blocks.SortByZThenX();
            return ToPalletLayouts(blocks, pallets);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<PalletLayout> ToPalletLayouts(BlockList blocks, ContainerList pallets)
        {
            var layouts = new List<PalletLayout>();
            foreach (var item in blocks)
            {
                // The lookup works because CreatePalletPackage gives each dummy package its pallet
                // type's ID.
                var palletType = pallets.FindById(item.CuboidType.PackageType.ID);
                // The block's X, Y, Z position becomes the layout's dimensions array, which later
                // code reads by index.
                var layout = new PalletLayout(new float[] { item.XPos, item.YPos, item.ZPos }, item.XNum, item.ZNum, item.CuboidType.LocType, palletType);
                layouts.Add(layout);
            }
            return layouts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList CreatePalletPackages(Volume volume, ContainerList pallets)
        {
            var packages = new PackageList();
            foreach (var item in pallets)
            {
                var package = CreatePalletPackage(volume, item);
                packages.Add(package);
            }
            return packages;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Package CreatePalletPackage(Volume volume, Container palletType)
        {
            // PalletContainer types use their usable dimensions. Other types use the raw container
            // length and width.
            float len = palletType.ContainerLength, wid = palletType.ContainerWidth;
            if (palletType is PalletContainer)
            {
                len = palletType.LengthForUse;
                wid = palletType.WidthForUse;
            }

            // The height is 0.01 below the volume height so the column fits. The tiny weight keeps
            // the weight budget from mattering.
            Package package = new Package(palletType.ID)
            {
                Name = palletType.ContainerName,
                Length = len,
                Width = wid,
                Height = volume.YSize - 0.01f,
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
            package.AllCuboids = package.BuildCuboids();
            package.ResetCuboidsForUse();
            package.Quantity = (int)(volume.XSize * volume.ZSize / (len * wid));
            package.Quantity = package.Quantity * 2;
            // The quantity is the whole number of footprints that fit in the floor area, then
            // doubled. For example, a floor of 2.35 by 12 is 28.2; with a footprint of 1.2 by 1.0
            // that gives 23, doubled to 46.
            return package;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillRemainingCargo(PackingContext context, ref PackageList packages, Container container, ref BlockList placed, ref VolumeList freeVolumes, ref VolumeList topVolumes, ref VolumeList sideVolumes)
        {
            // Volumes are filled in the order side, then top, then floor. Each step runs only
            // while packages remain and its flag in context.GetOptions() is set. The budget comes
            // from placed.TotalWeight.
            packages.SortBySequenceAndSize();
            float remainingLoad = container.MaxLoad - placed.TotalWeight;
            if (packages.TotalNumber > 0 && context.GetOptions().SideFill)
            {
                // Neighbouring side volumes are merged before filling.
                sideVolumes.MergeZSimilarNeighbours();
                FillVolumes(ref sideVolumes, ref placed, ref packages, ref remainingLoad);
            }
            if (packages.TotalNumber > 0 && context.GetOptions().TopFill)
            {
                // When pallets may not pile, unit packages are held back during top filling so
                // they are not placed on top of other cargo. They are restored before the floor
                // fill.
                PackageList heldUnits = new PackageList();
                if (!options.AllowPalletPileEachOther)
                {
                    heldUnits = TakeUnitPackages(ref packages);
                }
                if (interimContext.GetOptions().AllowNakedCrossOnPallet)
                {
                    // With AllowNakedCrossOnPallet, the top volumes are merged through six passes
                    // and filled together as one list.
                    topVolumes.MergeZSimilarNeighbours();
                    topVolumes.MergeZSimilarNeighbours();
                    topVolumes.MergeZSimilarNeighbours();
                    topVolumes.MergeZSimilarNeighbours();
                    topVolumes.MergeZSimilarNeighbours();
                    topVolumes.MergeZSimilarNeighbours();
                    FillVolumes(ref topVolumes, ref placed, ref packages, ref remainingLoad);
                }
                else
                {
                    // Otherwise each top volume is filled as its own single-item list, so packing
                    // cannot span two volumes. The volumes left after each fill replace
                    // topVolumes.
                    var filledTopVolumes = new VolumeList();
                    foreach (var item in topVolumes)
                    {
                        var singleVolume = new VolumeList { item };

                        FillVolumes(ref singleVolume, ref placed, ref packages, ref remainingLoad);
                        filledTopVolumes.AddRange(singleVolume);
                    }
                    topVolumes = filledTopVolumes;
                }
                if (heldUnits != null && heldUnits.Count > 0)
                {
                    packages.AddQuantities(heldUnits);
                }
            }
            if (packages.TotalNumber > 0 && context.GetOptions().AllowGoodsDirectlyIntoContainer)
            {
                FillVolumes(ref freeVolumes, ref placed, ref packages, ref remainingLoad);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileOnPallets(ref BlockList blocks, ref PackageList looseCargo, ContainerList pallets, float maxHeight, float remainingLoad)
        {
            var palletizable = SelectPalletizable(looseCargo);
            // remainingLoad arrives without these blocks' weight, so it is subtracted before
            // piling.
            remainingLoad -= blocks.TotalWeight;
            for (int s = 0; s < blocks.Count; s++)
            {
                var target = blocks[s];

                // A pallet gets a pile only if the headroom above it beats MinPalletHeight. For
                // example, maxHeight 2.3, YEnd 1.2 and MinPalletHeight 0.8 leave 1.1, which
                // passes.
                if (maxHeight - target.YEnd + 0.000001f > loadingOption.MinPalletHeight)
                {
                    var pallet = target.CuboidType.PackageType.Clone() as BlockListPackage;
                    if (pallet != null)
                    {
                        var pileBase = FindPileBase(pallet, pallets, options.PilePalletRequiredOverlapRate);
                        if (pileBase != null)
                        {
                            // PileOnto subtracts the stack's own weight from the limit it
                            // receives, so that weight is added back first.
                            var piled = PileOnto(pallet, pileBase, palletizable, maxHeight, remainingLoad + pallet.Weight);
                            if (piled != null)
                            {
                                // Only the cases added by piling are taken from palletizable,
                                // found by subtracting the original pallet's contents. The block
                                // is replaced by the piled package, with the same orientation,
                                // counts and position.
                                var added = piled.GetBlockList().ExpandPackages();
                                added.SubtractQuantities(pallet.GetBlockList().ExpandPackages());
                                palletizable.SubtractQuantities(added);
                                var cuboid = piled.CuboidsForUse.Find(d => d.LocType == target.CuboidType.LocType);
                                var block = new Block(cuboid, target.XNum, target.YNum, target.ZNum, target.XPos, target.YPos, target.ZPos);
                                blocks[s] = block;
                                remainingLoad -= piled.Weight - pallet.Weight;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the pallet type that best matches the footprint of the upright block orientations
        /// (types 0 and 1) that cover the pallet. A match counts only if its fit ratio is above the
        /// required overlap rate requiredOverlapRate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindPileBase(BlockListPackage pallet, ContainerList pallets, float requiredOverlapRate)
        {
            Container best;
            float bestRatio;
            best = null;
            bestRatio = 0;
            foreach (var item in pallets)
            {
                bool covers = false;
                foreach (var item2 in pallet.CuboidsForUse)
                {
                    // Only loc types 0 and 1 are scored.
                    if (item2.LocType > 1)
                        continue;
                    // covers belongs to the pallet type, not to the cuboid. Once one cuboid covers
                    // the type's width and length, later cuboids of the same type are also scored.
                    if (item2.XSize + 0.00001f > item.ContainerWidth
                      && item2.ZSize + 0.00001f > item.ContainerLength)
                    {
                        covers = true;
                    }
                    if (covers)
                    {
                        var ratio = BlockFitting.BlockPacker.FitRatio(item2, item.ContainerWidth, item.ContainerLength);
                        if (ratio > bestRatio)
                        {
                            bestRatio = ratio;
                            best = item;
                        }
                    }
                }
            }
            // The best ratio must beat requiredOverlapRate by more than 0.00001, or null is
            // returned.
            if (bestRatio > requiredOverlapRate + 0.00001f)
                return best;
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList SelectPalletizable(PackageList packages)
        {
            var palletizable = new PackageList();
            foreach (var item in packages)
            {
                // Skips entries with no stock or a CaseManner of 0. Also skips PoinitedSKU items
                // with DealRemainder 0, and all unit and part SKUs. What remains can be piled or
                // built into pallets.
                if (item.Quantity <= 0 || item.CaseManner == 0) continue;
                if (item.CaseManner == EncaseManner.PoinitedSKU && item.DealRemainder == 0) continue;
                if (item.CaseType == EncaseType.UnitSKU || item.CaseType == EncaseType.PartSKU) continue;
                palletizable.Add(item);
            }
            return palletizable;
        }

        /// <summary>
        /// Takes the unit packages out of packages and turns them into pallets by the chosen
        /// strategy. Anything not used goes back to packages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildUnitPallets(ref PackageList packages, ContainerList pallets, Volume volume, float maxLoad)
        {
            var units = TakeUnitPackages(ref packages);
            var unitPallets = new PackageList();
            // With PreferPackUnitSKU, unit pallets come from the column planner alone. Otherwise
            // they are also piled with loose cases taken from packages, which no longer holds the
            // units.
            if (options.PreferPackUnitSKU)
            {
                unitPallets = PlanUnitPallets(ref units, volume, maxLoad);
            }
            else
            {
                unitPallets = BuildAndPilePallets(ref units, ref packages, pallets, volume, maxLoad);
            }
            if (units.TotalNumber > 0)
            {
                packages.AddQuantities(units);
            }
            return unitPallets;
        }

        /// <summary>
        /// Takes unit, part and combined SKUs and nested packages out of packages. The removal
        /// happens after the scan, since a list cannot change while it is being enumerated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList TakeUnitPackages(ref PackageList packages)
        {
            var units = new PackageList();
            foreach (var item in packages)
            {
                // Any NestedContainerPackage is taken whatever its case type.
                if (item.CaseType == EncaseType.UnitSKU || item.CaseType == EncaseType.PartSKU
                        || item.CaseType == EncaseType.CombineSKU || item is NestedContainerPackage)
                {
                    units.Add(item);
                }
            }
            foreach (var item in units)
            {
                packages.Remove(item);
            }
            return units;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList BuildAndPilePallets(ref PackageList units, ref PackageList looseCargo, ContainerList pallets, Volume volume, float maxLoad)
        {
            // The column planner builds the pallets first. Piling then lowers looseCargo for every
            // case it places.
            PackageList unitPallets = PlanUnitPallets(ref units, volume, maxLoad);
            if (options.AllowPalletPileEachOther)
            {
                PilePallets(ref unitPallets, ref looseCargo, pallets, volume.YSize, maxLoad);
            }
            return unitPallets;// 返回整理成托盘的结果
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildPallet(PackageList packages, Container palletType, float maxWeight, float maxHeight)
        {
            // PalletContainer types get layered pallet stacks. Every other type gets a stack of
            // packed boxes.
            if (palletType is PalletContainer)
            {
                return BuildPalletStack(packages, palletType, maxWeight, maxHeight);
            }
            return BuildBoxStack(packages, palletType, maxWeight, maxHeight);
        }

        /// <summary>
        /// Stacks boxes as repeated layers of the best single packed box until the height maxHeight or
        /// the weight maxWeight runs out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildBoxStack(PackageList packages, Container palletType, float maxWeight, float maxHeight)
        {
            var stock = packages.Clone();
            var layers = new BlockList();
            while (true)
            {
                // Stops once the height left is less than one box of this type.
                if (maxHeight + 0.00001f < palletType.ContainerHeight)
                {
                    break;
                }
                var box = PackBox(stock, palletType, maxWeight);
                if (box == null)
                    break;
                box.Quantity = 1;
                // The layer count is the smallest of the height fit, the weight fit and the
                // complete sets in stock. For example, maxHeight 2.0 with box height 0.45 gives 4,
                // a budget of 100 with weight 30 gives 3, and 10 sets leave 3.
                int fullSets = stock.CountFittingSets(box.Blocks.ToPackageList());
                int layerCount = (int)((maxHeight / box.Height) + 0.00001f);
                layerCount = Math.Min((int)((maxWeight / box.Weight) + 0.00001f), layerCount);
                layerCount = Math.Min(layerCount, fullSets);
                var layer = new Block(box.CuboidsForUse[0], 1, layerCount, 1, 0f, 0f, 0f);
                // Each layer sits on the current top of the stack. Only the cloned stock is
                // reduced, so packages keeps its quantities.
                layer.YPos = layers.MaxYOccupied;
                stock.SubtractScaledQuantities(box.Blocks.ToPackageList(), layer.CuboidNum);
                maxHeight -= layer.YSize;
                maxWeight -= layer.Weight;
                layers.Add(layer);
            }
            if (layers.Count > 0)
                return new BlockListPackage(layers);
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage PackBox(PackageList packages, Container boxType, float maxWeight)
        {
            // The load limit is the smaller of the weight budget minus the box's own weight and
            // the box's MaxLoad. Only packages with stock whose single weight is below this limit
            // are candidates.
            var maxLoad = Math.Min(maxWeight - boxType.ContainerWeight, boxType.MaxLoad);
            var candidates = new PackageList();
            foreach (var item in packages)
            {
                if (item.Quantity > 0 && item.Weight < maxLoad)
                    candidates.Add(item);
            }
            if (candidates.Count <= 0)
                return null;
            if (loadingOption.PreferUnit)
            {
                // With PreferUnit, a single-package unit load is tried first. It reads the full
                // packages list rather than the candidates.
                NestedContainerPackage unitLoad = TryPackUnitLoad(packages, boxType, maxLoad);
                if (unitLoad != null)
                {
                    return unitLoad;
                }
            }
            Volume volume = new Volume(boxType);
            IBlockPlanner planner;
            planner = new SectionPacker();
            var existing = new BlockList();
            VolumeLoadPlan plan = new VolumeLoadPlan(volume, candidates, maxLoad, existing, null, planner, loadingOption, false);
            var blocks = plan.ProvideBlocks();
            if (blocks != null && blocks.Count > 0)
            {
                return new NestedContainerPackage(new PackedContainer(boxType, blocks),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage BuildPalletStack(PackageList packages, Container palletType, float maxWeight, float maxHeight)
        {
            var stock = packages.Clone();
            var layers = new BlockList();
            do
            {
                // Stops when the stock is empty, the weight budget is nearly zero, or the height
                // left is below the pallet base.
                if (stock.TotalNumber == 0 || maxWeight < 0.00001f || maxHeight < palletType.ContainerHeight)
                {
                    break;
                }
                var pallet = PackPallet(stock, palletType, maxWeight, maxHeight);
                // A pallet shorter than MinPalletHeight is not stacked.
                if (pallet == null || pallet.Height < loadingOption.MinPalletHeight - 0.00001f)
                {
                    break;
                }
                pallet.Quantity = 1;
                // The layer count is the smallest of the complete sets, the height fit and the
                // weight fit. Without pallet piling, it is forced to 1 and the loop condition ends
                // after one pass.
                int layerCount = stock.CountFittingSets(pallet.Blocks.ExpandPackages());
                layerCount = Math.Min((int)((maxHeight / pallet.Height) + 0.00001f), layerCount);
                layerCount = Math.Min((int)((maxWeight / pallet.Weight) + 0.00001f), layerCount);
                if (!options.AllowPalletPileEachOther)
                {
                    layerCount = 1;
                }
                stock.SubtractScaledQuantities(pallet.Blocks.ExpandPackages(), layerCount);
                var layer = new Block(pallet.CuboidsForUse[0], 1, layerCount, 1, 0f, 0f, 0f);
                layer.YPos = layers.MaxYOccupied;
                maxWeight -= layer.Weight;
                maxHeight -= layer.YSize;
                layers.Add(layer);
            }
            while (options.AllowPalletPileEachOther && !(maxHeight < loadingOption.MinPalletHeight - 0.00001f));
            if (layers.Count > 0)
                return new BlockListPackage(layers);
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage PackPallet(PackageList packages, Container palletType, float maxWeight, float maxHeight)
        {
            // The load limit is the smaller of the budget minus the pallet's weight and the
            // pallet's MaxLoad. It filters candidates the same way PackBox does.
            float maxLoad = Math.Min(maxWeight - palletType.ContainerWeight, palletType.MaxLoad);
            var candidates = new PackageList();
            foreach (var item in packages)
            {
                if (item.Quantity > 0 && item.Weight < maxLoad)
                {
                    candidates.Add(item);
                }
            }
            if (candidates.Count <= 0)
                return null;
            if (loadingOption.PreferUnit)
            {
                // The unit-load attempt uses a clone of the pallet type set to maxHeight, so the
                // template is unchanged.
                var heightLimitedType = palletType.Clone();
                heightLimitedType.ApplyHeight(maxHeight);
                NestedContainerPackage unitLoad = TryPackUnitLoad(packages, heightLimitedType, maxLoad);
                if (unitLoad != null)
                {
                    return unitLoad;
                }
            }
            var best = new BlockList();
            var blocks = new BlockList();
            var groups = GetGroupNames(candidates);
            // When groups may mix, or only one group is present, all candidates are packed
            // together. Otherwise each group is packed alone and the best result by IsBetterThan
            // is kept.
            if (loadingOption.MixGroups || groups.Count == 1)
            {
                blocks = PackOntoPallet(candidates, palletType, maxLoad, maxHeight);
                if (blocks.IsBetterThan(best))
                {
                    best = blocks;
                }
            }
            else
            {
                // 按货物组
                foreach (var item in groups)
                {
                    var groupPackages = candidates.GetPackagesByGroup(item);
                    blocks = PackOntoPallet(groupPackages, palletType, maxLoad, maxHeight);
                    if (blocks.IsBetterThan(best))
                    {
                        best = blocks;
                    }
                }
            }
            if (best != null && best.Count > 0)
            {
                return new NestedContainerPackage(new PackedContainer(palletType, best),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NestedContainerPackage TryPackUnitLoad(PackageList packages, Container palletType, float maxLoad)
        {
            foreach (var item in packages)
            {
                // Packages too small to fill MinVolRateForUnitLoad of the pallet's capacity are
                // skipped. For example, capacity 2.0 at rate 0.7 needs a total volume of at least
                // 1.4.
                if (item.TotalVolume < palletType.AvailableVolume.Capacity * loadingOption.MinVolRateForUnitLoad)
                    continue;

                IContainerPacker packer;
                packer = new MixedGroupPacker();
                if (palletType is BoxContainer)
                {
                    packer = new SequentialPacking.ContainerPacker();
                }
                var context = new PackingContext(palletType, new PackageList { item.Clone() }, null, packer, loadingOption, true);
                PackedContainer packed = packer.PackContainer(context);
                // A result is accepted only if all hold: it beats the volume rate, the type is a
                // PalletContainer, the load plus the base is taller than MinPalletHeight, and it
                // is within maxLoad. A BoxContainer type therefore never returns a unit load here.
                if (packed.VolumeRate > loadingOption.MinVolRateForUnitLoad && palletType is PalletContainer && packed.Blocks.MaxYOccupied + palletType.ContainerHeight > loadingOption.MinPalletHeight && packed.Blocks.TotalWeight <= maxLoad)
                {
                    return new NestedContainerPackage(packed, options.XInterstice, options.YInterstice, options.ZInterstice, options.DefaultLoadBearingLevelOfMixPallet);
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackOntoPallet(PackageList packages, Container palletType, float maxLoad, float maxHeight)
        {
            Volume volume = new Volume(palletType);
            if (palletType is PalletContainer)
            {
                // On a pallet, the height left for cargo is maxHeight minus the pallet base.
                volume.YSize = Math.Min(volume.YSize, maxHeight - palletType.ContainerHeight);
            }
            bool resHasLostSome = false;
            // resHasLostSome is true when the packages' total volume is below capacity, so a full
            // placement was possible by volume.
            if (packages.TotalVolume < volume.Capacity)
            {
                resHasLostSome = true;
            }

            IBlockPlanner planner;
            planner = new FallbackCuboidPacker();
            if (loadingOption.PileMode == 1)
            {
                planner = new SequentialBlockPlanner();
            }
            VolumeLoadPlan plan = new VolumeLoadPlan(volume, packages, maxLoad, new BlockList(), referencePackage, planner, loadingOption, true);
            var res2 = plan.ProvideBlocks();
            // If everything could fit by volume but the first planner left some out, a second
            // planner is tried. Its result is height-compressed when it places every package, and
            // it is kept only if it holds more volume.
            if (resHasLostSome && res2.TotalNumber < packages.TotalNumber)
            {
                planner = new SectionPacker();
                if (loadingOption.PileMode == 1)
                {
                    planner = new GreedyBlockPlanner();
                }
                plan = new VolumeLoadPlan(volume, packages, maxLoad, new BlockList(), referencePackage, planner, loadingOption, true);
                var res3 = plan.ProvideBlocks();
                if (res3.TotalNumber == packages.TotalNumber)
                {
                    CompressHeight(ref res3, volume, packages, maxLoad, planner, options);
                }
                if (res3.TotalVolume > res2.TotalVolume + 0.00001f)
                {
                    res2 = res3;
                }
            }
            // In PileMode 1, the last plan's package is kept for the next VolumeLoadPlan calls.
            if (loadingOption.PileMode == 1) { referencePackage = plan.GetPackage(); }
            return res2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CompressHeight(ref BlockList result, Volume volume, PackageList packages, float maxLoad, IBlockPlanner planner, LoadingOption loadOptions)
        {
            // The lower bound is the height a perfectly dense load would need. For example, a
            // volume of 1.2 on a 1.2 by 1.0 floor gives 1.0.
            var lowerBound = packages.TotalVolume / (volume.XSize * volume.ZSize);
            float upperBound = result.MaxYOccupied;
            int rounds = 3;
            // Three rounds of bisection. A run that places every package lowers the upper bound to
            // its real top and replaces result. A run that misses packages raises the lower bound
            // to the midpoint. For example, bounds of 1.0 and 1.6 try 1.3 first.
            while (rounds-- > 0)
            {
                float midHeight = lowerBound / 2 + upperBound / 2;
                var lowered = volume.Clone();
                lowered.YSize = midHeight;
                var plan = new VolumeLoadPlan(lowered, packages, maxLoad, new BlockList(), referencePackage, planner, loadOptions, true);
                var blocks = plan.ProvideBlocks();
                if (blocks.TotalNumber == packages.TotalNumber)
                {
                    upperBound = blocks.MaxYOccupied;
                    result = blocks;
                }
                else
                {
                    lowerBound = midHeight;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> GetGroupNames(PackageList packages)
        {
            // Group names are kept in first-seen order without duplicates.
            var groups = new List<string>();
            foreach (var item in packages)
            {
                if (!groups.Contains(item.GroupName))
                {
                    groups.Add(item.GroupName);
                }
            }
            return groups;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PackageList PlanUnitPallets(ref PackageList packages, Volume volume, float maxLoad)
        {
            // Maps the pile options to the column planner. PackAll reduces packages through the
            // ref argument.
            var planner = new ColumnPlanner(new LayoutOptions
            {
                RequiredOverlapRate = options.PilePalletRequiredOverlapRate,
                FullLayersOnly = options.PreferPileSameTypePalletFirst,
                MixGroups = options.MixGroups,
                AllowPile = options.AllowPalletPileEachOther
            });
            return planner.PackAll(ref packages, volume, maxLoad);
        }

        /// <summary>
        /// Works from the tallest pallet in stock downward, piling loose cases on each. A pallet
        /// that is too tall for whole piling is split first. Piled results and processed pallets
        /// are put back into unitPallets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PilePallets(ref PackageList unitPallets, ref PackageList looseCargo, ContainerList pallets, float maxHeight, float maxLoad)
        {
            // LastInStock takes candidates from the end of the height-sorted list.
            unitPallets.SortByHeight();

            var processed = new PackageList();
            var piled = new PackageList();

            while (true)
            {
                Package pallet = LastInStock(unitPallets);
                if (pallet == null || looseCargo.TotalNumber <= 0)
                {
                    break;
                }

                var palletType = FindPileContainer(pallet, pallets, options.PilePalletRequiredOverlapRate);
                if (palletType != null)
                {
                    // A pallet whose headroom beats MinPalletHeight is piled as a whole. Otherwise
                    // it is split in two first.
                    if (maxHeight - pallet.Height > loadingOption.MinPalletHeight)
                    {
                        PileWholePallet(unitPallets, looseCargo, palletType, piled, pallet, maxHeight, maxLoad);
                    }
                    else
                    {
                        PileSplitPallet(unitPallets, looseCargo, palletType, piled, pallet, maxHeight, maxLoad);
                    }
                }
                // Each pallet leaves unitPallets after one visit, whether or not anything was
                // piled, so the loop ends. Processed pallets keep whatever quantity piling did not
                // use.
                processed.Add(pallet);
                unitPallets.Remove(pallet);
            }

            if (processed.Count > 0)
                unitPallets.AddRange(processed);

            if (piled.Count > 0)
                unitPallets.AddRange(piled);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Package LastInStock(PackageList packages)
        {
            // Scans from the end and returns the first entry with stock, or null when none has
            // any.
            for (var i = packages.Count - 1; i >= 0; i--)
            {
                var package = packages[i];
                if (package.Quantity > 0)
                {
                    return package;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileSplitPallet(PackageList unitPallets, PackageList looseCargo, Container palletType, PackageList piled, Package pallet, float maxHeight, float maxLoad)
        {
            var piledCount = 0;
            while (pallet.Quantity > 0)
            {
                if (looseCargo.TotalNumber <= 0)
                    break;
                PackageList parts = new PackageList();
                // Each round splits one unit of the pallet and tries to pile onto both parts.
                // Parts that take no pile go to piled unchanged.
                if (!SplitPallet(pallet, ref parts, maxHeight))
                    break;
                foreach (var item3 in parts)
                {
                    var combined = PileOnto(item3, palletType, looseCargo, maxHeight, maxLoad);
                    if (combined != null)
                    {
                        piled.Add(combined);
                        var added = combined.GetBlockList().ExpandPackages();
                        added.SubtractQuantities(((BlockListPackage)item3).GetBlockList().ExpandPackages());
                        looseCargo.SubtractQuantities(added);
                        piledCount++;
                    }
                    else
                    {
                        piled.Add(item3);
                    }
                }

                // piledCount counts across rounds, so the loop can stop here only after a first
                // round that piled nothing.
                pallet.Quantity -= 1;
                if (piledCount == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Splits a pallet into two parts at mid height. It returns true only when exactly two
        /// parts result; parts must be empty on entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SplitPallet(Package pallet, ref PackageList parts, float maxHeight)
        {
            BlockListPackage stack = pallet as BlockListPackage;
            if (stack != null)
            {
                var blocks = stack.GetBlockList().Clone();
                if (blocks.Count == 1)
                {
                    var block = blocks[0];
                    // A single block with one layer cannot be split. The single clone makes
                    // SplitPallet return false.
                    if (block.YNum == 1)
                    {
                        parts.Add(pallet.Clone());// 不需要拆分
                    }
                    else
                    {
                        // A layered block is cut at the middle layer, with the upper part taking
                        // the extra layer. For example, YNum 5 gives 2 below and 3 above. The
                        // upper part starts at Y 0 as its own stack.
                        var lower = block.Clone();
                        lower.YNum = block.YNum / 2;
                        var upper = block.Clone();
                        upper.YNum = block.YNum - lower.YNum;
                        upper.YPos = 0;
                        var upperPart = new BlockListPackage(new BlockList { upper });
                        upperPart.Quantity = 1;
                        parts.Add(upperPart);
                        var lowerPart = new BlockListPackage(new BlockList { lower });
                        lowerPart.Quantity = 1;
                        parts.Add(lowerPart);
                    }
                }
                else
                {
                    float upperHeight = 0;
                    BlockList upperBlocks = new BlockList();
                    // Blocks are taken from the top down while their total height stays within
                    // half of maxHeight. The bottom block is never taken in this loop.
                    for (int i = blocks.Count - 1; i > 0; i--)
                    {// 从最上层开始
                        if (upperHeight + blocks[i].YSize > maxHeight / 2)
                            break;
                        upperHeight += blocks[i].YSize;
                        upperBlocks.Insert(0, blocks[i]);
                    }
                    // If even the top block is taller than half, it is split off alone.
                    if (upperBlocks.Count <= 0)
                    {
                        upperBlocks.Add(blocks[blocks.Count - 1]);
                    }
                    foreach (var item in upperBlocks)
                    {
                        blocks.Remove(item);
                    }
                    // The upper blocks are lowered so they start at Y 0.
                    upperBlocks.ShiftBlocks(0, -upperBlocks.MinYOccupied, 0);
                    if (upperBlocks.Count > 0)
                    {
                        var upperPallet = new BlockListPackage(upperBlocks);
                        upperPallet.Quantity = 1;
                        parts.Add(upperPallet);
                    }
                    if (blocks.Count > 0)
                    {
                        var lowerPallet = new BlockListPackage(blocks);
                        lowerPallet.Quantity = 1;
                        parts.Add(lowerPallet);
                    }
                }
            }
            else
            {
                // A package that is not a stack yields one copy, so the split reports failure.
                var copy = pallet.Clone();
                copy.Quantity = 1;
                parts.Add(copy);
            }
            if (parts.Count == 2) // 托盘只分成两份
                return true;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PileWholePallet(PackageList unitPallets, PackageList looseCargo, Container palletType, PackageList piled, Package pallet, float maxHeight, float maxLoad)
        {
            while (pallet.Quantity > 0)
            {
                // Each unit of the pallet gets its own pile until PileOnto fails. The cast
                // requires pallet to be a BlockListPackage.
                var combined = PileOnto(pallet, palletType, looseCargo, maxHeight, maxLoad);
                if (combined == null)
                {
                    break;
                }

                piled.Add(combined);

                // Only the cases added on top are taken from looseCargo, found by subtracting the
                // original stack's contents.
                var added = combined.GetBlockList().ExpandPackages();
                added.SubtractQuantities(((BlockListPackage)pallet).GetBlockList().ExpandPackages());
                looseCargo.SubtractQuantities(added);

                pallet.Quantity -= 1;
            }
        }

        /// <summary>
        /// Picks the pallet type that best covers the package footprint in either orientation; the
        /// fit ratio must be above requiredOverlapRate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Container FindPileContainer(Package package, ContainerList pallets, float requiredOverlapRate)
        {
            Container best = null;
            float bestRatio = 0;
            foreach (var item in pallets)
            {
                // The fit ratio is checked in both orientations of the pallet type. The best one
                // must strictly beat requiredOverlapRate.
                float ratio = BlockFitting.BlockPacker.RectFitRatio(package.Length, package.Width, item.LengthForUse, item.WidthForUse);
                if (ratio > bestRatio)
                {
                    bestRatio = ratio;
                    best = item;
                }
                ratio = BlockFitting.BlockPacker.RectFitRatio(package.Length, package.Width, item.WidthForUse, item.LengthForUse);
                if (ratio > bestRatio)
                {
                    bestRatio = ratio;
                    best = item;
                }
            }
            if (bestRatio > requiredOverlapRate)
            {
                return best;
            }
            return null;
        }

        /// <summary>
        /// Builds a pallet of loose cases on top of the given stack within the height and weight
        /// left, and adds it as a new top block. pallet must be a BlockListPackage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockListPackage PileOnto(Package pallet, Container palletType, PackageList looseCargo, float maxHeight, float maxLoad)
        {
            BlockListPackage stack = pallet as BlockListPackage;
            // The height for the pile is what remains above the stack, minus one pallet base,
            // capped by the pallet type's usable height. For example, 2.3 - 1.2 - 0.15 = 0.95. A
            // non-stack package throws NullReferenceException here.
            maxHeight = Math.Min(maxHeight - stack.Height - palletType.ContainerHeight, palletType.HeightForUse);
            // The weight for the pile is the budget minus the stack's weight, capped by the pallet
            // type's MaxLoad.
            maxLoad = Math.Min(palletType.MaxLoad, maxLoad - stack.Weight);
            Volume volume = new Volume(palletType);
            volume.YSize = maxHeight;
            IBlockPlanner planner = null;
            if (loadingOption.PileMode == 1)
            {
                planner = new GreedyBlockPlanner();
            }
            else
            {
                planner = new FallbackCuboidPacker();
            }
            VolumeLoadPlan plan = new VolumeLoadPlan(volume, looseCargo, maxLoad, new BlockList(), null, planner, loadingOption, false);
            BlockList blocks = plan.ProvideBlocks();
            // The pile is accepted only if its cargo is taller than MinPalletHeight minus the
            // pallet base, within 0.000001.
            if (blocks != null && blocks.Count > 0 && blocks.MaxYOccupied - blocks.MinYOccupied > loadingOption.MinPalletHeight - palletType.ContainerHeight - 0.000001f)
            {
                var topLoad = new NestedContainerPackage(new PackedContainer(palletType, blocks),
                    interimContext.GetOptions().XInterstice,
                    interimContext.GetOptions().YInterstice,
                    interimContext.GetOptions().ZInterstice,
                    interimContext.GetLoadingOption().DefaultLoadBearingLevelOfMixPallet);
                BlockList stackBlocks = stack.GetBlockList().Clone();
                // The piled load becomes one block at the stack's current top, using the cuboid
                // chosen by FindBestFitCuboid.
                Block topBlock = new Block(BlockFitting.BlockPacker.FindBestFitCuboid(topLoad, stackBlocks), 1, 1, 1, 0, stackBlocks.MaxYOccupied, 0);
                stackBlocks.Add(topBlock);
                return new BlockListPackage(stackBlocks);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList FlattenBlocks(BlockList blocks)
        {
            var result = new BlockList();
            foreach (var item in blocks)
            {
                // Stack blocks are replaced by their inner blocks, shifted by the stack's position
                // and with their X and Z counts multiplied. Other blocks pass through unchanged.
                if (item.CuboidType.PackageType is BlockListPackage)
                {
                    var package = ((BlockListPackage)item.CuboidType.PackageType).GetBlockList().Clone();
                    if (item.CuboidType.LocType == 1) // 侧方向的托盘摆放
                    {
                        foreach (var item2 in package)
                        {
                            // A stack placed with LocType 1 is turned a quarter turn, so each
                            // inner block swaps its X and Z counts and positions. Its loc type
                            // pairs 0↔1, 2↔3 and 4↔5 to index AllCuboids. For example, an inner
                            // block at X 0.2, Z 0.5 in a stack at X 3, Z 10 ends at X 3.5, Z 10.2.
                            var turnedType = 0;
                            switch (item2.CuboidType.LocType)
                            {
                                case 0: case 2: case 4: turnedType = item2.CuboidType.LocType + 1; break;
                                case 1: case 3: case 5: turnedType = item2.CuboidType.LocType - 1; break;
                            }
                            var turned = new Block(item2.CuboidType.PackageType.AllCuboids[turnedType].Clone(), item2.ZNum, item2.YNum, item2.XNum, item2.ZPos, item2.YPos, item2.XPos);
                            turned.Translate(item.XPos, item.YPos, item.ZPos);
                            turned.XNum *= item.XNum;
                            turned.ZNum *= item.ZNum;
                            result.Add(turned);
                        }
                    }
                    else
                    {
                        foreach (var item2 in package)
                        {
                            var moved = item2.Clone();
                            moved.Translate(item.XPos, item.YPos, item.ZPos);
                            moved.XNum *= item.XNum;
                            moved.ZNum *= item.ZNum;
                            result.Add(moved);
                        }
                    }
                }
                else
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the contents of unused pallets to packages. Combined and nested pallets are expanded
        /// to their inner packages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReturnUnpacked(PackageList pallets, ref PackageList packages)
        {
            var contents = new PackageList();
            foreach (var item in pallets)
            {
                if (item.Quantity != 0)
                {
                    BlockListPackage stack = item as BlockListPackage;
                    if (stack != null)
                    {
                        // Only stacks with a nonzero quantity give back their contents, multiplied
                        // by that quantity.
                        contents.MergeScaledPackages(stack.GetBlockList().ToPackageList(), item.Quantity);
                    }
                }
            }
            foreach (var item in contents)
            {
                // Unit SKUs and other types are added as they are. Combined and nested pallets add
                // the packages expanded from their NestUnit blocks.
                switch (item.CaseType)
                {
                    case EncaseType.UnitSKU:
                        packages.AddPackage(item);
                        break;
                    case EncaseType.CombinePallet:
                    case EncaseType.NestPallet:
                        PackageList inner = item.NestUnit.Blocks.ExpandPackages();
                        packages.AddQuantities(inner);
                        break;
                    default:
                        packages.AddPackage(item);
                        break;
                }
            }
        }

        /// <summary>
        /// Packs the volumes using copies, then commits the new blocks, weight and quantities only
        /// on success. The volume list volumes is updated in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillVolumes(ref VolumeList volumes, ref BlockList placed, ref PackageList packages, ref float remainingLoad)
        {
            BlockList placedCopy;
            PackageList packagesCopy;
            float loadCopy;
            BlockList blocks;
            placedCopy = placed.Clone();
            packagesCopy = packages.Clone();
            loadCopy = remainingLoad;
            // The packer works on copies of placed, packages and the load. The real values change
            // only after it returns blocks, and packages is reduced by the blocks' own package
            // list.
            blocks = LoadPlanner.PackVolumesGreedily(ref volumes, ref packagesCopy, ref placedCopy, ref loadCopy);
            if (blocks != null && blocks.Count > 0)
            {
                placed.AddRange(blocks);
                remainingLoad = remainingLoad - blocks.TotalWeight;
                packages.SubtractQuantities(blocks.ToPackageList());
            }
        }

        /// <summary>
        /// Keeps the better of vertical packing and footprint packing, and takes only the winner's
        /// quantities from packages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackBestBlocks(ref PackageList packages, Volume volume, float maxLoad)
        {
            // res0 starts empty, so a strategy is kept only if IsBetterThan judges it better than
            // an empty result. Both strategies get clones of packages, and only the winner's
            // quantities are subtracted.
            var res0 = new BlockList();
            var volumeCopy = volume.Clone();
            var res1 = PackVertically(packages.Clone(), volumeCopy, maxLoad);
            if (res1.IsBetterThan(res0))
            {
                res0 = res1;
            }
            var res2 = PackByFootprint(packages.Clone(), volumeCopy, maxLoad);
            if (res2.IsBetterThan(res0))
            {
                res0 = res2;
            }
            packages.SubtractQuantities(res0.ToPackageList());
            return res0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackByFootprint(PackageList packages, Volume volume, float maxLoad)
        {
            // Packages are chosen in height order until their footprints exceed the floor area,
            // and the package that crosses the limit is still included. For example, a floor of
            // 28.2 takes 20 pallets of 1.2 at 24 and 10 more at 12, then stops.
            packages.SortByHeight();
            float freeArea = volume.XSize * volume.ZSize;
            float weightLeft = maxLoad;
            var selected = new PackageList();
            foreach (var item in packages)
            {
                Package taken = null;
                // A package whose total weight reaches weightLeft is split. A clone takes the
                // count that fits the weight, and the original keeps the rest.
                if (item.Weight * item.Quantity < weightLeft)
                {
                    taken = item;
                }
                else
                {
                    taken = item.Clone();
                    taken.Quantity = (int)((weightLeft / taken.Weight) + 0.00001f);
                    item.Quantity -= taken.Quantity;
                }
                selected.Add(taken);
                freeArea -= taken.Quantity * taken.Length * taken.Width;
                if (freeArea < 0)
                {
                    break;
                }
            }
            PackingLayoutPlanner planner;
            planner = new PackingLayoutPlanner(selected, new Comparison<Package>(PackingLayoutPlanner.CompareByFootprint), volume.YSize);
            var uniquePackages = planner.UniquePackages();
            // Selected packages are stretched to full volume height. They are packed in sequence,
            // split into units, and then mapped back to the planner's original packages.
            foreach (var item in uniquePackages)
            {
                item.Height = volume.YSize;
                item.RebuildCuboids();
            }
            var volumes = new VolumeList { volume.Clone() };
            var existing = new BlockList();
            var blocks = LoadPlanner.PackBySequence(ref volumes, ref uniquePackages, ref existing, ref maxLoad);
            blocks = blocks.SplitIntoUnits();
            planner.ProcessAllGroups();
            return planner.SplitBlocks(blocks);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackVertically(PackageList packages, Volume volume, float maxLoad)
        {
            IBlockPlanner planner;
            planner = new BlockPacking.BlockPacker();
            // This plan reads options rather than loadingOption and fills in the vertical
            // direction first.
            var plan = new VolumeLoadPlan(volume, packages, maxLoad, new BlockList(), null, planner, options, false);
            plan.SetPrimaryDirection(FillMode.Vertical);

            return plan.ProvideBlocks();
        }
    }
}
