/*
 * Works out how boxes of one or more packages fill a volume as stacks of horizontal layers and
 * returns the result as a block list. PackVolume tries up to three support types, each with its
 * own axis order. Every attempt first writes a DimMapper array onto the volume, the packages'
 * cuboids and the reserved volumes. It then builds layer patterns per package, stacks at most two
 * layer types up the volume's height and turns the stack into blocks. Layers that clash with
 * reserved volumes are split or swapped for strip alternatives, or the volume is retried in three
 * parts around them.
 */
namespace PalletPacking {
    using CargoCollections;
    using CargoModels;
    using CargoPlanning;
    using CargoRules;
    using ConfigCore;
    using ContainerPacking;
    using ItemCollections;
    using LoadMaster.Compute.BaseType;
    using Scoring;
    using StripLayout;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using TypeCollections;

    /// <summary>
    /// Holds no fields. Every method works only on its arguments, and several change those
    /// arguments in place: DimMapper on cuboids and volumes, the order of package, layer and
    /// reserved-volume lists, and entry counts.
    /// </summary>
    internal static class BlockPacker {
        /// <summary>
        /// Returns an empty list for a consumed volume without looking up reserved volumes.
        /// Otherwise the reserved volumes that overlap it come from PackingContext and go to
        /// PackBySupportTypes. The volume is split by PackAroundReservedVolumes only when no
        /// support type succeeds with them. That result then replaces the first attempt's list,
        /// which in that case is always an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList PackVolume(Volume volume, PackageList packages, float maxWeight, int supportTypes) {
            if (volume.IsConsumed()) {
                return new BlockList();
            }
            bool success = false;
            // success is set only when some support type passes, including the reserved-volume
            // rules. Otherwise the volume is retried in parts around the reserved volumes.
            VolumeList reservedVolumes = PackingContext.GetOverlappingPreOccupiedVolumes(volume);
            BlockList blocks = BlockPacker.PackBySupportTypes(volume, packages, maxWeight, supportTypes, ref success, reservedVolumes);
            if (!success) {
                blocks = BlockPacker.PackAroundReservedVolumes(volume, packages, maxWeight, supportTypes, reservedVolumes);
            }
            return blocks;
        }

