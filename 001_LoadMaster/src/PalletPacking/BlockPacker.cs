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
    /// Lays out boxes in a volume in two stages. First it builds single-layer patterns (blocks) for
    /// a package's cuboids, then it stacks counted repeats of those layers along the third axis.
    /// Weight budgets, layer limits and reserved volumes cap both stages. Float comparisons use a
    /// 0.0001 tolerance throughout.
    /// </summary>
    internal static class BlockPacker {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList PackVolume(Volume c, PackageList e, float o, int p) {
            if (c.IsConsumed()) {
                return new BlockList();
            }
            bool r = false;
            // r is set only when some support type passes, including the reserved-volume rules.
            // Otherwise the volume is retried in parts around the reserved volumes.
            VolumeList s = PackingContext.GetOverlappingPreOccupiedVolumes(c);
            BlockList w = BlockPacker.PackBySupportTypes(c, e, o, p, ref r, s);
            if (!r) {
                w = BlockPacker.PackAroundReservedVolumes(c, e, o, p, s);
            }
            return w;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackAroundReservedVolumes(Volume c, PackageList e, float o, int p, VolumeList r) {
            // Sorted by X so r[0] is the leftmost and the last entry the rightmost reserved
            // volume.
            r.SortByXPos();
            BlockList s = new BlockList();
            bool w = true;
            if (r.Count > 0) {
                BlockList x;
                Volume y = c.Clone();
                y.ZPos = r[0].ZEnd;
                y.ZSize = c.ZEnd - y.ZPos;
                x = BlockPacker.PackBySupportTypes(y, e, o, p, ref w, new VolumeList());
                if (x.IsBetterThan(s)) {
                    s = x;
                }
                Volume c3 = c.Clone();
                // Gives zero depth when the first reserved volume starts at c's YPos.
                c3.YSize = r[0].YPos - c3.YPos;
                x = BlockPacker.PackBySupportTypes(c3, e, o, p, ref w, new VolumeList());
                if (x.IsBetterThan(s)) {
                    s = x;
                }
                Volume cVol = c.Clone();
                // Example: c at X 0 with size 10 and r[0] from 0 to 3 gives XPos 3 and size 7. A
                // last reserved volume from 8 to 10 then cuts the size to 5.
                if (r[0].XPos < c.XPos + 0.0001f) {
                    cVol.XPos = r[0].XEnd;
                    cVol.XSize -= r[0].XEnd - c.XPos;
                }
                if ((r[r.Count - 1].XEnd + 0.0001f) > c.XEnd) {
                    cVol.XSize -= c.XEnd - r[r.Count - 1].XPos;
                }
                x = BlockPacker.PackBySupportTypes(cVol, e, o, p, ref w, new VolumeList());
                if (x.IsBetterThan(s)) {
                    s = x;
                }
            }
            return s;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackBySupportTypes(Volume c, PackageList e, float o, int p, ref bool r, VolumeList s) {
            BlockList list = null;
            BlockList list2 = new BlockList();
            r = false;
            if ((p & 1) > 0) {
                BlockList list3;
                bool flag = false;
                list = BlockPacker.PackWithDimMapper(c, e, 2, o, ref flag, PackingOrders.OrderLargeMiddleSmall, s);
                if (flag) {
                    list3 = list;
                    if ((list3 != null) && list3.IsBetterThan(list2)) {
                        list2 = list;
                        list2.SetLoadLevel(1);
                        r = true;
                    }
                }
            }
            if ((p & 2) > 0) {
                BlockList list4;
                bool flag2 = false;
                list = BlockPacker.PackWithDimMapper(c, e, 2, o, ref flag2, PackingOrders.OrderSmallMiddleLarge, s);
                if (flag2) {
                    list4 = list;
                    if ((list4 != null) && list4.IsBetterThan(list2)) {
                        list2 = list;
                        list2.SetLoadLevel(2);
                        r = true;
                    }
                }
            }
            if ((p & 4) > 0) {
                BlockList list5;
                bool flag3 = false;
                list = BlockPacker.PackWithDimMapper(c, e, 3, o, ref flag3, PackingOrders.OrderLargeSmallMiddle, s);
                if (flag3) {
                    list5 = list;
                    if ((list5 != null) && list5.IsBetterThan(list2)) {
                        list2 = list;
                        list2.SetLoadLevel(4);
                        r = true;
                    }
                }
            }
            return list2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackWithDimMapper(Volume c, PackageList e, int o, float p, ref bool r, int[] s, VolumeList w) {
            e.ForEach(pkg => pkg.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = s));
            c.DimMapper = s;
            w.ForEach(vol => vol.DimMapper = s);
            return BlockPacker.PackMapped(c, e, o, p, ref r, w);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackMapped(Volume c, PackageList e, int o, float p, ref bool r, VolumeList s) {
            StackEntryList cAra1 = BlockPacker.BuildLayout(c, e, o, p, ref r, s);
            // Entries are reordered by SortByIdHash only for these mappers and only without
            // reserved volumes.
            if ((c.DimMapper[0] == 1) || (c.DimMapper[1] == 1)) {
                if (s.Count == 0) {
                    cAra1.SortByIdHash();
                }
            }
            // Blocks are built only when the reserved-space rules passed.
            if (r) {
                return cAra1.BuildBlocks(c);
            }
            return new BlockList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackEntryList BuildLayout(Volume vol, PackageList pkgList, int suppType, float cMaxWeight, ref bool bSuccess, VolumeList cRemainVolList) {
            PackageList cPkgListNew = BlockPacker.FilterPackages(pkgList, vol);//filter pkglist
            StackLayerList cUnitTableTemp = BlockPacker.CollectLayers(vol, suppType, cMaxWeight, cPkgListNew);//generate unit table
            StackEntryList cArr = BlockPacker.CombineLayers(vol, pkgList, suppType, cMaxWeight, cUnitTableTemp);

            // Always true when there are no reserved volumes.
            bSuccess = true;

            //留空间设计规则判断
            if (cRemainVolList.Count > 0)
            {
                // Only the first reserved volume is checked. If it is as large as the volume in
                // any dimension, the layout fails. FilterOnSp still runs afterwards and may change
                // cArr.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FilterOnSp(StackEntryList cArr, Volume c, int suppType, float cMaxWeight, VolumeList cRemainVolList) {
            BlockList list = cArr.BuildBlocks(c);
            StackEntryList result = new StackEntryList();
            // If no block is flagged against a reserved volume, the layout stands as built.
            if (!BlockPacker.CollectBlockedEntries(cArr, list, cRemainVolList, result)) {
                return true;
            }
            ScoredItemList y = BlockPacker.ScoreAlternatives(cArr, cRemainVolList, suppType, cMaxWeight, c);
            return BlockPacker.AdjustForReservedSpace(cArr, cRemainVolList, result, suppType, c, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool AdjustForReservedSpace(StackEntryList c, VolumeList e, StackEntryList o, int p, Volume r, ScoredItemList s) {
            if (s.Count <= 0) {
                return false;
            }
            // Support type 3 splits blocked entries in place at e[0].Pos3. The other types replace
            // layers over the bottom and upper reserved volumes.
            if (p != 3) {
                s.ScaleAndSort();
                Volume item = null;
                Volume volume2 = null;
                BlockPacker.SplitReservedVolumes(e, ref item, ref volume2);
                StackEntryList result = new StackEntryList();
                StackEntryList result2 = new StackEntryList();
                if (item != null) {
                    // The bottom reserved volume must be covered for its full Dim3. Any height
                    // left over fails the check.
                    float remaining = item.Dim3;
                    BlockPacker.FillHeight(ref remaining, result, s, c);
                    if (remaining > 0.0001f) {
                        return false;
                    }
                }
                if (volume2 != null) {
                    // Height to cover from the upper reserved volume's Pos3 to the top of the
                    // current stack. Example: r.Pos3 0, stack 200, volume2.Pos3 150 gives 50.
                    float num2 = (r.Pos3 + c.GetTotalHeight()) - volume2.Pos3;
                    BlockPacker.FillHeight(ref num2, result2, s, c);
                    if (num2 > 0.0001f) {
                        return false;
                    }
                }
                BlockPacker.MergeFilledEntries(c, result, result2, s);
            } else {
                // Runs once before the loop. The loop reads GetPosZ() on entries while
                // inserting into and removing from c.
                c.AssignLayerPositions();
                foreach (StackEntry item2 in o) {
                    // An entry is left alone only when r.Pos3 + GetPosZ() + height × count ends
                    // more than 0.0001 below e[0].Pos3.
                    if (!(r.Pos3 + item2.GetPosZ() + item2.Type.GetHeight() * item2.GetCount() + 0.0001f < e[0].Pos3)) {
                        StackLayer replacement = s.FindRankByItemId(item2.Type.ID);
                        // A blocked entry with no usable replacement layer fails the whole
                        // reserved-space check.
                        if (replacement == null || replacement.GetBlocks() == null) {
                            return false;
                        }
                        StackEntry upper = new StackEntry(replacement);
                        int index = c.IndexOf(item2);
                        // Whole layers of the entry that stay below e[0].Pos3. Example: e[0].Pos3
                        // = 100, r.Pos3 = 0, GetPosZ() = 40, height 25, count 5 gives
                        // int(60.0001 / 25 + 0.0001) = 2 kept and 3 moved to the replacement. If
                        // r.Pos3 + GetPosZ() already exceeds e[0].Pos3, Max clamps keep to 0.
                        int keep = (int)(Math.Max(0f, e[0].Pos3 - (item2.GetPosZ() + r.Pos3) + 0.0001f) / item2.Type.GetHeight() + 0.0001f);
                        int rest = item2.GetCount() - keep;
                        // The replacement is inserted right after the split entry before any
                        // removal. When keep is 0, removing the entry at index slides the
                        // replacement into its slot, so the stack order is kept. When rest ≤ 0, c
                        // is not changed.
                        if (rest > 0) {
                            upper.SetCount(rest);
                            c.Insert(index + 1, upper);
                            c[index].SetCount(keep);
                        }
                        if (keep <= 0) {
                            c.RemoveAt(index);
                        }
                    }
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SplitReservedVolumes(VolumeList c, ref Volume e, ref Volume o) {
            foreach (Volume vol in c) {
                if (vol.Pos3 < 0.0001f) {
                    e = vol;
                } else {
                    o = vol;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillHeight(ref float c, StackEntryList e, ScoredItemList o, StackEntryList p) {
            foreach (ScoredItem scored in o) {
                if (c < 0.0001f) {
                    return;
                }
                if (scored.Rank().GetBlocks() != null) {
                    StackLayer layer = scored.Rank();
                    StackEntry entry = new StackEntry(layer);
                    // The count is one more than fits, floor(c / height) + 1, so the new layers
                    // cover the whole height instead of stopping short of it. Example: c = 70,
                    // height 25 gives int(2.8) + 1 = 3 layers, 75 in total, and c ends at -5. The
                    // count is also capped by what scored.Item() still has.
                    entry.SetCount(Math.Min(scored.Item().GetCount(), (int)(c / layer.GetHeight() + 0.0001f) + 1));
                    if (entry.GetCount() > 0) {
                        e.Add(entry);
                        StackEntry source = scored.Item();
                        // The layers taken are subtracted from scored.Item(). The upper fill runs
                        // after the bottom fill on the same list, so it only sees what the bottom
                        // fill left.
                        source.SetCount(source.GetCount() - entry.GetCount());
                        c = c - entry.Type.GetHeight() * entry.GetCount();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MergeFilledEntries(StackEntryList c, StackEntryList e, StackEntryList o, ScoredItemList p) {
            foreach (StackEntry item in e) {
                if (item.GetCount() > 0) {
                    StackEntry item2 = c.FindById(p.FindItemByRankId(item.Type.ID).Type.ID);
                    if (item2 != null) {
                        item2.SetCount(item2.GetCount() - item.GetCount());
                        if (item2.GetCount() <= 0) {
                            c.Remove(item2);
                        }
                    }
                }
            }
            foreach (StackEntry item3 in o) {
                if (item3.GetCount() > 0) {
                    StackEntry item4 = c.FindById(p.FindItemByRankId(item3.Type.ID).Type.ID);
                    if (item4 != null) {
                        item4.SetCount(item4.GetCount() - item3.GetCount());
                        if (item4.GetCount() <= 0) {
                            c.Remove(item4);
                        }
                    }
                }
            }
            // Inserting at 0 while walking backwards keeps e's order at the front of c. Example:
            // [A, B] inserts B, then A, giving A, B, ….
            for (int i = e.Count - 1; i >= 0; i--) {
                c.Insert(0, e[i]);
            }
            foreach (StackEntry item5 in o) {
                if (item5.GetCount() > 0) {
                    c.Add(item5);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ScoredItemList ScoreAlternatives(StackEntryList c, VolumeList e, int o, float p, Volume r) {
            ScoredItemList result = new ScoredItemList();
            foreach (StackEntry entry in c) {
                ScoredItem scored = BlockPacker.FindAlternative(entry, e, o, p, r);
                // Entries whose alternative has no boxes are dropped. An empty result makes the
                // reserved-space check fail.
                if (scored != null && scored.Rank().GetBlocks() != null && scored.Rank().GetBlocks().TotalNumber > 0) {
                    result.Add(scored);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ScoredItem FindAlternative(StackEntry c, VolumeList e, int o, float p, Volume r) {
            BlockList blocks = c.Type.GetBlocks();
            StackLayer alternative;
            VolumeList reserved = new VolumeList();
            // Two reserved volumes with exactly equal Pos1 and Pos2 are tested as one, using the
            // first. The comparison has no tolerance, unlike the rest of the file.
            if (e.Count == 2 && e[0].Pos1.Equals(e[1].Pos1) && e[0].Pos2.Equals(e[1].Pos2)) {
                reserved.Add(e[0]);
            } else {
                reserved = e.Clone();
            }
            // The blocks are tested at the volume's origin. A layer clear of every reserved volume
            // is duplicated unchanged.
            if (BlockPacker.FitsOutsideVolumes(blocks, reserved, r)) {
                alternative = c.Type.Duplicate();
            } else {
                alternative = BlockPacker.BuildStripAlternative(blocks, reserved, o, p, r);
            }
            return new ScoredItem(c, alternative);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FitsOutsideVolumes(BlockList c, VolumeList e, Volume o) {
            bool fits = true;
            // Offsets are applied to a clone so the layer's own blocks keep their positions.
            BlockList moved = c.Clone();
            foreach (Block block in moved) {
                block.OffsetPos(o.Pos1, o.Pos2, o.Pos3);
            }
            foreach (Block block in moved) {
                foreach (Volume vol in e) {
                    if (block.OverlapsInMappedDims(vol)) {
                        fits = false;
                        break;
                    }
                }
            }
            return fits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackLayer BuildStripAlternative(BlockList c, VolumeList e, int o, float p, Volume r) {
            List<Cuboid> cuboids = c.Select(block => block.CuboidType).Distinct().ToList();
            BlockList best = new BlockList();
            StripBuilder builder = new StripBuilder(r, e, cuboids, o, p);
            // With one reserved volume, the cuboid goes in as first when the volume sits at Pos1
            // (or Pos2) near 0, and as second otherwise. With two, every ordered pair is tried
            // along direction 1, the same cuboid twice included. For other counts no strip is
            // tried, and the layer is empty.
            if (e.Count == 1) {
                foreach (Cuboid cuboid in cuboids) {
                    if (e[0].Pos1 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 1, cuboid, null, c, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 1, null, cuboid, c, ref best);
                    }
                }
                foreach (Cuboid cuboid in cuboids) {
                    if (e[0].Pos2 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 2, cuboid, null, c, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 2, null, cuboid, c, ref best);
                    }
                }
            }
            if (e.Count == 2) {
                foreach (Cuboid first in cuboids) {
                    foreach (Cuboid second in cuboids) {
                        BlockPacker.TryStrip(builder, 1, first, second, c, ref best);
                    }
                }
                foreach (Cuboid cuboid in cuboids) {
                    if (e[0].Pos2 < 0.0001f) {
                        BlockPacker.TryStrip(builder, 2, cuboid, null, c, ref best);
                    } else {
                        BlockPacker.TryStrip(builder, 2, null, cuboid, c, ref best);
                    }
                }
            }
            return new StackLayer(best);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void TryStrip(StripBuilder builder, int direction, Cuboid first, Cuboid second, BlockList original, ref BlockList best) {
            // Both sides are tried for every cuboid choice.
            for (int side = 0; side <= 1; side++) {
                builder.SetCuboids(direction, side, first, second);
                BlockList candidate = builder.Compute();
                // A strip layout is accepted only if it holds no more boxes than the layer it
                // replaces and beats the best so far.
                if (candidate.TotalNumber <= original.TotalNumber && BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList PackCuboids(List<Cuboid> c, Volume e, bool o, float p) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            if (c.Count == 1) {
                int layers = c[0].MaxLayer;
                layers = Math.Min(layers, e.GetLayerLimit(c[0]));
                candidate = BlockPacker.PackSingleCuboid(e.Dim1, e.Dim2, c[0], o, p, layers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            if (c.Count == 2) {
                int layers1 = c[0].MaxLayer;
                int layers2 = c[1].MaxLayer;
                layers1 = Math.Min(layers1, e.GetLayerLimit(c[0]));
                layers2 = Math.Min(layers2, e.GetLayerLimit(c[1]));
                candidate = BlockPacker.PackStackedRows(e.Dim1, e.Dim2, c[0], c[1], o, p, layers1, layers2);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList CreateSingleBlock(Cuboid c, Volume e, int o) {
            // Adding 0.0001 before truncating keeps ratios just under a whole number from losing
            // one. The row count is capped by o, and a zero count gives an empty list.
            int xCount = (int)(e.Dim1 / c.Dim1 + 0.0001f);
            int yCount = (int)(e.Dim2 / c.Dim2 + 0.0001f);
            yCount = Math.Min(yCount, o);
            Block block = new Block(c, e.Pos1, e.Pos2, 0f, xCount, yCount, 1);
            BlockList result = new BlockList();
            if (block.CuboidNum > 0) {
                result.Add(block);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CollectBlockedEntries(StackEntryList c, BlockList e, VolumeList o, StackEntryList p) {
            List<int> list = new List<int>();
            bool flag = false;
            foreach (Block current in e) {
                foreach (Volume item in o) {
                    if (current.OverlapsVolume(item)) {
                        if (!list.Contains(current.GetDepthIndex())) {
                            list.Add(current.GetDepthIndex());
                        }
                        flag = true;
                    }
                }
            }
            foreach (int num in list) {
                p.Add(c[num]);
            }
            return flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackEntryList CombineLayers(Volume c, PackageList e, int o, float p, StackLayerList r) {
            if (o == 3) {
                r.LimitMaxLayers(c);
            }
            StackEntryList result = new StackEntryList();
            if (r.Count <= 0) {
                return result;
            }
            if (r.Count <= 2) {
                result = BlockPacker.StackLayers(r, c, o, p, e);
            } else {
                result = BlockPacker.CombinePairs(c, e, o, p, r);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntryList CombinePairs(Volume c, PackageList e, int o, float p, StackLayerList r) {
            float maxVolume = 0f;
            int count = r.Count;
            StackEntryList candidate = new StackEntryList();
            StackEntryList best = new StackEntryList();
            StackLayerList pair = new StackLayerList();
            for (int i = 0; i < count - 1; i++) {
                for (int j = i + 1; j < count; j++) {
                    pair.Clear();
                    pair.Add(r[i]);
                    pair.Add(r[j]);
                    candidate = BlockPacker.StackLayers(pair, c, o, p, e);
                    if (candidate.TotalVolume > maxVolume) {
                        best = candidate;
                        maxVolume = candidate.TotalVolume;
                    }
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackLayerList CollectLayers(Volume c, int e, float o, PackageList p) {
            StackLayerList result = new StackLayerList();
            bool multiple = true;
            if (e == 3) {
                // Turns off the row cap by layer limit in single-cuboid grids for support type 3.
                multiple = false;
            }
            foreach (Package pkg in p) {
                // Packages whose load-bearing level exceeds the volume's are skipped, and so are
                // BottomOnly packages when the volume starts above Y 1e-05.
                if (pkg.LoadBearingLevel <= c.LoadBearingLevel) {
                    if (!pkg.BottomOnly || !(c.YPos > 1e-05f)) {
                        foreach (StackLayer layer in BlockPacker.BuildPackageOptions(c, pkg, multiple, o, true, false)) {
                            BlockPacker.AssignQuantity(layer, pkg);
                            // Sequence is the package quantity in whole layers, by integer
                            // division. Example: 50 goods at 24 per layer give 2. 20 goods give 0,
                            // and the layer is dropped.
                            if (layer.GetSequence() > 0) {
                                result.Add(layer);
                            }
                        }
                    }
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList SplitBlocksByCount(int c, BlockList e) {
            BlockList result = new BlockList();
            foreach (Block block in e) {
                Cuboid cuboid = block.CuboidType;
                int depth = block.GetDepthIndex();
                // Strictly less. A block holding exactly c boxes goes down the layer path with
                // zCount = c / (x × y), which is the full block.
                if (block.CuboidNum < c) {
                    Block whole = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, block.GetXCount(), block.GetYCount(), block.GetZCount(), depth);
                    c -= whole.CuboidNum;
                } else if (c >= block.GetXCount() * block.GetYCount()) {
                    Block layers = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, block.GetXCount(), block.GetYCount(), c / (block.GetXCount() * block.GetYCount()), depth);
                    c -= layers.CuboidNum;
                    if (c >= block.GetYCount()) {
                        Block rows = BlockPacker.AddSplitBlock(result, cuboid, layers.Pos1, layers.Pos2, layers.Pos3 + layers.Dim2, c / block.GetYCount(), block.GetYCount(), 1, depth);
                        c -= rows.CuboidNum;
                        if (c > 0) {
                            Block rest = BlockPacker.AddSplitBlock(result, cuboid, rows.Pos1 + rows.Dim1, rows.Pos2, rows.Pos3, 1, c, 1, depth);
                            c -= rest.CuboidNum;
                        }
                    } else if (c > 0) {
                        Block rest = BlockPacker.AddSplitBlock(result, cuboid, layers.Pos1, layers.Pos2, layers.Pos3 + layers.Dim2, 1, c, 1, depth);
                        c -= rest.CuboidNum;
                    }
                } else if (c >= block.GetYCount()) {
                    Block rows = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, c / block.GetYCount(), block.GetYCount(), 1, depth);
                    c -= rows.CuboidNum;
                    if (c > 0) {
                        Block rest = BlockPacker.AddSplitBlock(result, cuboid, rows.Pos1 + rows.Dim1, rows.Pos2, rows.Pos3, 1, c, 1, depth);
                        c -= rest.CuboidNum;
                    }
                } else if (c > 0) {
                    Block rest = BlockPacker.AddSplitBlock(result, cuboid, block.Pos1, block.Pos2, block.Pos3, 1, c, 1, depth);
                    c -= rest.CuboidNum;
                }
            }
            result.SetSupportLevel(e.GetSupportLevel());
            result.SetLoadLevel(e.GetLoadLevel());
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Block AddSplitBlock(BlockList target, Cuboid cuboid, float pos1, float pos2, float pos3, int xCount, int yCount, int zCount, int depthIndex) {
            Block block = new Block(cuboid, pos1, pos2, pos3, xCount, yCount, zCount);
            block.SetDepthIndex(depthIndex);
            target.Add(block);
            return block;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PackageList FilterPackages(PackageList c, Volume e) {
            // Sorting happens only for more than 5 packages, and it reorders the caller's list in
            // place.
            if (c.Count > 5) {
                c.SortBySequenceAndSize();
            }
            PackageList result = new PackageList();
            foreach (Package pkg in c) {
                if (e.CanLoadInto(pkg, true)) {
                    if (pkg.Quantity > 0) {
                        result.Add(pkg);
                    }
                    // Scanning stops after the first loadable package whose largest dimension is
                    // under a quarter of the list average. That package is still kept if it has
                    // quantity. Example: average 80 stops at the first loadable package with
                    // MaxDimention < 20.
                    if (pkg.MaxDimention < c.AverageDimention / 4f) {
                        break;
                    }
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StackLayerList BuildPackageOptions(Volume c, Package e, bool o, float p, bool r, bool s) {
            StackLayerList result = new StackLayerList();
            StackLayer layer = null;
            foreach (List<Cuboid> group in BlockPacker.GroupCuboidsByHeight(e, c)) {
                BlockList blocks = BlockPacker.BuildBlocksForGroup(c, group, o, p, s);
                if (blocks != null && blocks.TotalNumber > 0) {
                    layer = new StackLayer(blocks);
                    result.Add(layer);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<List<Cuboid>> GroupCuboidsByHeight(Package c, Volume e) {
            List<List<Cuboid>> result = new List<List<Cuboid>>();
            Dictionary<float, List<Cuboid>> byHeight = new Dictionary<float, List<Cuboid>>();
            foreach (Cuboid cuboid in c.CuboidsForUse) {
                Cuboid target = cuboid;
                if (e.HasAtLeastSizeOf(target)) {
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BlockList BuildBlocksForGroup(Volume c, List<Cuboid> e, bool o, float p, bool r) {
            BlockList result = null;
            if (e.Count == 1) {
                int layers = e[0].MaxLayer;
                layers = Math.Min(layers, c.GetLayerLimit(e[0]));
                result = BlockPacker.PackSingleCuboid(c.Dim1, c.Dim2, e[0], o, p, layers);
            } else {
                int layers1 = e[0].MaxLayer;
                int layers2 = e[1].MaxLayer;
                layers1 = Math.Min(layers1, c.GetLayerLimit(e[0]));
                layers2 = Math.Min(layers2, c.GetLayerLimit(e[1]));
                result = BlockPacker.PackTwoCuboids(c, e, o, p, layers1, layers2, r);
            }
            if (result == null) {
                result = new BlockList();
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackTwoCuboids(Volume c, List<Cuboid> e, bool o, float p, int r, int s, bool w) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSingleCuboid(c.Dim1, c.Dim2, e[0], o, p, r);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSingleCuboid(c.Dim1, c.Dim2, e[1], o, p, s);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            // Corner spirals and the early pinwheel run only with no row cap and w set. The test
            // at the end is the exact opposite, so the pinwheel is tried exactly once.
            if (!o && w) {
                candidate = BlockPacker.PackCornerSpiral(c, e[0], e[1], p);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
                candidate = BlockPacker.PackCornerSpiral(c, e[1], e[0], p);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
                candidate = BlockPacker.PackPinwheel(c, e[0], e[1], p, o, r, s);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            candidate = BlockPacker.PackTwoRows(c, e[0], e[1], p, o, r, s);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSplitBoth(c, e[0], e[1], o, p, r, s);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            if (!(!o && w)) {
                candidate = BlockPacker.PackPinwheel(c, e[0], e[1], p, o, r, s);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackCornerSpiral(Volume c, Cuboid e, Cuboid o, float p) {
            int alongDim1 = (int)((c.Dim1 - e.Dim1) / o.Dim1 + 0.0001f);
            int alongDim2 = (int)((c.Dim2 - e.Dim2) / o.Dim2 + 0.0001f);
            // Both axes must fit the same number of o boxes beside one e. The weight check counts
            // (n + 1)² boxes of e's weight. Otherwise null is returned.
            if (alongDim1 == alongDim2 && (alongDim1 + 1) * (alongDim1 + 1) * e.PackageType.Weight < p) {
                return BlockPacker.BuildSpiral(e, o, alongDim1);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList BuildSpiral(Cuboid c, Cuboid e, int o) {
            BlockList result = new BlockList();
            Block corner = new Block(c, 0f, 0f, 0f, 1, 1, 1);
            result.Add(corner);
            float dim1End = corner.Dim1End;
            float dim2End = corner.Dim2End;
            for (int ring = 1; ring <= o; ring++) {
                Block column = new Block(e, dim1End, 0f, 0f, 1, ring, 1);
                Block row = new Block(e, 0f, dim2End, 0f, ring, 1, 1);
                Block cap = new Block(c, row.Dim1End, column.Dim2End, 0f, 1, 1, 1);
                result.Add(column);
                result.Add(row);
                result.Add(cap);
                dim1End = column.Dim1End;
                dim2End = row.Dim2End;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSingleCuboid(float c, float e, Cuboid o, bool p, float r, int s) {
            int xCount = (int)((c + 0.0001f) / o.Dim1 + 0.0001f);
            int yCount = (int)((e + 0.0001f) / o.Dim2 + 0.0001f);
            if (p) {
                yCount = Math.Min(yCount, s);
            }
            float weight = o.PackageType.Weight;
            // Weight budget r: xCount ≤ r / weight, then yCount ≤ r / (xCount × weight), so the
            // grid weighs at most r. Example: r = 100, weight 12, grid 5 × 4 gives x = min(5, 8) =
            // 5 and y = min(4, int(100 / 60)) = 1, so 5 boxes.
            xCount = Math.Min(xCount, (int)((r + 0.0001f) / weight + 0.0001f));
            yCount = Math.Min(yCount, (int)((r + 0.0001f) / (xCount * weight) + 0.0001f));
            BlockList result = new BlockList();
            // Returns an empty list when either count is zero.
            if (xCount > 0 && yCount > 0) {
                Block block = new Block(o, 0f, 0f, 0f, xCount, yCount, 1);
                result.Add(block);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitBoth(Volume c, Cuboid e, Cuboid o, bool p, float r, int s, int w) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSplitAlongDim1(c.Dim1, c.Dim2, e, o, p, r, s, w);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackSplitAlongDim2(c.Dim1, c.Dim2, o, e, p, r, w, s);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitAlongDim1(float c, float e, Cuboid o, Cuboid p, bool r, float s, int w, int x) {
            int bestTotal = 0;
            BlockList bestLeft = new BlockList();
            BlockList bestRight = new BlockList();
            for (int pass = 0; pass < 2; pass++) {
                Cuboid first = pass == 0 ? o : p;
                Cuboid second = pass == 0 ? p : o;
                int firstLayers = pass == 0 ? w : x;
                int secondLayers = pass == 0 ? x : w;
                int maxColumns = (int)((c + 0.0001f) / first.Dim1 + 0.0001f);
                for (int columns = 1; columns <= maxColumns; columns++) {
                    float leftWidth = first.Dim1 * columns;
                    float rightWidth = c - leftWidth;
                    BlockList left = BlockPacker.PackSingleCuboid(leftWidth, e, first, r, s, firstLayers);
                    BlockList right = BlockPacker.PackRowsByWidth(rightWidth, e, first, second, r, s, firstLayers, secondLayers);
                    if (left.Count == 1 && right.Count == 2 && !(left.TotalWeight + right.TotalWeight > s)) {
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
                // The right part is shifted past the left part's Dim1 end before merging.
                bestRight.MoveBlocks(bestLeft.GetMaxDim1End(), 0f, 0f);
                if (bestRight.Count > 0) {
                    bestLeft.AddRange(bestRight);
                }
            }
            return bestLeft;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSplitAlongDim2(float c, float e, Cuboid o, Cuboid p, bool r, float s, int w, int x) {
            int bestTotal = 0;
            BlockList bestLower = new BlockList();
            BlockList bestUpper = new BlockList();
            for (int pass = 0; pass < 2; pass++) {
                Cuboid first = pass == 0 ? o : p;
                Cuboid second = pass == 0 ? p : o;
                int firstLayers = pass == 0 ? w : x;
                int secondLayers = pass == 0 ? x : w;
                int maxRows = (int)((e + 0.0001f) / first.Dim2 + 0.0001f);
                for (int rows = 1; rows <= maxRows; rows++) {
                    // In supported mode the first cuboid of the lower band must support load, or
                    // this order is dropped.
                    if (r && !first.CanSupport) {
                        break;
                    }
                    float lowerDepth = first.Dim2 * rows;
                    float upperDepth = e - lowerDepth;
                    if (!(c < first.Dim1 - 0.0001f)) {
                        float width = c;
                        BlockList lower = BlockPacker.PackSingleCuboid(c, lowerDepth, first, r, s, firstLayers);
                        if (lower.Count > 0) {
                            if (r) {
                                // The upper band may only extend past the lower band by twice the
                                // smaller overhang allowance of the two cuboids. Example: lower
                                // width 100, o.Dim1 40 × 0.1 = 4 and p.Dim1 30 × 0.2 = 6 give
                                // width min(c, 108).
                                width = Math.Min(width, lower.GetMaxDim1End() + 2f * Math.Min(o.Dim1 * o.MaxXuanKongRate, p.Dim1 * p.MaxXuanKongRate));
                            }
                            // Layer budgets for the upper band are reduced by the rows already
                            // used in the lower band. Example: firstLayers 5 with 2 lower rows
                            // leaves 3.
                            BlockList upper = BlockPacker.PackSideBySide(width, upperDepth, first, second, r, s, firstLayers - lower[0].GetYCount(), secondLayers - lower[0].GetYCount());
                            // Only layouts whose upper band holds both cuboid types are accepted.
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
            // The upper band is shifted past the lower band's Dim2 end before the two lists are
            // merged. Otherwise both would start at the origin.
            bestUpper.MoveBlocks(0f, bestLower.GetMaxDim2End(), 0f);
            if (r && bestUpper.GetMaxDim1End() > bestLower.GetMaxDim1End()) {
                // Centers the lower band under a wider upper band. Example: upper 108 and lower
                // 100 shift the lower band by 4.
                bestLower.MoveBlocks((bestUpper.GetMaxDim1End() - bestLower.GetMaxDim1End()) / 2f, 0f, 0f);
            }
            if (bestUpper.Count > 0) {
                bestLower.AddRange(bestUpper);
            }
            return bestLower;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackTwoRows(Volume c, Cuboid e, Cuboid o, float p, bool r, int s, int w) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            candidate = BlockPacker.PackSideBySide(c.Dim1, c.Dim2, e, o, r, p, s, w);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            candidate = BlockPacker.PackRowsByWidth(c.Dim1, c.Dim2, e, o, r, p, s, w);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackRowsByWidth(float c, float e, Cuboid o, Cuboid p, bool r, float s, int w, int x) {
            BlockList best = new BlockList();
            BlockList candidate = new BlockList();
            int columnsO = (int)((c + 0.0001f) / o.Dim1 + 0.0001f);
            int columnsP = (int)((c + 0.0001f) / p.Dim1 + 0.0001f);
            int maxCount = (int)((s + 0.0001f) / o.PackageType.Weight);
            columnsO = Math.Min(maxCount, columnsO);
            columnsP = Math.Min(maxCount, columnsP);
            Cuboid wider;
            Cuboid narrower;
            int widerLayers;
            int narrowerLayers;
            // The cuboid whose full row is wider gets the first band. On equal widths p does.
            // Supported mode also tries the reverse order.
            if (columnsO * o.Dim1 > columnsP * p.Dim1) {
                wider = o;
                widerLayers = w;
                narrower = p;
                narrowerLayers = x;
            } else {
                wider = p;
                widerLayers = x;
                narrower = o;
                narrowerLayers = w;
            }
            candidate = BlockPacker.PackStackedRows(c, e, wider, narrower, r, s, widerLayers, narrowerLayers);
            if (BlockList.IsMoreNumerous(candidate, best)) {
                best = candidate;
            }
            if (r) {
                candidate = BlockPacker.PackStackedRows(c, e, narrower, wider, r, s, narrowerLayers, widerLayers);
                if (BlockList.IsMoreNumerous(candidate, best)) {
                    best = candidate;
                }
            }
            return best;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackStackedRows(float c, float e, Cuboid o, Cuboid p, bool r, float s, int w, int x) {
            BlockList result = new BlockList();
            int columnsFirst = (int)((c + 0.0001f) / o.Dim1 + 0.0001f);
            int columnsSecond = (int)((c + 0.0001f) / p.Dim1 + 0.0001f);
            int maxCount = (int)((s + 0.0001f) / o.PackageType.Weight);
            columnsFirst = Math.Min(maxCount, columnsFirst);
            columnsSecond = Math.Min(maxCount, columnsSecond);
            if (r) {
                if (!o.CanSupport) {
                    return result;
                }
                // In supported mode the second band may only extend past the first band by twice
                // p's overhang allowance. Example: c = 120, first band 3 × 30 = 90, p.Dim1 = 20
                // with rate 0.1 gives min(120, 94) / 20 = 4 columns instead of 6.
                columnsSecond = (int)((Math.Min(c, o.Dim1 * columnsFirst + 2f * p.Dim1 * p.MaxXuanKongRate) + 0.0001f) / p.Dim1 + 0.0001f);
            }
            int maxRowsFirst = (int)((e + 0.0001f) / o.Dim2 + 0.0001f);
            int maxRowsSecond = (int)((e + 0.0001f) / p.Dim2 + 0.0001f);
            maxRowsFirst = Math.Min(maxRowsFirst, maxCount);
            maxRowsSecond = Math.Min(maxRowsSecond, maxCount);
            if (r) {
                maxRowsFirst = Math.Min(maxRowsFirst, w);
                maxRowsSecond = Math.Min(maxRowsSecond, x);
            }
            int bestTotal = 0;
            int bestRowsFirst = 0;
            int bestRowsSecond = 0;
            for (int rowsFirst = 0; rowsFirst <= maxRowsFirst; rowsFirst++) {
                int rowsSecond = (int)((e - rowsFirst * o.Dim2 + 0.0001f) / p.Dim2 + 0.0001f);
                if (r) {
                    // In supported mode the rows of both bands together never exceed w. rowsFirst
                    // ≤ maxRowsFirst ≤ w, so w − rowsFirst never goes negative.
                    rowsSecond = Math.Min(rowsSecond, w - rowsFirst);
                    rowsSecond = Math.Min(rowsSecond, maxRowsSecond);
                }
                int total = rowsFirst * columnsFirst + rowsSecond * columnsSecond;
                // The comparison is strict, so among equal totals the smallest count of first rows
                // wins. maxCount is worked out from o's weight only and caps the total of both
                // bands.
                if (total <= maxCount && total > bestTotal) {
                    bestTotal = total;
                    bestRowsFirst = rowsFirst;
                    bestRowsSecond = rowsSecond;
                }
            }
            Block firstBlock = new Block(o, 0f, 0f, 0f, columnsFirst, bestRowsFirst, 1);
            Block secondBlock = new Block(p, 0f, firstBlock.Dim2End, 0f, columnsSecond, bestRowsSecond, 1);
            if (firstBlock.CuboidNum > 0) {
                result.Add(firstBlock);
            }
            if (secondBlock.CuboidNum > 0) {
                result.Add(secondBlock);
            }
            // Centers the narrower first band under the wider second band along Dim1.
            if (r && secondBlock.Dim1 > firstBlock.Dim1) {
                firstBlock.OffsetPos((secondBlock.Dim1 - firstBlock.Dim1) / 2f, 0f, 0f);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackSideBySide(float c, float e, Cuboid o, Cuboid p, bool r, float s, int w, int x) {
            int maxCount = (int)((s + 0.0001f) / o.PackageType.Weight);
            int rowsO = (int)((e + 0.0001f) / o.Dim2 + 0.0001f);
            int rowsP = (int)((e + 0.0001f) / p.Dim2 + 0.0001f);
            rowsO = Math.Min(rowsO, maxCount);
            rowsP = Math.Min(rowsP, maxCount);
            if (r) {
                rowsO = Math.Min(rowsO, w);
                rowsP = Math.Min(rowsP, x);
            }
            float depthO = o.Dim2 * rowsO;
            float depthP = p.Dim2 * rowsP;
            int columnsO = (int)((c + 0.0001f) / o.Dim1 + 0.0001f);
            int columnsP = (int)((c + 0.0001f) / p.Dim1 + 0.0001f);
            Cuboid filler;
            int fillerRows;
            Cuboid leader;
            int leaderColumns;
            int leaderRows;
            // The deeper column type leads and the other fills the remaining width. On equal depth
            // o leads. Leader columns run from 0 up, and each total must stay within maxCount.
            if (depthO < depthP) {
                filler = o;
                fillerRows = rowsO;
                leader = p;
                leaderColumns = columnsP;
                leaderRows = rowsP;
            } else {
                filler = p;
                fillerRows = rowsP;
                leader = o;
                leaderColumns = columnsO;
                leaderRows = rowsO;
            }
            int bestTotal = 0;
            int bestFillerColumns = 0;
            int bestLeaderColumns = 0;
            for (int columns = 0; columns <= leaderColumns; columns++) {
                int fillerColumns = (int)((c - columns * leader.Dim1 + 0.0001f) / filler.Dim1);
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheel(Volume c, Cuboid e, Cuboid o, float p, bool r, int s, int w) {
            if (r) {
                return BlockPacker.PackPinwheelSupported(c, e, o, p, s, w);
            }
            return BlockPacker.PackPinwheelFree(c, e, o, p);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheelSupported(Volume c, Cuboid e, Cuboid o, float p, int r, int s) {
            BlockList empty = new BlockList();
            int maxCount = (int)((p + 0.0001f) / e.PackageType.Weight);
            if (!e.CanSupport || !o.CanSupport) {
                return empty;
            }
            Cuboid first = e;
            Cuboid second = o;
            int maxX1 = (int)((c.Dim1 + 0.0001f) / first.Dim1);
            int maxY1 = (int)((c.Dim2 + 0.0001f) / first.Dim2);
            maxY1 = Math.Min(maxY1, r);
            // Bounds the nested search below. For example, 40 × 30 = 1200 corner combinations skip
            // this pattern entirely and return an empty list.
            if (maxX1 * maxY1 > 1000) {
                return empty;
            }
            int maxY2 = (int)((c.Dim2 + 0.0001f) / second.Dim2);
            maxY2 = Math.Min(maxY2, s);
            int bestX1 = 0, bestY1 = 0, bestX2 = 0, bestY2 = 0, bestX3 = 0, bestY3 = 0, bestX4 = 0, bestY4 = 0;
            int bestTotal = 0;
            int total;
            for (int x1 = maxX1; x1 >= 1; x1--) {
                for (int y1 = maxY1; y1 >= 1; y1--) {
                    int x2 = (int)((c.Dim1 - first.Dim1 * x1 + 0.0001f) / second.Dim1);
                    if (x2 > 0) {
                        int y4 = (int)((c.Dim2 - first.Dim2 * y1 + 0.0001f) / second.Dim2);
                        // Layer limits are shared across the stacked blocks. y4 is capped by r −
                        // y1 and by s, and y3 by s − y2 and by r, so y1 + y4 ≤ r and y2 + y3 ≤ s.
                        y4 = Math.Min(y4, r - y1);
                        y4 = Math.Min(y4, s);
                        if (y4 > 0) {
                            for (int y2 = 1; y2 <= maxY2; y2++) {
                                int y3 = (int)((c.Dim2 - y2 * second.Dim2 + 0.0001f) / first.Dim2);
                                y3 = Math.Min(y3, s - y2);
                                y3 = Math.Min(y3, r);
                                if (y3 > 0) {
                                    // Two branches, depending on whether the corner block (y1 rows
                                    // of first) is deeper than the side block (y2 rows of second).
                                    // The top and front blocks must then fit around whichever of
                                    // the two is deeper.
                                    if (y1 * first.Dim2 > y2 * second.Dim2) {
                                        int fromX4 = (int)((x1 * first.Dim1 + 0.0001f) / second.Dim1);
                                        // x4 runs from the count that fills the corner's width up
                                        // to the count allowed to overhang it by second.Dim1 ×
                                        // MaxXuanKongRate. Example: corner 120 wide, second 25
                                        // wide with rate 0.2 gives x4 from 4 to int(125 / 25) = 5.
                                        int toX4 = (int)((x1 * first.Dim1 + second.Dim1 * second.MaxXuanKongRate + 0.0001f) / second.Dim1);
                                        for (int x4 = fromX4; x4 <= toX4; x4++) {
                                            if (x4 > 0) {
                                                // x3 fills from the later of the front end and the
                                                // corner end up to the volume width. It may not pass
                                                // the corner-plus-side width by more than first.Dim1
                                                // × MaxXuanKongRate.
                                                int x3 = (int)((Math.Min(c.Dim1, x1 * first.Dim1 + x2 * second.Dim1 + first.Dim1 * first.MaxXuanKongRate) - Math.Max(x4 * second.Dim1, x1 * first.Dim1) + 0.0001f) / first.Dim1);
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
                                    } else {
                                        int fromX3 = (int)((x2 * second.Dim1 + 0.0001f) / first.Dim1);
                                        int toX3 = (int)((Math.Min(c.Dim1, x2 * second.Dim1 + first.Dim1 * first.MaxXuanKongRate) + 0.0001f) / first.Dim1);
                                        for (int x3 = fromX3; x3 <= toX3; x3++) {
                                            int x4 = (int)(Math.Min(first.Dim1 * x1, c.Dim1 - x3 * first.Dim1 + 0.0001f) / second.Dim1);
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
            // A result is built only when all four blocks hold boxes. Otherwise the list is empty.
            if (bestX1 > 0 && bestY1 > 0 && bestX2 > 0 && bestY2 > 0 && bestX3 > 0 && bestY3 > 0 && bestX4 > 0 && bestY4 > 0) {
                return BlockPacker.ArrangePinwheelSupported(e, o, bestX1, bestY1, bestX2, bestY2, bestX3, bestY3, bestX4, bestY4, c);
            }
            return empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList ArrangePinwheelSupported(Cuboid c, Cuboid e, int o, int p, int r, int s, int w, int x, int y, int z, Volume vol) {
            BlockList result = new BlockList();
            Block corner = new Block(c, 0f, 0f, 0f, o, p, 1);
            Block side = new Block(e, 0f, 0f, 0f, r, s, 1);
            Block top = new Block(c, 0f, 0f, 0f, w, x, 1);
            Block front = new Block(e, 0f, 0f, 0f, y, z, 1);
            result.Add(corner);
            result.Add(front);
            result.Add(side);
            result.Add(top);
            side.OffsetPos(corner.Dim1, 0f, 0f);
            front.OffsetPos(0f, corner.Dim2, 0f);
            float topStart;
            // When the corner is deeper than the side, the top starts after the farther of the
            // corner and front ends. Otherwise it starts after the nearer.
            if (corner.Dim2End > side.Dim2End) {
                topStart = Math.Max(corner.Dim1End, front.Dim1End);
            } else {
                topStart = Math.Min(corner.Dim1End, front.Dim1End);
            }
            top.OffsetPos(topStart, side.Dim2, 0f);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList PackPinwheelFree(Volume c, Cuboid e, Cuboid o, float p) {
            BlockList empty = new BlockList();
            // Free pinwheels skip support and layer caps. Only the weight budget and the search
            // bound apply.
            int maxCount = (int)((p + 0.0001f) / e.PackageType.Weight);
            int maxX1 = (int)((c.Dim1 + 0.0001f) / e.Dim1);
            int maxY1 = (int)((c.Dim2 + 0.0001f) / e.Dim2);
            int maxY2 = (int)((c.Dim2 + 0.0001f) / o.Dim2);
            if (maxX1 * maxY1 > 1000) {
                return empty;
            }
            int bestX1 = 0, bestY1 = 0, bestX2 = 0, bestY2 = 0, bestX3 = 0, bestY3 = 0, bestX4 = 0, bestY4 = 0;
            int bestTotal = 0;
            int total;
            for (int x1 = maxX1; x1 >= 1; x1--) {
                for (int y1 = maxY1; y1 >= 1; y1--) {
                    int x2 = (int)((c.Dim1 - e.Dim1 * x1 + 0.0001f) / o.Dim1);
                    if (x2 > 0) {
                        int y4 = (int)((c.Dim2 - e.Dim2 * y1 + 0.0001f) / o.Dim2);
                        if (y4 > 0) {
                            for (int y2 = 1; y2 <= maxY2; y2++) {
                                int y3 = (int)((c.Dim2 - y2 * o.Dim2 + 0.0001f) / e.Dim2);
                                if (y3 > 0) {
                                    if (y1 * e.Dim2 > y2 * o.Dim2) {
                                        // Skipped unless the side block is at least one
                                        // first-cuboid wide.
                                        if ((int)((x2 * o.Dim1 + 0.0001f) / e.Dim1) > 0) {
                                            int maxX3 = (int)((c.Dim1 - x1 * e.Dim1 + 0.0001f) / e.Dim1);
                                            for (int x3 = 1; x3 <= maxX3; x3++) {
                                                int x4 = (int)((c.Dim1 - x3 * e.Dim1 + 0.0001f) / o.Dim1);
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
                                        int maxX4 = (int)((x1 * e.Dim1 + 0.0001f) / o.Dim1);
                                        for (int x4 = 1; x4 <= maxX4; x4++) {
                                            int x3 = (int)((c.Dim1 - x4 * o.Dim1 + 0.0001f) / e.Dim1);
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
                return BlockPacker.ArrangePinwheelFree(e, o, bestX1, bestY1, bestX2, bestY2, bestX3, bestY3, bestX4, bestY4, c);
            }
            return empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList ArrangePinwheelFree(Cuboid c, Cuboid e, int o, int p, int r, int s, int w, int x, int y, int z, Volume vol) {
            BlockList result = new BlockList();
            Block corner = new Block(c, 0f, 0f, 0f, o, p, 1);
            Block side = new Block(e, 0f, 0f, 0f, r, s, 1);
            Block opposite = new Block(c, 0f, 0f, 0f, w, x, 1);
            Block front = new Block(e, 0f, 0f, 0f, y, z, 1);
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
            int countFirst = (int)((gapDim1 + 0.0001f) / c.Dim1) * (int)((gapDim2 + 0.0001f) / c.Dim2);
            if (countFirst > fillerCount) {
                filler = c;
                fillerCount = countFirst;
            }
            int countSecond = (int)((gapDim1 + 0.0001f) / e.Dim1) * (int)((gapDim2 + 0.0001f) / e.Dim2);
            if (countSecond > fillerCount) {
                filler = e;
                fillerCount = countSecond;
            }
            if (fillerCount <= 0) {
                side.OffsetPos(vol.Dim1 - side.Dim1, 0f, 0f);
                front.OffsetPos(0f, corner.Dim2, 0f);
                float oppositeStart = vol.Dim1 - opposite.Dim1;
                opposite.OffsetPos(oppositeStart, side.Dim2, 0f);
            } else {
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssignQuantity(StackLayer c, Package e) {
            c.SetSequence(e.Quantity / c.GetGoodsNumber());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntryList StackLayers(StackLayerList c, Volume e, int o, float p, PackageList r) {
            // Max-layer caps during stacking apply only for support type 3.
            bool multiple = o == 3;
            StackEntryList result = new StackEntryList();
            StackLayerList tall = new StackLayerList();
            StackLayerList flat = new StackLayerList();
            // Layers taller than 1/50 of the volume height count as tall. Example: Dim3 2500 gives
            // a threshold of 50. If any tall layer exists, FillTall gets all layers. The greedy
            // fill runs only when no tall result was produced.
            BlockPacker.SplitByHeight(c, tall, flat, e.Dim3 / 50f);
            if (tall.Count > 0) {
                BlockPacker.FillTall(c, e, p, r, multiple, ref result);
            }
            if (flat.Count > 0) {
                if (result == null || result.Count == 0) {
                    BlockPacker.FillGreedy(c, e, p, r, multiple, ref result);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SplitByHeight(StackLayerList c, StackLayerList e, StackLayerList o, float p) {
            foreach (StackLayer layer in c) {
                if (layer.GetHeight() > p) {
                    e.Add(layer);
                } else {
                    o.Add(layer);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillGreedy(StackLayerList c, Volume e, float o, PackageList p, bool r, ref StackEntryList s) {
            float remainingHeight = e.Dim3 - s.GetTotalHeight();
            PackageList remaining = p.Clone();
            if (s == null) {
                s = new StackEntryList();
            }
            c.SortByNegativeHeight();
            while (true) {
                StackEntry entry = BlockPacker.FindNextEntry(c, remainingHeight, o, r, s, remaining);
                if (entry == null) {
                    break;
                }
                // In supported mode a BottomOnly entry goes to the front of the stack, and only
                // one such entry may lead. A second one ends the fill.
                if (entry.Type.GetBlocks()[0].CuboidType.BottomOnly && r) {
                    if (s.Count > 0 && s[0].Type.GetBlocks()[0].CuboidType.BottomOnly) {
                        break;
                    }
                    s.Insert(0, entry);
                    remainingHeight -= entry.GetCount() * entry.Type.GetHeight();
                    o -= entry.GetCount() * entry.Type.Weight;
                } else {
                    s.Add(entry);
                    remainingHeight -= entry.GetCount() * entry.Type.GetHeight();
                    o -= entry.GetCount() * entry.Type.Weight;
                }
                // Remaining quantity is reduced by the goods in the new entry, so the next search
                // cannot reuse them. Each pass lowers height, weight or quantity, so the loop
                // ends.
                remaining[remaining.IndexOf(entry.Type.GetPackage())].Quantity -= entry.Type.GetGoodsNumber() * entry.GetCount();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StackEntry FindNextEntry(StackLayerList c, float e, float o, bool p, StackEntryList r, PackageList s) {
            foreach (StackLayer layer in c) {
                // The first layer, in the list's order, that fits the remaining height and yields
                // a positive count is used. Its count is the smallest of the height fit, the
                // package quantity in whole layers and the weight budget. In supported mode it is
                // also capped by max layer minus the layers already used for the same package in
                // r.
                if (!(layer.GetHeight() > e + 0.0001f)) {
                    int count = (int)((e + 0.0001f) / layer.GetHeight());
                    if (p) {
                        count = Math.Min(layer.GetMaxLayer(), count);
                    }
                    count = Math.Min(count, s[s.IndexOf(layer.GetPackage())].Quantity / layer.GetGoodsNumber());
                    count = Math.Min(count, (int)((o + 0.0001f) / layer.Weight));
                    if (p) {
                        int layersLeft = layer.GetMaxLayer();
                        foreach (StackEntry used in r) {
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
        private static void FillTall(StackLayerList c, Volume e, float o, PackageList p, bool r, ref StackEntryList s) {
            switch (c.Count) {
                // A single layer type is repeated as often as height, max layer (supported mode),
                // weight and package quantity allow. Example: Dim3 240, height 25, budget 500,
                // weight 60 gives min(9, 8) = 8. For other layer counts s is left as passed in.
                case 1: {
                    StackEntry entry = new StackEntry(c[0]);
                    // Adding 0.0001 before truncating keeps ratios that float error puts just
                    // under a whole number from losing one. Example: 2.99999 becomes 3.
                    entry.SetCount((int)((e.Dim3 + 0.0001f) / entry.Type.GetHeight() + 0.0001f));
                    if (r) {
                        entry.SetCount(Math.Min(entry.GetCount(), c[0].GetMaxLayer()));
                    }
                    entry.SetCount(Math.Min(entry.GetCount(), (int)((o + 0.0001f) / entry.Type.Weight + 0.0001f)));
                    entry.SetCount(Math.Min(entry.GetCount(), p[p.IndexOf(entry.Type.GetPackage())].Quantity / entry.Type.GetGoodsNumber()));
                    if (entry.GetCount() > 0) {
                        s.Add(entry);
                    }
                    break;
                }
                case 2:
                    s = BlockPacker.ChooseBetterOfTwo(c[0], c[1], o, e.Dim3, r, p).GetUsedEntries();
                    break;
                case 3:
                    s = BlockPacker.ChooseBestOfThree(c[0], c[1], c[2], o, e.Dim3, r, p).GetUsedEntries();
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CargoAllocation ChooseBetterOfTwo(StackLayer c, StackLayer e, float o, float p, bool r, PackageList s) {
            StackEntry first = new StackEntry(c);
            StackEntry second = new StackEntry(e);
            // The two allocations take the same pair in opposite order.
            CargoAllocation firstBelow = new CargoAllocation(first, second, o, p, r, s);
            CargoAllocation secondBelow = new CargoAllocation(second, first, o, p, r, s);
            // Compute runs on both allocations before any GetVolume value is read.
            firstBelow.Compute();
            secondBelow.Compute();
            CargoAllocation chosen;
            // firstBelow is dropped only when secondBelow scores more than 0.0001 higher. Within
            // the tolerance, the tie-break below applies, and firstBelow wins any remaining tie.
            if (firstBelow.GetVolume() + 0.0001f < secondBelow.GetVolume()) {
                chosen = secondBelow;
            } else if (firstBelow.GetVolume() > secondBelow.GetVolume() - 0.0001f && firstBelow.GetVolume() < secondBelow.GetVolume() + 0.0001f) {
                // With two entries each, secondBelow wins if it has the heavier type at index 0
                // while firstBelow has the lighter one there, or failing that the larger area at
                // index 0. With different entry counts, the allocation with fewer entries wins.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static CargoAllocation ChooseBestOfThree(StackLayer c, StackLayer e, StackLayer o, float p, float r, bool s, PackageList w) {
            CargoAllocation chosen = new CargoAllocation();
            StackEntry first = new StackEntry(c);
            StackEntry second = new StackEntry(e);
            StackEntry third = new StackEntry(o);
            CargoAllocation[] orders = new CargoAllocation[] {
                new CargoAllocation(first, second, third, p, r, s, w),
                new CargoAllocation(first, third, second, p, r, s, w),
                new CargoAllocation(second, first, third, p, r, s, w),
                new CargoAllocation(second, third, first, p, r, s, w),
                new CargoAllocation(third, second, first, p, r, s, w),
                new CargoAllocation(third, first, second, p, r, s, w)
            };
            foreach (CargoAllocation order in orders) {
                order.Compute();
            }
            CargoAllocation[] pairs = new CargoAllocation[] {
                BlockPacker.ChooseBetterOfTwo(c, e, p, r, s, w),
                BlockPacker.ChooseBetterOfTwo(c, o, p, r, s, w),
                BlockPacker.ChooseBetterOfTwo(o, e, p, r, s, w)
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
                    // Tie-break key: entry count × 1000. Add 100 when an entry weighs under 0.9
                    // times the one after it, or 1 when it weighs under 1.1 times that one and has
                    // a smaller area. Example: 2 entries weighing 8 and 10 give 2000 + 100 = 2100.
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
