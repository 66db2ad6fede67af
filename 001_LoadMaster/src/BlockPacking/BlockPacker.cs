using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using LoadMaster.Compute.BaseType;

namespace BlockPacking
{
    internal class BlockPacker : BlockPlanning.IBlockPlanner
    {
        /// <summary>
        /// Packing a volume with cuboid blocks within the weight limit
        /// </summary>
        /// <param name="plan">Parameters of the volume for packing</param>
        /// <returns>Cuboid blocks for packing</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(CargoLoading.VolumeLoadPlan plan)
        {
            PackageList packages = plan.GetPackages();
            Volume volume = plan.GetVolume();
            float remainingWeight = plan.GetClearance();
            // The sort order decides which packages take the front of the volume first. Any other
            // fill mode keeps the incoming order.
            switch (plan.GetPrimaryDirection())
            {
                case LoadMaster.Compute.FillMode.BestFit:
                    packages.SortByFit(volume);
                    break;
                case LoadMaster.Compute.FillMode.Sequence:
                    packages.SortBySequenceAndSize();
                    break;
            }
            // Working on a clone keeps the plan's own volume unchanged while the front is moved
            // back block by block.
            Volume remainingVolume = volume.Clone();
            Volume sideVolume = null;
            BlockList blockList = new BlockList();
            foreach (Package package in packages)
            {
                // Each pass either removes cuboids from the quantity, closes the side space, or
                // breaks. That is what ends the loop. A zero count closes the side space before
                // the base path breaks out.
                while (package.Quantity != 0)
                {
                    // The small epsilon keeps an exact weight ratio from truncating one short when
                    // the float division lands just below it. For example, 90 / 30 computed as
                    // 2.99999 still yields 3. Remaining weight 100 with weight 30 yields 3, and
                    // the package quantity caps it further.
                    int count = Math.Min(package.Quantity, (int)((remainingWeight + 0.0001f) / package.Weight));
                    if (sideVolume == null)
                    {
                        BlockList newBlocks = CreateBaseBlocks(remainingVolume, package, count);
                        if (newBlocks == null || newBlocks.Count <= 0)
                        {
                            // Nothing more of this package fits the remaining volume or weight, so
                            // the next package is tried with the spaces as they are.
                            break;
                        }
                        package.Quantity -= newBlocks.TotalNumber;
                        remainingWeight -= newBlocks.TotalWeight;
                        PlaceBaseBlocks(ref remainingVolume, ref sideVolume, newBlocks);
                        blockList.AddRange(newBlocks);
                    }
                    else
                    {
                        Block block = CreateSideBlock(remainingVolume, sideVolume, package, count);
                        if (block == null)
                        {
                            // No block fits the side space, so it is dropped. The next pass then
                            // tries full-width base blocks in the remaining volume instead.
                            sideVolume = null;
                        }
                        else
                        {
                            package.Quantity -= block.CuboidNum;
                            remainingWeight -= block.Weight;
                            PlaceSideBlock(ref remainingVolume, ref sideVolume, block);
                            blockList.Add(block);
                        }
                    }
                }
            }
            return blockList;
        }

        /// <summary>
        /// Creating cuboid blocks across the full width of the remaining volume
        /// </summary>
        /// <param name="volume">Remaining volume of the container</param>
        /// <param name="package">Package for packing</param>
        /// <param name="count">Number of the cuboids in the package for packing</param>
        /// <returns>Cuboid blocks for packing</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList CreateBaseBlocks(Volume volume, Package package, int count)
        {
            BlockList blockList = new BlockList();
            if (count < 1 || !volume.CanLoadInto(package, true))
            {
                return blockList;
            }
            if (package.CuboidsForUse.Count == 2)
            {
                Cuboid firstCuboid = package.CuboidsForUse[0];
                Cuboid secondCuboid = package.CuboidsForUse[1];
                if (volume.HasAtLeastSizeOf(firstCuboid) && volume.HasAtLeastSizeOf(secondCuboid))
                {
                    int firstCount = 0;
                    int secondCount = 0;
                    FindBestCombination(volume.XSize, firstCuboid.XSize, secondCuboid.XSize, ref firstCount, ref secondCount);
                    blockList = CreateMixedBlocks(volume.ZSize, firstCuboid, firstCount, secondCuboid, secondCount, count);
                }
                else
                {
                    if (volume.HasAtLeastSizeOf(firstCuboid))
                    {
                        int perRow = (int)(volume.XSize / firstCuboid.XSize + 0.0001f);
                        blockList = CreateSingleBlock(volume.ZSize, firstCuboid, perRow, count);
                        return blockList;
                    }
                    if (volume.HasAtLeastSizeOf(secondCuboid))
                    {
                        int perRow = (int)(volume.XSize / secondCuboid.XSize + 0.0001f);
                        blockList = CreateSingleBlock(volume.ZSize, secondCuboid, perRow, count);
                    }
                }
            }
            else if (volume.HasAtLeastSizeOf(package.CuboidsForUse[0]))
            {
                int perRow = (int)(volume.XSize / package.CuboidsForUse[0].XSize + 0.0001f);
                blockList = CreateSingleBlock(volume.ZSize, package.CuboidsForUse[0], perRow, count);
            }
            return blockList;
        }

