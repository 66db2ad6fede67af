/*
 * Moves, splits, rotates and re-homes load blocks inside packed units, changing block positions
 * and counts in place. Moves work in two stages: first apply and optionally clamp an offset to the
 * container interior, then resolve collisions against the unit's other load blocks and its
 * pre-occupied blocks. MoveBlock resolves a collision by lifting the block on top, NudgeBlock by
 * sliding it back sideways, and MoveVertically by capping the rise or drop against blocks above or
 * below. The divide helpers append new sub-blocks to a caller-supplied list and leave the source
 * block untouched. One piece of static state, the rotation toggle, is shared by every call to
 * RotateBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using LoadMaster.BusinessObject;
using LoadMaster.Graphic;

namespace BlockArranging
{
    /// <summary>
    /// Help to rearrange load block.
    /// </summary>
    static class BlockArranger
    {
        /// <summary>
        /// Margin for the six-sided overlap tests: faces that only touch, or overlap by less than
        /// this, do not count as a collision.
        /// </summary>
        private const float BlockEdgeTolerance = 0.0001f;
        /// <summary>
        /// Margin for the vertical searches; unlike BlockEdgeTolerance, it widens the footprint
        /// test so that edge-touching blocks still count as above or below.
        /// </summary>
        private const float MinimumFloat = 1e-05f;

        /// <summary>
        /// Static and shared by all blocks, so whether the next rotation swaps X with Z or X with Y
        /// depends on every earlier RotateBlock call.
        /// </summary>
        private static int rotationToggle;

        /// <summary>
        /// Remove load block group from one packed unit to another.
        /// </summary>
        internal static void TransferBlocks(PackedUnit oldPackedUnit, PackedUnit newPackedUnit, List<LoadBlock> toRemoveBlocks, List<LoadBlock> toAddBlocks)
        {
            // All removals happen before any additions, so a block listed in both lists ends up in
            // the new unit.
            foreach (LoadBlock block in toRemoveBlocks)
            {
                oldPackedUnit.LoadBlocks.Remove(block);
            }
            foreach (LoadBlock block in toAddBlocks)
            {
                newPackedUnit.LoadBlocks.Add(block);
            }
            // Both units are renumbered only after every move is finished, so block numbers stay
            // consistent with the final contents of each list.
            oldPackedUnit.LoadBlocks.ResetBlockNo();
            newPackedUnit.LoadBlocks.ResetBlockNo();
        }

        /// <summary>
        /// Move load block group on x axis.
        /// </summary>
        private static void MoveLoadBlockGroupOnXAxis(PackedUnit unit, List<LoadBlock> blocks, float fromXoffset)
        {
            // Each block is shifted by the same X amount, and its Y and Z are set to 0 rather than
            // shifted.
            foreach (LoadBlock block in blocks)
            {
                block.XPos += fromXoffset;
                block.YPos = 0;
                block.ZPos = 0;
            }
        }

        /// <summary>
        /// Move load block by offset and adjust position.
        /// </summary>
        internal static void MoveBlock(PackedUnit unit, LoadBlock block, Vector3 offSet, bool ajustInPackedUnit)
        {
            block.XPos += offSet.X;
            block.YPos += offSet.Y;
            block.ZPos += offSet.Z;
            // YPos is reset after the offset is added, so the Y part of the offset has no lasting
            // effect; the height is then decided by ReAdjustBlockPosition.
            block.YPos = 0;

            // Flat pallets skip the clamp, so blocks may overhang them; other containers keep the
            // block inside InnerX, InnerY and InnerZ.
            if (ajustInPackedUnit && unit.ContainerType.Type != CategoryOfContainer.FlatPallet)
            {
                block.XPos = Math.Max(0, block.XPos);
                // The upper bound is applied after the lower bound, so a block longer than InnerX
                // ends at InnerX - XSize, which is below zero.
                block.XPos = Math.Min(block.XPos, unit.ContainerType.InnerX - block.XSize);
                block.YPos = Math.Max(0, block.YPos);
                block.YPos = Math.Min(block.YPos, unit.ContainerType.InnerY - block.YSize);
                block.ZPos = Math.Max(0, block.ZPos);
                block.ZPos = Math.Min(block.ZPos, unit.ContainerType.InnerZ - block.ZSize);
            }

            // Runs after clamping, so the final position may rise above InnerY when the block is
            // stacked on another block.
            ReAdjustBlockPosition(unit, block);
        }

        /// <summary>
        /// Move load block on x and z axis, and adjust position.
        /// </summary>
        internal static void NudgeBlock(PackedUnit unit, LoadBlock block, Vector3 offSet)
        {
            bool ajustInPackedUnit = true;
            // A block lying wholly outside the interior on any axis is moved freely, with no
            // clamping, so it can be dragged back in from outside.
            if (block.XEnd < -BlockEdgeTolerance || block.XPos > unit.ContainerType.InnerX + BlockEdgeTolerance ||
                block.YEnd < -BlockEdgeTolerance || block.YPos > unit.ContainerType.InnerY + BlockEdgeTolerance ||
                block.ZEnd < -BlockEdgeTolerance || block.ZPos > unit.ContainerType.InnerZ + BlockEdgeTolerance)
            {
                ajustInPackedUnit = false;
            }

            if (ajustInPackedUnit && unit.ContainerType.Type != CategoryOfContainer.FlatPallet)
            {
                // Caps a leftward move at the wall. Example: XPos 10 and offset.X -15 give
                // max(-15, -10) = -10, so the block stops at 0.
                if (offSet.X < -BlockEdgeTolerance && block.XPos > -BlockEdgeTolerance)
                {
                    offSet.X = Math.Max(offSet.X, -block.XPos);
                }
                if (offSet.X > BlockEdgeTolerance && block.XEnd < unit.ContainerType.InnerX + BlockEdgeTolerance)
                {
                    offSet.X = Math.Min(offSet.X, unit.ContainerType.InnerX - block.XEnd);
                }
                if (offSet.Z < -BlockEdgeTolerance && block.ZPos > -BlockEdgeTolerance)
                {
                    offSet.Z = Math.Max(offSet.Z, -block.ZPos);
                }
                // Caps a positive Z move so that ZEnd stops at InnerZ.
                if (offSet.Z > 0 && block.ZEnd < unit.ContainerType.InnerZ + BlockEdgeTolerance)
                {
                    offSet.Z = Math.Min(offSet.Z, unit.ContainerType.InnerZ - block.ZEnd);
                }
            }

            // Only X and Z are applied. The nudge never changes height, and any Y in the offset is
            // ignored.
            block.XPos += offSet.X;
            block.ZPos += offSet.Z;

            // Vector3 is a struct, so the callee receives a copy of the clamped offset and may
            // rewrite it without affecting this method.
            ReAdjustBlockPositionPerBlock(unit, block, offSet);
        }

        /// <summary>
        /// Re-adjust block position after moved.
        /// </summary>
        private static void ReAdjustBlockPositionPerBlock(PackedUnit unit, LoadBlock block, Vector3 offSet)
        {
            // Slides the block back along X or Z until it overlaps nothing. The side it came from
            // is found from its pre-move position, which is its current position minus the offset.
            bool isNeedRecheck = true;

            while (isNeedRecheck)
            {
                isNeedRecheck = false;

                foreach (LoadBlock item in unit.LoadBlocks)
                {
                    // Two boxes collide only when they overlap by at least BlockEdgeTolerance on
                    // all three axes. The block is skipped against itself by Equals.
                    if (!item.Equals(block) &&
                        block.XPos + BlockEdgeTolerance <= item.XEnd &&
                        block.XEnd - BlockEdgeTolerance >= item.XPos &&
                        block.YPos + BlockEdgeTolerance <= item.YEnd &&
                        block.YEnd - BlockEdgeTolerance >= item.YPos &&
                        block.ZPos + BlockEdgeTolerance <= item.ZEnd &&
                        block.ZEnd - BlockEdgeTolerance >= item.ZPos)
                    {
                        // Before the move, the block started at or past item.XEnd, so it came from
                        // the +X side and is placed flush against item.XEnd.
                        if (block.XPos - (float)offSet.X + BlockEdgeTolerance >= item.XEnd)
                        {
                            // Rewrites the offset so that the current position minus the offset
                            // still equals the pre-move position. Later collisions are therefore
                            // judged from the same starting point.
                            offSet.X = item.XEnd + offSet.X - block.XPos;
                            block.XPos = item.XEnd;
                            isNeedRecheck = true;
                            // After any snap, the scan restarts from the first block, because the
                            // new position may overlap a block that was already checked.
                            break;
                        }
                        else if (block.XEnd - (float)offSet.X <= item.XPos + BlockEdgeTolerance)
                        {
                            // Example: the block was at X 5 with size 2, moved +4 to 9..11, and
                            // hit an item at 8..12. Its pre-move end 7 is at or before 8, so the
                            // offset becomes 8 + 4 - 11 = 1 and XPos becomes 6.
                            offSet.X = item.XPos + (float)offSet.X - block.XEnd;
                            block.XPos = item.XPos - block.XSize;
                            isNeedRecheck = true;
                            break;
                        }
                        else if (block.ZPos - (float)offSet.Z + BlockEdgeTolerance >= item.ZEnd)
                        {
                            // Z is tried only when neither X side explains the overlap. A block
                            // that already overlapped before moving, on both axes, is left where
                            // it is.
                            offSet.Z = item.ZEnd + (float)offSet.Z - block.ZPos;
                            block.ZPos = item.ZEnd;
                            isNeedRecheck = true;
                            break;
                        }
                        else if (block.ZEnd - (float)offSet.Z <= item.ZPos + BlockEdgeTolerance)
                        {
                            offSet.Z = item.ZPos + (float)offSet.Z - block.ZEnd;
                            block.ZPos = item.ZPos - block.ZSize;
                            isNeedRecheck = true;
                            break;
                        }
                    }
                }

                // Pre-occupied space is checked only once no load block collides. These blocks are
                // not tested with Equals, so the moving block is never excluded from them.
                if (!isNeedRecheck)
                {
                    foreach (LoadBlock item in unit.PreOccupiedBlocks)
                    {
                        if (block.XPos + BlockEdgeTolerance <= item.XEnd &&
                            block.XEnd - BlockEdgeTolerance >= item.XPos &&
                            block.YPos + BlockEdgeTolerance <= item.YEnd &&
                            block.YEnd - BlockEdgeTolerance >= item.YPos &&
                            block.ZPos + BlockEdgeTolerance <= item.ZEnd &&
                            block.ZEnd - BlockEdgeTolerance >= item.ZPos)
                        {
                            // The same four-sided slide as above, applied against pre-occupied
                            // space.
                            if (block.XPos - (float)offSet.X + BlockEdgeTolerance >= item.XEnd)
                            {
                                offSet.X = item.XEnd + (float)offSet.X - block.XPos;
                                block.XPos = item.XEnd;
                                isNeedRecheck = true;
                                break;
                            }
                            else if (block.XEnd - (float)offSet.X <= item.XPos + BlockEdgeTolerance)
                            {
                                offSet.X = item.XPos + (float)offSet.X - block.XEnd;
                                block.XPos = item.XPos - block.XSize;
                                isNeedRecheck = true;
                                break;
                            }
                            else if (block.ZPos - (float)offSet.Z + BlockEdgeTolerance >= item.ZEnd)
                            {
                                offSet.Z = item.ZEnd + (float)offSet.Z - block.ZPos;
                                block.ZPos = item.ZEnd;
                                isNeedRecheck = true;
                                break;
                            }
                            else if (block.ZEnd - (float)offSet.Z <= item.ZPos + BlockEdgeTolerance)
                            {
                                offSet.Z = item.ZPos + (float)offSet.Z - block.ZEnd;
                                block.ZPos = item.ZPos - block.ZSize;
                                isNeedRecheck = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reajust block if collision occurs.
        /// </summary>
        private static void ReAdjustBlockPosition(PackedUnit unit, LoadBlock block)
        {
            // Resolves a collision by raising the block onto the colliding item's top. It repeats
            // until nothing overlaps, so the block ends up resting on the first free level above
            // the obstacles.
            bool isNeedRecheck = true;
            while (isNeedRecheck)
            {
                isNeedRecheck = false;

                foreach (LoadBlock item in unit.LoadBlocks)
                {
                    if (!item.Equals(block) &&
                        block.XPos + BlockEdgeTolerance <= item.XEnd &&
                        block.XEnd - BlockEdgeTolerance >= item.XPos &&
                        block.YPos + BlockEdgeTolerance <= item.YEnd &&
                        block.YEnd - BlockEdgeTolerance >= item.YPos &&
                        block.ZPos + BlockEdgeTolerance <= item.ZEnd &&
                        block.ZEnd - BlockEdgeTolerance >= item.ZPos)
                    {
                        // Example: a block at Y 0 that overlaps an item spanning Y 0..2 moves to Y
                        // 2, and all blocks are then checked again. YPos only ever grows here.
                        block.YPos = item.YEnd;
                        isNeedRecheck = true;
                        break;
                    }
                }

                if (!isNeedRecheck)
                {
                    // Pre-occupied blocks are tested only after the block clears every load block,
                    // so a lift here can start another pass over the load blocks.
                    foreach (LoadBlock item in unit.PreOccupiedBlocks)
                    {
                        if (block.XPos + BlockEdgeTolerance <= item.XEnd &&
                            block.XEnd - BlockEdgeTolerance >= item.XPos &&
                            block.YPos + BlockEdgeTolerance <= item.YEnd &&
                            block.YEnd - BlockEdgeTolerance >= item.YPos &&
                            block.ZPos + BlockEdgeTolerance <= item.ZEnd &&
                            block.ZEnd - BlockEdgeTolerance >= item.ZPos)
                        {
                            block.YPos = item.YEnd;
                            isNeedRecheck = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rotate block, alternating between the horizontal and the vertical axis.
        /// </summary>
        internal static void RotateBlock(LoadBlock block)
        {
            // A clone keeps the old counts, because the counts are overwritten one by one below.
            LoadBlock oldBlock = block.Clone();

            // Flips between 0 and 1. The first call after start-up sets it to 1, so the X/Y swap
            // runs before the X/Z swap.
            rotationToggle = 1 - rotationToggle;

            if (rotationToggle == 0)
            {
                // Swaps the X and Z counts, turning the block about the vertical axis; the
                // position is unchanged.
                block.XNum = oldBlock.ZNum;
                block.YNum = oldBlock.YNum;
                block.ZNum = oldBlock.XNum;
            }
            else
            {
                // Swaps the X and Y counts, standing the block on another face; the position is
                // unchanged.
                block.XNum = oldBlock.YNum;
                block.YNum = oldBlock.XNum;
                block.ZNum = oldBlock.ZNum;
            }
        }

        /// <summary>
        /// Switch block to its next location type.
        /// </summary>
        internal static void ChangeLocationType(LoadBlock block)
        {
            // Simple blocks cycle LocType through 0 to 5, others through 0 to 1. Example: a simple
            // block at 5 becomes 6, then 6 - 6 = 0.
            int locationCase = 6;
            if (!block.IsSimple)
            {
                locationCase = 2;
            }
            block.LocType++;
            if (block.LocType >= locationCase)
            {
                block.LocType -= locationCase;
            }
        }

        /// <summary>
        /// Divid whole block into single unit.
        /// </summary>
        internal static void SplitIntoUnits(LoadBlock block, ref List<LoadBlock> outBlocks)
        {
            // A block holding one good or fewer adds nothing to outBlocks. The source block is
            // never changed or removed.
            if (block.GoodsNumber > 1)
            {
                for (int y = 0; y < block.YNum; y++)
                {
                    for (int z = 0; z < block.ZNum; z++)
                    {
                        // New pieces are appended layer by layer (Y), then row by row (Z), with X
                        // varying fastest.
                        for (int x = 0; x < block.XNum; x++)
                        {
                            LoadBlock tmp = LoadBlock.CreateLoadBlock();
                            tmp.GetCopy(block);
                            tmp.XNum = 1;
                            tmp.YNum = 1;
                            tmp.ZNum = 1;
                            // Each cell's origin is the block origin plus index × (unit size +
                            // gap). Example: PackedUnitX 10, XInterstice 1 and x = 2 give XPos +
                            // 22. Here, unlike in the layer split, Y includes its gap.
                            tmp.XPos = block.XPos + x * (block.PackedUnitX + block.XInterstice);
                            tmp.YPos = block.YPos + y * (block.PackedUnitY + block.YInterstice);
                            tmp.ZPos = block.ZPos + z * (block.PackedUnitZ + block.ZInterstice);

                            outBlocks.Add(tmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get maximum sub-block by the given number of blocks of load block.
        /// </summary>
        internal static List<LoadBlock> BuildFillBlocks(LoadBlock block, int xNum, int yLayerNum, int validNum)
        {
            // Packs validNum goods into at most three sub-blocks anchored at the source block's
            // position: whole layers, then whole rows on top, then a partial row. Zero or negative
            // validNum returns an empty list.
            List<LoadBlock> blocks = new List<LoadBlock>();

            float X = block.XPos;
            float Y = block.YPos;
            float Z = block.ZPos;

            if (validNum >= yLayerNum * xNum)
            {
                // Example: xNum 3, yLayerNum 4 and validNum 30 give 12 goods per layer, so yNum =
                // 30 / 12 = 2 full layers.
                int yNum = validNum / (yLayerNum * xNum);

                LoadBlock tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                // yLayerNum goes into XNum and xNum into ZNum, so a row runs along X with
                // yLayerNum goods, and xNum rows fill a layer along Z.
                tmp.XNum = yLayerNum;
                tmp.ZNum = xNum;
                tmp.YNum = yNum;
                tmp.XPos = X;
                tmp.YPos = Y;
                tmp.ZPos = Z;

                blocks.Add(tmp);
                // The following pieces sit directly on top of the full layers and share this Y.
                Y += tmp.YSize;
                validNum -= tmp.GoodsNumber;

                // Whole rows are built only when at least one complete row is left. Example: with
                // 6 goods left, ZNum = 6 / 4 = 1 row.
                if (validNum >= yLayerNum)
                {
                    tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                    tmp.XNum = yLayerNum;
                    tmp.ZNum = validNum / yLayerNum;
                    tmp.YNum = 1;
                    tmp.XPos = X;
                    tmp.YPos = Y;
                    tmp.ZPos = Z;
                    blocks.Add(tmp);
                    Z += tmp.ZSize;
                    validNum -= tmp.GoodsNumber;

                    if (validNum > 0)
                    {
                        tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                        // The partial row takes the leftover goods along X and sits just beyond
                        // the rows in Z.
                        tmp.XNum = validNum;
                        tmp.YNum = 1;
                        tmp.ZNum = 1;
                        tmp.XPos = X;
                        tmp.YPos = Y;
                        tmp.ZPos = Z;
                        blocks.Add(tmp);
                        Z += tmp.ZSize;
                    }
                }
                else if (validNum > 0)
                {
                    tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                    tmp.XNum = validNum;
                    tmp.YNum = 1;
                    tmp.ZNum = 1;
                    tmp.XPos = X;
                    tmp.YPos = Y;
                    tmp.ZPos = Z;
                    blocks.Add(tmp);
                    Z += tmp.ZSize;
                }
            }
            else if (validNum >= yLayerNum)
            {
                // There are too few goods for a full layer, so the build starts with rows at the
                // block's own height.
                LoadBlock tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                tmp.XNum = yLayerNum;
                tmp.ZNum = validNum / yLayerNum;
                tmp.YNum = 1;
                tmp.XPos = X;
                tmp.YPos = Y;
                tmp.ZPos = Z;
                blocks.Add(tmp);
                Z += tmp.ZSize;
                validNum -= tmp.GoodsNumber;

                if (validNum > 0)
                {
                    tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                    tmp.XNum = validNum;
                    tmp.YNum = 1;
                    tmp.ZNum = 1;
                    tmp.XPos = X;
                    tmp.YPos = Y;
                    tmp.ZPos = Z;
                    blocks.Add(tmp);
                    Z += tmp.ZSize;
                }
            }
            else if (validNum > 0)
            {
                // There are too few goods even for one row, so everything goes into a single
                // partial row.
                LoadBlock tmp = LoadBlock.CreateLoadBlock(); tmp.GetCopy(block);
                tmp.XNum = validNum;
                tmp.YNum = 1;
                tmp.ZNum = 1;
                tmp.XPos = X;
                tmp.YPos = Y;
                tmp.ZPos = Z;
                blocks.Add(tmp);
                Z += tmp.ZSize;
            }

            return blocks;
        }

        /// <summary>
        /// Divide load block partially.
        /// </summary>
        internal static void DivideBlock(LoadBlock block, int selX, int selY, int selZ, BlockDividType dividType, ref List<LoadBlock> outBlocks)
        {
            switch (dividType)
            {
                case BlockDividType.four_part:
                    // The selected cell is flattened to one index and decoded again by
                    // DividBlockFourPart. Example: XNum 3, YNum 2 and cell (1, 1, 2) give 2 × 6 +
                    // 1 × 3 + 1 = 16.
                    DividBlockFourPart(block, selZ * (block.XNum * block.YNum) + selY * block.XNum + selX, ref outBlocks);
                    break;
                case BlockDividType.row:
                    DividBlockRow(block, selZ, ref outBlocks);
                    break;
                case BlockDividType.column:
                    DividBlockColumn(block, selX, ref outBlocks);
                    break;
                case BlockDividType.layer:
                    DividBlockLayer(block, selY, ref outBlocks);
                    break;
                case BlockDividType.whole:
                    SplitIntoUnits(block, ref outBlocks);
                    break;
                // Unknown split types add nothing to outBlocks.
                default:
                    break;
            }
        }

        /// <summary>
        /// Divide block as 2 layers.
        /// </summary>
        private static void DividBlockLayer(LoadBlock block, int YDiv, ref List<LoadBlock> outBlocks)
        {
            // A single-layer block, or YDiv of 0, produces nothing. Both parts have a positive
            // count only when YDiv is below YNum, and that upper limit is not checked here.
            if (block.YNum > 1)
            {
                if (YDiv > 0)
                {
                    LoadBlock oneLayerBlock = LoadBlock.CreateLoadBlock();
                    oneLayerBlock.GetCopy(block);
                    oneLayerBlock.YNum = block.YNum - YDiv;
                    // The upper part is raised by whole unit heights only, with no Y gap, unlike
                    // the column and row splits.
                    oneLayerBlock.YPos += block.PackedUnitY * YDiv;
                    outBlocks.Add(oneLayerBlock);

                    LoadBlock secondLayerBlock = LoadBlock.CreateLoadBlock();
                    secondLayerBlock.GetCopy(block);
                    // The lower part keeps the source position and holds the first YDiv layers. It
                    // is appended after the upper part.
                    secondLayerBlock.YNum = YDiv;
                    outBlocks.Add(secondLayerBlock);
                }
            }
        }

        /// <summary>
        /// Divide block as 2 columns.
        /// </summary>
        private static void DividBlockColumn(LoadBlock block, int XDiv, ref List<LoadBlock> outBlocks)
        {
            // Same rules as the layer split, along X. Each part has a positive count only when
            // XDiv is below XNum.
            if (block.XNum > 1)
            {
                if (XDiv > 0)
                {
                    LoadBlock oneColumnBlock = LoadBlock.CreateLoadBlock();
                    oneColumnBlock.GetCopy(block);
                    oneColumnBlock.XNum = block.XNum - XDiv;
                    // The far part starts after XDiv columns, each one unit plus the X gap wide.
                    oneColumnBlock.XPos += (block.PackedUnitX + block.XInterstice) * XDiv;
                    outBlocks.Add(oneColumnBlock);

                    LoadBlock secondColumnBlock = LoadBlock.CreateLoadBlock();
                    secondColumnBlock.GetCopy(block);
                    secondColumnBlock.XNum = XDiv;
                    outBlocks.Add(secondColumnBlock);
                }
            }
        }

        /// <summary>
        /// Divide block as 2 rows.
        /// </summary>
        private static void DividBlockRow(LoadBlock block, int ZDiv, ref List<LoadBlock> outBlocks)
        {
            int gapToDiv = ZDiv;

            if (block.ZNum > 1)
            {
                // Same rules as the layer split, along Z. The first part added is the far one,
                // holding ZNum - ZDiv rows.
                if (gapToDiv > 0)
                {
                    LoadBlock oneRowBlock = LoadBlock.CreateLoadBlock();
                    oneRowBlock.GetCopy(block);
                    oneRowBlock.ZNum = block.ZNum - gapToDiv;
                    // Rows are shifted by unit size plus the Z gap, as columns are, unlike layers,
                    // which use unit size only.
                    oneRowBlock.ZPos += (block.PackedUnitZ + block.ZInterstice) * gapToDiv;
                    outBlocks.Add(oneRowBlock);

                    LoadBlock secondRowBlock = LoadBlock.CreateLoadBlock();
                    secondRowBlock.GetCopy(block);
                    secondRowBlock.ZNum = gapToDiv;
                    outBlocks.Add(secondRowBlock);
                }
            }
        }

        /// <summary>
        /// Divide block as 4 parts.
        /// </summary>
        private static void DividBlockFourPart(LoadBlock block, int divSum, ref List<LoadBlock> outBlocks)
        {
            // Splits around the selected cell into up to four pieces that tile the original grid
            // without overlap. The last piece, which starts at the selected cell, is always added,
            // even when all three gaps are zero.
            if (block.GoodsNumber > 1)
            {
                // Decodes the flat index. Example: 16 with XNum 3 and YNum 2 gives zGap 16 / 6 =
                // 2, remainder 4, yGap 4 / 3 = 1 and xGap 4 - 3 = 1.
                int zGap = divSum / (block.XNum * block.YNum);
                divSum -= zGap * block.XNum * block.YNum;
                int yGap = divSum / block.XNum;
                int xGap = divSum - yGap * block.XNum;

                if (zGap > 0)
                {
                    // First piece: the zGap rows in front of the selected row, spanning the full X
                    // and Y. It keeps the source position.
                    LoadBlock zLoadBlock = LoadBlock.CreateLoadBlock();
                    zLoadBlock.GetCopy(block);
                    zLoadBlock.ZNum = zGap;
                    outBlocks.Add(zLoadBlock);
                }
                if (yGap > 0)
                {
                    // Second piece: the remaining rows, but only the yGap layers below the
                    // selected layer, moved forward past the first piece.
                    LoadBlock yLoadBlock = LoadBlock.CreateLoadBlock();
                    yLoadBlock.GetCopy(block);
                    yLoadBlock.ZNum = block.ZNum - zGap;
                    yLoadBlock.YNum = yGap;
                    if (zGap > 0)
                    {
                        yLoadBlock.ZPos += zGap * (block.PackedUnitZ + block.ZInterstice);
                    }
                    outBlocks.Add(yLoadBlock);
                }
                if (xGap > 0)
                {
                    // Third piece: the remaining rows and layers, limited to the xGap columns left
                    // of the selected cell.
                    LoadBlock xLoadBlock = LoadBlock.CreateLoadBlock();
                    xLoadBlock.GetCopy(block);
                    xLoadBlock.ZNum = block.ZNum - zGap;
                    xLoadBlock.YNum = block.YNum - yGap;
                    xLoadBlock.XNum = xGap;
                    if (zGap > 0)
                    {
                        xLoadBlock.ZPos += zGap * (block.PackedUnitZ + block.ZInterstice);
                    }
                    if (yGap > 0)
                    {
                        xLoadBlock.YPos += yGap * block.PackedUnitY;
                    }
                    outBlocks.Add(xLoadBlock);
                }
                // Example for a 3 × 2 × 4 block split at index 16: the pieces hold 12, 6 and 2
                // goods, and this piece holds 2 × 1 × 2 = 4, for 24 in total.
                LoadBlock restLoadBlock = LoadBlock.CreateLoadBlock();
                restLoadBlock.GetCopy(block);
                restLoadBlock.XNum = block.XNum - xGap;
                restLoadBlock.YNum = block.YNum - yGap;
                restLoadBlock.ZNum = block.ZNum - zGap;
                if (xGap > 0)
                {
                    restLoadBlock.XPos += xGap * (block.PackedUnitX + block.XInterstice);
                }
                if (yGap > 0)
                {
                    // Y steps use PackedUnitY without a gap, matching the layer split, while X and
                    // Z steps include their interstice.
                    restLoadBlock.YPos += yGap * block.PackedUnitY;
                }
                if (zGap > 0)
                {
                    restLoadBlock.ZPos += zGap * (block.PackedUnitZ + block.ZInterstice);
                }
                outBlocks.Add(restLoadBlock);
            }
        }

        /// <summary>
        /// Grounding block.
        /// </summary>
        internal static void MoveVertically(PackedUnit unit, LoadBlock block, Vector3 offSet)
        {
            // Only the Y part of the offset is used. A positive offset above MinimumFloat raises
            // the block; anything else lowers it or keeps its height.
            float realOffset = offSet.Y;

            if (realOffset > MinimumFloat)
            {
                float targetPos = CalculateMaxYInBlockArea(unit, block);
                // The rise is capped so that the top meets the ceiling. Example: YPos 1, YSize 2,
                // offset 5 and ceiling 6 give min(6, 4) = 4.
                block.YPos = Math.Min(block.YPos + realOffset, targetPos - block.YSize);
            }
            else
            {
                float targetPos = GetTargetYInBlockArea(unit, block);
                // The drop stops on the highest block below. Example: YPos 5, offset -10 and a
                // support top at 2 give max(-5, 2) = 2.
                block.YPos = Math.Max(block.YPos + realOffset, targetPos);
            }
        }

        /// <summary>
        /// Get target Y position in load block area.
        /// </summary>
        private static float GetTargetYInBlockArea(PackedUnit unit, LoadBlock block)
        {
            // Starts at 0, so with no support underneath the block can drop to the floor. Only
            // load blocks count, not pre-occupied space.
            float ret = 0f;
            foreach (LoadBlock itemBlock in unit.LoadBlocks)
            {
                // Counts blocks whose top is at or below this block's bottom and whose X/Z
                // footprint overlaps or touches it within MinimumFloat.
                if (!itemBlock.Equals(block) &&
                    itemBlock.YEnd <= block.YPos + MinimumFloat &&
                    itemBlock.XPos <= block.XEnd + MinimumFloat &&
                    itemBlock.XEnd >= block.XPos - MinimumFloat &&
                    itemBlock.ZPos <= block.ZEnd + MinimumFloat &&
                    itemBlock.ZEnd >= block.ZPos - MinimumFloat)
                {
                    ret = Math.Max(itemBlock.YEnd, ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Caculate maximum y position in block area.
        /// </summary>
        private static float CalculateMaxYInBlockArea(PackedUnit unit, LoadBlock block)
        {
            // Starts from the highest occupied Y of all load blocks, then lowers it to the bottom
            // of the nearest block directly overhead.
            float ret = unit.LoadBlocks.MaxYOccupied;

            foreach (LoadBlock itemBlock in unit.LoadBlocks)
            {
                // Counts blocks whose bottom is at or above this block's top and whose footprint
                // overlaps or touches it.
                if (!itemBlock.Equals(block) &&
                    itemBlock.YPos + MinimumFloat >= block.YEnd &&
                    itemBlock.XPos <= block.XEnd + MinimumFloat &&
                    itemBlock.XEnd >= block.XPos - MinimumFloat &&
                    itemBlock.ZPos <= block.ZEnd + MinimumFloat &&
                    itemBlock.ZEnd >= block.ZPos - MinimumFloat)
                {
                    ret = Math.Min(itemBlock.YPos, ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Merge block.
        /// </summary>
        internal static void TransferBlocksWithOffset(PackedUnit unit, PackedUnit otherUnit, List<LoadBlock> currentBlocks, float xPositionOffset)
        {
            // Each block is shifted in X before it changes units, and Y and Z are kept. Neither
            // list is renumbered here, unlike in TransferBlocks.
            foreach (LoadBlock block in currentBlocks)
            {
                block.XPos += xPositionOffset;
                unit.LoadBlocks.Remove(block);
                otherUnit.LoadBlocks.Add(block);
            }
        }
    }
}
