/*
 * Finds, merges and cuts the free cuboids (Volume) left around placed blocks. SplitFreeVolume and
 * CreateFreeVolumes slice a volume into strips outside the blocks' occupied X/Z rectangle plus a
 * center region, which PlaceBlocksByPattern or ApplyBlocksToVolumes subdivides and
 * MarkIntersectedVolumes prunes. FindPlacementVolume picks a volume for a package by sorted first
 * fit with a support-overlap check, falling back to FindVolumeForPackage, which merges two
 * adjacent volumes into one. Volumes are mostly retired by SetConsumed rather than removed, so the
 * searches here skip consumed entries. CalculateLoadScore walks the block stack under a volume for
 * its weight margin.
 */
using System;
using LoadMaster.Compute.BaseType;

namespace VolumePlanning
{
    /// <summary>
    /// 空位的查找、合并与切分
    /// </summary>
    internal static class VolumePlanner
    {
        /// <summary>
        /// 获得一个与block原点相同的空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="block"></param>
        /// <returns></returns>
        internal static Volume FindVolumeAtBlock(VolumeList volumes, Block block)
        {
            // Returns the first unconsumed volume whose origin matches the block's origin within
            // 0.0001 on each axis separately, so a volume off by 0.00005 on all three axes still
            // matches; returns null when none does.
            foreach (var volume in volumes)
            {
                if (volume.IsConsumed())
                {
                    continue;
                }
                if ((Math.Abs(volume.XPos - block.XPos) < 0.0001f) &&
                    (Math.Abs(volume.YPos - block.YPos) < 0.0001f) &&
                    (Math.Abs(volume.ZPos - block.ZPos) < 0.0001f))
                {
                    return volume;
                }
            }

            return null;
        }