        /// <summary>
        /// Creating cuboid blocks from a combination of two cuboid orientations
        /// </summary>
        /// <param name="length">Length of the container</param>
        /// <param name="firstCuboid">Cuboid one</param>
        /// <param name="firstCount">Number of the cuboid one per row</param>
        /// <param name="secondCuboid">Cuboid two</param>
        /// <param name="secondCount">Number of the cuboid two per row</param>
        /// <param name="count">Number of the cuboids for creating blocks</param>
        /// <returns>Cuboid blocks for packing</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList CreateMixedBlocks(float length, Cuboid firstCuboid, int firstCount, Cuboid secondCuboid, int secondCount, int count)
        {
            BlockList blockList = new BlockList();
            if (firstCount == 0)
            {
                blockList = CreateSingleBlock(length, secondCuboid, secondCount, count);
            }
            else if (secondCount == 0)
            {
                blockList = CreateSingleBlock(length, firstCuboid, firstCount, count);
            }
            else
            {
                blockList = CreateTwoColumnBlocks(length, firstCuboid, firstCount, secondCuboid, secondCount, count);
            }
            return blockList;
        }

        /// <summary>
        /// Creating two cuboid blocks side by side, adding rows to the shorter one in turn
        /// </summary>
        /// <param name="length">Length of the container</param>
        /// <param name="firstCuboid">Cuboid one</param>
        /// <param name="firstCount">Number of the cuboid one per row</param>
        /// <param name="secondCuboid">Cuboid two</param>
        /// <param name="secondCount">Number of the cuboid two per row</param>
        /// <param name="count">Number of the cuboids for creating blocks</param>
        /// <returns>Cuboid blocks for packing</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList CreateTwoColumnBlocks(float length, Cuboid firstCuboid, int firstCount, Cuboid secondCuboid, int secondCount, int count)
        {
            BlockList blockList = new BlockList();
            float firstLength = 0f;
            float secondLength = 0f;
            int firstRows = 0;
            int secondRows = 0;
            while (true)
            {
                // The shorter column gets the next row, so the two columns grow about evenly. With
                // equal lengths the second column goes first.
                if (secondLength > firstLength)
                {
                    // The loop stops as soon as the chosen column cannot take a full row or would
                    // reach the length. The other column is not tried afterwards. The test is >=,
                    // so a row that exactly reaches the length is refused.
                    if (count < firstCount || firstLength + firstCuboid.ZSize >= length)
                    {
                        break;
                    }
                    firstRows++;
                    firstLength += firstCuboid.ZSize;
                    count -= firstCount;
                }
                else
                {
                    if (count < secondCount || secondLength + secondCuboid.ZSize >= length)
                    {
                        break;
                    }
                    secondRows++;
                    secondLength += secondCuboid.ZSize;
                    count -= secondCount;
                }
            }
            float xOffset = 0f;
            if (firstRows > 0)
            {
                Block firstBlock = new Block(firstCuboid, firstCount, 1, firstRows, 0f, 0f, 0f);
                blockList.Add(firstBlock);
                // The second column starts right after the first. When the first column got no
                // rows, the second starts at zero.
                xOffset += firstBlock.XSize;
            }
            if (secondRows > 0)
            {
                Block secondBlock = new Block(secondCuboid, secondCount, 1, secondRows, xOffset, 0f, 0f);
                blockList.Add(secondBlock);
            }
            return blockList;
        }

        /// <summary>
        /// Creating a cuboid block of one cuboid orientation
        /// </summary>
        /// <param name="length">Length of the container</param>
        /// <param name="cuboid">Cuboid one</param>
        /// <param name="perRow">Number of cuboids per row</param>
        /// <param name="count">Number of cuboids to pack</param>
        /// <returns>Cuboid blocks for packing</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static BlockList CreateSingleBlock(float length, Cuboid cuboid, int perRow, int count)
        {
            BlockList blockList = new BlockList();
            float zOffset = 0f;
            // Rows are limited both by the length and by whole rows of the count. For example,
            // length 12000, depth 1200, count 25 and 3 per row give min(10, 8) = 8 rows. Cuboids
            // left over after full rows are not placed here.
            int rows = Math.Min((int)(length / cuboid.ZSize + 0.0001f), count / perRow);
            if (rows > 0)
            {
                Block block = new Block(cuboid, perRow, 1, rows, 0f, 0f, 0f);
                blockList.Add(block);
                count -= block.CuboidNum;
                zOffset += block.ZSize;
                length -= block.ZSize;
            }
            else
            {
                Block partialBlock = new Block(cuboid, count, 1, 1, 0f, 0f, zOffset);
                blockList.Add(partialBlock);
            }
            return blockList;
        }