        /// <summary>
        /// Cuts three parts from volume, each placed relative to the first or the last reserved
        /// volume after sorting, and packs each part with no reserved volumes. The best is kept
        /// through IsBetterThan, and a later part replaces the kept one only when IsBetterThan says
        /// so. The sort on the next line reorders the caller's list in place. With no reserved
        /// volumes nothing is tried and an empty list comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackAroundReservedVolumes(Volume volume, PackageList packages, float maxWeight, int supportTypes, VolumeList reservedVolumes) {
            // Sorted by X so reservedVolumes[0] is the leftmost and the last entry the rightmost
            // reserved volume.
            reservedVolumes.SortByXPos();
            BlockList best = new BlockList();
            bool success = true;
            if (reservedVolumes.Count > 0) {
                BlockList candidate;
                // Part behind the first reserved volume along Z. It keeps volume's X and Y extent
                // and runs from that reserved volume's ZEnd to volume's ZEnd. Example: volume Z 0
                // to 100 and ZEnd 40 give ZPos 40 and ZSize 60.
                Volume behindPart = volume.Clone();
                behindPart.ZPos = reservedVolumes[0].ZEnd;
                behindPart.ZSize = volume.ZEnd - behindPart.ZPos;
                // Each part is packed with an empty reserved list, so the reserved-space rules in
                // BuildLayout are not applied to it.
                candidate = BlockPacker.PackBySupportTypes(behindPart, packages, maxWeight, supportTypes, ref success, new VolumeList());
                if (candidate.IsBetterThan(best)) {
                    best = candidate;
                }
                // Part below the first reserved volume along Y, keeping volume's X and Z extent.
                // Example: volume YPos 0 and reserved YPos 50 give YSize 50.
                Volume belowPart = volume.Clone();
                // Gives zero depth when the first reserved volume starts at volume's YPos.
                belowPart.YSize = reservedVolumes[0].YPos - belowPart.YPos;
                candidate = BlockPacker.PackBySupportTypes(belowPart, packages, maxWeight, supportTypes, ref success, new VolumeList());
                if (candidate.IsBetterThan(best)) {
                    best = candidate;
                }
                // The beside part keeps volume's Y and Z extent. X is trimmed on the left only
                // when the leftmost reserved volume starts at volume's XPos, within 0.0001. It is
                // trimmed on the right only when the rightmost one reaches volume's XEnd, within
                // 0.0001.
                Volume besidePart = volume.Clone();
                // Example: volume at X 0 with size 10 and reservedVolumes[0] from 0 to 3 gives XPos
                // 3 and size 7. A last reserved volume from 8 to 10 then cuts the size to 5.
                if (reservedVolumes[0].XPos < volume.XPos + 0.0001f) {
                    besidePart.XPos = reservedVolumes[0].XEnd;
                    besidePart.XSize -= reservedVolumes[0].XEnd - volume.XPos;
                }
                if ((reservedVolumes[reservedVolumes.Count - 1].XEnd + 0.0001f) > volume.XEnd) {
                    besidePart.XSize -= volume.XEnd - reservedVolumes[reservedVolumes.Count - 1].XPos;
                }
                candidate = BlockPacker.PackBySupportTypes(besidePart, packages, maxWeight, supportTypes, ref success, new VolumeList());
                if (candidate.IsBetterThan(best)) {
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>
        /// Each set bit of supportTypes runs one attempt. Bit 1 uses support type 2 with
        /// OrderLargeMiddleSmall, bit 2 uses support type 2 with OrderSmallMiddleLarge, and bit 4
        /// uses support type 3 with OrderLargeSmallMiddle. An attempt counts only if its own flag
        /// comes back true and its list IsBetterThan the best so far, which starts empty. Example:
        /// supportTypes 5 runs the first and third attempts only. Nothing resets DimMapper
        /// afterwards, so the objects keep the last attempted order, not necessarily the winner's.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackBySupportTypes(Volume volume, PackageList packages, float maxWeight, int supportTypes, ref bool success, VolumeList reservedVolumes) {
            BlockList list = null;
            BlockList list2 = new BlockList();
            success = false;
            if ((supportTypes & 1) > 0) {
                BlockList list3;
                bool flag = false;
                list = BlockPacker.PackWithDimMapper(volume, packages, 2, maxWeight, ref flag, PackingOrders.OrderLargeMiddleSmall, reservedVolumes);
                if (flag) {
                    list3 = list;
                    if ((list3 != null) && list3.IsBetterThan(list2)) {
                        list2 = list;
                        // SetLoadLevel records which bit produced the list. A later attempt that
                        // wins replaces both the list and its level.
                        list2.SetLoadLevel(1);
                        success = true;
                    }
                }
            }
            if ((supportTypes & 2) > 0) {
                BlockList list4;
                bool flag2 = false;
                list = BlockPacker.PackWithDimMapper(volume, packages, 2, maxWeight, ref flag2, PackingOrders.OrderSmallMiddleLarge, reservedVolumes);
                if (flag2) {
                    list4 = list;
                    if ((list4 != null) && list4.IsBetterThan(list2)) {
                        list2 = list;
                        list2.SetLoadLevel(2);
                        success = true;
                    }
                }
            }
            if ((supportTypes & 4) > 0) {
                BlockList list5;
                bool flag3 = false;
                list = BlockPacker.PackWithDimMapper(volume, packages, 3, maxWeight, ref flag3, PackingOrders.OrderLargeSmallMiddle, reservedVolumes);
                if (flag3) {
                    list5 = list;
                    if ((list5 != null) && list5.IsBetterThan(list2)) {
                        list2 = list;
                        list2.SetLoadLevel(4);
                        success = true;
                    }
                }
            }
            return list2;
        }

        /// <summary>
        /// Writes the same dimMapper onto every cuboid in each package's CuboidsForUse, onto the
        /// volume and onto each reserved volume before packing, so every object read in this
        /// attempt carries one axis order. All packages get it, including those FilterPackages
        /// later drops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackWithDimMapper(Volume volume, PackageList packages, int supportType, float maxWeight, ref bool success, int[] dimMapper, VolumeList reservedVolumes) {
            packages.ForEach(pkg => pkg.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = dimMapper));
            volume.DimMapper = dimMapper;
            reservedVolumes.ForEach(vol => vol.DimMapper = dimMapper);
            return BlockPacker.PackMapped(volume, packages, supportType, maxWeight, ref success, reservedVolumes);
        }

        /// <summary>
        /// BuildLayout sets success, and the layout is turned into blocks only when it holds;
        /// otherwise an empty list comes back. When DimMapper[0] or DimMapper[1] equals 1 and there
        /// are no reserved volumes, entries are reordered by SortByIdHash before blocks are built.
        /// The sort runs whether or not success holds. With reserved volumes the order left by
        /// BuildLayout, possibly split by FilterOnSp, is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackMapped(Volume volume, PackageList packages, int supportType, float maxWeight, ref bool success, VolumeList reservedVolumes) {
            StackEntryList layout = BlockPacker.BuildLayout(volume, packages, supportType, maxWeight, ref success, reservedVolumes);
            if ((volume.DimMapper[0] == 1) || (volume.DimMapper[1] == 1)) {
                if (reservedVolumes.Count == 0) {
                    layout.SortByIdHash();
                }
            }
            if (success) {
                return layout.BuildBlocks(volume);
            }
            return new BlockList();
        }

        /// <summary>
        /// Runs three steps in a fixed order. FilterPackages narrows pkgList and may reorder it,
        /// CollectLayers builds layer options from the narrowed list, and CombineLayers stacks them
        /// while reading quantities from the full pkgList. Success holds unless reserved volumes
        /// are present. In that case a failed size test on the first reserved volume, or a failing
        /// FilterOnSp, clears it. FilterOnSp still runs after a failed size test and can change
        /// cArr, which is returned either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackEntryList BuildLayout(Volume vol, PackageList pkgList, int suppType, float cMaxWeight, ref bool bSuccess, VolumeList cRemainVolList) {
            PackageList cPkgListNew = BlockPacker.FilterPackages(pkgList, vol);//filter pkglist
            StackLayerList cUnitTableTemp = BlockPacker.CollectLayers(vol, suppType, cMaxWeight, cPkgListNew);//generate unit table
            StackEntryList cArr = BlockPacker.CombineLayers(vol, pkgList, suppType, cMaxWeight, cUnitTableTemp);

            bSuccess = true;

            //留空间设计规则判断
            if (cRemainVolList.Count > 0)
            {
                // Fails when the first reserved volume is as large as vol, within 0.0001, or
                // larger on any axis. Example: vol.XSize 100 and a reserved XSize of 99.99995
                // exceed 99.9999 and fail.
                if (cRemainVolList[0].XSize > vol.XSize - 0.0001f
                    || cRemainVolList[0].YSize > vol.YSize - 0.0001f
                    || cRemainVolList[0].ZSize > vol.ZSize - 0.0001f)
                    bSuccess = false;

                if (!FilterOnSp(cArr, vol, suppType, cMaxWeight, cRemainVolList))
                {
                    bSuccess = false;
                }
            }
            return cArr;
        }

        /// <summary>
        /// Builds the blocks the current entries would place and collects the entries whose blocks
        /// overlap a reserved volume. With no overlap the layout already clears the reserved space,
        /// and true is returned with cArr unchanged. Otherwise alternatives are scored for every
        /// entry, not just the blocked ones. AdjustForReservedSpace then rewrites cArr in place and
        /// decides the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FilterOnSp(StackEntryList cArr, Volume volume, int suppType, float cMaxWeight, VolumeList cRemainVolList) {
            BlockList list = cArr.BuildBlocks(volume);
            StackEntryList result = new StackEntryList();
            if (!BlockPacker.CollectBlockedEntries(cArr, list, cRemainVolList, result)) {
                return true;
            }
            ScoredItemList alternatives = BlockPacker.ScoreAlternatives(cArr, cRemainVolList, suppType, cMaxWeight, volume);
            return BlockPacker.AdjustForReservedSpace(cArr, cRemainVolList, result, suppType, volume, alternatives);
        }

        /// <summary>
        /// Returns false in three cases: no entry has an alternative layer, a reserved volume's
        /// height cannot be covered by alternative layers, or a blocked entry under support type 3
        /// has no usable alternative. In the support type 3 branch, entries may already be partly
        /// split when false comes back, because splits are made as the loop goes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool AdjustForReservedSpace(StackEntryList entries, VolumeList reservedVolumes, StackEntryList blockedEntries, int supportType, Volume volume, ScoredItemList alternatives) {
            if (alternatives.Count <= 0) {
                return false;
            }
            // Support type 3 splits blocked entries in place at reservedVolumes[0].Pos3. The other
            // types replace layers over the bottom and upper reserved volumes.
            if (supportType != 3) {
                // ScaleAndSort sets the order in which FillHeight draws alternatives, and both
                // fills below walk that same order.
                alternatives.ScaleAndSort();
                Volume item = null;
                Volume volume2 = null;
                // item becomes the bottom reserved volume and volume2 the upper one. Either stays
                // null when the list has none of that kind, and then its fill is skipped.
                BlockPacker.SplitReservedVolumes(reservedVolumes, ref item, ref volume2);
                StackEntryList result = new StackEntryList();
                StackEntryList result2 = new StackEntryList();
                if (item != null) {
                    // The bottom fill must cover the bottom reserved volume's full Dim3. Example:
                    // Dim3 60 and an alternative layer 25 high give 3 layers, 75 high.
                    float remaining = item.Dim3;
                    BlockPacker.FillHeight(ref remaining, result, alternatives, entries);
                    if (remaining > 0.0001f) {
                        return false;
                    }
                }
                if (volume2 != null) {
                    // Height to cover from the upper reserved volume's Pos3 to the top of the
                    // current stack. Example: volume.Pos3 0, stack 200, volume2.Pos3 150 gives 50.
                    float num2 = (volume.Pos3 + entries.GetTotalHeight()) - volume2.Pos3;
                    BlockPacker.FillHeight(ref num2, result2, alternatives, entries);
                    if (num2 > 0.0001f) {
                        return false;
                    }
                }
                // Both fills draw from the same alternatives, so the upper fill can use only what
                // the bottom fill left in each item's count. MergeFilledEntries then takes the
                // filled layers off the matching entries and places the fills at the bottom and
                // top of the stack.
                BlockPacker.MergeFilledEntries(entries, result, result2, alternatives);
            } else {
                // Runs once before the loop. The loop reads GetPosZ() on entries while
                // inserting into and removing from entries.
                entries.AssignLayerPositions();
                foreach (StackEntry item2 in blockedEntries) {
                    // An entry is left alone only when volume.Pos3 + GetPosZ() + height × count
                    // ends more than 0.0001 below reservedVolumes[0].Pos3.
                    if (!(volume.Pos3 + item2.GetPosZ() + item2.Type.GetHeight() * item2.GetCount() + 0.0001f < reservedVolumes[0].Pos3)) {
                        StackLayer replacement = alternatives.FindRankByItemId(item2.Type.ID);
                        if (replacement == null || replacement.GetBlocks() == null) {
                            return false;
                        }
                        // Each split adds a fresh StackEntry built from the replacement layer. The
                        // original entry keeps its own type for the layers left below.
                        StackEntry upper = new StackEntry(replacement);
                        // IndexOf is looked up after earlier splits, so it finds the entry's
                        // current position even though earlier inserts and removals have shifted
                        // the list.
                        int index = entries.IndexOf(item2);
                        // Whole layers of the entry that stay below reservedVolumes[0].Pos3.
                        // Example: reservedVolumes[0].Pos3 = 100, volume.Pos3 = 0, GetPosZ() = 40,
                        // height 25, count 5 gives int(60.0001 / 25 + 0.0001) = 2 kept and 3 moved
                        // to the replacement. If volume.Pos3 + GetPosZ() already exceeds
                        // reservedVolumes[0].Pos3, Max clamps keep to 0.
                        int keep = (int)(Math.Max(0f, reservedVolumes[0].Pos3 - (item2.GetPosZ() + volume.Pos3) + 0.0001f) / item2.Type.GetHeight() + 0.0001f);
                        int rest = item2.GetCount() - keep;
                        // The replacement is inserted right after the split entry before any
                        // removal. When keep is 0, removing the entry at index slides the
                        // replacement into its slot, so the stack order is kept. When rest ≤ 0,
                        // entries is not changed.
                        if (rest > 0) {
                            upper.SetCount(rest);
                            entries.Insert(index + 1, upper);
                            entries[index].SetCount(keep);
                        }
                        if (keep <= 0) {
                            entries.RemoveAt(index);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A volume whose Pos3 is under 0.0001 counts as bottom, any other as upper. With several
        /// of one kind, the last in list order wins. Example: Pos3 values 0, 120 and 80 give bottom
        /// at 0 and upper at 80. A ref is not touched when no volume of its kind exists, so the
        /// caller's null stays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SplitReservedVolumes(VolumeList reservedVolumes, ref Volume bottom, ref Volume upper) {
            foreach (Volume vol in reservedVolumes) {
                if (vol.Pos3 < 0.0001f) {
                    bottom = vol;
                } else {
                    upper = vol;
                }
            }
        }

        /// <summary>
        /// Adds layers from alternatives in list order until remainingHeight drops below 0.0001.
        /// Each alternative is taken at most once per call, and those whose Rank() has no blocks
        /// are skipped. Every layer taken is subtracted from scored.Item()'s count and from
        /// remainingHeight, which the caller reads afterwards. A value still above 0.0001 means the
        /// height could not be covered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillHeight(ref float remainingHeight, StackEntryList filled, ScoredItemList alternatives, StackEntryList p) {
            foreach (ScoredItem scored in alternatives) {
                if (remainingHeight < 0.0001f) {
                    return;
                }
                if (scored.Rank().GetBlocks() != null) {
                    StackLayer layer = scored.Rank();
                    StackEntry entry = new StackEntry(layer);
                    // The count is one more than fits, floor(remainingHeight / height) + 1, so the
                    // new layers cover the whole height instead of stopping short of it. Example:
                    // remainingHeight = 70, height 25 gives int(2.8) + 1 = 3 layers, 75 in total,
                    // and remainingHeight ends at -5. The count is also capped by what
                    // scored.Item() still has.
                    entry.SetCount(Math.Min(scored.Item().GetCount(), (int)(remainingHeight / layer.GetHeight() + 0.0001f) + 1));
                    // The height term is at least 1 while remainingHeight is 0.0001 or more. So
                    // the count is zero or less only when scored.Item() has nothing left, and such
                    // alternatives add nothing.
                    if (entry.GetCount() > 0) {
                        filled.Add(entry);
                        StackEntry source = scored.Item();
                        source.SetCount(source.GetCount() - entry.GetCount());
                        remainingHeight = remainingHeight - entry.Type.GetHeight() * entry.GetCount();
                    }
                }
            }
        }

        /// <summary>
        /// Maps each fill entry back to the stack entry it stands for. FindItemByRankId finds the
        /// alternative whose layer has the fill's type ID, and that item's type ID picks the entry
        /// in entries. The entry loses the fill's count and is removed at 0 or below. Example:
        /// entries A×5, B×4 and a bottom fill A'×2 standing for A give A'×2, A×3, B×4. Fills are
        /// placed only after all counts are adjusted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MergeFilledEntries(StackEntryList entries, StackEntryList bottomFill, StackEntryList upperFill, ScoredItemList alternatives) {
            foreach (StackEntry item in bottomFill) {
                if (item.GetCount() > 0) {
                    StackEntry item2 = entries.FindById(alternatives.FindItemByRankId(item.Type.ID).Type.ID);
                    if (item2 != null) {
                        item2.SetCount(item2.GetCount() - item.GetCount());
                        if (item2.GetCount() <= 0) {
                            entries.Remove(item2);
                        }
                    }
                }
            }
            // Same adjustment for the upper fill. An entry drawn on by both fills loses both
            // counts.
            foreach (StackEntry item3 in upperFill) {
                if (item3.GetCount() > 0) {
                    StackEntry item4 = entries.FindById(alternatives.FindItemByRankId(item3.Type.ID).Type.ID);
                    if (item4 != null) {
                        item4.SetCount(item4.GetCount() - item3.GetCount());
                        if (item4.GetCount() <= 0) {
                            entries.Remove(item4);
                        }
                    }
                }
            }
            // Inserting at 0 while walking backwards keeps bottomFill's order at the front of
            // entries. Example: [A, B] inserts B, then A, giving A, B, ….
            for (int i = bottomFill.Count - 1; i >= 0; i--) {
                entries.Insert(0, bottomFill[i]);
            }
            // Upper fills with a positive count go on top of the stack, in their order.
            foreach (StackEntry item5 in upperFill) {
                if (item5.GetCount() > 0) {
                    entries.Add(item5);
                }
            }
        }

        /// <summary>
        /// Asks FindAlternative for every entry in stack order and keeps only alternatives whose
        /// layer holds at least one box. An entry with no usable alternative therefore has no
        /// ScoredItem. An empty result makes AdjustForReservedSpace return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ScoredItemList ScoreAlternatives(StackEntryList entries, VolumeList reservedVolumes, int supportType, float maxWeight, Volume volume) {
            ScoredItemList result = new ScoredItemList();
            foreach (StackEntry entry in entries) {
                ScoredItem scored = BlockPacker.FindAlternative(entry, reservedVolumes, supportType, maxWeight, volume);
                if (scored != null && scored.Rank().GetBlocks() != null && scored.Rank().GetBlocks().TotalNumber > 0) {
                    result.Add(scored);
                }
            }
            return result;
        }

        /// <summary>
        /// When exactly two reserved volumes have equal Pos1 and equal Pos2, compared exactly with
        /// no tolerance, only the first is tested; otherwise a clone of the list is used. If the
        /// entry's layer, moved to the volume's position, overlaps none of them, the alternative is
        /// a Duplicate of that layer. Otherwise BuildStripAlternative looks for a layout around
        /// them. The ScoredItem pairs the entry with that alternative.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ScoredItem FindAlternative(StackEntry entry, VolumeList reservedVolumes, int supportType, float maxWeight, Volume volume) {
            BlockList blocks = entry.Type.GetBlocks();
            StackLayer alternative;
            VolumeList reserved = new VolumeList();
            if (reservedVolumes.Count == 2 && reservedVolumes[0].Pos1.Equals(reservedVolumes[1].Pos1) && reservedVolumes[0].Pos2.Equals(reservedVolumes[1].Pos2)) {
                reserved.Add(reservedVolumes[0]);
            } else {
                reserved = reservedVolumes.Clone();
            }
            if (BlockPacker.FitsOutsideVolumes(blocks, reserved, volume)) {
                alternative = entry.Type.Duplicate();
            } else {
                alternative = BlockPacker.BuildStripAlternative(blocks, reserved, supportType, maxWeight, volume);
            }
            return new ScoredItem(entry, alternative);
        }

        /// <summary>
        /// Shifts the blocks of a Clone by the volume's Pos1, Pos2 and Pos3 before testing them
        /// against each reserved volume with OverlapsInMappedDims. The break leaves only the inner
        /// loop, so later blocks are still checked, but fits stays false. Empty blocks or an empty
        /// reserved list give true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FitsOutsideVolumes(BlockList blocks, VolumeList reservedVolumes, Volume volume) {
            bool fits = true;
            BlockList moved = blocks.Clone();
            foreach (Block block in moved) {
                block.OffsetPos(volume.Pos1, volume.Pos2, volume.Pos3);
            }
            foreach (Block block in moved) {
                foreach (Volume vol in reservedVolumes) {
                    if (block.OverlapsInMappedDims(vol)) {
                        fits = false;
                        break;
                    }
                }
            }
            return fits;
        }

        /// <summary>
        /// Tries strip layouts of the layer's distinct cuboid types around the reserved volumes,
        /// using one StripBuilder that each TryStrip call reconfigures. With one reserved volume,
        /// each type runs in direction 1 and then direction 2. A type goes in as the first cuboid
        /// when the reserved volume starts at 0 on that axis, and as the second otherwise. Any
        /// count other than one or two leaves best empty, giving a layer that ScoreAlternatives
        /// drops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackLayer BuildStripAlternative(BlockList blocks, VolumeList reservedVolumes, int supportType, float maxWeight, Volume volume) {
            List<Cuboid> cuboids = blocks.Select(block => block.CuboidType).Distinct().ToList();
            BlockList best = new BlockList();
            StripBuilder builder = new StripBuilder(volume, reservedVolumes, cuboids, supportType, maxWeight);
            if (reservedVolumes.Count == 1) {
                foreach (Cuboid cuboid in cuboids) {
                    if (reservedVolumes[0].Pos1 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 1, cuboid, null, blocks, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 1, null, cuboid, blocks, ref best);
                    }
                }
                foreach (Cuboid cuboid in cuboids) {
                    if (reservedVolumes[0].Pos2 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 2, cuboid, null, blocks, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 2, null, cuboid, blocks, ref best);
                    }
                }
            }
            // With two reserved volumes, every ordered pair of types, including a type paired with
            // itself, runs in direction 1. Single types then run in direction 2, placed by the
            // first volume's Pos2. Example: three types give 9 pair calls and 3 single calls, each
            // computing both sides, so 24 layouts.
            if (reservedVolumes.Count == 2) {
                foreach (Cuboid first in cuboids) {
                    foreach (Cuboid second in cuboids) {
                        BlockPacker.TryStrip(builder, 1, first, second, blocks, ref best);
                    }
                }
                foreach (Cuboid cuboid in cuboids) {
                    if (reservedVolumes[0].Pos2 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 2, cuboid, null, blocks, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 2, null, cuboid, blocks, ref best);
                    }
                }
            }
            return new StackLayer(best);
        }

        /// <summary>
        /// Computes the strip layout for side 0 and side 1 of the given direction. A candidate is
        /// kept only when it holds no more boxes than the original layer and IsMoreNumerous ranks
        /// it above the current best. best is passed by ref, so the winner carries over between
        /// calls. Example: an original of 12 boxes, candidates of 14 and 10, and a best of 9 keep
        /// 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TryStrip(StripBuilder builder, int direction, Cuboid first, Cuboid second, BlockList original, ref BlockList best) {
            for (int side = 0; side <= 1; side++) {
                builder.SetCuboids(direction, side, first, second);
                BlockList candidate = builder.Compute();
                if (candidate.TotalNumber <= original.TotalNumber && BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
        }

        /// <summary>
        /// Packs a single layer for one or two cuboid types. Each type's cap is the smaller of its
        /// MaxLayer and the volume's GetLayerLimit; for example MaxLayer 6 and a limit of 4 give 4.
        /// One type gives a plain grid and two give stacked row bands. Any other count returns an
        /// empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList PackCuboids(List<Cuboid> cuboids, Volume volume, bool supportedMode, float maxWeight) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            if (cuboids.Count == 1) {
                int layers = cuboids[0].MaxLayer;
                layers = Math.Min(layers, volume.GetLayerLimit(cuboids[0]));
                candidate = BlockPacker.PackSingleCuboid(volume.Dim1, volume.Dim2, cuboids[0], supportedMode, maxWeight, layers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            if (cuboids.Count == 2) {
                int layers1 = cuboids[0].MaxLayer;
                int layers2 = cuboids[1].MaxLayer;
                layers1 = Math.Min(layers1, volume.GetLayerLimit(cuboids[0]));
                layers2 = Math.Min(layers2, volume.GetLayerLimit(cuboids[1]));
                candidate = BlockPacker.PackStackedRows(volume.Dim1, volume.Dim2, cuboids[0], cuboids[1], supportedMode, maxWeight, layers1, layers2);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList CreateSingleBlock(Cuboid cuboid, Volume volume, int maxRows) {
            // Adding 0.0001 before truncating keeps ratios just under a whole number from losing
            // one. The row count is capped by maxRows, and a zero count gives an empty list.
            int xCount = (int)(volume.Dim1 / cuboid.Dim1 + 0.0001f);
            int yCount = (int)(volume.Dim2 / cuboid.Dim2 + 0.0001f);
            yCount = Math.Min(yCount, maxRows);
            // The block sits at the volume's Pos1 and Pos2 with height position 0 and one layer.
            // Example: volume 100 by 80, cuboid 30 by 25 and maxRows 2 give 3 by 2, six boxes.
            Block block = new Block(cuboid, volume.Pos1, volume.Pos2, 0f, xCount, yCount, 1);
            BlockList result = new BlockList();
            if (block.CuboidNum > 0) {
                result.Add(block);
            }
            return result;
        }

        /// <summary>
        /// Uses each block's depth index as an index into entries, so the blocks must have been
        /// built from this same entries list. An entry is added once however many of its blocks
        /// overlap, in the order its first overlapping block appears. Example: overlapping blocks
        /// with depth indices 2, 0, 2 add entries[2] and then entries[0]. The return value tells
        /// whether any overlap was found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CollectBlockedEntries(StackEntryList entries, BlockList blocks, VolumeList reservedVolumes, StackEntryList blockedEntries) {
            List<int> list = new List<int>();
            bool flag = false;
            foreach (Block current in blocks) {
                foreach (Volume item in reservedVolumes) {
                    if (current.OverlapsVolume(item)) {
                        if (!list.Contains(current.GetDepthIndex())) {
                            list.Add(current.GetDepthIndex());
                        }
                        flag = true;
                    }
                }
            }
            foreach (int num in list) {
                blockedEntries.Add(entries[num]);
            }
            return flag;
        }

        /// <summary>
        /// Support type 3 first caps the layers' max layers for the volume through LimitMaxLayers.
        /// No layers give an empty stack, and one or two are stacked directly. With more, every
        /// pair is stacked and the fullest is kept, so the result uses at most two layer types.
        /// Example: five layer types give ten pairs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackEntryList CombineLayers(Volume volume, PackageList packages, int supportType, float maxWeight, StackLayerList layers) {
            if (supportType == 3) {
                layers.LimitMaxLayers(volume);
            }
            StackEntryList result = new StackEntryList();
            if (layers.Count <= 0) {
                return result;
            }
            if (layers.Count <= 2) {
                result = BlockPacker.StackLayers(layers, volume, supportType, maxWeight, packages);
            } else {
                result = BlockPacker.CombinePairs(volume, packages, supportType, maxWeight, layers);
            }
            return result;
        }

        /// <summary>
        /// best is replaced only on a strictly larger TotalVolume. So the earliest pair wins ties,
        /// and an empty list is returned when no pair gets above 0. The pair list is cleared and
        /// refilled for each pair, and StackLayers receives that same list object each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntryList CombinePairs(Volume volume, PackageList packages, int supportType, float maxWeight, StackLayerList layers) {
            float maxVolume = 0f;
            int count = layers.Count;
            StackEntryList candidate = new StackEntryList();
            StackEntryList best = new StackEntryList();
            StackLayerList pair = new StackLayerList();
            for (int i = 0; i < count - 1; i++) {
                for (int j = i + 1; j < count; j++) {
                    pair.Clear();
                    pair.Add(layers[i]);
                    pair.Add(layers[j]);
                    candidate = BlockPacker.StackLayers(pair, volume, supportType, maxWeight, packages);
                    if (candidate.TotalVolume > maxVolume) {
                        best = candidate;
                        maxVolume = candidate.TotalVolume;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// multiple is false only for support type 3 and goes to BuildPackageOptions as its
        /// supportedMode, with trySpirals off. A package is used only when its LoadBearingLevel is
        /// at most the volume's. A BottomOnly package is used only when the volume's YPos is at
        /// most 1e-05. Example: quantity 50 with 12 boxes per layer gives sequence 4 and is kept;
        /// quantity 10 gives 0 and is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackLayerList CollectLayers(Volume volume, int supportType, float maxWeight, PackageList packages) {
            StackLayerList result = new StackLayerList();
            bool multiple = true;
            if (supportType == 3) {
                multiple = false;
            }
            foreach (Package pkg in packages) {
                if (pkg.LoadBearingLevel <= volume.LoadBearingLevel) {
                    if (!pkg.BottomOnly || !(volume.YPos > 1e-05f)) {
                        foreach (StackLayer layer in BlockPacker.BuildPackageOptions(volume, pkg, multiple, maxWeight, true, false)) {
                            BlockPacker.AssignQuantity(layer, pkg);
                            if (layer.GetSequence() > 0) {
                                result.Add(layer);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the first count boxes of blocks, walking them in order. A block that fits whole is
        /// copied. The block that crosses the limit is cut into whole layers, then whole rows, then
        /// one partial row. Every piece keeps its block's depth index, and the list's support and
        /// load levels are copied. Example: a 4 × 3 × 5 block and count 29 give 2 layers of 12, a
        /// full row of 3 and a partial row of 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList SplitBlocksByCount(int count, BlockList blocks) {
            BlockList result = new BlockList();
            foreach (Block block in blocks) {
                Cuboid cuboid = block.CuboidType;
                int depth = block.GetDepthIndex();
                // Strictly less. A block holding exactly count boxes goes down the layer path with
                // zCount = count / (x × y), which is the full block.
                if (block.CuboidNum < count) {
                    Block whole = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, block.GetXCount(), block.GetYCount(), block.GetZCount(), depth);
                    count -= whole.CuboidNum;
                } else if (count >= block.GetXCount() * block.GetYCount()) {
                    Block layers = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, block.GetXCount(), block.GetYCount(), count / (block.GetXCount() * block.GetYCount()), depth);
                    count -= layers.CuboidNum;
                    if (count >= block.GetYCount()) {
                        Block rows = BlockPacker.AddSplitBlock(result, cuboid, layers.Pos1, layers.Pos2, layers.Pos3 + layers.Dim2, count / block.GetYCount(), block.GetYCount(), 1, depth);
                        count -= rows.CuboidNum;
                        if (count > 0) {
                            Block rest = BlockPacker.AddSplitBlock(result, cuboid, rows.Pos1 + rows.Dim1, rows.Pos2, rows.Pos3, 1, count, 1, depth);
                            count -= rest.CuboidNum;
                        }
                    } else if (count > 0) {
                        Block rest = BlockPacker.AddSplitBlock(result, cuboid, layers.Pos1, layers.Pos2, layers.Pos3 + layers.Dim2, 1, count, 1, depth);
                        count -= rest.CuboidNum;
                    }
                } else if (count >= block.GetYCount()) {
                    Block rows = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, count / block.GetYCount(), block.GetYCount(), 1, depth);
                    count -= rows.CuboidNum;
                    if (count > 0) {
                        Block rest = BlockPacker.AddSplitBlock(result, cuboid, rows.Pos1 + rows.Dim1, rows.Pos2, rows.Pos3, 1, count, 1, depth);
                        count -= rest.CuboidNum;
                    }
                } else if (count > 0) {
                    Block rest = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, 1, count, 1, depth);
                    count -= rest.CuboidNum;
                }
            }
            result.SetSupportLevel(blocks.GetSupportLevel());
            result.SetLoadLevel(blocks.GetLoadLevel());
            return result;
        }

        /// <summary>
        /// Creates one piece, tags it with the source block's depth index and appends it. The piece
        /// is returned so the caller can subtract its CuboidNum and place the next piece against
        /// its edges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Block AddSplitBlock(BlockList target, Cuboid cuboid, float pos1, float pos2, float pos3, int xCount, int yCount, int zCount, int depthIndex) {
            Block block = new Block(cuboid, pos1, pos2, pos3, xCount, yCount, zCount);
            block.SetDepthIndex(depthIndex);
            target.Add(block);
            return block;
        }

        /// <summary>
        /// With more than five packages, the caller's list is sorted in place by
        /// SortBySequenceAndSize before the walk. Only packages the volume CanLoadInto and that
        /// have a positive quantity are kept. The walk stops after the first loadable package whose
        /// largest dimension is under a quarter of the list's average; that package is still kept
        /// if it has quantity. Example: an average of 400 stops at the first loadable package under
        /// 100. Packages that cannot be loaded never stop the walk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PackageList FilterPackages(PackageList packages, Volume volume) {
            if (packages.Count > 5) {
                packages.SortBySequenceAndSize();
            }
            PackageList result = new PackageList();
            foreach (Package pkg in packages) {
                if (volume.CanLoadInto(pkg, true)) {
                    if (pkg.Quantity > 0) {
                        result.Add(pkg);
                    }
                    if (pkg.MaxDimention < packages.AverageDimention / 4f) {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one candidate layer for each group of same-height orientations from
        /// GroupCuboidsByHeight and keeps only layers with at least one box. supportedMode turns on
        /// the row caps and support rules inside the pattern builders. trySpirals allows corner
        /// spirals and the early pinwheel for groups of two or more.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackLayerList BuildPackageOptions(Volume volume, Package package, bool supportedMode, float maxWeight, bool r, bool trySpirals) {
            StackLayerList result = new StackLayerList();
            StackLayer layer = null;
            foreach (List<Cuboid> group in BlockPacker.GroupCuboidsByHeight(package, volume)) {
                BlockList blocks = BlockPacker.BuildBlocksForGroup(volume, group, supportedMode, maxWeight, trySpirals);
                if (blocks != null && blocks.TotalNumber > 0) {
                    layer = new StackLayer(blocks);
                    result.Add(layer);
                }
            }
            return result;
        }

        /// <summary>
        /// Only orientations that the volume HasAtLeastSizeOf are grouped. Heights are dictionary
        /// keys, compared exactly. Within a height, a cuboid is dropped when an earlier one matches
        /// its footprint within 1e-05 and has the same CanSupport, MaxLayer and MinSupportRate.
        /// Example: two orientations that both measure 40 × 30 × 20 give one member, while 30 × 40
        /// × 20 stays as a second. Groups come out in the dictionary's enumeration order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<List<Cuboid>> GroupCuboidsByHeight(Package package, Volume volume) {
            List<List<Cuboid>> result = new List<List<Cuboid>>();
            Dictionary<float, List<Cuboid>> byHeight = new Dictionary<float, List<Cuboid>>();
            foreach (Cuboid cuboid in package.CuboidsForUse) {
                Cuboid target = cuboid;
                if (volume.HasAtLeastSizeOf(target)) {
                    if (!byHeight.ContainsKey(target.Dim3)) {
                        byHeight.Add(target.Dim3, new List<Cuboid>());
                    }
                    Cuboid match = byHeight[target.Dim3].Find(other =>
                        Math.Abs(other.Dim1 - target.Dim1) < 1e-05f
                        && Math.Abs(other.Dim2 - target.Dim2) < 1e-05f
                        && other.CanSupport == target.CanSupport
                        && other.MaxLayer == target.MaxLayer
                        && Math.Abs(other.MinSupportRate - target.MinSupportRate) < 1e-05f);
                    if (match == null) {
                        byHeight[target.Dim3].Add(target);
                    }
                }
            }
            foreach (float height in byHeight.Keys) {
                result.Add(byHeight[height]);
            }
            return result;
        }

        /// <summary>
        /// A group of one orientation gets a single grid. A larger group is packed from its first
        /// two members only, through PackTwoCuboids, each capped at the smaller of MaxLayer and
        /// GetLayerLimit. A null result becomes an empty list, so callers can always read
        /// TotalNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList BuildBlocksForGroup(Volume volume, List<Cuboid> cuboids, bool supportedMode, float maxWeight, bool trySpirals) {
            BlockList result = null;
            if (cuboids.Count == 1) {
                int layers = cuboids[0].MaxLayer;
                layers = Math.Min(layers, volume.GetLayerLimit(cuboids[0]));
                result = BlockPacker.PackSingleCuboid(volume.Dim1, volume.Dim2, cuboids[0], supportedMode, maxWeight, layers);
            } else {
                int layers1 = cuboids[0].MaxLayer;
                int layers2 = cuboids[1].MaxLayer;
                layers1 = Math.Min(layers1, volume.GetLayerLimit(cuboids[0]));
                layers2 = Math.Min(layers2, volume.GetLayerLimit(cuboids[1]));
                result = BlockPacker.PackTwoCuboids(volume, cuboids, supportedMode, maxWeight, layers1, layers2, trySpirals);
            }
            if (result == null) {
                result = new BlockList();
            }
            return result;
        }

        /// <summary>
        /// Tries each pattern in turn, starting from an empty list, and keeps a candidate only when
        /// IsMoreNumerous(candidate, best) holds. The order is a grid of each cuboid alone, then,
        /// when allowed, the corner spirals and early pinwheel, then row, split and late pinwheel
        /// patterns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackTwoCuboids(Volume volume, List<Cuboid> cuboids, bool supportedMode, float maxWeight, int firstLayers, int secondLayers, bool trySpirals) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSingleCuboid(volume.Dim1, volume.Dim2, cuboids[0], supportedMode, maxWeight, firstLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSingleCuboid(volume.Dim1, volume.Dim2, cuboids[1], supportedMode, maxWeight, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            // Corner spirals and the early pinwheel run only with no row cap and trySpirals set.
            // The test at the end is the exact opposite, so the pinwheel is tried exactly once.
            if (!supportedMode && trySpirals) {
                // The spiral is tried with each cuboid in the corner, because BuildSpiral uses the
                // corner type only for the corner and cap boxes.
                candidate = BlockPacker.PackCornerSpiral(volume, cuboids[0], cuboids[1], maxWeight);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
                candidate = BlockPacker.PackCornerSpiral(volume, cuboids[1], cuboids[0], maxWeight);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
                candidate = BlockPacker.PackPinwheel(volume, cuboids[0], cuboids[1], maxWeight, supportedMode, firstLayers, secondLayers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            // PackTwoRows and PackSplitBoth run in every mode, and each applies supportedMode and
            // the layer caps inside.
            candidate = BlockPacker.PackTwoRows(volume, cuboids[0], cuboids[1], maxWeight, supportedMode, firstLayers, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSplitBoth(volume, cuboids[0], cuboids[1], supportedMode, maxWeight, firstLayers, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            if (!(!supportedMode && trySpirals)) {
                candidate = BlockPacker.PackPinwheel(volume, cuboids[0], cuboids[1], maxWeight, supportedMode, firstLayers, secondLayers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackCornerSpiral(Volume volume, Cuboid cornerCuboid, Cuboid ringCuboid, float maxWeight) {
            // Counts how many ringCuboid widths fit beside one cornerCuboid on each axis. Example:
            // volume 100 by 100, corner 40 by 20 and ring 20 by 40 give (100 − 40) / 20 = 3 and
            // (100 − 20) / 40 = 2, which are unequal, so null comes back.
            int alongDim1 = (int)((volume.Dim1 - cornerCuboid.Dim1) / ringCuboid.Dim1 + 0.0001f);
            int alongDim2 = (int)((volume.Dim2 - cornerCuboid.Dim2) / ringCuboid.Dim2 + 0.0001f);
            // Both axes must fit the same number of ringCuboid boxes beside one cornerCuboid. The
            // weight check counts (n + 1)² boxes of cornerCuboid's weight. Otherwise null is
            // returned.
            if (alongDim1 == alongDim2 && (alongDim1 + 1) * (alongDim1 + 1) * cornerCuboid.PackageType.Weight < maxWeight) {
                return BlockPacker.BuildSpiral(cornerCuboid, ringCuboid, alongDim1);
            }
            return null;
        }

        /// <summary>
        /// Starts with one cornerCuboid at the origin and grows outward. Ring r adds r ringCuboids
        /// in a line along Dim2 just past the current Dim1 end, and r ringCuboids along Dim1 just
        /// past the current Dim2 end. It then adds one cornerCuboid at the far ends of those two
        /// lines, and the ends move to the new lines' outer edges. Ring r adds 2r + 1 boxes, so n
        /// rings give (n + 1)² in all. Example: n = 2 gives 1 + 3 + 5 = 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList BuildSpiral(Cuboid cornerCuboid, Cuboid ringCuboid, int ringCount) {
            BlockList result = new BlockList();
            Block corner = new Block(cornerCuboid, 0f, 0f, 0f, 1, 1, 1);
            result.Add(corner);
            float dim1End = corner.Dim1End;
            float dim2End = corner.Dim2End;
            for (int ring = 1; ring <= ringCount; ring++) {
                Block column = new Block(ringCuboid, dim1End, 0f, 0f, 1, ring, 1);
                Block row = new Block(ringCuboid, 0f, dim2End, 0f, ring, 1, 1);
                Block cap = new Block(cornerCuboid, row.Dim1End, column.Dim2End, 0f, 1, 1, 1);
                result.Add(column);
                result.Add(row);
                result.Add(cap);
                dim1End = column.Dim1End;
                dim2End = row.Dim2End;
            }
            return result;
        }

        /// <summary>
        /// Lays one block of a single cuboid at the origin, as many as fit across width and depth.
        /// 0.0001 is added before and after each division so exact fits are not lost to rounding.
        /// In supported mode, rows along depth are capped by maxLayers. Example: width 100, depth
        /// 75 and cuboid 25 by 25 give 4 by 3. An empty list comes back when either count ends at
        /// 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSingleCuboid(float width, float depth, Cuboid cuboid, bool supportedMode, float maxWeight, int maxLayers) {
            int xCount = (int)((width + 0.0001f) / cuboid.Dim1 + 0.0001f);
            int yCount = (int)((depth + 0.0001f) / cuboid.Dim2 + 0.0001f);
            if (supportedMode) {
                yCount = Math.Min(yCount, maxLayers);
            }
            float weight = cuboid.PackageType.Weight;
            // Weight budget maxWeight: xCount ≤ maxWeight / weight, then yCount ≤ maxWeight /
            // (xCount × weight), so the grid weighs at most maxWeight. Example: maxWeight = 100,
            // weight 12, grid 5 × 4 gives x = min(5, 8) = 5 and y = min(4, int(100 / 60)) = 1, so 5
            // boxes.
            xCount = Math.Min(xCount, (int)((maxWeight + 0.0001f) / weight + 0.0001f));
            yCount = Math.Min(yCount, (int)((maxWeight + 0.0001f) / (xCount * weight) + 0.0001f));
            BlockList result = new BlockList();
            if (xCount > 0 && yCount > 0) {
                Block block = new Block(cuboid, 0f, 0f, 0f, xCount, yCount, 1);
                result.Add(block);
            }
            return result;
        }

        /// <summary>
        /// Compares a split along Dim1 with a split along Dim2 and keeps the more numerous. The
        /// second call passes the cuboids and their layer caps swapped, and each helper also tries
        /// both orders itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitBoth(Volume volume, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstLayers, int secondLayers) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSplitAlongDim1(volume.Dim1, volume.Dim2, firstCuboid, secondCuboid, supportedMode, maxWeight, firstLayers, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSplitAlongDim2(volume.Dim1, volume.Dim2, secondCuboid, firstCuboid, supportedMode, maxWeight, secondLayers, firstLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            return best;
        }

        /// <summary>
        /// For each order of the two cuboids and each column count of the first, puts a
        /// single-cuboid grid on the left and fills the remaining width with PackRowsByWidth.
        /// Example: width 120 and first.Dim1 40 try 1, 2 and 3 columns; 3 leaves no width, so there
        /// are no right blocks and it never counts. With no valid try, an empty list is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitAlongDim1(float width, float depth, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstCuboidLayers, int secondCuboidLayers) {
            int bestTotal = 0;
            BlockList bestLeft = new BlockList();
            BlockList bestRight = new BlockList();
            for (int pass = 0; pass < 2; pass++) {
                Cuboid first = pass == 0 ? firstCuboid : secondCuboid;
                Cuboid second = pass == 0 ? secondCuboid : firstCuboid;
                int firstLayers = pass == 0 ? firstCuboidLayers : secondCuboidLayers;
                int secondLayers = pass == 0 ? secondCuboidLayers : firstCuboidLayers;
                int maxColumns = (int)((width + 0.0001f) / first.Dim1 + 0.0001f);
                for (int columns = 1; columns <= maxColumns; columns++) {
                    float leftWidth = first.Dim1 * columns;
                    float rightWidth = width - leftWidth;
                    BlockList left = BlockPacker.PackSingleCuboid(leftWidth, depth, first, supportedMode, maxWeight, firstLayers);
                    BlockList right = BlockPacker.PackRowsByWidth(rightWidth, depth, first, second, supportedMode, maxWeight, firstLayers, secondLayers);
                    // A try counts only when the left part is one block, the right part exactly
                    // two, and their weights together stay within maxWeight, since each part was
                    // budgeted against maxWeight on its own. A strictly larger total wins.
                    if (left.Count == 1 && right.Count == 2 && !(left.TotalWeight + right.TotalWeight > maxWeight)) {
                        int total = left.TotalNumber + right.TotalNumber;
                        if (total > bestTotal) {
                            bestLeft = left;
                            bestRight = right;
                            bestTotal = total;
                        }
                    }
                }
            }
            if (bestLeft != null && bestLeft.Count > 0) {
                // The winning right part is shifted past the left part's Dim1 end before being
                // appended.
                bestRight.MoveBlocks(bestLeft.GetMaxDim1End(), 0f, 0f);
                if (bestRight.Count > 0) {
                    bestLeft.AddRange(bestRight);
                }
            }
            return bestLeft;
        }

        /// <summary>
        /// For each order, puts rows of the first cuboid in a lower band across the full available
        /// width and fills the depth above with PackSideBySide. PackSideBySide gets each layer cap
        /// reduced by the lower band's rows. Example: firstLayers 5 and 2 lower rows leave 3 for
        /// the upper band. Only an upper part of exactly two blocks counts, and a strictly larger
        /// total wins. With no winner, an empty list comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitAlongDim2(float availableWidth, float depth, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstCuboidLayers, int secondCuboidLayers) {
            int bestTotal = 0;
            BlockList bestLower = new BlockList();
            BlockList bestUpper = new BlockList();
            for (int pass = 0; pass < 2; pass++) {
                Cuboid first = pass == 0 ? firstCuboid : secondCuboid;
                Cuboid second = pass == 0 ? secondCuboid : firstCuboid;
                int firstLayers = pass == 0 ? firstCuboidLayers : secondCuboidLayers;
                int secondLayers = pass == 0 ? secondCuboidLayers : firstCuboidLayers;
                int maxRows = (int)((depth + 0.0001f) / first.Dim2 + 0.0001f);
                for (int rows = 1; rows <= maxRows; rows++) {
                    // In supported mode, a first cuboid that cannot support ends its whole pass at
                    // once.
                    if (supportedMode && !first.CanSupport) {
                        break;
                    }
                    float lowerDepth = first.Dim2 * rows;
                    float upperDepth = depth - lowerDepth;
                    // The try is skipped when the first cuboid is wider than the available width
                    // by more than 0.0001.
                    if (!(availableWidth < first.Dim1 - 0.0001f)) {
                        float width = availableWidth;
                        BlockList lower = BlockPacker.PackSingleCuboid(availableWidth, lowerDepth, first, supportedMode, maxWeight, firstLayers);
                        if (lower.Count > 0) {
                            if (supportedMode) {
                                // The upper band may only extend past the lower band by twice the
                                // smaller overhang allowance of the two cuboids. Example: lower
                                // width 100, firstCuboid.Dim1 40 × 0.1 = 4 and secondCuboid.Dim1 30
                                // × 0.2 = 6 give width min(availableWidth, 108).
                                width = Math.Min(width, lower.GetMaxDim1End() + 2f * Math.Min(firstCuboid.Dim1 * firstCuboid.MaxXuanKongRate, secondCuboid.Dim1 * secondCuboid.MaxXuanKongRate));
                            }
                            BlockList upper = BlockPacker.PackSideBySide(width, upperDepth, first, second, supportedMode, maxWeight, firstLayers - lower[0].GetYCount(), secondLayers - lower[0].GetYCount());
                            if (upper.Count == 2) {
                                int total = lower.TotalNumber + upper.TotalNumber;
                                if (total > bestTotal) {
                                    bestLower = lower;
                                    bestUpper = upper;
                                    bestTotal = total;
                                }
                            }
                        }
                    }
                }
            }
            // The upper band is shifted onto the lower band's Dim2 end. In supported mode, a lower
            // band narrower than the upper one is then centred under it by half the difference.
            // Example: an upper end of 110 and a lower end of 100 move the lower band by 5.
            bestUpper.MoveBlocks(0f, bestLower.GetMaxDim2End(), 0f);
            if (supportedMode && bestUpper.GetMaxDim1End() > bestLower.GetMaxDim1End()) {
                bestLower.MoveBlocks((bestUpper.GetMaxDim1End() - bestLower.GetMaxDim1End()) / 2f, 0f, 0f);
            }
            if (bestUpper.Count > 0) {
                bestLower.AddRange(bestUpper);
            }
            return bestLower;
        }

        /// <summary>
        /// Compares two layouts of both cuboids over the whole volume, columns side by side against
        /// row bands one after the other along Dim2, and keeps the more numerous.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackTwoRows(Volume volume, Cuboid firstCuboid, Cuboid secondCuboid, float maxWeight, bool supportedMode, int firstLayers, int secondLayers) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSideBySide(volume.Dim1, volume.Dim2, firstCuboid, secondCuboid, supportedMode, maxWeight, firstLayers, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackRowsByWidth(volume.Dim1, volume.Dim2, firstCuboid, secondCuboid, supportedMode, maxWeight, firstLayers, secondLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            return best;
        }

        /// <summary>
        /// maxCount is the box count that firstCuboid's weight allows within maxWeight, and it caps
        /// the columns of both types. Example: width 100, first Dim1 30 and second Dim1 45 give
        /// rows 90 and 90 wide, a tie, so secondCuboid takes the first band.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackRowsByWidth(float width, float depth, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstLayers, int secondLayers) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            int columnsFirst = (int)((width + 0.0001f) / firstCuboid.Dim1 + 0.0001f);
            int columnsSecond = (int)((width + 0.0001f) / secondCuboid.Dim1 + 0.0001f);
            int maxCount = (int)((maxWeight + 0.0001f) / firstCuboid.PackageType.Weight);
            columnsFirst = Math.Min(maxCount, columnsFirst);
            columnsSecond = Math.Min(maxCount, columnsSecond);
            Cuboid wider;
            Cuboid narrower;
            int widerLayers;
            int narrowerLayers;
            // The cuboid whose full row is wider gets the first band. On equal widths secondCuboid
            // does. Supported mode also tries the reverse order.
            if (columnsFirst * firstCuboid.Dim1 > columnsSecond * secondCuboid.Dim1) {
                wider = firstCuboid;
                widerLayers = firstLayers;
                narrower = secondCuboid;
                narrowerLayers = secondLayers;
            } else {
                wider = secondCuboid;
                widerLayers = secondLayers;
                narrower = firstCuboid;
                narrowerLayers = firstLayers;
            }
            candidate = BlockPacker.PackStackedRows(width, depth, wider, narrower, supportedMode, maxWeight, widerLayers, narrowerLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            if (supportedMode) {
                candidate = BlockPacker.PackStackedRows(width, depth, narrower, wider, supportedMode, maxWeight, narrowerLayers, widerLayers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        /// <summary>
        /// Places a band of firstCuboid rows at Dim2 0 and a band of secondCuboid rows right after
        /// it. Every row count of the first band is tried, and the second band takes the depth that
        /// remains. Example: depth 100, Dim2 30 and 25, and 3 and 4 columns: 0 first rows give 16
        /// boxes, 1 gives 3 + 8 = 11, 2 gives 6 + 4 = 10, and 3 gives 9. So the first band stays
        /// empty and only the second block is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackStackedRows(float width, float depth, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstLayers, int secondLayers) {
            BlockList result = new BlockList();
            int columnsFirst = (int)((width + 0.0001f) / firstCuboid.Dim1 + 0.0001f);
            int columnsSecond = (int)((width + 0.0001f) / secondCuboid.Dim1 + 0.0001f);
            int maxCount = (int)((maxWeight + 0.0001f) / firstCuboid.PackageType.Weight);
            columnsFirst = Math.Min(maxCount, columnsFirst);
            columnsSecond = Math.Min(maxCount, columnsSecond);
            if (supportedMode) {
                // In supported mode, a firstCuboid that cannot support gives an empty list before
                // any count is worked out.
                if (!firstCuboid.CanSupport) {
                    return result;
                }
                // In supported mode the second band may only extend past the first band by twice
                // secondCuboid's overhang allowance. Example: width = 120, first band 3 × 30 = 90,
                // secondCuboid.Dim1 = 20 with rate 0.1 gives min(120, 94) / 20 = 4 columns instead
                // of 6.
                columnsSecond = (int)((Math.Min(width, firstCuboid.Dim1 * columnsFirst + 2f * secondCuboid.Dim1 * secondCuboid.MaxXuanKongRate) + 0.0001f) / secondCuboid.Dim1 + 0.0001f);
            }
            int maxRowsFirst = (int)((depth + 0.0001f) / firstCuboid.Dim2 + 0.0001f);
            int maxRowsSecond = (int)((depth + 0.0001f) / secondCuboid.Dim2 + 0.0001f);
            maxRowsFirst = Math.Min(maxRowsFirst, maxCount);
            maxRowsSecond = Math.Min(maxRowsSecond, maxCount);
            if (supportedMode) {
                maxRowsFirst = Math.Min(maxRowsFirst, firstLayers);
                maxRowsSecond = Math.Min(maxRowsSecond, secondLayers);
            }
            int bestTotal = 0;
            int bestRowsFirst = 0;
            int bestRowsSecond = 0;
            for (int rowsFirst = 0; rowsFirst <= maxRowsFirst; rowsFirst++) {
                int rowsSecond = (int)((depth - rowsFirst * firstCuboid.Dim2 + 0.0001f) / secondCuboid.Dim2 + 0.0001f);
                if (supportedMode) {
                    // In supported mode the rows of both bands together never exceed firstLayers.
                    // rowsFirst ≤ maxRowsFirst ≤ firstLayers, so firstLayers − rowsFirst never goes
                    // negative.
                    rowsSecond = Math.Min(rowsSecond, firstLayers - rowsFirst);
                    rowsSecond = Math.Min(rowsSecond, maxRowsSecond);
                }
                int total = rowsFirst * columnsFirst + rowsSecond * columnsSecond;
                // The comparison is strict, so among equal totals the smallest count of first rows
                // wins. maxCount is worked out from firstCuboid's weight only and caps the total of
                // both bands.
                if (total <= maxCount && total > bestTotal) {
                    bestTotal = total;
                    bestRowsFirst = rowsFirst;
                    bestRowsSecond = rowsSecond;
                }
            }
            Block firstBlock = new Block(firstCuboid, 0f, 0f, 0f, columnsFirst, bestRowsFirst, 1);
            Block secondBlock = new Block(secondCuboid, 0f, firstBlock.Dim2End, 0f, columnsSecond, bestRowsSecond, 1);
            if (firstBlock.CuboidNum > 0) {
                result.Add(firstBlock);
            }
            if (secondBlock.CuboidNum > 0) {
                result.Add(secondBlock);
            }
            // Supported mode centres the first band along Dim1 under a wider second band by half
            // the difference. Example: a first band 90 wide and a second 100 wide shift the first
            // by 5.
            if (supportedMode && secondBlock.Dim1 > firstBlock.Dim1) {
                firstBlock.OffsetPos((secondBlock.Dim1 - firstBlock.Dim1) / 2f, 0f, 0f);
            }
            return result;
        }

        /// <summary>
        /// Puts column groups of both cuboids next to each other along Dim1, both starting at Dim2
        /// 0. Example: width 100, leader 30 wide with 3 rows, filler 20 wide with 2 rows. 0 leader
        /// columns give 10 boxes, 1 gives 9, 2 gives 6 + 4 = 10 and 3 gives 9. The strict
        /// comparison keeps 0 leader columns, so only the filler block is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSideBySide(float width, float depth, Cuboid firstCuboid, Cuboid secondCuboid, bool supportedMode, float maxWeight, int firstLayers, int secondLayers) {
            int maxCount = (int)((maxWeight + 0.0001f) / firstCuboid.PackageType.Weight);
            int rowsFirst = (int)((depth + 0.0001f) / firstCuboid.Dim2 + 0.0001f);
            int rowsSecond = (int)((depth + 0.0001f) / secondCuboid.Dim2 + 0.0001f);
            rowsFirst = Math.Min(rowsFirst, maxCount);
            rowsSecond = Math.Min(rowsSecond, maxCount);
            if (supportedMode) {
                rowsFirst = Math.Min(rowsFirst, firstLayers);
                rowsSecond = Math.Min(rowsSecond, secondLayers);
            }
            float depthFirst = firstCuboid.Dim2 * rowsFirst;
            float depthSecond = secondCuboid.Dim2 * rowsSecond;
            int columnsFirst = (int)((width + 0.0001f) / firstCuboid.Dim1 + 0.0001f);
            int columnsSecond = (int)((width + 0.0001f) / secondCuboid.Dim1 + 0.0001f);
            Cuboid filler;
            int fillerRows;
            Cuboid leader;
            int leaderColumns;
            int leaderRows;
            // The deeper column type leads and the other fills the remaining width. On equal depth
            // firstCuboid leads. Leader columns run from 0 up, and each total must stay within
            // maxCount.
            if (depthFirst < depthSecond) {
                filler = firstCuboid;
                fillerRows = rowsFirst;
                leader = secondCuboid;
                leaderColumns = columnsSecond;
                leaderRows = rowsSecond;
            } else {
                filler = secondCuboid;
                fillerRows = rowsSecond;
                leader = firstCuboid;
                leaderColumns = columnsFirst;
                leaderRows = rowsFirst;
            }
            int bestTotal = 0;
            int bestFillerColumns = 0;
            int bestLeaderColumns = 0;
            // The loop includes 0 leader columns, so a layout of the filler alone is also tried.
            // maxCount, from firstCuboid's weight, caps the mixed total.
            for (int columns = 0; columns <= leaderColumns; columns++) {
                int fillerColumns = (int)((width - columns * leader.Dim1 + 0.0001f) / filler.Dim1);
                int total = columns * leaderRows + fillerColumns * fillerRows;
                if (total <= maxCount && total > bestTotal) {
                    bestTotal = total;
                    bestLeaderColumns = columns;
                    bestFillerColumns = fillerColumns;
                }
            }
            BlockList result = new BlockList();
            Block leaderBlock = new Block(leader, 0f, 0f, 0f, bestLeaderColumns, leaderRows, 1);
            Block fillerBlock = new Block(filler, leader.Dim1 * bestLeaderColumns, 0f, 0f, bestFillerColumns, fillerRows, 1);
            if (leaderBlock.CuboidNum > 0) {
                result.Add(leaderBlock);
            }
            if (fillerBlock.CuboidNum > 0) {
                result.Add(fillerBlock);
            }
            return result;
        }

        /// <summary>
        /// Supported mode uses the variant that checks CanSupport, layer caps and MaxXuanKongRate.
        /// Otherwise the unconstrained variant runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheel(Volume volume, Cuboid firstCuboid, Cuboid secondCuboid, float maxWeight, bool supportedMode, int firstLayers, int secondLayers) {
            if (supportedMode) {
                return BlockPacker.PackPinwheelSupported(volume, firstCuboid, secondCuboid, maxWeight, firstLayers, secondLayers);
            }
            return BlockPacker.PackPinwheelFree(volume, firstCuboid, secondCuboid, maxWeight);
        }

        /// <summary>
        /// Searches four blocks: a corner of firstCuboid, x1 by y1, at the origin; a side of
        /// secondCuboid, x2 by y2, to its right; a front of secondCuboid, x4 by y4, beyond the
        /// corner along Dim2; and a top of firstCuboid, x3 by y3, beyond the side. Both cuboids
        /// must CanSupport. x1 and y1 run downward and a strictly larger total wins, so among equal
        /// totals the largest x1, then y1, is kept. All eight counts must be positive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheelSupported(Volume volume, Cuboid firstCuboid, Cuboid secondCuboid, float maxWeight, int firstLayers, int secondLayers) {
            BlockList empty = new BlockList();
            int maxCount = (int)((maxWeight + 0.0001f) / firstCuboid.PackageType.Weight);
            if (!firstCuboid.CanSupport || !secondCuboid.CanSupport) {
                return empty;
            }
            Cuboid first = firstCuboid;
            Cuboid second = secondCuboid;
            int maxX1 = (int)((volume.Dim1 + 0.0001f) / first.Dim1);
            int maxY1 = (int)((volume.Dim2 + 0.0001f) / first.Dim2);
            maxY1 = Math.Min(maxY1, firstLayers);
            // The guard bounds the two outer loops to 1000 corner shapes. Each shape still runs
            // over up to maxY2 side depths and a range of x values.
            if (maxX1 * maxY1 > 1000) {
                return empty;
            }
            int maxY2 = (int)((volume.Dim2 + 0.0001f) / second.Dim2);
            maxY2 = Math.Min(maxY2, secondLayers);
            int bestX1 = 0, bestY1 = 0, bestX2 = 0, bestY2 = 0, bestX3 = 0, bestY3 = 0, bestX4 = 0, bestY4 = 0;
            int bestTotal = 0;
            int total;
            for (int x1 = maxX1; x1 >= 1; x1--) {
                for (int y1 = maxY1; y1 >= 1; y1--) {
                    // x2 fills the width left beside the corner, and y4 the depth left beyond it.
                    int x2 = (int)((volume.Dim1 - first.Dim1 * x1 + 0.0001f) / second.Dim1);
                    if (x2 > 0) {
                        int y4 = (int)((volume.Dim2 - first.Dim2 * y1 + 0.0001f) / second.Dim2);
                        // Layer limits are shared across the stacked blocks. y4 is capped by
                        // firstLayers − y1 and by secondLayers, and y3 by secondLayers − y2 and by
                        // firstLayers, so y1 + y4 ≤ firstLayers and y2 + y3 ≤ secondLayers.
                        y4 = Math.Min(y4, firstLayers - y1);
                        y4 = Math.Min(y4, secondLayers);
                        if (y4 > 0) {
                            for (int y2 = 1; y2 <= maxY2; y2++) {
                                int y3 = (int)((volume.Dim2 - y2 * second.Dim2 + 0.0001f) / first.Dim2);
                                y3 = Math.Min(y3, secondLayers - y2);
                                y3 = Math.Min(y3, firstLayers);
                                if (y3 > 0) {
                                    // When the corner is deeper than the side, the top starts past
                                    // both corner and front. x4 runs from the second.Dim1 widths
                                    // that fit in the corner's width up to one more second.Dim1 ×
                                    // MaxXuanKongRate. Example: a corner 80 wide, second.Dim1 30
                                    // and rate 0.5 give x4 from 2 to int(95 / 30) = 3. x3 fills
                                    // the rest, up to corner, side and first.Dim1 ×
                                    // MaxXuanKongRate.
                                    if (y1 * first.Dim2 > y2 * second.Dim2) {
                                        int fromX4 = (int)((x1 * first.Dim1 + 0.0001f) / second.Dim1);
                                        int toX4 = (int)((x1 * first.Dim1 + second.Dim1 * second.MaxXuanKongRate + 0.0001f) / second.Dim1);
                                        for (int x4 = fromX4; x4 <= toX4; x4++) {
                                            if (x4 > 0) {
                                                int x3 = (int)((Math.Min(volume.Dim1, x1 * first.Dim1 + x2 * second.Dim1 + first.Dim1 * first.MaxXuanKongRate) - Math.Max(x4 * second.Dim1, x1 * first.Dim1) + 0.0001f) / first.Dim1);
                                                if (x3 > 0) {
                                                    total = x1 * y1 + x2 * y2 + x3 * y3 + x4 * y4;
                                                    // maxCount comes from firstCuboid's weight only and
                                                    // caps the total of all four blocks.
                                                    if (total <= maxCount && total > bestTotal) {
                                                        bestX1 = x1;
                                                        bestY1 = y1;
                                                        bestX2 = x2;
                                                        bestY2 = y2;
                                                        bestX3 = x3;
                                                        bestY3 = y3;
                                                        bestX4 = x4;
                                                        bestY4 = y4;
                                                        bestTotal = total;
                                                    }
                                                }
                                            }
                                        }
                                    } else {
                                        // When the side is at least as deep as the corner, the top
                                        // starts at the narrower of corner and front. x3 runs from
                                        // the first.Dim1 widths that fit in the side up to that
                                        // width plus first.Dim1 × MaxXuanKongRate, capped by the
                                        // volume. x4 takes what is left, at most the corner's
                                        // width.
                                        int fromX3 = (int)((x2 * second.Dim1 + 0.0001f) / first.Dim1);
                                        int toX3 = (int)((Math.Min(volume.Dim1, x2 * second.Dim1 + first.Dim1 * first.MaxXuanKongRate) + 0.0001f) / first.Dim1);
                                        for (int x3 = fromX3; x3 <= toX3; x3++) {
                                            int x4 = (int)(Math.Min(first.Dim1 * x1, volume.Dim1 - x3 * first.Dim1 + 0.0001f) / second.Dim1);
                                            if (x4 > 0 && x3 > 0) {
                                                total = x1 * y1 + x2 * y2 + x3 * y3 + x4 * y4;
                                                if (total <= maxCount && total > bestTotal) {
                                                    bestX1 = x1;
                                                    bestY1 = y1;
                                                    bestX2 = x2;
                                                    bestY2 = y2;
                                                    bestX3 = x3;
                                                    bestY3 = y3;
                                                    bestX4 = x4;
                                                    bestY4 = y4;
                                                    bestTotal = total;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (bestX1 > 0 && bestY1 > 0 && bestX2 > 0 && bestY2 > 0 && bestX3 > 0 && bestY3 > 0 && bestX4 > 0 && bestY4 > 0) {
                return BlockPacker.ArrangePinwheelSupported(firstCuboid, secondCuboid, bestX1, bestY1, bestX2, bestY2, bestX3, bestY3, bestX4, bestY4, volume);
            }
            return empty;
        }

        /// <summary>
        /// Turns the chosen counts into blocks built at the origin and then offset. The side goes
        /// to the corner's Dim1 end, the front to the corner's Dim2 end, and the top to the side's
        /// Dim2 end. The top starts at the wider of corner and front when the corner reaches
        /// further along Dim2 than the side, else at the narrower. Example: a deeper corner 80 wide
        /// and a front 90 wide put the top at 90.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList ArrangePinwheelSupported(Cuboid firstCuboid, Cuboid secondCuboid, int cornerColumns, int cornerRows, int sideColumns, int sideRows, int topColumns, int topRows, int frontColumns, int frontRows, Volume vol) {
            BlockList result = new BlockList();
            Block corner = new Block(firstCuboid, 0f, 0f, 0f, cornerColumns, cornerRows, 1);
            Block side = new Block(secondCuboid, 0f, 0f, 0f, sideColumns, sideRows, 1);
            Block top = new Block(firstCuboid, 0f, 0f, 0f, topColumns, topRows, 1);
            Block front = new Block(secondCuboid, 0f, 0f, 0f, frontColumns, frontRows, 1);
            result.Add(corner);
            result.Add(front);
            result.Add(side);
            result.Add(top);
            side.OffsetPos(corner.Dim1, 0f, 0f);
            front.OffsetPos(0f, corner.Dim2, 0f);
            float topStart;
            if (corner.Dim2End > side.Dim2End) {
                topStart = Math.Max(corner.Dim1End, front.Dim1End);
            } else {
                topStart = Math.Min(corner.Dim1End, front.Dim1End);
            }
            top.OffsetPos(topStart, side.Dim2, 0f);
            return result;
        }

        /// <summary>
        /// Runs the same four-block search as the supported variant, but only fit, the 1000-shape
        /// guard and maxCount apply. Here x3 by y3 is the opposite block of firstCuboid. With the
        /// corner deeper than the side, every x3 that fits beside the corner is tried and x4 fills
        /// the width left. Otherwise every x4 up to the corner's width is tried and x3 fills the
        /// rest. Ties keep the largest x1, then y1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheelFree(Volume volume, Cuboid firstCuboid, Cuboid secondCuboid, float maxWeight) {
            BlockList empty = new BlockList();
            int maxCount = (int)((maxWeight + 0.0001f) / firstCuboid.PackageType.Weight);
            int maxX1 = (int)((volume.Dim1 + 0.0001f) / firstCuboid.Dim1);
            int maxY1 = (int)((volume.Dim2 + 0.0001f) / firstCuboid.Dim2);
            int maxY2 = (int)((volume.Dim2 + 0.0001f) / secondCuboid.Dim2);
            if (maxX1 * maxY1 > 1000) {
                return empty;
            }
            int bestX1 = 0, bestY1 = 0, bestX2 = 0, bestY2 = 0, bestX3 = 0, bestY3 = 0, bestX4 = 0, bestY4 = 0;
            int bestTotal = 0;
            int total;
            for (int x1 = maxX1; x1 >= 1; x1--) {
                for (int y1 = maxY1; y1 >= 1; y1--) {
                    int x2 = (int)((volume.Dim1 - firstCuboid.Dim1 * x1 + 0.0001f) / secondCuboid.Dim1);
                    if (x2 > 0) {
                        int y4 = (int)((volume.Dim2 - firstCuboid.Dim2 * y1 + 0.0001f) / secondCuboid.Dim2);
                        if (y4 > 0) {
                            for (int y2 = 1; y2 <= maxY2; y2++) {
                                int y3 = (int)((volume.Dim2 - y2 * secondCuboid.Dim2 + 0.0001f) / firstCuboid.Dim2);
                                if (y3 > 0) {
                                    if (y1 * firstCuboid.Dim2 > y2 * secondCuboid.Dim2) {
                                        // This branch also needs the side to be at least one
                                        // first.Dim1 wide.
                                        if ((int)((x2 * secondCuboid.Dim1 + 0.0001f) / firstCuboid.Dim1) > 0) {
                                            int maxX3 = (int)((volume.Dim1 - x1 * firstCuboid.Dim1 + 0.0001f) / firstCuboid.Dim1);
                                            for (int x3 = 1; x3 <= maxX3; x3++) {
                                                int x4 = (int)((volume.Dim1 - x3 * firstCuboid.Dim1 + 0.0001f) / secondCuboid.Dim1);
                                                if (x4 > 0) {
                                                    total = x1 * y1 + x2 * y2 + x3 * y3 + x4 * y4;
                                                    if (total <= maxCount && total > bestTotal) {
                                                        bestX1 = x1;
                                                        bestY1 = y1;
                                                        bestX2 = x2;
                                                        bestY2 = y2;
                                                        bestX3 = x3;
                                                        bestY3 = y3;
                                                        bestX4 = x4;
                                                        bestY4 = y4;
                                                        bestTotal = total;
                                                    }
                                                }
                                            }
                                        }
                                    } else {
                                        int maxX4 = (int)((x1 * firstCuboid.Dim1 + 0.0001f) / secondCuboid.Dim1);
                                        for (int x4 = 1; x4 <= maxX4; x4++) {
                                            int x3 = (int)((volume.Dim1 - x4 * secondCuboid.Dim1 + 0.0001f) / firstCuboid.Dim1);
                                            if (x3 > 0) {
                                                total = x1 * y1 + x2 * y2 + x3 * y3 + x4 * y4;
                                                if (total <= maxCount && total > bestTotal) {
                                                    bestX1 = x1;
                                                    bestY1 = y1;
                                                    bestX2 = x2;
                                                    bestY2 = y2;
                                                    bestX3 = x3;
                                                    bestY3 = y3;
                                                    bestX4 = x4;
                                                    bestY4 = y4;
                                                    bestTotal = total;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (bestX1 > 0 && bestY1 > 0 && bestX2 > 0 && bestY2 > 0 && bestX3 > 0 && bestY3 > 0 && bestX4 > 0 && bestY4 > 0) {
                return BlockPacker.ArrangePinwheelFree(firstCuboid, secondCuboid, bestX1, bestY1, bestX2, bestY2, bestX3, bestY3, bestX4, bestY4, volume);
            }
            return empty;
        }

        /// <summary>
        /// Places the four blocks against the volume's edges. When the middle gap holds at least
        /// one box, a grid of whichever cuboid gives more boxes there fills it, firstCuboid on
        /// ties. The gap depends on which is deeper, the corner or the side. Example: volume 120 by
        /// 100, corner 50 wide, opposite 40 wide, side 40 deep and front 45 deep, with the corner
        /// deeper, leave a 30 by 15 gap.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList ArrangePinwheelFree(Cuboid firstCuboid, Cuboid secondCuboid, int cornerColumns, int cornerRows, int sideColumns, int sideRows, int oppositeColumns, int oppositeRows, int frontColumns, int frontRows, Volume vol) {
            BlockList result = new BlockList();
            Block corner = new Block(firstCuboid, 0f, 0f, 0f, cornerColumns, cornerRows, 1);
            Block side = new Block(secondCuboid, 0f, 0f, 0f, sideColumns, sideRows, 1);
            Block opposite = new Block(firstCuboid, 0f, 0f, 0f, oppositeColumns, oppositeRows, 1);
            Block front = new Block(secondCuboid, 0f, 0f, 0f, frontColumns, frontRows, 1);
            result.Add(corner);
            result.Add(side);
            result.Add(front);
            result.Add(opposite);
            float gapDim1;
            float gapDim2;
            if (corner.Dim2 > side.Dim2) {
                gapDim1 = vol.Dim1 - corner.Dim1 - opposite.Dim1;
                gapDim2 = vol.Dim2 - side.Dim2 - front.Dim2;
            } else {
                gapDim1 = vol.Dim1 - side.Dim1 - front.Dim1;
                gapDim2 = vol.Dim2 - corner.Dim2 - opposite.Dim2;
            }
            Cuboid filler = null;
            int fillerCount = 0;
            int countFirst = (int)((gapDim1 + 0.0001f) / firstCuboid.Dim1) * (int)((gapDim2 + 0.0001f) / firstCuboid.Dim2);
            if (countFirst > fillerCount) {
                filler = firstCuboid;
                fillerCount = countFirst;
            }
            int countSecond = (int)((gapDim1 + 0.0001f) / secondCuboid.Dim1) * (int)((gapDim2 + 0.0001f) / secondCuboid.Dim2);
            if (countSecond > fillerCount) {
                filler = secondCuboid;
                fillerCount = countSecond;
            }
            // Without a filler, only the side and the opposite block are pushed to the Dim1 edge.
            // The front sits right after the corner and the opposite right after the side along
            // Dim2.
            if (fillerCount <= 0) {
                side.OffsetPos(vol.Dim1 - side.Dim1, 0f, 0f);
                front.OffsetPos(0f, corner.Dim2, 0f);
                float oppositeStart = vol.Dim1 - opposite.Dim1;
                opposite.OffsetPos(oppositeStart, side.Dim2, 0f);
            } else {
                // With a filler, the side, opposite and front go to their corners of the volume.
                // The centre grid starts after the corner and the side when the corner is deeper,
                // else after the front and the corner.
                Block center = new Block(filler, 0f, 0f, 0f, (int)((gapDim1 + 0.0001f) / filler.Dim1), (int)((gapDim2 + 0.0001f) / filler.Dim2), 1);
                result.Add(center);
                side.OffsetPos(vol.Dim1 - side.Dim1, 0f, 0f);
                opposite.OffsetPos(vol.Dim1 - opposite.Dim1, vol.Dim2 - opposite.Dim2, 0f);
                front.OffsetPos(0f, vol.Dim2 - front.Dim2, 0f);
                if (corner.Dim2 > side.Dim2) {
                    center.OffsetPos(corner.Dim1, side.Dim2, 0f);
                } else {
                    center.OffsetPos(front.Dim1, corner.Dim2, 0f);
                }
            }
            return result;
        }

        /// <summary>
        /// Sequence is the package quantity in whole layers, by integer division. Example: quantity
        /// 50 and 12 boxes per layer give 4; quantity 11 gives 0, and CollectLayers drops that
        /// layer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssignQuantity(StackLayer layer, Package package) {
            layer.SetSequence(package.Quantity / layer.GetGoodsNumber());
        }

        /// <summary>
        /// Support type 3 turns on supportedMode for the fills. Layers taller than the volume's
        /// Dim3 / 50 are tall, and if any exist FillTall runs over all layers, not just the tall
        /// ones. FillGreedy runs only when there is a flat layer and FillTall left the stack empty.
        /// Example: Dim3 250 makes 5 the threshold, so a layer exactly 5 high is flat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntryList StackLayers(StackLayerList layers, Volume volume, int supportType, float maxWeight, PackageList packages) {
            bool multiple = supportType == 3;
            StackEntryList result = new StackEntryList();
            StackLayerList tall = new StackLayerList();
            StackLayerList flat = new StackLayerList();
            BlockPacker.SplitByHeight(layers, tall, flat, volume.Dim3 / 50f);
            if (tall.Count > 0) {
                BlockPacker.FillTall(layers, volume, maxWeight, packages, multiple, ref result);
            }
            if (flat.Count > 0) {
                if (result == null || result.Count == 0) {
                    BlockPacker.FillGreedy(layers, volume, maxWeight, packages, multiple, ref result);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SplitByHeight(StackLayerList layers, StackLayerList tall, StackLayerList flat, float threshold) {
            foreach (StackLayer layer in layers) {
                if (layer.GetHeight() > threshold) {
                    tall.Add(layer);
                } else {
                    flat.Add(layer);
                }
            }
        }

        /// <summary>
        /// Repeatedly asks FindNextEntry for a layer that still fits and adds it, until it finds
        /// none. Each pick reduces the height and weight budgets and its package's quantity in a
        /// Clone of the package list. The height budget starts from what entries already hold.
        /// Layers are first reordered in place by SortByNegativeHeight, which decides which layer
        /// is tried first. In supported mode a BottomOnly layer goes to index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillGreedy(StackLayerList layers, Volume volume, float remainingWeight, PackageList packages, bool supportedMode, ref StackEntryList entries) {
            float remainingHeight = volume.Dim3 - entries.GetTotalHeight();
            PackageList remaining = packages.Clone();
            if (entries == null) {
                entries = new StackEntryList();
            }
            layers.SortByNegativeHeight();
            while (true) {
                StackEntry entry = BlockPacker.FindNextEntry(layers, remainingHeight, remainingWeight, supportedMode, entries, remaining);
                if (entry == null) {
                    break;
                }
                // A second BottomOnly layer ends the whole fill. Checking entries[0] is enough
                // because every earlier BottomOnly layer was inserted there.
                if (entry.Type.GetBlocks()[0].CuboidType.BottomOnly && supportedMode) {
                    if (entries.Count > 0 && entries[0].Type.GetBlocks()[0].CuboidType.BottomOnly) {
                        break;
                    }
                    entries.Insert(0, entry);
                    remainingHeight -= entry.GetCount() * entry.Type.GetHeight();
                    remainingWeight -= entry.GetCount() * entry.Type.Weight;
                } else {
                    entries.Add(entry);
                    remainingHeight -= entry.GetCount() * entry.Type.GetHeight();
                    remainingWeight -= entry.GetCount() * entry.Type.Weight;
                }
                // Quantity drops by boxes per layer times layers, so the next whole-layer check
                // sees what is left. Example: 12 boxes per layer and 3 layers take 36.
                remaining[remaining.IndexOf(entry.Type.GetPackage())].Quantity -= entry.Type.GetGoodsNumber() * entry.GetCount();
            }
        }

        /// <summary>
        /// Returns a new entry without changing any layer, so the caller decides where it goes in
        /// the stack; null means nothing fits any more. Example: 80 height left and a layer 25 high
        /// give 3. With 40 boxes left at 12 per layer, 500 weight left and a layer weight of 150,
        /// the count is min(3, 3, 3) = 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntry FindNextEntry(StackLayerList layers, float remainingHeight, float remainingWeight, bool supportedMode, StackEntryList entries, PackageList packages) {
            foreach (StackLayer layer in layers) {
                // The first layer, in the list's order, that fits the remaining height and yields
                // a positive count is used. Its count is the smallest of the height fit, the
                // package quantity in whole layers and the weight budget. In supported mode it is
                // also capped by max layer minus the layers already used for the same package in
                // entries.
                if (!(layer.GetHeight() > remainingHeight + 0.0001f)) {
                    int count = (int)((remainingHeight + 0.0001f) / layer.GetHeight());
                    if (supportedMode) {
                        count = Math.Min(layer.GetMaxLayer(), count);
                    }
                    count = Math.Min(count, packages[packages.IndexOf(layer.GetPackage())].Quantity / layer.GetGoodsNumber());
                    count = Math.Min(count, (int)((remainingWeight + 0.0001f) / layer.Weight));
                    if (supportedMode) {
                        int layersLeft = layer.GetMaxLayer();
                        foreach (StackEntry used in entries) {
                            if (used.Type.GetPackage().Equals(layer.GetPackage())) {
                                layersLeft -= used.GetCount();
                            }
                        }
                        count = Math.Min(count, layersLeft);
                    }
                    if (count > 0) {
                        StackEntry entry = new StackEntry(layer);
                        entry.SetCount(count);
                        return entry;
                    }
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillTall(StackLayerList layers, Volume volume, float maxWeight, PackageList packages, bool supportedMode, ref StackEntryList entries) {
            switch (layers.Count) {
                // A single layer type is repeated as often as height, max layer (supported mode),
                // weight and package quantity allow. Example: Dim3 240, height 25, budget 500,
                // weight 60 gives min(9, 8) = 8. For other layer counts entries is left as passed
                // in.
                case 1: {
                    StackEntry entry = new StackEntry(layers[0]);
                    entry.SetCount((int)((volume.Dim3 + 0.0001f) / entry.Type.GetHeight() + 0.0001f));
                    if (supportedMode) {
                        entry.SetCount(Math.Min(entry.GetCount(), layers[0].GetMaxLayer()));
                    }
                    entry.SetCount(Math.Min(entry.GetCount(), (int)((maxWeight + 0.0001f) / entry.Type.Weight + 0.0001f)));
                    entry.SetCount(Math.Min(entry.GetCount(), packages[packages.IndexOf(entry.Type.GetPackage())].Quantity / entry.Type.GetGoodsNumber()));
                    if (entry.GetCount() > 0) {
                        entries.Add(entry);
                    }
                    break;
                }
                // Two or three layer types go to CargoAllocation, and the used entries of the
                // chosen allocation replace entries outright.
                case 2:
                    entries = BlockPacker.ChooseBetterOfTwo(layers[0], layers[1], maxWeight, volume.Dim3, supportedMode, packages).GetUsedEntries();
                    break;
                case 3:
                    entries = BlockPacker.ChooseBestOfThree(layers[0], layers[1], layers[2], maxWeight, volume.Dim3, supportedMode, packages).GetUsedEntries();
                    break;
            }
        }

        /// <summary>
        /// Builds both stacking orders of a pair and computes each. An order with more than 0.0001
        /// more volume wins. On a tie, when both use two entries, the second order wins only when
        /// its entry 0 is the heavier and the first order's is the lighter, or failing that the
        /// same holds for area. When the entry counts differ, the first order is kept unless the
        /// second uses fewer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CargoAllocation ChooseBetterOfTwo(StackLayer firstLayer, StackLayer secondLayer, float maxWeight, float maxHeight, bool supportedMode, PackageList packages) {
            StackEntry first = new StackEntry(firstLayer);
            StackEntry second = new StackEntry(secondLayer);
            CargoAllocation firstBelow = new CargoAllocation(first, second, maxWeight, maxHeight, supportedMode, packages);
            CargoAllocation secondBelow = new CargoAllocation(second, first, maxWeight, maxHeight, supportedMode, packages);
            // Compute runs on both allocations before any GetVolume value is read.
            firstBelow.Compute();
            secondBelow.Compute();
            CargoAllocation chosen;
            // Example: volumes 500 and 500.00005 count as equal and go to the tie-break, while 500
            // and 501 pick the second order.
            if (firstBelow.GetVolume() + 0.0001f < secondBelow.GetVolume()) {
                chosen = secondBelow;
            } else if (firstBelow.GetVolume() > secondBelow.GetVolume() - 0.0001f && firstBelow.GetVolume() < secondBelow.GetVolume() + 0.0001f) {
                if (firstBelow.GetUsedEntries().Count == 2 && secondBelow.GetUsedEntries().Count == 2) {
                    if (firstBelow.GetUsedEntries()[0].Type.Weight + 0.0001f < firstBelow.GetUsedEntries()[1].Type.Weight
                        && secondBelow.GetUsedEntries()[1].Type.Weight + 0.0001f < secondBelow.GetUsedEntries()[0].Type.Weight) {
                        chosen = secondBelow;
                    } else if (firstBelow.GetUsedEntries()[0].Type.GetArea() < firstBelow.GetUsedEntries()[1].Type.GetArea()
                        && secondBelow.GetUsedEntries()[0].Type.GetArea() > secondBelow.GetUsedEntries()[1].Type.GetArea()) {
                        chosen = secondBelow;
                    } else {
                        chosen = firstBelow;
                    }
                } else if (firstBelow.GetUsedEntries().Count > secondBelow.GetUsedEntries().Count) {
                    chosen = secondBelow;
                } else {
                    chosen = firstBelow;
                }
            } else {
                chosen = firstBelow;
            }
            return chosen;
        }

        /// <summary>
        /// Computes all six orders of the three layers and adds the winners of three pairs. Every
        /// candidate with volume above 0.0001 is kept. A single candidate is returned as it is.
        /// With none, the fresh CargoAllocation made at the start comes back. With several, a first
        /// Sort finds the reference volume, and the candidates within 0.0001 of it are scored and
        /// sorted again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CargoAllocation ChooseBestOfThree(StackLayer firstLayer, StackLayer secondLayer, StackLayer thirdLayer, float maxWeight, float maxHeight, bool supportedMode, PackageList packages) {
            CargoAllocation chosen = new CargoAllocation();
            StackEntry first = new StackEntry(firstLayer);
            StackEntry second = new StackEntry(secondLayer);
            StackEntry third = new StackEntry(thirdLayer);
            CargoAllocation[] orders = new CargoAllocation[] {
                new CargoAllocation(first, second, third, maxWeight, maxHeight, supportedMode, packages),
                new CargoAllocation(first, third, second, maxWeight, maxHeight, supportedMode, packages),
                new CargoAllocation(second, first, third, maxWeight, maxHeight, supportedMode, packages),
                new CargoAllocation(second, third, first, maxWeight, maxHeight, supportedMode, packages),
                new CargoAllocation(third, second, first, maxWeight, maxHeight, supportedMode, packages),
                new CargoAllocation(third, first, second, maxWeight, maxHeight, supportedMode, packages)
            };
            foreach (CargoAllocation order in orders) {
                order.Compute();
            }
            // The pair winners let stacks built from only two of the layer types compete with the
            // three-type orders.
            CargoAllocation[] pairs = new CargoAllocation[] {
                BlockPacker.ChooseBetterOfTwo(firstLayer, secondLayer, maxWeight, maxHeight, supportedMode, packages),
                BlockPacker.ChooseBetterOfTwo(firstLayer, thirdLayer, maxWeight, maxHeight, supportedMode, packages),
                BlockPacker.ChooseBetterOfTwo(thirdLayer, secondLayer, maxWeight, maxHeight, supportedMode, packages)
            };
            List<CargoAllocation> candidates = new List<CargoAllocation>();
            foreach (CargoAllocation order in orders) {
                if (order.GetVolume() > 0.0001f) {
                    candidates.Add(order);
                }
            }
            foreach (CargoAllocation pair in pairs) {
                if (pair != null && pair.GetVolume() > 0.0001f) {
                    candidates.Add(pair);
                }
            }
            if (candidates.Count > 1) {
                foreach (CargoAllocation candidate in candidates) {
                    // The key passed to SetEfficiency is the negated GetVolume scaled by 1e9. After
                    // Sort, candidates[0]'s value is the reference, and every candidate within
                    // 0.0001 of it goes on to the tie-break.
                    candidate.SetEfficiency(-candidate.GetVolume() * 1e+09f);
                }
                candidates.Sort();
                float maxValue = candidates[0].GetVolume();
                List<CargoAllocation> best = new List<CargoAllocation>();
                foreach (CargoAllocation candidate in candidates) {
                    if (candidate.GetVolume() > maxValue - 0.0001f) {
                        best.Add(candidate);
                    }
                }
                foreach (CargoAllocation candidate in best) {
                    // Tie-break score: 1000 per used entry, plus 100 when entry 0 weighs under 0.9
                    // × entry 1, or plus 1 when it weighs under 1.1 × entry 1 and has a smaller
                    // area. Entries 1 and 2 are scored the same way. Example: weights 10, 20 and
                    // 21, with entry 1 the smaller in area, score 3000 + 100 + 1 = 3101. The same
                    // Sort then decides, so its direction sets whether these points count for or
                    // against a candidate.
                    candidate.SetEfficiency(candidate.GetUsedEntries().Count * 1000f);
                    if (candidate.GetUsedEntries().Count >= 2) {
                        if (candidate.GetUsedEntries()[0].Type.Weight < candidate.GetUsedEntries()[1].Type.Weight * 0.9f) {
                            candidate.SetEfficiency(candidate.GetEfficiency() + 100f);
                        } else if (candidate.GetUsedEntries()[0].Type.Weight < candidate.GetUsedEntries()[1].Type.Weight * 1.1f
                            && candidate.GetUsedEntries()[0].Type.GetArea() < candidate.GetUsedEntries()[1].Type.GetArea()) {
                            candidate.SetEfficiency(candidate.GetEfficiency() + 1f);
                        }
                    }
                    if (candidate.GetUsedEntries().Count >= 3) {
                        if (candidate.GetUsedEntries()[1].Type.Weight < candidate.GetUsedEntries()[2].Type.Weight * 0.9) {
                            candidate.SetEfficiency(candidate.GetEfficiency() + 100f);
                        } else if (candidate.GetUsedEntries()[1].Type.Weight < candidate.GetUsedEntries()[2].Type.Weight * 1.1
                            && candidate.GetUsedEntries()[1].Type.GetArea() < candidate.GetUsedEntries()[2].Type.GetArea()) {
                            candidate.SetEfficiency(candidate.GetEfficiency() + 1f);
                        }
                    }
                }
                best.Sort();
                chosen = best[0];
            } else if (candidates.Count == 1) {
                chosen = candidates[0];
            }
            return chosen;
        }
    }
}