        /// <summary>
        /// 当不能确定传入的 Volume真的可以装货时，调用此方法来找装载/支撑点。
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="pkg"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        internal static Volume FindVolumeForPackage(VolumeList volumes, Package pkg, BlockList blocks)
        {
            // Tries the cuboids of pkg.CuboidsForUse in order and returns the first fitting volume
            // whose LoadBearingLevel is at least the package's. Each FindFittingVolume call may
            // already have added a merged volume and consumed its two sources before this level
            // test, and that change stays in the list when the result is passed over. Returns null
            // when no cuboid yields an acceptable volume.
            foreach (var cuboid in pkg.CuboidsForUse)
            {
                var found = FindFittingVolume(volumes, cuboid, blocks);
                if (found != null && (found.LoadBearingLevel >= pkg.LoadBearingLevel))
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 与相邻的空位合并，找出可以放置该货物的空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="pkg"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        internal static Volume FindFittingVolume(VolumeList volumes, Cuboid pkg, BlockList blocks)
        {
            // Walking from the end tries volumes appended later, such as earlier merge results,
            // first. The filters below are the same ones the neighbour searches apply to the
            // partner, and only volumes for which CanLoadInto returns false go on to merging, so a
            // volume that already takes the package type on its own is never merged here.
            for (var i = volumes.Count - 1; i >= 0; i--)//for循环从后往前循环，使得可以优先选择后边的空位
            {
                var v = volumes[i];
                if (v.IsConsumed())
                {
                    continue;
                }

                if (v.GetLayerLimit(pkg) <= 0)
                {
                    continue;
                }

                // Bottom-only cuboids accept only volumes on the floor, with YPos within 0.00001
                // of zero.
                if (pkg.BottomOnly && v.YPos > 0.00001f)
                {
                    continue;
                }

                if (pkg.LoadBearingLevel > v.LoadBearingLevel)
                {
                    continue;
                }

                if (v.CanLoadInto(pkg.PackageType, true))
                {
                    continue;
                }

                // When the volume alone is wide and tall enough, only depth is short, so it is
                // merged with a neighbour along Z; the 0.0001 slack lets equal sizes pass, e.g.
                // XSize 100 against a cuboid 100 wide gives 100.0001 > 100.
                if (v.XSize + 0.0001f > pkg.XSize && v.YSize + 0.0001f > pkg.YSize)
                {
                    var te = FitCuboidWithXNeighbour(volumes, v, pkg);
                    if (te != null)
                    {
                        return te;
                    }
                }
                // When depth and height suffice, width is the shortfall, so a neighbour along X is
                // sought instead; the first successful merge ends the whole search.
                if (v.ZSize + 0.0001f > pkg.ZSize && v.YSize + 0.0001f > pkg.YSize)
                {
                    var bg = FitCuboidWithZNeighbour(volumes, v, pkg);
                    if (bg != null)
                    {
                        return bg;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 与Z方向相邻的空位合并，以方便放置
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="v"></param>
        /// <param name="pkg"></param>
        /// <returns></returns>
        internal static Volume FitCuboidWithXNeighbour(VolumeList volumes, Volume v, Cuboid pkg)
        {
            // Picks the first unconsumed volume that IsAdjacentAlongZ reports next to v, passes
            // the same placement filters, and together with v gives an X overlap, a Y overlap and
            // a summed depth each larger than the cuboid's, with 0.0001 slack; both then go to
            // MergeAlongZ. Returns null when no partner qualifies.
            Volume tallVolume = null;
            foreach (var other in volumes)
            {
                if (other.IsConsumed())
                {
                    continue;
                }
                if (other.GetLayerLimit(pkg) <= 0)
                {
                    continue;
                }
                if (pkg.BottomOnly && other.YPos > 0.00001f)
                {
                    continue;
                }
                if (other.LoadBearingLevel < pkg.LoadBearingLevel)
                {
                    continue;
                }
                if (!v.IsAdjacentAlongZ(other))
                {
                    continue;
                }
                if (other.CanLoadInto(pkg.PackageType, true))
                {
                    continue;
                }
                // X overlap of the two volumes: v over X 0..100 and other over 20..120 give
                // min(120,100) - max(20,0) = 80, which admits a cuboid just under 80.0001 wide.
                if (Math.Min(other.XPos + other.XSize, v.XPos + v.XSize) - Math.Max(other.XPos, v.XPos) + 0.0001f <= pkg.XSize)
                {
                    continue;
                }
                // Depths are summed while X and Y use overlaps, matching MergeAlongZ, which gives
                // the merged volume the summed depth.
                if (other.ZSize + v.ZSize + 0.0001f <= pkg.ZSize)
                {
                    continue;
                }
                if (Math.Min(other.YEnd, v.YEnd) - Math.Max(other.YPos, v.YPos) + 0.0001f <= pkg.YSize)
                {
                    continue;
                }
                // When the floors differ, the volume standing lower must not be deeper than
                // pkg.ZSize times MaxXuanKongRate; with ZSize 50 and a rate of 0.5, a lower
                // neighbour deeper than 25 is rejected. The next test is the same with the roles
                // swapped.
                if (v.YPos > other.YPos + 0.0001f && other.ZSize > pkg.ZSize * pkg.MaxXuanKongRate)
                {
                    continue;
                }
                if (other.YPos > v.YPos + 0.0001f && v.ZSize > pkg.ZSize * pkg.MaxXuanKongRate)
                {
                    continue;
                }

                tallVolume = other;
                break;
            }

            if (tallVolume == null)
            {
                return null;
            }
            // Order matters: v becomes volume1 and the partner volume2, whose ZPos becomes the
            // merged volume's ZPos.
            return MergeAlongZ(volumes, v, tallVolume, pkg);
        }

        /// <summary>
        /// Builds the merged volume over the X and Y overlap of the two inputs with depth ZSize1 +
        /// ZSize2, starting at volume2.ZPos and carrying the lower of the two load levels, and
        /// appends it. It then appends the parts of each input outside that overlap and marks both
        /// inputs consumed, so the space they covered stays listed in pieces.
        /// </summary>
        private static Volume MergeAlongZ(VolumeList volumes, Volume volume1, Volume volume2, Cuboid cuboidType)
        {
            float x = Math.Max(volume1.XPos, volume2.XPos);
            float xSpan = Math.Min(volume1.XPos + volume1.XSize, volume2.XPos + volume2.XSize) - x;

            float y = Math.Max(volume1.YPos, volume2.YPos);
            float ySpan = Math.Min(volume1.YEnd, volume2.YEnd) - y;

            float z = volume1.ZSize + volume2.ZSize;

            int level = Math.Min(volume1.LoadBearingLevel, volume2.LoadBearingLevel);

            //新创建出来一个、合适载货的空位
            var mergedRegistedVolume = new Volume(x, y, volume2.ZPos, xSpan, ySpan, z, level);
            volumes.Add(mergedRegistedVolume);

            // Leftover X strips keep the source's full Y and Z extent. Example: volume1 over X
            // 0..100 and volume2 over 20..120 give x 20 and xSpan 80; volume2 leaves a right strip
            // X 100..120 and volume1 a left strip X 0..20.
            if (volume2.XPos + 0.0001f < mergedRegistedVolume.XPos)
            {
                var left2 = volume2.Clone();
                left2.XSize = x - left2.XPos;
                volumes.Add(left2);
            }

            if (volume2.XPos + volume2.XSize > mergedRegistedVolume.XPos + mergedRegistedVolume.XSize + 0.000001f)
            {
                var right2 = volume2.Clone();
                right2.XPos = mergedRegistedVolume.XPos + mergedRegistedVolume.XSize;
                right2.XSize = volume2.XPos + volume2.XSize - (mergedRegistedVolume.XPos + mergedRegistedVolume.XSize);
                volumes.Add(right2);
            }

            if (volume1.XPos + 0.0001f < mergedRegistedVolume.XPos)
            {
                var left = volume1.Clone();
                left.XSize = x - left.XPos;
                volumes.Add(left);
            }

            if (volume1.XPos + volume1.XSize > mergedRegistedVolume.XPos + mergedRegistedVolume.XSize + 0.000001f)
            {
                var right = volume1.Clone();
                right.XPos = mergedRegistedVolume.XPos + mergedRegistedVolume.XSize;
                right.XSize = volume1.XPos + volume1.XSize - (mergedRegistedVolume.XPos + mergedRegistedVolume.XSize);
                volumes.Add(right);
            }

            // Leftovers below and above the merged height are cut only within the overlap X span,
            // so they do not overlap the X strips; the piece below keeps the source's own load
            // level.
            if (volume2.YPos < y - 0.0001f)
            {
                var bottom2 = volume2.Clone();
                bottom2.XPos = x;
                bottom2.XSize = xSpan;
                bottom2.YSize = y - volume2.YPos;
                volumes.Add(bottom2);
            }
            // The piece above the merged roof takes the merged level, the lower of the two inputs'
            // levels.
            if (volume2.YEnd > mergedRegistedVolume.YEnd + 0.0001f)
            {
                var top2 = volume2.Clone();
                top2.XPos = x;
                top2.XSize = xSpan;
                top2.YSize = volume2.YEnd - mergedRegistedVolume.YEnd;
                top2.YPos = mergedRegistedVolume.YEnd;
                top2.LoadBearingLevel = mergedRegistedVolume.LoadBearingLevel;
                volumes.Add(top2);
            }


            if (volume1.YPos < y - 0.0001f)
            {
                var bottom1 = volume1.Clone();
                bottom1.XPos = x;
                bottom1.XSize = xSpan;
                bottom1.YSize = y - volume1.YPos;
                volumes.Add(bottom1);
            }

            if (volume1.YEnd > mergedRegistedVolume.YEnd + 0.0001f)
            {
                var top1 = volume1.Clone();
                top1.XPos = x;
                top1.XSize = xSpan;
                top1.YSize = volume1.YEnd - mergedRegistedVolume.YEnd;
                top1.YPos = mergedRegistedVolume.YEnd;
                top1.LoadBearingLevel = mergedRegistedVolume.LoadBearingLevel;
                volumes.Add(top1);
            }

            // Consuming the sources keeps later searches from reusing space now described by the
            // merged volume and its leftovers.
            volume1.SetConsumed(true);
            volume2.SetConsumed(true);

            return mergedRegistedVolume;
        }

        /// <summary>
        /// 与X方向相邻的空位合并，以方便放置
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="v"></param>
        /// <param name="pkg"></param>
        /// <returns></returns>
        internal static Volume FitCuboidWithZNeighbour(VolumeList volumes, Volume v, Cuboid pkg)
        {
            // Counterpart of FitCuboidWithXNeighbour for partners that IsAdjacentAlongX reports:
            // the Z and Y overlaps and the summed width must exceed the cuboid's, and the overhang
            // limit applies to XSize. These size tests have no 0.0001 slack, so an overlap exactly
            // equal to the cuboid's size fails. The first partner found goes to MergeAlongX.
            Volume wideVolume = null;
            foreach (var other in volumes)
            {
                if (other.IsConsumed())
                {
                    continue;
                }
                if (other.GetLayerLimit(pkg) <= 0)
                {
                    continue;
                }
                if (pkg.BottomOnly && other.YPos > 0.00001f)
                {
                    continue;
                }
                if (pkg.LoadBearingLevel > other.LoadBearingLevel)
                {
                    continue;
                }
                if (!v.IsAdjacentAlongX(other))
                {
                    continue;
                }
                if (other.CanLoadInto(pkg.PackageType, true))
                {
                    continue;
                }

                // Example: v over Z 0..120 and other over 30..150 overlap by 90, and a cuboid 90
                // deep is rejected because the test needs strictly more.
                if (Math.Min(other.ZPos + other.ZSize, v.ZPos + v.ZSize) - Math.Max(other.ZPos, v.ZPos) <= pkg.ZSize)
                {
                    continue;
                }
                if (other.XSize + v.XSize <= pkg.XSize)
                {
                    continue;
                }
                if (Math.Min(other.YEnd, v.YEnd) - Math.Max(other.YPos, v.YPos) <= pkg.YSize)
                {
                    continue;
                }
                if (v.YPos > other.YPos + 0.0001f && other.XSize > pkg.XSize * pkg.MaxXuanKongRate) //如果现在已装货物高度低，则产生的空余腾出的空间不能大于指定的比例
                {
                    continue;
                }
                if (other.YPos > v.YPos + 0.0001f && v.XSize > pkg.XSize * pkg.MaxXuanKongRate) //如果现在已装货物高度高，则产生的空余腾出的空间不能大于指定的比例
                {
                    continue;
                }

                wideVolume = other;
                break;
            }

            if (wideVolume == null)
            {
                return null;
            }
            return MergeAlongX(volumes, v, wideVolume, pkg);
        }

        /// <summary>
        /// The merged volume starts at volume2.XPos with width XSize1 + XSize2 and covers the Y and
        /// Z overlap of the inputs at the lower load level. Front and back leftovers keep the
        /// source's full X and Y; bottom and top leftovers are trimmed to the merged Z range, and
        /// top ones take the merged level. Both inputs are then consumed.
        /// </summary>
        private static Volume MergeAlongX(VolumeList volumes, Volume volume1, Volume volume2, Cuboid cuboidType)
        {
            float xSpan = volume1.XSize + volume2.XSize;

            float y = Math.Max(volume1.YPos, volume2.YPos);
            float ySpan = Math.Min(volume1.YEnd, volume2.YEnd) - y;

            float z = Math.Max(volume2.ZPos, volume1.ZPos);
            float zSpan = Math.Min(volume2.ZPos + volume2.ZSize, volume1.ZPos + volume1.ZSize) - z;

            int level = Math.Min(volume2.LoadBearingLevel, volume1.LoadBearingLevel);

            //新创建出来一个、合适载货的空位
            var mergedRegistedVolume = new Volume(volume2.XPos, y, z, xSpan, ySpan, zSpan, level);
            volumes.Add(mergedRegistedVolume);

            // Example: volume2 over Z 0..120 and volume1 over 30..150 give z 30 and zSpan 90;
            // volume2 leaves a front slice Z 0..30 and volume1 a back slice Z 120..150.
            if (volume2.ZPos + 0.0001f < z)
            {
                var front = volume2.Clone();
                front.ZSize = z - volume2.ZPos;
                volumes.Add(front);
            }

            if (volume2.ZPos + volume2.ZSize > mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize + 0.0001f)
            {
                var back = volume2.Clone();
                back.ZPos = mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize;
                back.ZSize = volume2.ZPos + volume2.ZSize - (mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize);
                volumes.Add(back);
            }

            if (volume1.ZPos + 0.0001f < z)
            {
                var front = volume1.Clone();
                front.ZSize = z - volume1.ZPos;
                volumes.Add(front);
            }

            if (volume1.ZPos + volume1.ZSize > mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize + 0.0001f)
            {
                var back = volume1.Clone();
                back.ZPos = mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize;
                back.ZSize = volume1.ZPos + volume1.ZSize - (mergedRegistedVolume.ZPos + mergedRegistedVolume.ZSize);
                volumes.Add(back);
            }

            // Bottom leftovers keep the source's X extent and level but take the merged Z range,
            // so they do not overlap the front and back slices.
            if (volume1.YPos < y - 0.0001f)
            {
                var bottom1 = volume1.Clone();
                bottom1.YSize = y - bottom1.YPos;
                bottom1.ZPos = mergedRegistedVolume.ZPos;
                bottom1.ZSize = mergedRegistedVolume.ZSize;
                volumes.Add(bottom1);
            }
            if (volume2.YPos < y - 0.0001f)
            {
                var bottom2 = volume2.Clone();
                bottom2.YSize = y - bottom2.YPos;
                bottom2.ZPos = mergedRegistedVolume.ZPos;
                bottom2.ZSize = mergedRegistedVolume.ZSize;
                volumes.Add(bottom2);
            }


            if (volume1.YEnd - mergedRegistedVolume.YEnd > 0.0001f)
            {
                var top1 = volume1.Clone();
                top1.YPos = mergedRegistedVolume.YEnd;
                top1.YSize = volume1.YEnd - mergedRegistedVolume.YEnd;
                top1.ZPos = mergedRegistedVolume.ZPos;
                top1.ZSize = mergedRegistedVolume.ZSize;
                top1.LoadBearingLevel = mergedRegistedVolume.LoadBearingLevel;
                volumes.Add(top1);
            }

            if (volume2.YEnd - mergedRegistedVolume.YEnd > 0.0001f)
            {
                var top2 = volume2.Clone();
                top2.YPos = mergedRegistedVolume.YEnd;
                top2.YSize = volume2.YEnd - mergedRegistedVolume.YEnd;
                top2.ZPos = mergedRegistedVolume.ZPos;
                top2.ZSize = mergedRegistedVolume.ZSize;
                top2.LoadBearingLevel = mergedRegistedVolume.LoadBearingLevel;
                volumes.Add(top2);
            }

            volume2.SetConsumed(true);
            volume1.SetConsumed(true);

            return mergedRegistedVolume;
        }

        /// <summary>
        /// 找出一个可以装载当前包的空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="package"></param>
        /// <param name="blocks"></param>
        /// <param name="canPutPrimary"> </param>
        /// <returns></returns>
        internal static Volume FindFirstUsableVolume(VolumeList volumes, Package package, BlockList blocks, bool canPutPrimary)
        {
            //---------------------------更改sortKey的方式(每次都全部刷新)---------------------------
            foreach (var v in volumes)
            {
                // SortKey is recomputed for every volume, consumed ones included, and the list
                // passed in is then sorted in place, so its order changes for the caller. Z is
                // weighted by 1e10, Y by 1e5 and X by 1, so Z counts most: Z 2, Y 1, X 3 gives
                // 20000100003.
                v.SortKey =
                    v.ZPos * 1e10f +
                    v.YPos * 100000 +
                    v.XPos;
            }
            volumes.Sort();

            // Returns the first unconsumed volume in the new order that CanLoadInto accepts for
            // this package and canPutPrimary, or null.
            for (var j = 0; j < volumes.Count; j++)
            {
                var volume = volumes[j];
                if (volume.IsConsumed())
                {
                    continue;
                }

                if (!volume.CanLoadInto(package, canPutPrimary))
                {
                    continue;
                }
                return volume;
            }
            return null;
        }

        /// <summary>
        /// 计算空位下方货物的承重余量
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        internal static float CalculateLoadScore(Volume volume, BlockList blocks)
        {
            // A volume with YPos below 0.0001 counts as the floor and gets the fixed score
            // 1000000; otherwise the score is the smallest margin along the block stack under the
            // volume's origin.
            if (volume.YPos < 0.0001f)
            {
                return 1000000;
            }
            var supportingBlocks = GetSupportingBlocks(volume, blocks);
            return GetMinimumBearingMargin(supportingBlocks, volume, blocks);
        }

        /// <summary>
        /// 获得normalPackage对应Volume下边的block
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        private static BlockList GetSupportingBlocks(Volume volume, BlockList blocks)
        {
            // Takes the first block whose top equals volume.YPos within 0.0001 and whose X/Z
            // footprint holds the volume's origin point, then follows FindBlockBelow downward.
            // Index 0 is the block directly under the volume and each later entry sits under the
            // one before; an empty list means no block meets the volume's origin from below.
            var voidBlocks = new BlockList();
            foreach (var block in blocks)
            {
                if ((block.YPos + block.YSize - volume.YPos <= 0.0001f) &&
                    (block.YPos + block.YSize - volume.YPos >= -0.0001f) &&
                    (volume.XPos + 0.0001f > block.XPos) &&
                    (volume.XPos < block.XPos + block.XSize) &&
                    (volume.ZPos + 0.0001f > block.ZPos) &&
                    (volume.ZPos < block.ZPos + block.ZSize))
                {
                    voidBlocks.Add(block);
                    break;
                }
            }

            if (voidBlocks.Count == 0)
            {
                return voidBlocks;
            }

            var curBlock = voidBlocks[0];
            // The walk ends when no block matches beneath the current one, such as a block
            // standing on the floor.
            while (true)
            {
                curBlock = FindBlockBelow(curBlock, blocks);
                if (curBlock == null)
                {
                    break;
                }
                voidBlocks.Add(curBlock);
            }

            return voidBlocks;
        }
        /// <summary>
        /// 获得normalBlock正下边的block
        /// </summary>
        /// <param name="normalBlock"></param>
        /// <param name="blockList"></param>
        /// <returns></returns>
        private static Block FindBlockBelow(Block normalBlock, BlockList blockList)
        {
            // Same test as in GetSupportingBlocks applied to a block: the first block whose top
            // equals normalBlock.YPos within 0.0001 and whose footprint holds normalBlock's
            // origin. Only the origin point is tested, so a block resting across two lower blocks
            // yields just the one under its origin corner.
            foreach (var block in blockList)
            {
                if ((block.YPos + block.YSize - normalBlock.YPos <= 0.0001f) &&
                    (block.YPos + block.YSize - normalBlock.YPos >= -0.0001f) &&
                    (normalBlock.XPos + 0.0001f > block.XPos) &&
                    (normalBlock.XPos < block.XPos + block.XSize) &&
                    (normalBlock.ZPos + 0.0001f > block.ZPos) &&
                    (normalBlock.ZPos < block.ZPos + block.ZSize))
                {
                    return block;
                }
            }
            return null;
        }

        /// <summary>
        /// 计算下方各层货物最小的承重余量
        /// </summary>
        /// <param name="voidBlocks"></param>
        /// <param name="volume"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        private static float GetMinimumBearingMargin(BlockList voidBlocks, Volume volume, BlockList blocks)
        {
            // Starts from the top block's own margin, its GetSupportedWeight minus everything
            // above it; then, for each upper/lower pair in the chain, scales the lower block's
            // supported weight by the upper block's share of its footprint and subtracts the upper
            // block's total load. The smallest value is returned, and 100000 when the chain is
            // empty.
            float littlestBearDivideWeight = 100000.0f;
            var blockCount = voidBlocks.Count;
            if (blockCount == 0)
            {
                return littlestBearDivideWeight;
            }

            littlestBearDivideWeight = voidBlocks[0].GetSupportedWeight() - GetWeightAbove(voidBlocks[0], blocks);

            if (voidBlocks.Count > 1)
            {
                for (var i = 0; i < (blockCount - 1); i++)
                {
                    var aBlock = voidBlocks[i];
                    var neighbour = voidBlocks[i + 1];

                    var supportUpper = GetTotalLoad(aBlock, blocks);

                    // Example: the lower block supports 500 on a 100 x 100 footprint and the upper
                    // one is 50 x 100, so its share is 500 * 5000 / 10000 = 250; with the upper
                    // block weighing 40 and 60 above it, the margin is 250 - 100 = 150.
                    var littleBearDivideWeight_low = neighbour.GetSupportedWeight() * aBlock.XSize * aBlock.ZSize /
                                                     (neighbour.XSize * neighbour.ZSize) - supportUpper;

                    if (littleBearDivideWeight_low < littlestBearDivideWeight)
                    {
                        littlestBearDivideWeight = littleBearDivideWeight_low;
                    }
                }
            }
            return littlestBearDivideWeight;
        }

        private static float GetTotalLoad(Block withWeightBlock, BlockList blocks)
        {
            return withWeightBlock.Weight + GetWeightAbove(withWeightBlock, blocks);
        }

        /// <summary>
        /// Sums the weight of every block whose bottom is at or above aBlock's top and whose origin
        /// lies in aBlock's X/Z footprint, so blocks several layers up count as well as those
        /// touching it; the footprint's far edges are pulled in by 0.0001.
        /// </summary>
        private static float GetWeightAbove(Block aBlock, BlockList blocks)
        {
            var supportingWeight = 0f;
            foreach (var block in blocks)
            {
                if ((block.YPos >= (aBlock.YPos + aBlock.YSize - 0.0001f)) &&
                    (block.XPos + 0.0001f > aBlock.XPos) &&
                    (block.XPos < (aBlock.XPos + aBlock.XSize - 0.0001f)) &&
                    (block.ZPos + 0.0001f > aBlock.ZPos) &&
                    (block.ZPos < (aBlock.ZPos + aBlock.ZSize - 0.0001f)))
                {
                    supportingWeight += block.Weight;
                }
            }
            return supportingWeight;
        }

        /// <summary>
        /// 由顶视图求出已装货物四周剩下的空位
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="blocks"></param>
        /// <returns></returns>
        internal static VolumeList CreateFreeVolumes(Volume volume, BlockList blocks)
        {
            // Returns a new list and does not modify volume; with null or empty blocks the list is
            // empty. Outer pieces come from the blocks' occupied X/Z bounds: a front slab before
            // minZ across the full width, and right and left strips beyond maxX and before minX
            // limited to minZ..maxZ. Example: volume X 0..240, Z 0..1200 with blocks over X
            // 0..200, Z 0..600 gives a right strip X 200..240, Z 0..600 and a center X 0..200, Z
            // 0..600.
            var voidList = new VolumeList();
            if (blocks != null && blocks.Count > 0)
            {
                var maxX = blocks.MaxXOccupied;
                var maxZ = blocks.MaxZOccupied;
                var minX = blocks.MinXOccupied;
                var minZ = blocks.MinZOccupied;

                if (volume.ZPos < minZ - 0.0001f)
                {
                    var down = volume.Clone();
                    down.ZSize = minZ - down.ZPos;
                    voidList.Add(down);
                }
                if (volume.XEnd > maxX + 0.0001f)
                {
                    var right = volume.Clone();
                    right.XPos = maxX;
                    right.XSize = volume.XEnd - maxX;
                    right.ZSize = maxZ - minZ;
                    right.ZPos = minZ;

                    voidList.Add(right);
                }
                if (volume.XPos < minX - 0.0001f)
                {
                    var left = volume.Clone();
                    left.XSize = minX - volume.XPos;
                    left.ZSize = maxZ - minZ;
                    left.ZPos = minZ;
                    voidList.Add(left);
                }

                // The center keeps the volume's full height and is split around the blocks, by
                // pattern when GetLoadLevel is positive, otherwise block by block. Pieces outside
                // the center or overlapping a block are marked consumed but still added. Any
                // exception drops every center piece without a trace, leaving only the outer
                // pieces.
                try
                {
                    var centerList = new VolumeList();
                    var center = volume.Clone();
                    center.XPos = minX;
                    center.ZPos = minZ;
                    center.XSize = maxX - minX;
                    center.ZSize = maxZ - minZ;

                    centerList.Add(center);
                    if (blocks.GetLoadLevel() > 0)
                    {
                        PlaceBlocksByPattern(centerList, blocks);
                    }
                    else
                    {
                        ApplyBlocksToVolumes(ref centerList, blocks);
                    }

                    MarkIntersectedVolumes(centerList, blocks, center);

                    voidList.AddRange(centerList);
                }
                catch (Exception)
                {
                }

                // Merging runs whether or not the center step succeeded.
                voidList.MergeXDirSimilarNeighbourVolumes();//每次完成位置平铺，都压缩一下空位的数量
                voidList.MergeZSimilarNeighbours();//合并Z方向相似的相邻空位
            }
            return voidList;
        }

        /// <summary>
        /// 从底视图求出空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="blocks"></param>
        /// <param name="volume"></param>
        internal static void SplitFreeVolume(VolumeList volumes, BlockList blocks, Volume volume)
        {
            // Replaces volume within volumes by pieces: back and front slabs beyond maxZ and
            // before minZ across the full width, right and left strips limited to minZ..maxZ, and
            // the center over the occupied X/Z rectangle. With null or empty blocks the list is
            // left unchanged.
            if (blocks == null || blocks.Count <= 0)
            {
                return;
            }

            var maxX = blocks.MaxXOccupied;
            var maxZ = blocks.MaxZOccupied;
            var minX = blocks.MinXOccupied;
            var minZ = blocks.MinZOccupied;

            if (volume.ZEnd > maxZ + 0.0001f)//下底虚拟
            {
                var back = volume.Clone();
                back.ZPos = maxZ;
                back.ZSize = volume.ZEnd - back.ZPos;
                volumes.Add(back);
            }

            if (volume.ZPos < minZ - 0.0001f)//上底虚拟
            {
                var front = volume.Clone();
                front.ZSize = minZ - volume.ZPos;
                volumes.Add(front);
            }

            if (volume.XEnd > maxX + 0.0001f)//右侧虚拟
            {
                var right = volume.Clone();
                right.XPos = maxX;
                right.XSize = volume.XEnd - maxX;
                right.ZSize = maxZ - minZ;
                right.ZPos = minZ;

                volumes.Add(right);
            }

            if (volume.XPos < minX - 0.0001f)//左侧虚拟
            {
                var left = volume.Clone();
                left.XSize = minX - volume.XPos;
                left.ZSize = maxZ - minZ;
                left.ZPos = minZ;

                volumes.Add(left);
            }

            var center = volume.Clone();
            center.XPos = minX;
            center.ZPos = minZ;
            center.XSize = maxX - minX;
            center.ZSize = maxZ - minZ;

            // The original is removed before the center is processed, so if that step throws, the
            // outer slabs stay in the list but no piece covers the center; the failure is only
            // traced.
            volumes.Remove(volume);

            try
            {
                var centerVolumes = new VolumeList();
                centerVolumes.Add(center);
                // The test here uses GetSupportLevel, while PlaceBlocksByPattern picks its tiler
                // from GetLoadLevel.
                if (blocks.GetSupportLevel() > 0)
                {
                    PlaceBlocksByPattern(centerVolumes, blocks);
                }
                else
                {
                    ApplyBlocksToVolumes(ref centerVolumes, blocks);
                }

                MarkIntersectedVolumes(centerVolumes, blocks, center);

                volumes.AddRange(centerVolumes);
            }
            catch (Exception ex)
            {
                // The message prefix is string table entry 62556; the exception is not rethrown.
                System.Diagnostics.Trace.TraceWarning(ColumnKeys.StringTable.GetString(62556) + ex.Message);
            }

            volumes.MergeXDirSimilarNeighbourVolumes();//每次完成位置平铺，都压缩一下空位的数量
            volumes.MergeZSimilarNeighbours();//合并Z方向相似的相邻空位
        }

        /// <summary>
        /// 在有碰撞的情况下，尝试寻找放置包的位置。
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="blocks"></param>
        /// <param name="normalPackage"></param>
        /// <param name="canPutPrimary"> </param>
        internal static Volume FindPlacementVolume(VolumeList volumes, BlockList blocks, Package normalPackage,
                                bool canPutPrimary)
        {
            //抛弃掉 Used 状态为 1 的元素
            var v1_residue_volumes = GetUnconsumedVolumes(volumes);
            // v1_residue_volumes is a new list holding the same Volume objects, so SetConsumed on
            // them also shows in volumes, while removals and the sort in FindFirstUsableVolume
            // affect only this working list.
            Volume registeredVolume = null;

            VolumeList support_volumes = new VolumeList();
            var usedProcessedVolumes = new VolumeList();
            // Each pass takes the first usable volume in sorted order. If it overlaps pre-occupied
            // support volumes and CanPlaceBesideSupports finds no reduced fit, it is set aside and
            // removed from the working list, so the loop ends after at most one pass per
            // candidate.
            while (true)
            {
                registeredVolume = FindFirstUsableVolume(v1_residue_volumes, normalPackage, blocks, canPutPrimary);
                if (registeredVolume == null)
                {
                    break;
                }

                support_volumes = ContainerPacking.PackingContext.GetOverlappingPreOccupiedVolumes(registeredVolume);

                if (support_volumes.Count > 0 &&
                    !CanPlaceBesideSupports(registeredVolume, normalPackage,
                                 support_volumes, canPutPrimary))
                {
                    usedProcessedVolumes.Add(registeredVolume);
                    v1_residue_volumes.Remove(registeredVolume);
                    registeredVolume = null;
                }

                if (registeredVolume != null)
                {
                    break;
                }
            }

            #region refresh 底部碰撞celll

            if (usedProcessedVolumes.Count > 0)
            {
                v1_residue_volumes.AddRange(usedProcessedVolumes);
            }

            #endregion

            #region 垫货

            // Fallback: FindVolumeForPackage searches the full volumes list and may merge adjacent
            // volumes; the result must still pass the support check, and only a fallback result
            // gets RefreshRestLayerState.
            if (registeredVolume == null)
            {
                registeredVolume = FindVolumeForPackage(volumes, normalPackage, blocks);
                if (registeredVolume != null)
                {
                    support_volumes = ContainerPacking.PackingContext.GetOverlappingPreOccupiedVolumes(registeredVolume);

                    if (support_volumes.Count > 0 && !CanPlaceBesideSupports(registeredVolume, normalPackage, support_volumes, canPutPrimary))
                    {
                        registeredVolume = null;
                    }

                    if (registeredVolume != null)
                    {
                        registeredVolume.RefreshRestLayerState(blocks);
                    }
                }
            }

            // The same fallback runs again when the first one fails; since the first attempt can
            // have added merged volumes and consumed their sources, the second search sees a
            // changed list and can return a different volume.
            if (registeredVolume == null)
            {
                registeredVolume = FindVolumeForPackage(volumes, normalPackage, blocks);
                if (registeredVolume != null)
                {
                    support_volumes = ContainerPacking.PackingContext.GetOverlappingPreOccupiedVolumes(registeredVolume);
                    if (support_volumes.Count > 0 && !CanPlaceBesideSupports(registeredVolume, normalPackage,
                                                  support_volumes, canPutPrimary))
                    {
                        registeredVolume = null;
                    }
                    if (registeredVolume != null)
                    {
                        registeredVolume.RefreshRestLayerState(blocks);
                    }
                }
            }
            #endregion

            return registeredVolume;
        }

        /// <summary>
        /// 获得所有的非虚拟空位
        /// </summary>
        /// <param name="listVolume"></param>
        /// <returns></returns>
        private static VolumeList GetUnconsumedVolumes(VolumeList listVolume)
        {
            // Keeps list order and adds the same objects, not clones.
            VolumeList listResidue = new VolumeList();
            foreach (var volume in listVolume)
            {
                if (!volume.IsConsumed())
                {
                    listResidue.Add(volume);
                }
            }
            return listResidue;
        }
        /// <summary>
        /// Tries three reduced copies of volume, each shrunk by the first overlapping support only,
        /// and returns true as soon as CanLoadInto accepts the package for one: less depth, less
        /// height, or less width. volume itself is not modified.
        /// </summary>
        private static bool CanPlaceBesideSupports(Volume volume, Package normalPackage,
                                           VolumeList aeroVolumes, bool canPutPrimary)
        {
            //判断去掉支撑空位的深度后能否装载
            var frontVolume = volume.Clone();
            // The front trial sets ZPos to the support's ZSize itself and cuts that amount from
            // the depth: a support 30 deep and a depth of 120 give ZPos 30 and depth 90.
            frontVolume.ZPos = aeroVolumes[0].ZSize;
            frontVolume.ZSize = frontVolume.ZSize - aeroVolumes[0].ZSize;

            if (frontVolume.CanLoadInto(normalPackage, canPutPrimary))
            {
                return true;
            }

            //判断去掉支撑空位的高度后能否装载
            var lowerVolume = volume.Clone();
            // The lower trial keeps the position and removes the support's height from the top.
            lowerVolume.YSize = lowerVolume.YSize - aeroVolumes[0].YSize;

            if (lowerVolume.CanLoadInto(normalPackage, canPutPrimary))
            {
                return true;
            }

            //判断去掉两侧支撑空位的宽度后能否装载
            var sideVolume = volume.Clone();
            // With one support, the start moves right only when that support's XPos is below
            // 0.0001, and the width shrinks either way; with two or more, both sides are cut by
            // the first support's width, so X 0..240 with a first support 20 wide leaves X
            // 20..220.
            if (aeroVolumes.Count == 1)
            {
                if (aeroVolumes[0].XPos < 0.0001f)
                {
                    sideVolume.XPos = sideVolume.XPos + aeroVolumes[0].XSize;
                }
                sideVolume.XSize = sideVolume.XSize - aeroVolumes[0].XSize;
            }
            else
            {
                sideVolume.XPos = sideVolume.XPos + aeroVolumes[0].XSize;
                sideVolume.XSize = sideVolume.XSize - aeroVolumes[0].XSize * 2f;
            }

            if (sideVolume.CanLoadInto(normalPackage, canPutPrimary))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 考虑到重心的虚拟块
        /// </summary>
        /// <param name="centerList"></param>
        /// <param name="blockList"></param>
        internal static void PlaceBlocksByPattern(VolumeList centerList, BlockList blockList)
        {
            // GetLoadLevel 2 selects the Z-biased tiler, 4 the X-biased one, and any other value
            // the default tiler. Each cuts centerList in place, appending pieces and consuming the
            // volumes it splits, and SplitOverlaps then runs on the result.
            var weights = blockList.GetLoadLevel();
            switch (weights)
            {
                case 2:
                    TileZBiasedVolumes(centerList, blockList);
                    break;
                case 4:
                    TileXBiasedVolumes(centerList, blockList);
                    break;
                default:
                    TileDefaultVolumes(centerList, blockList);
                    break;
            }

            centerList.SplitOverlaps();
        }

        /// <summary>
        /// 考虑到三个重心的情况时的虚拟空位
        /// </summary>
        /// <param name="centerList"></param>
        /// <param name="blockList"></param>
        private static void TileDefaultVolumes(VolumeList centerList, BlockList blockList)
        {
            // Handles blocks level by level, from depth index 0 to GetSupportLevel - 1. Each
            // block's containing unconsumed volume gets a slab behind the block and a strip to its
            // left, and then, depending on which face IsOuterFace finds clear, a strip to its
            // right and a space above; the volume is then consumed. If no unconsumed volume
            // contains a block, center is null and the access throws, which both callers catch.
            for (var currentWeight = 0; currentWeight < blockList.GetSupportLevel(); currentWeight++)
            {
                foreach (var block in blockList)
                {
                    if (block.GetDepthIndex() != currentWeight)
                    {
                        continue;
                    }

                    var center = FindContainingVolume(centerList, block);
                    //找出与当前重物相对的空间 依次切分成三个小块

                    if (center.ZEnd > block.ZEnd + 0.0001f) //center的下边剩余空间
                    {
                        var centerDownVolume = center.Clone();
                        centerDownVolume.ZPos = block.ZEnd;
                        centerDownVolume.ZSize = center.ZEnd - block.ZEnd;

                        centerList.Add(centerDownVolume);
                    }

                    // The left strip starts at center.ZPos but takes the block's depth.
                    if (block.XPos > center.XPos + 0.0001f)//center的左侧剩余空间
                    {
                        var centerLeftVolume = center.Clone();
                        centerLeftVolume.ZSize = block.ZSize;
                        centerLeftVolume.XSize = block.XPos - center.XPos;
                        centerList.Add(centerLeftVolume);
                    }

                    if (IsOuterFace(blockList, block, 1))//判断顶面是否是最高
                    {
                        if (center.XEnd > block.XEnd + 0.0001f)//center右侧剩余空间
                        {
                            var centerRightVolume = center.Clone();
                            centerRightVolume.XPos = block.XEnd;
                            centerRightVolume.XSize = center.XEnd - block.XEnd;
                            centerRightVolume.ZSize = block.ZSize;
                            centerList.Add(centerRightVolume);
                        }

                        // The space above is as wide and deep as the block and takes its cuboid's
                        // LoadBearingLevel, or -1 when CanSupport is false, so the level tests in
                        // FindFittingVolume and the neighbour searches reject any cuboid with a
                        // level above -1 there.
                        if (center.YEnd > block.YEnd + 0.0001f)
                        {
                            var centerTopVolume = center.Clone();
                            centerTopVolume.YPos = block.YEnd;
                            centerTopVolume.YSize = center.YEnd - centerTopVolume.YPos;
                            centerTopVolume.XSize = block.XSize;
                            centerTopVolume.ZSize = block.ZSize;
                            centerTopVolume.LoadBearingLevel = block.CuboidType.LoadBearingLevel;
                            if (!block.CuboidType.CanSupport)
                            {
                                centerTopVolume.LoadBearingLevel = -1;
                            }
                            centerList.Add(centerTopVolume);
                        }

                        // Consuming center keeps FindContainingVolume from returning it for later
                        // blocks, which are matched against the new pieces instead.
                        center.SetConsumed(true);//这个center已经装了大block,不用再放了
                    }
                    else if (IsOuterFace(blockList, block, 2))//判断右侧面是否是优先级最高的那个面
                    {
                        if (center.YEnd > block.YEnd + 0.0001f)
                        {
                            var centerTopVolume = center.Clone();
                            centerTopVolume.YPos = block.YEnd;
                            centerTopVolume.YSize = center.YEnd - block.YEnd;
                            centerTopVolume.ZSize = block.ZSize;
                            centerTopVolume.LoadBearingLevel = block.CuboidType.LoadBearingLevel;
                            if (!block.CuboidType.CanSupport)
                            {
                                centerTopVolume.LoadBearingLevel = -1;
                            }
                            centerList.Add(centerTopVolume);
                        }

                        if (center.XEnd > block.XEnd + 0.0001f)
                        {
                            var centerRightVolume = center.Clone();
                            centerRightVolume.XPos = block.XEnd;
                            centerRightVolume.XSize = center.XEnd - centerRightVolume.XPos;
                            centerRightVolume.YSize = block.YSize;
                            centerRightVolume.ZSize = block.ZSize;
                            centerList.Add(centerRightVolume);
                        }

                        center.SetConsumed(true);
                    }
                    else//什么面都不是优先级最高的面，那么xyz三个方向都要用
                    {
                        // No face clear: the blocks of this level come from SelectByLevel and,
                        // when there are at least four, the ones at indices 3 and 2 (block5 and
                        // block6) drive the cuts. After this branch center is consumed and the
                        // break leaves the block loop, so the remaining blocks of this level are
                        // not visited.
                        var blocks_ = blockList.SelectByLevel(currentWeight);
                        if (blocks_.Count >= 4)
                        {
                            var block5 = blocks_[3];
                            var block6 = blocks_[2];

                            // The right strip starts at the farther of the two XEnds and takes
                            // block5's depth.
                            if (center.XEnd > Math.Max(block5.XEnd, block6.XEnd) + 0.0001f)//处于center右侧的虚拟空位
                            {
                                var right = center.Clone();
                                right.XPos = Math.Max(block5.XEnd, block6.XEnd);
                                right.XSize = center.XEnd - right.XPos;
                                right.ZSize = block5.ZSize;
                                centerList.Add(right);
                            }

                            if (center.YEnd - block5.YEnd > 0.0001f)
                            {
                                var top = center.Clone();
                                top.YPos = block5.YEnd;
                                top.YSize = center.YEnd - top.YPos;
                                top.XSize = Math.Min(block5.XEnd, block6.XEnd) - center.XPos;
                                top.ZSize = block5.ZSize;
                                top.LoadBearingLevel = block5.CuboidType.LoadBearingLevel;
                                centerList.Add(top);
                            }

                            // The gap between the two X ends is filled at the shorter block: if
                            // block5 reaches past block6 the gap takes block6's height and depth,
                            // otherwise block5's Y position and height with block6's level.
                            // Example: block5 ending at X 80 and block6 at 60 gives a gap X
                            // 60..80.
                            if (block5.XEnd > block6.XEnd + 0.0001f)
                            {
                                var bottom = center.Clone();
                                bottom.XPos = block6.XEnd;
                                bottom.XSize = block5.XEnd - block6.XEnd;
                                bottom.YSize = block6.YSize;
                                bottom.ZSize = block6.ZSize;
                                centerList.Add(bottom);
                            }
                            else
                            {
                                var centerDownVolume = center.Clone();
                                centerDownVolume.XPos = block5.XEnd;
                                centerDownVolume.XSize = block6.XEnd - block5.XEnd;
                                centerDownVolume.YPos = block5.YPos;
                                centerDownVolume.YSize = block5.YSize;
                                centerDownVolume.ZSize = block5.ZSize;
                                centerDownVolume.LoadBearingLevel = block6.LoadBearingLevel;
                                centerList.Add(centerDownVolume);
                            }

                            // cell starts at block5's origin with block5's width, a height equal
                            // to the difference of the two tops, and block6's depth.
                            var cell = center.Clone();
                            cell.XPos = block5.XPos;
                            cell.YPos = block5.YPos;
                            cell.ZPos = block5.ZPos;

                            cell.XSize = block5.XSize;
                            cell.YSize = block5.YEnd - block6.YEnd;
                            cell.ZSize = block6.ZSize;

                            var blocksInVoid = GetBlocksInside(cell, blockList);

                            // The cell is split only when the blocks wholly inside it fill less
                            // than its capacity; a full cell adds no pieces.
                            if (blocksInVoid.TotalVolume + 0.0001f < cell.Capacity)
                            {
                                var newVoidList = new VolumeList();
                                newVoidList.Add(cell);
                                ApplyBlocksToVolumes(ref newVoidList, blocksInVoid);
                                centerList.AddRange(newVoidList);
                            }
                        }

                        center.SetConsumed(true);

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 得到包含在空间以内的货物
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="aBlockList"></param>
        /// <returns></returns>
        private static BlockList GetBlocksInside(Volume volume, BlockList aBlockList)
        {
            // Blocks that volume.Contains accepts, in list order.
            var newBlockList_rtn = new BlockList();
            foreach (var aWuPin in aBlockList)
            {
                if (volume.Contains(aWuPin))
                {
                    newBlockList_rtn.Add(aWuPin);
                }
            }
            return newBlockList_rtn;
        }

        /// <summary>
        /// 判断当前第一个重物体对应的顶面，是不是所有重物体里最高的一个面
        /// </summary>
        /// <param name="aBlockList"></param>
        /// <param name="aWuPin"></param>
        /// <param name="type">从上到下，从左到右，从里到外数，顶视图(1)，右视图(2)，前视图(3)，底视图(4)，左视图(5)，后视图(6)</param>
        private static bool IsOuterFace(BlockList aBlockList, Block aWuPin, int type)
        {
            // Returns false as soon as a block with the same depth index lies wholly beyond one
            // end of aWuPin on one axis and straddles aWuPin's end on another; true otherwise,
            // including for type values outside 1 to 6. Type 1 looks beyond the Y end across XEnd,
            // 2 beyond the X end across YEnd, 3 beyond the Y end across ZEnd, 4 beyond the Z end
            // across YEnd, 5 beyond the X end across ZEnd, 6 beyond the Z end across XEnd.
            var isTopMostFaceValue = true;
            switch (type)
            {
                // Example: aWuPin spans X 0..50 and Y 0..40; a same-level block at Y 40 spanning X
                // 30..80 satisfies 30 < 50 < 80, so the result is false.
                case 1://找到顶视图里与aWuPin相对的物体，如果都高于aWuPin，说明位置合理，否则不合理
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex())
                            && (block.YPos >= aWuPin.YEnd - 0.0001f)
                            && (block.XPos + 0.0001f < aWuPin.XEnd)
                            && (aWuPin.XEnd < block.XEnd - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
                case 2:
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex()) && (block.XPos >= aWuPin.XPos + aWuPin.XSize - 0.0001f)
                            && (block.YPos + 0.0001f < aWuPin.YPos + aWuPin.YSize)
                            && (aWuPin.YPos + aWuPin.YSize < block.YPos + block.YSize - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
                case 3:
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex()) && (block.YPos >= aWuPin.YPos + aWuPin.YSize - 0.0001f)
                            && (block.ZPos + 0.0001f < aWuPin.ZPos + aWuPin.ZSize)
                            && (aWuPin.ZPos + aWuPin.ZSize < block.ZPos + block.ZSize - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
                case 4:
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex()) && (block.ZPos >= aWuPin.ZPos + aWuPin.ZSize - 0.0001f)
                            && (block.YPos + 0.0001f < aWuPin.YPos + aWuPin.YSize)
                            && (aWuPin.YPos + aWuPin.YSize < block.YPos + block.YSize - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
                case 5:
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex()) && (block.XPos >= aWuPin.XPos + aWuPin.XSize - 0.0001f)
                            && (block.ZPos + 0.0001f < aWuPin.ZPos + aWuPin.ZSize)
                            && (aWuPin.ZPos + aWuPin.ZSize < block.ZPos + block.ZSize - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
                case 6:
                    foreach (var block in aBlockList)
                    {
                        if ((block.GetDepthIndex() == aWuPin.GetDepthIndex()) && (block.ZPos >= aWuPin.ZPos + aWuPin.ZSize - 0.0001f)
                            && (block.XPos + 0.0001f < aWuPin.XPos + aWuPin.XSize)
                            && (aWuPin.XPos + aWuPin.XSize < block.XPos + block.XSize - 0.0001f))
                        {
                            isTopMostFaceValue = false;
                            break;
                        }
                    }
                    break;
            }
            return isTopMostFaceValue;
        }
        /// <summary>
        /// 平铺重心偏向z轴的虚拟空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="aBlockList"></param>
        private static void TileZBiasedVolumes(VolumeList volumes, BlockList aBlockList)
        {
            // Same level-by-level scheme as TileDefaultVolumes with cuts shaped around depth:
            // full-size strips right and left of the block, a front slab limited to the block's
            // width, then, by IsOuterFace types 3 and 4, a back slab and a space above.
            for (var currentWeight = 0; currentWeight < aBlockList.GetSupportLevel(); currentWeight++)
            {
                foreach (var aWuPin in aBlockList)
                {
                    if (aWuPin.GetDepthIndex() != currentWeight)
                    {
                        continue;
                    }

                    var volume = FindContainingVolume(volumes, aWuPin);
                    if (volume == null)
                    {
                        // Only this tiler falls back to an origin match when no unconsumed volume
                        // contains the block; if that also returns null, the next access throws
                        // and the callers' catch handles it.
                        volume = FindVolumeAtBlock(volumes, aWuPin);
                    }
                    //找出与当前重物相对的空间 依次切分成三个小块

                    if (volume.XEnd > aWuPin.XEnd + 0.0001f)
                    {
                        var centerRightVolume = volume.Clone();
                        centerRightVolume.XPos = aWuPin.XEnd;
                        centerRightVolume.XSize = volume.XEnd - aWuPin.XEnd;
                        volumes.Add(centerRightVolume);
                    }

                    if (volume.XPos < aWuPin.XPos - 0.0001f)
                    {
                        var centerLeftVolume = volume.Clone();
                        centerLeftVolume.XSize = aWuPin.XPos - volume.XPos;
                        volumes.Add(centerLeftVolume);
                    }

                    if (volume.ZPos < aWuPin.ZPos - 0.0001f)
                    {
                        var centerDownVolume = volume.Clone();
                        centerDownVolume.ZSize = aWuPin.ZPos - volume.ZPos;
                        centerDownVolume.XSize = aWuPin.XSize;
                        centerDownVolume.XPos = aWuPin.XPos;
                        volumes.Add(centerDownVolume);
                    }

                    if (IsOuterFace(aBlockList, aWuPin, 3))
                    {
                        if (volume.ZPos + volume.ZSize > aWuPin.ZPos + aWuPin.ZSize + 0.0001f)
                        {
                            var centerTopRightVolume = volume.Clone();
                            centerTopRightVolume.ZPos = aWuPin.ZPos + aWuPin.ZSize;
                            centerTopRightVolume.ZSize = volume.ZPos + volume.ZSize - (aWuPin.ZPos + aWuPin.ZSize);
                            centerTopRightVolume.XSize = aWuPin.XSize;
                            volumes.Add(centerTopRightVolume);
                        }

                        // The space above is as wide and deep as the block and carries the block's
                        // own LoadBearingLevel, or -1 when its cuboid cannot support.
                        if (volume.YPos + volume.YSize > aWuPin.YPos + aWuPin.YSize + 0.0001f)
                        {
                            var centerTopLeftVolume = volume.Clone();
                            centerTopLeftVolume.YPos = aWuPin.YPos + aWuPin.YSize;
                            centerTopLeftVolume.YSize = volume.YPos + volume.YSize - centerTopLeftVolume.YPos;
                            centerTopLeftVolume.XSize = aWuPin.XSize;
                            centerTopLeftVolume.ZSize = aWuPin.ZSize;
                            centerTopLeftVolume.LoadBearingLevel = aWuPin.LoadBearingLevel;
                            if (!aWuPin.CuboidType.CanSupport)
                            {
                                centerTopLeftVolume.LoadBearingLevel = -1;
                            }

                            volumes.Add(centerTopLeftVolume);
                        }

                        volume.SetConsumed(true);
                    }
                    else if (IsOuterFace(aBlockList, aWuPin, 4))
                    {
                        if (volume.YPos + volume.YSize > aWuPin.YPos + aWuPin.YSize + 0.0001f)
                        {
                            var centerTopLeftVolume = volume.Clone();
                            centerTopLeftVolume.YPos = aWuPin.YPos + aWuPin.YSize;
                            centerTopLeftVolume.YSize = volume.YPos + volume.YSize - (aWuPin.YPos + aWuPin.YSize);
                            centerTopLeftVolume.XSize = aWuPin.XSize;
                            centerTopLeftVolume.LoadBearingLevel = aWuPin.LoadBearingLevel;
                            if (!aWuPin.CuboidType.CanSupport)
                            {
                                centerTopLeftVolume.LoadBearingLevel = -1;
                            }

                            volumes.Add(centerTopLeftVolume);
                        }

                        if (volume.XPos + volume.XSize > aWuPin.XPos + aWuPin.XSize + 0.0001f)
                        {
                            var centerTopRightVolume = volume.Clone();
                            centerTopRightVolume.ZPos = aWuPin.ZPos + aWuPin.ZSize;
                            centerTopRightVolume.ZSize = volume.ZPos + volume.ZSize - centerTopRightVolume.ZPos;
                            centerTopRightVolume.YSize = aWuPin.YSize;
                            centerTopRightVolume.XSize = aWuPin.XSize;
                            volumes.Add(centerTopRightVolume);
                        }

                        volume.SetConsumed(true);
                    }
                    else
                    {
                        // As in TileDefaultVolumes, the blocks at indices 3 and 2 of the level
                        // drive the cuts, here along Z: a back slab beyond the farther ZEnd, a
                        // space above index 3 reaching to the nearer ZEnd, and the gap between
                        // their ZEnds. The volume is then consumed and this level's block loop
                        // stops.
                        var centerList = aBlockList.SelectByLevel(currentWeight);
                        if (centerList.Count >= 4)
                        {
                            var aNormalWuPin1 = centerList[3];
                            var aNormalWuPin2 = centerList[2];

                            if (volume.ZEnd - Math.Max(aNormalWuPin1.ZEnd, aNormalWuPin2.ZEnd) >
                                0.0001f)
                            {
                                var centerTopVolume = volume.Clone();
                                centerTopVolume.ZPos = Math.Max(aNormalWuPin1.ZEnd,
                                                                     aNormalWuPin2.ZEnd);
                                centerTopVolume.ZSize = volume.ZEnd - centerTopVolume.ZPos;
                                centerTopVolume.XSize = aNormalWuPin1.XSize;
                                volumes.Add(centerTopVolume);
                            }

                            if (volume.YEnd - aNormalWuPin1.YEnd > 0.0001f)
                            {
                                var centerDownVolume = volume.Clone();
                                centerDownVolume.YPos = aNormalWuPin1.YEnd;
                                centerDownVolume.YSize = volume.YEnd - centerDownVolume.YPos;
                                centerDownVolume.ZSize = Math.Min(aNormalWuPin1.ZEnd,
                                                                       aNormalWuPin2.ZEnd) -
                                                           volume.ZPos;
                                centerDownVolume.XSize = aNormalWuPin1.XSize;
                                centerDownVolume.LoadBearingLevel =
                                    aNormalWuPin1.LoadBearingLevel;
                                volumes.Add(centerDownVolume);
                            }

                            if (aNormalWuPin1.ZEnd > aNormalWuPin2.ZEnd + 0.0001f)
                            {
                                var centerBackVolume = volume.Clone();
                                centerBackVolume.ZPos = aNormalWuPin2.ZEnd;
                                centerBackVolume.ZSize = aNormalWuPin1.ZEnd - centerBackVolume.ZPos;
                                centerBackVolume.YSize = aNormalWuPin2.YSize;
                                centerBackVolume.XSize = aNormalWuPin2.XSize;
                                volumes.Add(centerBackVolume);
                            }
                            else
                            {
                                var centerFrontVolume = volume.Clone();
                                centerFrontVolume.ZPos = aNormalWuPin1.ZEnd;
                                centerFrontVolume.ZSize = aNormalWuPin2.ZEnd - aNormalWuPin1.ZEnd;
                                centerFrontVolume.YPos = aNormalWuPin1.YPos;
                                centerFrontVolume.YSize = aNormalWuPin1.YSize;
                                centerFrontVolume.XSize = aNormalWuPin1.XSize;
                                centerFrontVolume.LoadBearingLevel =
                                    aNormalWuPin2.LoadBearingLevel;
                                volumes.Add(centerFrontVolume);
                            }
                        }

                        volume.SetConsumed(true);

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 平铺重心偏向x轴的虚拟空位
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="aBlockList"></param>
        private static void TileXBiasedVolumes(VolumeList volumes, BlockList aBlockList)
        {
            // Same scheme with cuts shaped around width: the space above keeps the volume's full
            // width and depth, a left strip or else a front slab is cut, and IsOuterFace types 5
            // and 6 decide the right and back pieces. There is no origin fallback, so a block
            // outside every unconsumed volume leaves volume null and the access throws.
            for (var currentWeight = 0; currentWeight < aBlockList.GetSupportLevel(); currentWeight++)
            {
                foreach (var aWuPin in aBlockList)
                {
                    if (aWuPin.GetDepthIndex() != currentWeight)
                    {
                        continue;
                    }

                    var volume = FindContainingVolume(volumes, aWuPin);

                    //找出与当前重物相对的空间 依次切分成三个小块
                    if ((volume.YEnd > aWuPin.YEnd + 0.0001f))
                    {
                        var centerTopVolume = volume.Clone();
                        centerTopVolume.YPos = aWuPin.YEnd;
                        centerTopVolume.YSize = volume.YEnd - aWuPin.YEnd;
                        centerTopVolume.LoadBearingLevel = aWuPin.LoadBearingLevel;
                        if (!aWuPin.CuboidType.CanSupport)
                        {
                            centerTopVolume.LoadBearingLevel = -1; //不能让其叠
                        }
                        volumes.Add(centerTopVolume);
                    }

                    // Left strip and front slab are alternatives: the front slab is cut only when
                    // the block leaves no room on its left, and both take the block's height and
                    // one of its horizontal sizes.
                    if ((volume.XPos < aWuPin.XPos - 0.0001f))
                    {
                        var centerLeftVolume = volume.Clone();
                        centerLeftVolume.XSize = aWuPin.XPos - volume.XPos;
                        centerLeftVolume.YSize = aWuPin.YSize;
                        centerLeftVolume.ZSize = aWuPin.ZSize;
                        volumes.Add(centerLeftVolume);
                    }
                    else if (volume.ZPos < aWuPin.ZPos - 0.0001f)
                    {
                        var centerDownVolume = volume.Clone();
                        centerDownVolume.ZSize = aWuPin.ZPos - volume.ZPos;
                        centerDownVolume.YSize = aWuPin.YSize;
                        centerDownVolume.XSize = aWuPin.XSize;
                        centerDownVolume.XPos = aWuPin.XPos;
                        volumes.Add(centerDownVolume);
                    }

                    if (IsOuterFace(aBlockList, aWuPin, 5))
                    {
                        if (volume.ZEnd > aWuPin.ZEnd + 0.0001f)
                        {
                            var centerTopRightVolume = volume.Clone();
                            centerTopRightVolume.ZPos = aWuPin.ZEnd;
                            centerTopRightVolume.ZSize = volume.ZEnd - aWuPin.ZEnd;
                            centerTopRightVolume.YSize = aWuPin.YSize;
                            volumes.Add(centerTopRightVolume);
                        }

                        if (volume.XEnd > aWuPin.XEnd + 0.0001f)
                        {
                            var centerTopLeftVolume = volume.Clone();
                            centerTopLeftVolume.XPos = aWuPin.XEnd;
                            centerTopLeftVolume.XSize = volume.XEnd - aWuPin.XEnd;
                            centerTopLeftVolume.YPos = aWuPin.YPos;
                            centerTopLeftVolume.YSize = aWuPin.YSize;
                            centerTopLeftVolume.ZSize = aWuPin.ZEnd - volume.ZPos;
                            volumes.Add(centerTopLeftVolume);
                        }

                        volume.SetConsumed(true);
                    }
                    else if (IsOuterFace(aBlockList, aWuPin, 6))
                    {
                        if (volume.XEnd > aWuPin.XEnd + 0.0001f)
                        {
                            var centerTopRightVolume = volume.Clone();
                            centerTopRightVolume.XPos = aWuPin.XEnd;
                            centerTopRightVolume.XSize = volume.XEnd - aWuPin.XEnd;
                            centerTopRightVolume.YSize = aWuPin.YSize;
                            volumes.Add(centerTopRightVolume);
                        }
                        if (volume.ZEnd > aWuPin.ZEnd + 0.0001f)
                        {
                            var centerTopLeftVolume = volume.Clone();
                            centerTopLeftVolume.ZPos = aWuPin.ZEnd;
                            centerTopLeftVolume.ZSize = volume.ZEnd - aWuPin.ZEnd;
                            centerTopLeftVolume.YSize = aWuPin.YSize;
                            centerTopLeftVolume.XSize = aWuPin.XSize;
                            volumes.Add(centerTopLeftVolume);
                        }

                        volume.SetConsumed(true);
                    }
                    else
                    {
                        // Here the pieces around the blocks at indices 3 and 2 follow X: a back
                        // slab beyond the farther ZEnd as tall as index 3, a strip right of index
                        // 3 reaching to the nearer ZEnd, and the gap between their ZEnds.
                        var centerList = aBlockList.SelectByLevel(currentWeight);
                        if (centerList.Count >= 4)
                        {
                            var aNormalWuPin1 = centerList[3];
                            var aNormalWuPin2 = centerList[2];

                            if (volume.ZEnd - Math.Max(aNormalWuPin1.ZEnd, aNormalWuPin2.ZEnd) >
                                0.0001f)
                            {
                                var centerTopVolume = volume.Clone();
                                centerTopVolume.ZPos = Math.Max(aNormalWuPin1.ZEnd,
                                                                     aNormalWuPin2.ZEnd);
                                centerTopVolume.ZSize = volume.ZEnd - centerTopVolume.ZPos;
                                centerTopVolume.YSize = aNormalWuPin1.YSize;
                                volumes.Add(centerTopVolume);
                            }

                            if (volume.XEnd - aNormalWuPin1.XEnd > 0.0001f)
                            {
                                var centerDownVolume = volume.Clone();
                                centerDownVolume.XPos = aNormalWuPin1.XEnd;
                                centerDownVolume.XSize = volume.XEnd - centerDownVolume.XPos;
                                centerDownVolume.ZSize = Math.Min(aNormalWuPin1.ZEnd,
                                                                       aNormalWuPin2.ZEnd) -
                                                           volume.ZPos;
                                centerDownVolume.YSize = aNormalWuPin1.YSize;
                                volumes.Add(centerDownVolume);
                            }

                            if (aNormalWuPin1.ZEnd > aNormalWuPin2.ZEnd + 0.0001f)
                            {
                                var centerBackVolume = volume.Clone();
                                centerBackVolume.ZPos = aNormalWuPin2.ZEnd;
                                centerBackVolume.ZSize = aNormalWuPin1.ZEnd - centerBackVolume.ZPos;
                                centerBackVolume.YSize = aNormalWuPin2.YSize;
                                centerBackVolume.XSize = aNormalWuPin2.XSize;
                                volumes.Add(centerBackVolume);
                            }
                            else
                            {
                                var centerFrontVolume = volume.Clone();
                                centerFrontVolume.ZPos = aNormalWuPin1.ZEnd;
                                centerFrontVolume.ZSize = aNormalWuPin2.ZEnd - aNormalWuPin1.ZEnd;
                                centerFrontVolume.XPos = aNormalWuPin1.XPos;
                                centerFrontVolume.XSize = aNormalWuPin1.XSize;
                                centerFrontVolume.YSize = aNormalWuPin1.YSize;
                                volumes.Add(centerFrontVolume);
                            }
                        }

                        volume.SetConsumed(true);

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 根据Block找出包含它的Volume
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="aWuPin"></param>
        /// <returns></returns>
        private static Volume FindContainingVolume(VolumeList volumes, Block aWuPin)
        {
            // First unconsumed volume, in list order, whose Contains accepts the block, or null.
            foreach (var volume in volumes)
            {
                if ((volume.IsConsumed() == false) && (volume.Contains(aWuPin)))
                {
                    return volume;
                }
            }
            return null;
        }
        /// <summary>
        /// 模糊匹配
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="wuPin"></param>
        /// <returns></returns>
        private static Volume FindVolumeAtOrigin(VolumeList volumes, Block wuPin)
        {
            // Matches on the sum of the three absolute differences below 0.00001, tighter than
            // FindVolumeAtBlock's per-axis 0.0001: offsets of 0.000004 on each axis sum to
            // 0.000012 and fail here but pass there.
            foreach (var volume in volumes)
            {
                if ((volume.IsConsumed() == false)
                    && ((Math.Abs(volume.XPos - wuPin.XPos) + Math.Abs(volume.YPos - wuPin.YPos)
                         + Math.Abs(volume.ZPos - wuPin.ZPos)) < 0.00001f))
                {
                    return volume;
                }
            }
            return null;
        }

        /// <summary>
        /// 依据block的XYZ关系，切分空位
        /// </summary>
        /// <param name="voidList"></param>
        /// <param name="wuPins"> </param>
        internal static void ApplyBlocksToVolumes(ref VolumeList voidList, BlockList wuPins)
        {
            // Blocks are applied in list order; each cuts the unconsumed volume whose origin
            // coincides with its own, and blocks with no such volume are skipped. Order matters
            // because pieces from one cut supply the origins later blocks match, such as the side
            // piece starting at the first block's XEnd.
            foreach (var aheadWuPin in wuPins)
            {
                //找到aWuPin 对应的 aVolumePackage
                var v = FindVolumeAtOrigin(voidList, aheadWuPin);

                if (v != null)
                {
                    SplitVolumeByBlock(ref voidList, v, aheadWuPin, wuPins);
                }
            }
        }

        /// <summary>
        /// 将超出范围或与货物重叠的空位标记为已用
        /// </summary>
        /// <param name="volumes"></param>
        /// <param name="blocks"></param>
        /// <param name="bounds"></param>
        internal static void MarkIntersectedVolumes(VolumeList volumes, BlockList blocks, Volume bounds)
        {
            // Marks consumed, without removing, each volume that leaves bounds by more than 0.0001
            // on any side or that OverlapsVolume reports against any block; with bounds null only
            // the overlap test applies, and volumes already consumed are skipped.
            foreach (var volume in volumes)
            {
                if (volume.IsConsumed())
                {
                    continue;
                }

                if (bounds != null)
                {
                    if (volume.XPos < bounds.XPos - 0.0001f ||
                        volume.XPos + volume.XSize > bounds.XPos + bounds.XSize + 0.0001f ||
                        volume.YPos < bounds.YPos - 0.0001f ||
                        volume.YPos + volume.YSize > bounds.YPos + bounds.YSize + 0.0001f ||
                        volume.ZPos < bounds.ZPos - 0.0001f ||
                        volume.ZPos + volume.ZSize > bounds.ZPos + bounds.ZSize + 0.0001f)
                    {
                        volume.SetConsumed(true);
                        continue;
                    }
                }

                foreach (var block in blocks)
                {
                    if (volume.OverlapsVolume(block))
                    {
                        volume.SetConsumed(true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 根据每个block将整个长方形切割成更小份数的长方形
        /// </summary>
        /// <param name="voidList"></param>
        /// <param name="registeredVolume"></param>
        /// <param name="blocks"></param>
        /// <param name="blockList"></param>
        private static void SplitVolumeByBlock(ref VolumeList voidList, Volume registeredVolume, Block blocks, BlockList blockList)
        {
            // Depth-first is used when the block's XEnd falls strictly inside another block lying
            // wholly in the volume: a width-first side piece would run the full depth from XEnd
            // and cut through that block, so the side piece is kept to the block's depth instead.
            if (GetSplitMode(blocks, blockList, registeredVolume) == 0)
            {
                SplitDepthFirst(ref voidList, registeredVolume, blocks);
                return;
            }

            SplitWidthFirst(ref voidList, registeredVolume, blocks);
        }

        private static void SplitDepthFirst(ref VolumeList resultVoidList, Volume registeredVolume, Block blocks)
        {
            // Replaces registeredVolume by up to three pieces, with the block at the volume's
            // origin as ApplyBlocksToVolumes matches it: a back slab from the block's ZEnd across
            // full width and height, a side piece from its XEnd as deep as the block, and a space
            // above as wide and deep as the block. Example: volume 100 x 80 x 120 and block 40 x
            // 30 x 50 give back 100 x 80 x 70, side 60 x 80 x 50 and top 40 x 50 x 50.
            resultVoidList.Remove(registeredVolume);

            var leftVolume = registeredVolume.Clone();
            leftVolume.ZPos = blocks.ZEnd;
            leftVolume.ZSize = registeredVolume.ZSize - blocks.ZSize;

            if (leftVolume.ZSize > 0.00001f)
            {
                resultVoidList.Add(leftVolume);
            }

            var frontVolume = registeredVolume.Clone();
            frontVolume.XPos = blocks.XEnd;
            frontVolume.XSize = registeredVolume.XSize - blocks.XSize;
            frontVolume.ZSize = blocks.ZSize;

            if (frontVolume.Capacity > 0.00001f)
            {
                resultVoidList.Add(frontVolume);
            }

            var topVolume = registeredVolume.Clone();
            topVolume.YPos = blocks.YEnd;
            topVolume.YSize = registeredVolume.YEnd - blocks.YEnd;
            topVolume.XSize = blocks.XSize;
            topVolume.ZSize = blocks.ZSize;
            // The space above takes the block's cuboid level and is consumed at once when the
            // cuboid cannot support, so no later search picks it; pieces with no positive depth or
            // capacity are dropped.
            topVolume.LoadBearingLevel = blocks.CuboidType.LoadBearingLevel;

            if (!blocks.CuboidType.CanSupport)
            {
                topVolume.SetConsumed(true);
            }

            if (topVolume.Capacity > 0.00001f)
            {
                resultVoidList.Add(topVolume);
            }
        }

        /// <summary>
        /// 先沿X方向切分空位
        /// </summary>
        /// <param name="resultVoidList"></param>
        /// <param name="registeredVolume"></param>
        /// <param name="blocks"></param>
        private static void SplitWidthFirst(ref VolumeList resultVoidList, Volume registeredVolume, Block blocks)
        {
            // Same three pieces with the roles swapped: the side piece from the block's XEnd spans
            // the full depth and height, and the back slab is limited to the block's width. With
            // volume 100 x 80 x 120 and block 40 x 30 x 50, the side piece is 60 x 80 x 120 and
            // the back slab 40 x 80 x 70.
            resultVoidList.Remove(registeredVolume);

            var frontVolume = registeredVolume.Clone();
            frontVolume.XPos = blocks.XEnd;
            frontVolume.XSize = registeredVolume.XSize - blocks.XSize;

            if (frontVolume.Capacity > 0.00001f)
            {
                resultVoidList.Add(frontVolume);
            }

            var leftVolume = registeredVolume.Clone();
            leftVolume.ZPos = blocks.ZEnd;
            leftVolume.ZSize = registeredVolume.ZSize - blocks.ZSize;
            leftVolume.XSize = blocks.XSize;

            if (leftVolume.ZSize > 0.00001f)
            {
                resultVoidList.Add(leftVolume);
            }

            var topVolume = registeredVolume.Clone();
            topVolume.YPos = blocks.YEnd;
            topVolume.YSize = registeredVolume.YEnd - blocks.YEnd;
            topVolume.XSize = blocks.XSize;
            topVolume.ZSize = blocks.ZSize;
            topVolume.LoadBearingLevel = blocks.CuboidType.LoadBearingLevel;

            if (!blocks.CuboidType.CanSupport)
            {
                topVolume.SetConsumed(true);
            }

            if (topVolume.Capacity > 0.00001f)
            {
                resultVoidList.Add(topVolume);
            }
        }

        /// <summary>
        /// Volume对应的Block的切分方式，0表示block的右侧面落在Volume内其它block的中间
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="bList"></param>
        /// <param name="registeredVolume"></param>
        /// <returns></returns>
        private static int GetSplitMode(Block blocks, BlockList bList, Volume registeredVolume)
        {
            // Returns 0 at the first block inside the volume whose X range strictly contains this
            // block's XEnd with 0.00001 margin; otherwise 1.
            foreach (var insideBlock in GetBlocksWithin(registeredVolume, bList))
            {
                if ((blocks.XEnd > (insideBlock.XPos + 0.00001f)) && (blocks.XEnd < (insideBlock.XEnd - 0.00001f)))
                {
                    return 0;
                }
            }

            return 1;
        }

        /// <summary>
        /// 得到包含在Volume内的Block数组
        /// </summary>
        /// <param name="registeredVolume"></param>
        /// <param name="aBlockList"></param>
        /// <returns></returns>
        private static BlockList GetBlocksWithin(Volume registeredVolume, BlockList aBlockList)
        {
            // Blocks lying wholly inside the volume on all three axes, allowing 0.00001 overhang
            // at each face.
            var result = new BlockList();
            foreach (var block in aBlockList)
            {
                if ((block.XPos + 0.00001f > registeredVolume.XPos)
                     && (block.XEnd < registeredVolume.XEnd + 0.00001f)
                     && (block.YPos + 0.00001f > registeredVolume.YPos)
                     && (block.YEnd < registeredVolume.YEnd + 0.00001f)
                     && (block.ZPos + 0.00001f > registeredVolume.ZPos)
                     && (block.ZEnd < registeredVolume.ZEnd + 0.00001f))
                {
                    result.Add(block);
                }
            }

            return result;
        }
    }
}