        /// <summary>
        /// Searching the combination of two cuboid sizes that fills the length best
        /// </summary>
        /// <param name="length">Length to fill</param>
        /// <param name="firstSize">Size of cuboid one</param>
        /// <param name="secondSize">Size of cuboid two</param>
        /// <param name="firstCount">Best number of cuboid one</param>
        /// <param name="secondCount">Best number of cuboid two</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FindBestCombination(float length, float firstSize, float secondSize, ref int firstCount, ref int secondCount)
        {
            // Upper bounds for each count, with the epsilon so an exact fit is not lost to
            // rounding. For example, 2400 / 800 gives 3.
            int maxFirst = (int)(length / firstSize + 0.0001f);
            int maxSecond = (int)(length / secondSize + 0.0001f);
            float bestLength = 0f;
            for (int i = 0; i <= maxFirst; i++)
            {
                // The inner loop stops at the first overshoot, because the total only grows with
                // j.
                for (int j = 0; j <= maxSecond; j++)
                {
                    float totalLength = i * firstSize + j * secondSize;
                    if (totalLength > length + 0.0001f)
                    {
                        break;
                    }
                    // Only a strictly longer fill replaces the best. Ties keep the first found,
                    // which is the one with fewer of the first size. For length 2400 with sizes
                    // 800 and 1200, (0, 2) is found before (3, 0) and is kept. Both counts stay as
                    // passed in if nothing fits.
                    if (totalLength > bestLength + 0.0001f)
                    {
                        bestLength = totalLength;
                        firstCount = i;
                        secondCount = j;
                    }
                }
            }
        }

        /// <summary>
        /// Searching the widest cuboid block that fits into the side space
        /// </summary>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="package">Package for packing</param>
        /// <param name="count">Number of cuboids to pack</param>
        /// <returns>Cuboid block for packing, or null if none fits</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Block CreateSideBlock(Volume remainingVolume, Volume sideVolume, Package package, int count)
        {
            // The side space is narrower than the package's smaller footprint side, so no
            // orientation can fit and the search is skipped.
            if (count < 1 || sideVolume.XSize < Math.Min(package.Length, package.Width) - 0.0001f)
            {
                return null;
            }
            Block bestBlock = null;
            for (int i = 0; i < package.CuboidsForUse.Count; i++)
            {
                Cuboid cuboid = package.CuboidsForUse[i];
                int perRow = (int)(sideVolume.XSize / cuboid.XSize + 0.0001f);
                // A block may reach past the side space into the remaining volume behind it, so
                // the depth limit is the sum of both.
                if (perRow > 0 && cuboid.ZSize < sideVolume.ZSize + remainingVolume.ZSize + 0.0001f)
                {
                    // Fewer cuboids than fill one row go into a single partial row.
                    if (count < perRow)
                    {
                        Block candidate = new Block(cuboid, count, 1, 1, 0f, 0f, 0f);
                        // Among the orientations the widest block wins. An equal width keeps the
                        // earlier orientation.
                        if (bestBlock == null || bestBlock.XSize < candidate.XSize - 0.0001f)
                        {
                            bestBlock = candidate;
                        }
                    }
                    else
                    {
                        int rows = (int)(sideVolume.ZSize / cuboid.ZSize + 0.0001f);
                        rows = Math.Min(count / perRow, rows);
                        // One row more than fits the side space is taken when it still fits the
                        // combined depth and enough cuboids are left. PlaceSideBlock then handles
                        // the overhang.
                        if ((rows + 1) * cuboid.ZSize < sideVolume.ZSize + remainingVolume.ZSize + 0.0001f && (rows + 1) * perRow <= count)
                        {
                            Block candidate = new Block(cuboid, perRow, 1, rows + 1, 0f, 0f, 0f);
                            if (bestBlock == null || bestBlock.XSize < candidate.XSize - 0.0001f)
                            {
                                bestBlock = candidate;
                            }
                        }
                        else
                        {
                            Block candidate = new Block(cuboid, perRow, 1, rows, 0f, 0f, 0f);
                            if (bestBlock == null || bestBlock.XSize < candidate.XSize - 0.0001f)
                            {
                                bestBlock = candidate;
                            }
                        }
                    }
                }
            }
            return bestBlock;
        }

        /// <summary>
        /// Placing a block into the side space and updating the remaining spaces
        /// </summary>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="block">Cuboid block for packing</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceSideBlock(ref Volume remainingVolume, ref Volume sideVolume, Block block)
        {
            // A side space at the left wall gets the block at its start. Otherwise the block is
            // pushed to the far end of the side space.
            if (sideVolume.XPos < remainingVolume.XPos + 0.0001f)
            {
                block.Translate(sideVolume.XPos, sideVolume.YPos, sideVolume.ZPos);
            }
            else
            {
                block.Translate(sideVolume.XEnd - block.XSize, sideVolume.YPos, sideVolume.ZPos);
            }
            // While the block is shallower than the side space, the side space only shrinks in
            // depth and the remaining volume stays as it is.
            if (sideVolume.ZSize > block.ZSize)
            {
                sideVolume.ZPos += block.ZSize;
                sideVolume.ZSize -= block.ZSize;
                return;
            }
            bool atRightWall = true;
            if (sideVolume.XPos < remainingVolume.XPos + 0.0001f)
            {
                atRightWall = false;
            }
            // The block sticks out into the remaining volume. For example, a side depth of 1000
            // and a block depth of 1200 give an overhang of 200. A new side space 200 deep opens
            // beside the block, and the remaining volume starts 200 further back.
            float overhang = block.ZSize - sideVolume.ZSize;
            sideVolume = remainingVolume.Clone();
            sideVolume.ZSize = overhang;
            sideVolume.XSize = remainingVolume.XSize - block.XSize;
            if (!atRightWall)
            {
                // The new side space sits on the side opposite the block. It is moved to the right
                // wall when the block is on the left.
                sideVolume.XPos = remainingVolume.XEnd - sideVolume.XSize;
            }
            remainingVolume.ZSize -= overhang;
            remainingVolume.ZPos += overhang;
        }

        /// <summary>
        /// Placing full-width blocks and updating the remaining spaces
        /// </summary>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="blocks">Cuboid blocks for packing</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceBaseBlocks(ref Volume remainingVolume, ref Volume sideVolume, BlockList blocks)
        {
            // Blocks are built at the origin and are moved to the front corner of the remaining
            // volume here.
            blocks.ShiftBlocks(remainingVolume.XPos, remainingVolume.YPos, remainingVolume.ZPos);
            if (blocks.Count == 1)
            {
                // A single block leaves a side space to its right, as deep as the block. The
                // remaining volume starts behind it.
                sideVolume = remainingVolume.Clone();
                sideVolume.XPos = blocks[0].XEnd;
                sideVolume.XSize = remainingVolume.XEnd - sideVolume.XPos;
                sideVolume.ZSize = blocks[0].ZSize;
                remainingVolume.ZPos += sideVolume.ZSize;
                remainingVolume.ZSize -= sideVolume.ZSize;
                return;
            }
            if (blocks.Count == 2)
            {
                // The second block is pushed against the right wall, so any slack in width lies
                // between the two columns.
                blocks[1].XPos = remainingVolume.XEnd - blocks[1].XSize;
                // The side space covers the part behind the shorter column, up to the end of the
                // longer one. The remaining volume starts behind the longer column.
                if (blocks[0].ZSize > blocks[1].ZSize + 0.0001f)
                {
                    sideVolume = remainingVolume.Clone();
                    sideVolume.ZSize = blocks[0].ZSize - blocks[1].ZSize;
                    sideVolume.XPos = blocks[0].XEnd;
                    sideVolume.XSize = remainingVolume.XEnd - sideVolume.XPos;
                    sideVolume.ZPos = blocks[1].ZEnd;
                    remainingVolume.ZPos += blocks[0].ZSize;
                    remainingVolume.ZSize -= blocks[0].ZSize;
                    return;
                }
                sideVolume = remainingVolume.Clone();
                sideVolume.ZSize = blocks[1].ZSize - blocks[0].ZSize;
                sideVolume.XSize = remainingVolume.XSize - blocks[1].XSize;
                sideVolume.ZPos = blocks[0].ZEnd;
                remainingVolume.ZPos += blocks[1].ZSize;
                remainingVolume.ZSize -= blocks[1].ZSize;
            }
        }

        /// <summary>
        /// Sorting the blocks and computing the spaces left around them
        /// </summary>
        /// <param name="blocks">Cuboid blocks for packing</param>
        /// <param name="container">Volume of the container</param>
        /// <param name="freeSpaces">Free spaces for further packing</param>
        /// <param name="topSpaces">Spaces above the blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces between the blocks</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LayoutBlocks(ref BlockList blocks, Volume container, ref VolumeList freeSpaces, ref VolumeList topSpaces, ref VolumeList leftoverSpaces)
        {
            foreach (Block block in blocks)
            {
                // The key orders blocks front to back and then left to right within equal depth,
                // assuming x stays far below the factor of one million.
                block.SortKey = block.ZPos * 1000000f + block.XPos;
            }
            blocks.Sort();
            BuildSpaces(ref blocks, container, ref freeSpaces, ref topSpaces, ref leftoverSpaces);
        }

        /// <summary>
        /// Computing the spaces left around the blocks, layer by layer
        /// </summary>
        /// <param name="blocks">Cuboid blocks for packing</param>
        /// <param name="container">Volume of the container</param>
        /// <param name="freeSpaces">Free spaces for further packing</param>
        /// <param name="topSpaces">Spaces above the blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces between the blocks</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BuildSpaces(ref BlockList blocks, Volume container, ref VolumeList freeSpaces, ref VolumeList topSpaces, ref VolumeList leftoverSpaces)
        {
            // This copy is kept so that the unchanged block positions can be restored if a layer
            // fits no known space.
            BlockList originalBlocks = blocks.Clone();
            Volume remainingVolume = container.Clone();
            Volume sideVolume = null;
            List<BlockList> layers = GroupByZ(blocks);
            for (int i = 0; i < layers.Count; i++)
            {
                BlockList layer = layers[i];
                Block firstBlock = layer[0];
                bool blocked = false;
                // The side space counts as closed when the next layer starts inside this layer's
                // depth to its right, or when the previous layer lies further right and reaches
                // past this layer's start.
                if (i + 1 < layers.Count && layers[i + 1][0].ZPos < layers[i][0].ZEnd - 0.0001f && layers[i + 1].MinXOccupied > layers[i].MaxXOccupied - 0.0001f)
                {
                    blocked = true;
                }
                if (i - 1 >= 0 && layers[i - 1].MinXOccupied > layers[i].MaxXOccupied + 0.0001f && layers[i - 1].MaxZOccupied > layers[i].MinZOccupied + 0.0001f)
                {
                    blocked = true;
                }
                // A layer whose first block sits exactly at the front corner of the remaining
                // volume starts a new front.
                if (Math.Abs(firstBlock.XPos - remainingVolume.XPos) < 0.0001f && Math.Abs(firstBlock.YPos - remainingVolume.YPos) < 0.0001f && Math.Abs(firstBlock.ZPos - remainingVolume.ZPos) < 0.0001f)
                {
                    PlaceLayerAtFront(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces, blocked);
                }
                else
                {
                    // A layer starting at the side space's depth is placed into the side space.
                    if (sideVolume != null && Math.Abs(firstBlock.ZPos - sideVolume.ZPos) < 0.0001f)
                    {
                        PlaceLayerInSide(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces, blocked);
                    }
                    else
                    {
                        // Any other layout cannot be followed. All layer changes and spaces are
                        // discarded, and only the volume beyond the deepest block and one gap in
                        // front are reported.
                        blocks = originalBlocks;
                        leftoverSpaces = new VolumeList();
                        freeSpaces = new VolumeList();
                        remainingVolume.ZSize = remainingVolume.ZEnd - blocks.MaxZOccupied;
                        remainingVolume.ZPos = blocks.MaxZOccupied;
                        sideVolume = null;
                        Volume gap = FindGapAbove(container, blocks);
                        if (gap == null)
                        {
                            break;
                        }
                        freeSpaces.Add(gap);
                        break;
                    }
                }
            }
            if (remainingVolume != null)
            {
                // The remaining volume is never null here, so the free spaces always hold at least
                // one entry. MoveWallSpaces relies on that.
                freeSpaces.Add(remainingVolume);
            }
            // A side space with no extent is not reported.
            if (sideVolume != null && !sideVolume.IsDegenerate())
            {
                freeSpaces.Add(sideVolume);
            }
            MoveWallSpaces(ref freeSpaces, ref leftoverSpaces);
            foreach (Block block in blocks)
            {
                // Every block gets the space straight above it, up to the container top.
                Volume topSpace = new Volume(block.XPos, block.YEnd, block.ZPos, block.XSize, container.YEnd - block.YEnd, block.ZSize, 255);
                topSpaces.Add(topSpace);
            }
            // Merging runs last, after wall spaces have been moved out.
            leftoverSpaces.MergeZSimilarNeighbours();
        }

        /// <summary>
        /// Searching the free space in front of the last block that is not covered by another block
        /// </summary>
        /// <param name="container">Volume of the container</param>
        /// <param name="blocks">Cuboid blocks for packing</param>
        /// <returns>Free space, or null if there is none</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Volume FindGapAbove(Volume container, BlockList blocks)
        {
            float maxZ = blocks.MaxZOccupied;
            Volume result = null;
            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                Block block = blocks[i];
                // The last block, scanning backward, that ends short of the deepest point and has
                // nothing beyond it gives the gap. It spans its width up to the deepest point.
                // When every block reaches the deepest point, the result is null.
                if (block.ZEnd <= maxZ - 1E-05f && !HasBlockBeyond(blocks, block))
                {
                    result = container.Clone();
                    result.XPos = block.XPos;
                    result.YPos = block.YPos;
                    result.ZPos = block.ZEnd;
                    result.XSize = block.XSize;
                    result.ZSize = maxZ - block.ZEnd;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Checking whether another block lies beyond the block and overlaps it across the width
        /// </summary>
        /// <param name="blocks">Cuboid blocks for packing</param>
        /// <param name="block">Cuboid block to check</param>
        /// <returns>If True, another block lies beyond</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasBlockBeyond(BlockList blocks, Block block)
        {
            for (int i = blocks.Count - 1; i >= 0; i--)
            {
                Block other = blocks[i];
                if (!other.Equals(block))
                {
                    // This counts other blocks that start at or beyond this block's start and
                    // overlap it in width by more than the tolerance.
                    if (other.ZPos + 1E-05f > block.ZPos && Math.Min(block.XEnd, other.XEnd) - Math.Max(block.XPos, other.XPos) > 1E-05f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Moving remaining spaces at the side walls to the free spaces
        /// </summary>
        /// <param name="freeSpaces">Free spaces</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MoveWallSpaces(ref VolumeList freeSpaces, ref VolumeList leftoverSpaces)
        {
            // After sorting, the first entry is the frontmost free space and the last is the
            // rightmost at the back. They bound which leftovers count as wall spaces.
            freeSpaces.SortByZThenX();
            Volume firstSpace = freeSpaces[0];
            Volume lastSpace = freeSpaces[freeSpaces.Count - 1];
            VolumeList wallSpaces = new VolumeList();
            foreach (Volume volume in leftoverSpaces)
            {
                // Only floor-level leftovers reaching the front of the free spaces and touching
                // the left wall or the right end are moved.
                if (volume.ZEnd > firstSpace.ZPos - 0.0001f && volume.YPos < 0.0001f)
                {
                    if (volume.XPos < 0.0001f || volume.XEnd > lastSpace.XEnd - 0.0001f)
                    {
                        wallSpaces.Add(volume);
                    }
                }
            }
            // Removal is done in a second pass, because leftoverSpaces cannot be changed while it
            // is being enumerated.
            foreach (Volume wallSpace in wallSpaces)
            {
                freeSpaces.Add(wallSpace);
                leftoverSpaces.Remove(wallSpace);
            }
        }

        /// <summary>
        /// Layer placed at the front of the remaining volume
        /// </summary>
        /// <param name="layer">Cuboid blocks of the layer</param>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        /// <param name="blocked">Whether the side space is closed by a neighbouring layer</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceLayerAtFront(BlockList layer, ref Volume remainingVolume, ref Volume sideVolume, ref VolumeList leftoverSpaces, bool blocked)
        {
            // A side space still open when a new front layer begins cannot be filled any more, so
            // it becomes a leftover.
            if (sideVolume != null)
            {
                leftoverSpaces.Add(sideVolume);
            }
            if (!blocked)
            {
                Volume gap = remainingVolume.Clone();
                gap.XSize = remainingVolume.XEnd - layer.MaxXOccupied;
                gap.ZSize = layer[0].ZSize;
                // For several blocks, the first half stays at the left and the second half is
                // shifted against the right wall. The gap is then the width between the first two
                // blocks. With two blocks, only block 1 moves.
                if (layer.Count > 1)
                {
                    gap.XPos = layer[layer.Count / 2 - 1].XEnd;
                    float shift = remainingVolume.XEnd - layer.MaxXOccupied;
                    for (int i = layer.Count / 2; i < layer.Count; i++)
                    {
                        layer[i].Translate(shift, 0f, 0f);
                    }
                    // This assumes that after the shift layer[1] is the first block right of the
                    // gap.
                    gap.XSize = layer[1].XPos - layer[0].XEnd;
                }
                else
                {
                    gap.XPos = layer.MaxXOccupied;
                }
                leftoverSpaces.Add(gap);
                sideVolume = null;
            }
            else
            {
                // When blocked, the space right of the layer stays open as a side space for the
                // layers that follow, instead of becoming a leftover.
                sideVolume = remainingVolume.Clone();
                sideVolume.XPos = layer.MaxXOccupied;
                sideVolume.XSize = remainingVolume.XEnd - sideVolume.XPos;
                sideVolume.ZSize = layer[0].ZSize;
                sideVolume.ZPos = layer[0].ZPos;
            }
            remainingVolume.ZPos = layer[0].ZEnd;
            remainingVolume.ZSize -= layer[0].ZSize;
        }

        /// <summary>
        /// Layer placed in the side space
        /// </summary>
        /// <param name="layer">Cuboid blocks of the layer</param>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        /// <param name="blocked">Whether the side space is closed by a neighbouring layer</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceLayerInSide(BlockList layer, ref Volume remainingVolume, ref Volume sideVolume, ref VolumeList leftoverSpaces, bool blocked)
        {
            // A side space that reaches the right wall takes the layer against that wall, unless a
            // neighbouring layer closes it.
            if (sideVolume.XEnd > remainingVolume.XEnd - 0.0001f && !blocked)
            {
                PlaceLayerAtSideWall(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces);
                return;
            }
            PlaceLayerBesideSide(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces, blocked);
        }

        /// <summary>
        /// Layer moved against the side wall of the side space
        /// </summary>
        /// <param name="layer">Cuboid blocks of the layer</param>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceLayerAtSideWall(BlockList layer, ref Volume remainingVolume, ref Volume sideVolume, ref VolumeList leftoverSpaces)
        {
            // This shift aligns the layer's right end with the side space's right end. The strip
            // to its left becomes a leftover.
            layer.ShiftBlocks(sideVolume.XEnd - layer.MaxXOccupied, 0f, 0f);
            // A layer that fits within the side depth only shortens the side space.
            if (layer[0].ZSize < sideVolume.ZSize + 0.0001f)
            {
                Volume gap = sideVolume.Clone();
                gap.XSize = layer[0].XPos - sideVolume.XPos;
                gap.ZSize = layer[0].ZSize;
                leftoverSpaces.Add(gap);
                sideVolume.ZPos = layer.MaxZOccupied;
                sideVolume.ZSize -= layer[0].ZSize;
                return;
            }
            // A deeper layer ends the side space. A new one opens left of the layer, up to its
            // end, and the remaining volume starts behind the layer.
            Volume sideGap = sideVolume.Clone();
            sideGap.XSize = layer[0].XPos - sideVolume.XPos;
            leftoverSpaces.Add(sideGap);
            sideVolume = remainingVolume.Clone();
            sideVolume.XSize = layer.MinXOccupied - remainingVolume.XPos;
            sideVolume.ZSize = layer.MaxZOccupied - remainingVolume.ZPos;
            remainingVolume.ZSize = remainingVolume.ZEnd - layer.MaxZOccupied;
            remainingVolume.ZPos = layer.MaxZOccupied;
        }

        /// <summary>
        /// Layer placed at the start of the side space
        /// </summary>
        /// <param name="layer">Cuboid blocks of the layer</param>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        /// <param name="blocked">Whether the side space is closed by a neighbouring layer</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceLayerBesideSide(BlockList layer, ref Volume remainingVolume, ref Volume sideVolume, ref VolumeList leftoverSpaces, bool blocked)
        {
            // The layer is shallower than the side space, so the side space keeps going.
            if (layer[0].ZSize < sideVolume.ZSize)
            {
                // When blocked, the part behind the layer becomes a leftover, and the side space
                // narrows to the right of the layer.
                if (blocked)
                {
                    Volume gap = sideVolume.Clone();
                    gap.XSize = layer.MaxXOccupied - sideVolume.XPos;
                    gap.ZPos = layer.MaxZOccupied;
                    gap.ZSize = sideVolume.ZEnd - gap.ZPos;
                    leftoverSpaces.Add(gap);
                    sideVolume.XSize = sideVolume.XEnd - layer.MaxXOccupied;
                    sideVolume.XPos = layer.MaxXOccupied;
                    return;
                }
                // When not blocked, the strip to the right of the layer becomes a leftover, and
                // the side space moves behind the layer.
                Volume besideGap = sideVolume.Clone();
                besideGap.XPos = layer.MaxXOccupied;
                besideGap.XSize = sideVolume.XEnd - layer.MaxXOccupied;
                besideGap.ZSize = layer.MaxZOccupied - sideVolume.ZPos;
                leftoverSpaces.Add(besideGap);
                sideVolume.ZSize = sideVolume.ZEnd - layer.MaxZOccupied;
                sideVolume.ZPos = layer.MaxZOccupied;
                return;
            }
            else
            {
                if (blocked)
                {
                    Volume gap = sideVolume.Clone();
                    gap.XSize = sideVolume.XEnd - layer.MaxXOccupied;
                    gap.XPos = layer.MaxXOccupied;
                    // The layer reaches past the side space. The part right of it up to the
                    // current front is kept as a leftover, and the side space is carried on from
                    // the front up to the layer's end.
                    gap.ZSize = remainingVolume.ZPos - sideVolume.ZPos;
                    gap.ZPos = sideVolume.ZPos;
                    leftoverSpaces.Add(gap);
                    sideVolume.XSize = remainingVolume.XEnd - layer.MaxXOccupied;
                    sideVolume.XPos = layer.MaxXOccupied;
                    sideVolume.ZPos = remainingVolume.ZPos;
                    sideVolume.ZSize = layer.MaxZOccupied - remainingVolume.ZPos;
                }
                else
                {
                    Volume gap = sideVolume.Clone();
                    gap.XSize = sideVolume.XEnd - layer.MaxXOccupied;
                    gap.XPos = layer.MaxXOccupied;
                    leftoverSpaces.Add(gap);
                    // The new side space runs right of the layer, from the end of the leftover to
                    // the layer's end.
                    sideVolume = remainingVolume.Clone();
                    sideVolume.XSize = remainingVolume.XEnd - layer.MaxXOccupied;
                    sideVolume.XPos = layer.MaxXOccupied;
                    sideVolume.ZSize = layer.MaxZOccupied - gap.ZEnd;
                    sideVolume.ZPos = gap.ZEnd;
                }
                // The remaining volume always starts behind the layer once the layer reaches past
                // the side space.
                remainingVolume.ZSize = remainingVolume.ZEnd - layer.MaxZOccupied;
                remainingVolume.ZPos = layer.MaxZOccupied;
                return;
            }
        }

        /// <summary>
        /// Moving a layer into the side space or the remaining volume and updating the spaces
        /// </summary>
        /// <param name="layer">Cuboid blocks of the layer</param>
        /// <param name="remainingVolume">Remaining volume of the container</param>
        /// <param name="sideVolume">Side space beside the placed blocks</param>
        /// <param name="leftoverSpaces">Remaining spaces</param>
        /// <param name="blocked">Whether the side space is closed by a neighbouring layer</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PlaceLayer(BlockList layer, ref Volume remainingVolume, ref Volume sideVolume, ref VolumeList leftoverSpaces, bool blocked)
        {
            float layerWidth = layer.MaxXOccupied - layer.MinXOccupied;
            if (sideVolume != null && sideVolume.XSize > layerWidth && sideVolume.ZSize > 0.0001f)
            {
                layer.ShiftBlocks(0f, 0f, sideVolume.ZPos - layer.MinZOccupied);
                PlaceLayerInSide(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces, blocked);
                return;
            }
            if (remainingVolume.XSize + 0.0001f > layerWidth)
            {
                layer.ShiftBlocks(0f, 0f, remainingVolume.ZPos - layer.MinZOccupied);
                PlaceLayerAtFront(layer, ref remainingVolume, ref sideVolume, ref leftoverSpaces, blocked);
            }
        }

        /// <summary>
        /// Combining the cuboid blocks with the same z-position and z-end into layers
        /// </summary>
        /// <param name="blocks">Cuboid blocks</param>
        /// <returns>Layers of cuboid blocks</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<BlockList> GroupByZ(BlockList blocks)
        {
            List<BlockList> layers = new List<BlockList>();
            Block layerStart = null;
            BlockList layer = new BlockList();
            foreach (Block block in blocks)
            {
                if (layerStart == null)
                {
                    layerStart = block;
                    layer = new BlockList();
                    layer.Add(block);
                }
                else
                {
                    // Blocks form one layer only while they share both start and end depth within
                    // tolerance. They must be sorted, because only neighbours are compared.
                    if (Math.Abs(block.ZPos - layerStart.ZPos) >= 0.0001f || Math.Abs(block.ZEnd - layerStart.ZEnd) >= 0.0001f)
                    {
                        layers.Add(layer);
                        layerStart = block;
                        layer = new BlockList();
                        layer.Add(block);
                    }
                    else
                    {
                        layer.Add(block);
                    }
                }
            }
            // An empty input gives no layers.
            if (layer.Count > 0)
            {
                layers.Add(layer);
            }
            return layers;
        }

        /// <summary>
        /// Replacing blocks of block-list packages with the blocks they contain
        /// </summary>
        /// <param name="blocks">Cuboid blocks</param>
        /// <returns>Cuboid blocks without block-list packages</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BlockList FlattenPackages(BlockList blocks)
        {
            BlockList blockList = new BlockList();
            foreach (Block block in blocks)
            {
                // Blocks of grouped packages are replaced by their inner blocks, moved to the
                // outer block's position and repeated by its counts.
                if (block.CuboidType.PackageType is Packing.Blocks.BlockListPackage)
                {
                    BlockList innerBlocks = ((Packing.Blocks.BlockListPackage)block.CuboidType.PackageType).GetBlockList().Clone();
                    // A turned outer block swaps x and z of every inner block. The counts and
                    // positions are swapped, and the orientation is taken from the paired entry.
                    if (block.CuboidType.LocType == 1)
                    {
                        foreach (Block innerBlock in innerBlocks)
                        {
                            int locType = 0;
                            switch (innerBlock.CuboidType.LocType)
                            {
                                // Orientation indices are swapped in pairs: 0 with 1, 2 with 3, 4
                                // with 5. Any other value falls back to index 0.
                                case 0:
                                case 2:
                                case 4:
                                    locType = innerBlock.CuboidType.LocType + 1;
                                    break;
                                case 1:
                                case 3:
                                case 5:
                                    locType = innerBlock.CuboidType.LocType - 1;
                                    break;
                            }
                            Block turnedBlock = new Block(innerBlock.CuboidType.PackageType.AllCuboids[locType].Clone(), innerBlock.ZNum, innerBlock.YNum, innerBlock.XNum, innerBlock.ZPos, innerBlock.YPos, innerBlock.XPos);
                            turnedBlock.Translate(block.XPos, block.YPos, block.ZPos);
                            // The inner counts are multiplied by the outer counts along x and z.
                            // The y count is kept.
                            turnedBlock.XNum *= block.XNum;
                            turnedBlock.ZNum *= block.ZNum;
                            // The inner block's pack index and container id are carried over,
                            // because the new block does not take them from its cuboid.
                            turnedBlock.SetPackIndex(innerBlock.GetPackIndex());
                            turnedBlock.SetContainerGuid(innerBlock.GetContainerGuid());
                            blockList.Add(turnedBlock);
                        }
                    }
                    else
                    {
                        foreach (Block innerBlock in innerBlocks)
                        {
                            innerBlock.CuboidType.Clone();
                            Block copiedBlock = innerBlock.Clone();
                            copiedBlock.Translate(block.XPos, block.YPos, block.ZPos);
                            copiedBlock.XNum *= block.XNum;
                            copiedBlock.ZNum *= block.ZNum;
                            copiedBlock.SetPackIndex(innerBlock.GetPackIndex());
                            copiedBlock.SetContainerGuid(innerBlock.GetContainerGuid());
                            blockList.Add(copiedBlock);
                        }
                    }
                }
                else
                {
                    // Plain blocks are passed on as the same instances, not as copies.
                    blockList.Add(block);
                }
            }
            return blockList;
        }
    }
}
