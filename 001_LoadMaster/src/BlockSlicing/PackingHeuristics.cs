/*
 * Builds candidate block layouts for packing packages into a rectangular volume and keeps the one
 * that scores best. The enumerators (PackWithOptions, PackParallelCandidates, PackAlongYAxis,
 * PackBestLayer and NewBlockListWhenTopLayerOverhungCrossAndHorizontal) size a first block of one
 * package at the volume's origin from how many cuboids fit along each axis, capped by remaining
 * quantity, weight budget and layer limits. Each candidate goes to a fill routine that deducts it
 * from a cloned package list and a local weight budget, cuts the leftover space into volumes
 * beside, above or behind it, and mostly packs same-sequence packages there before any others
 * through LoadPlanner. The helpers at the top cap unit counts and cut layouts down to an exact
 * quantity, and residual free volumes come back through out parameters.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute.BaseType;
using System.Threading.Tasks;
using CargoCollections;
using ConfigCore;
using ContainerPacking;
using VolumeFilling;
using VolumePlanning;
using TypeCollections;


namespace BlockSlicing
{
    /// <summary>
    /// The class has no fields, so all state moves through arguments, ref and out parameters, and
    /// the static PackingContext, PackingOrders, LoadPlanner and block packer calls it makes.
    /// </summary>
    internal static class PackingHeuristics 
    {

        #region 快捷、通用方法

        /// <summary>
        /// The package object itself, not a clone, is placed in the one-item list handed to
        /// PalletPacking.BlockPacker.PackVolume, so the layout reflects its current Quantity.
        /// </summary>
        internal static BlockList LoadSinglePackage(
            Volume targetVolume, Package pack, float maxWeight, int dimTypeFlag)
        {
            PackageList packlist = new PackageList();
            packlist.Add(pack);
            return PalletPacking.BlockPacker.PackVolume(targetVolume, packlist, maxWeight, dimTypeFlag);
        }

        /// <summary>
        /// Quantity is raised to 1,000,000 for the single call so the packer is bounded by volume
        /// and weight rather than by stock, then set back to the saved value before returning.
        /// </summary>
        internal static BlockList LoadWithUnlimitedQuantity(
            Volume targetVolume, Package pack, float maxWeight, int dimTypeFlag)
        {
            int packNum = pack.Quantity;
            pack.Quantity = 1000000;
            BlockList list = LoadSinglePackage(targetVolume, pack, maxWeight, dimTypeFlag);
            pack.Quantity = packNum;
            return list;
        }


        /// <summary>
        /// Finds the shortest Z length of the volume that still holds the largest count that weight
        /// and stock allow, by bisection, then cuts the chosen layout to the package's real
        /// quantity with TrimToQuantity.
        /// </summary>
        internal static BlockList GetRealBlockList(Volume targetVolume, Package pack, float maxWeight,
                                           int dimTypeFlag)
        {
            BlockList blockList = null;
            BlockList totalBlockList = LoadWithUnlimitedQuantity(targetVolume, pack, maxWeight, dimTypeFlag);
            //获得该装载空间能装目标货物数量的最接近集装箱长度的块列表
            int maxNum = Math.Min((int)((maxWeight + 0.0001f) / pack.Weight + 0.0001f), pack.Quantity);
            // If the full-length unlimited layout cannot reach the capped count, no shorter volume
            // can, so the bisection is skipped and that layout is used as is.
            if (totalBlockList.TotalNumber < maxNum)
            {
                blockList = totalBlockList;
            }
            else
            {
                // A clone is searched so that changing ZSize during the bisection leaves the
                // caller's volume untouched.
                Volume tempVolume = targetVolume.Clone();
                BlockList blockList1 = null;
                BlockList blockList2 = new BlockList();
                // Lower bound: the Z end reached if the needed units filled the X by Y
                // cross-section with no gaps. Example: unit volume 0.1, maxNum 33, cross-section
                // 2.2 gives 3.3 / 2.2 = 1.5 above ZPos.
                float min = pack.Volume * maxNum / (tempVolume.XSize * tempVolume.YSize) + targetVolume.ZPos;
                // Upper bound: the furthest Z reached by the unlimited layout, which is known to
                // hold at least maxNum units.
                float max = totalBlockList.MaxZOccupied;
                int tryCount = 0;
                // Stops once the bracket is 0.01 wide or after 30 tries, whichever comes first, so
                // the search is bounded even when bounds converge slowly.
                while ((max - min) > 0.01f && tryCount < 30)
                {
                    tryCount++;
                    // min and max are absolute Z coordinates, so ZPos is subtracted to turn the
                    // midpoint into a size for the trial volume.
                    tempVolume.ZSize = (min + max) / 2 - targetVolume.ZPos;
                    blockList1 = LoadWithUnlimitedQuantity(tempVolume, pack, maxWeight, dimTypeFlag);
                    if (blockList1.TotalNumber >= maxNum)
                    {
                        // Enough units fit at the midpoint, so the upper bound moves down and this
                        // layout is remembered as the best short one so far.
                        max = (min + max) / 2;
                        blockList2 = blockList1;
                    }
                    else
                    {
                        // Too few units fit, so the lower bound moves up to the tried Z end.
                        min = tempVolume.ZSize + targetVolume.ZPos;
                    }
                }
                // If the search never produced a layout holding the capped item count, the
                // unlimited layout is used instead.
                if (blockList2 == null || blockList2.TotalNumber < maxNum)
                {
                    blockList2 = totalBlockList;
                }
                blockList = blockList2;
            }
            // The chosen layout may still hold more than the package's quantity, because it was
            // built with an unlimited quantity.
            return TrimToQuantity(pack, blockList);
        }

        /// <summary>
        /// Returns the input list instance unchanged when the quantity already covers it; otherwise
        /// the split mode from PackingOrders chooses between a geometric cut into sub-blocks (mode
        /// 0) and BlockList.TakeByCount.
        /// </summary>
        internal static BlockList TrimToQuantity(Package pack, BlockList blockList)
        {
            if (pack.Quantity >= blockList.TotalNumber) return blockList;

            if (PackingOrders.GetSplitMode() == 0)
            {
                return SplitBlocksToQuantity(pack, blockList);
            }
            else
            {
                return BlockList.TakeByCount(blockList, pack.Quantity);
            }
        }

        /// <summary>
        /// Tries each orientation that fits the volume and builds one block at the volume's origin;
        /// once a result exists, only orientations whose cuboid CanSupport are still considered.
        /// The block with the largest total volume wins. Returns null when weight or stock allow no
        /// unit, and an empty list when no orientation fits.
        /// </summary>
        internal static BlockList PickLargestSingleBlock(Volume loadvolume, Package singlePackage, float maxWeight)
        {
            float maxFillRate = 0;
            BlockList resultBlockList = new BlockList();

            // Example: maxWeight 100, unit weight 3 gives 33 units; with a quantity of 20 the cap
            // is 20. The small epsilons keep exact divisions such as 99 / 3 from truncating to 32.
            int totalNum = Math.Min(singlePackage.Quantity, (int)((maxWeight + 0.0001f) / singlePackage.Weight + 0.0001f));

            if (totalNum <= 0)
            {
                return null;
            }
            foreach (Cuboid tempCuboidType in singlePackage.CuboidsForUse)
            {
                BlockList tempList = new BlockList();
                if (loadvolume.HasAtLeastSizeOf(tempCuboidType))
                {
                    if (resultBlockList.Count <= 0 || tempCuboidType.CanSupport)
                    {

                        // Each axis count is a whole number of cuboids; the 0.0001 added before
                        // and after dividing stops a size like 2.9999 from losing a unit.
                        int unitXToVolume = (int)((loadvolume.XSize + 0.0001f) / tempCuboidType.XSize + 0.0001f);
                        int unitZToVolume = (int)((loadvolume.ZSize + 0.0001f) / tempCuboidType.ZSize + 0.0001f);
                        // The Y count is further limited by the cuboid's MaxLayer and by the
                        // volume's layer limit for this cuboid.
                        int unitYToVolume = Math.Min((int)((loadvolume.YSize + 0.0001f) / tempCuboidType.YSize + 0.0001f), tempCuboidType.MaxLayer);
                        unitYToVolume = Math.Min(unitYToVolume, loadvolume.GetLayerLimit(tempCuboidType));
                        if (unitXToVolume != 0 && unitYToVolume != 0 && unitZToVolume != 0)
                        {
                            int unitToVolume = 1;
                            int unitYToVolume2 = 1;
                            int unitZToVolume2 = 1;


                            // The block is one cuboid deep in Z in every branch. Example: X fit 4,
                            // Y fit 3. With 20 units (at least 12) the block is 4 by 3; with 7
                            // units it is 2 columns of 3; with 2 units it is one column of 2.
                            if (totalNum >= unitXToVolume * unitYToVolume)
                            {
                                unitToVolume = unitXToVolume;
                                unitYToVolume2 = unitYToVolume;
                                unitZToVolume2 = 1;
                            }
                            else
                            {
                                if (totalNum > unitYToVolume)
                                {
                                    unitYToVolume2 = unitYToVolume;
                                    unitToVolume = totalNum / unitYToVolume;
                                }
                                else
                                {
                                    unitYToVolume2 = totalNum;
                                }
                            }

                            Block tempLoadBlock = new Block(tempCuboidType, unitToVolume, unitYToVolume2, unitZToVolume2, loadvolume.XPos,
                                                           loadvolume.YPos, loadvolume.ZPos);
                            tempList.Add(tempLoadBlock);
                            // The comparison uses total volume, so maxFillRate holds a volume here
                            // rather than a ratio.
                            if (tempList.TotalVolume > maxFillRate)
                            {
                                resultBlockList = tempList;
                                maxFillRate = tempList.TotalVolume;
                            }
                        }
                    }
                }
            }

            // Every block in the result gets depth index 0 and the list support level 1, including
            // the empty list case.
            foreach (Block tempBlock in resultBlockList)
            {
                tempBlock.SetDepthIndex(0);
            }
            resultBlockList.SetSupportLevel(1);
            return resultBlockList;
        }

        //根据返回的块列表与物品个数返回改变坐标后的块列表
        internal static BlockList SplitBlocksToQuantity(Package pack, BlockList blockList)
        {
            // tempNum is the count still to place. Blocks are taken whole while they hold fewer
            // units than that; the block that would overshoot is cut into full X by Y slabs, then
            // whole Y columns, then one partial column. Example: a 4 by 3 by 5 block with 17 left
            // gives a 4 by 3 by 1 slab (12), a 1 by 3 by 1 row (3) and a 1 by 2 by 1 column (2).
            int tempNum = pack.Quantity;
            BlockList resList = new BlockList();
            foreach (Block tempBlock in blockList)
            {
                Cuboid tempCuboid = tempBlock.CuboidType;
                // The test is strict, so a block holding exactly tempNum falls through to the cut
                // path, which rebuilds it whole with zNum equal to its full depth and leaves
                // tempNum at 0.
                if (tempBlock.CuboidNum < tempNum)
                {
                    int xNum = tempBlock.XNum;
                    int yNum = tempBlock.YNum;
                    int zNum = tempBlock.ZNum;
                    float posX = tempBlock.XPos;
                    float posY = tempBlock.YPos;
                    float posZ = tempBlock.ZPos;
                    Block resBlock = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                    // Each new piece keeps the depth index of the block it was cut from so later
                    // ordering by depth still sees them together.
                    resBlock.SetDepthIndex(tempBlock.GetDepthIndex());
                    resList.Add(resBlock);
                    tempNum -= resBlock.CuboidNum;
                    continue;
                }

                // Once tempNum reaches 0, every later block fails all tests below and adds
                // nothing, so the list ends at the requested count.
                if (tempNum >= tempBlock.XNum * tempBlock.YNum)
                {
                    int xNum = tempBlock.XNum;
                    int yNum = tempBlock.YNum;
                    // Integer division keeps only full slabs; example: 17 left on a 4 by 3 face
                    // gives 1 slab.
                    int zNum = (int)(tempNum / (tempBlock.XNum * tempBlock.YNum));

                    float posX = tempBlock.XPos;
                    float posY = tempBlock.YPos;
                    float posZ = tempBlock.ZPos;

                    Block block1 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                    block1.SetDepthIndex(tempBlock.GetDepthIndex());
                    resList.Add(block1);
                    tempNum -= block1.CuboidNum;

                    //余数尽量按行放置
                    if (tempNum >= tempBlock.YNum)
                    {
                        yNum = tempBlock.YNum;
                        // Whole columns of the block's Y height, laid along X; 5 left with Y count
                        // 3 gives 1 column.
                        xNum = (int)(tempNum / tempBlock.YNum);
                        zNum = 1;
                        posX = block1.XPos;
                        posY = block1.YPos;
                        posZ = block1.ZPos + block1.ZSize;

                        Block block2 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                        block2.SetDepthIndex(tempBlock.GetDepthIndex());
                        resList.Add(block2);
                        tempNum -= block2.CuboidNum;

                        if (tempNum > 0)
                        {
                            xNum = 1;
                            yNum = tempNum;
                            zNum = 1;
                            // The last partial column sits just past the row in X, on the same Z
                            // slice as that row.
                            posX = block2.XPos + block2.XSize;
                            posY = block2.YPos;
                            posZ = block2.ZPos;
                            Block block3 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                            block3.SetDepthIndex(tempBlock.GetDepthIndex());
                            resList.Add(block3);
                            tempNum -= block3.CuboidNum;
                        }
                    }
                    else
                    {
                        // Fewer units remain than one Y column holds, so a single shorter column
                        // is placed in front of the slabs.
                        if (tempNum > 0)
                        {
                            yNum = tempNum;
                            xNum = 1;
                            zNum = 1;
                            posX = block1.XPos;
                            posY = block1.YPos;
                            posZ = block1.ZPos + block1.ZSize;

                            Block block4 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                            block4.SetDepthIndex(tempBlock.GetDepthIndex());
                            resList.Add(block4);
                            tempNum -= block4.CuboidNum;
                        }
                    }
                }
                else
                {
                    // Fewer units remain than one X by Y slab holds, so the piece starts at the
                    // original block's own position rather than after a slab.
                    if (tempNum >= tempBlock.YNum)
                    {
                        int yNum = tempBlock.YNum;
                        int xNum = (int)(tempNum / tempBlock.YNum);
                        int zNum = 1;
                        float posX = tempBlock.XPos;
                        float posY = tempBlock.YPos;
                        float posZ = tempBlock.ZPos;

                        Block block5 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                        block5.SetDepthIndex(tempBlock.GetDepthIndex());
                        resList.Add(block5);
                        tempNum -= block5.CuboidNum;

                        if (tempNum > 0)
                        {
                            yNum = tempNum;
                            xNum = 1;
                            zNum = 1;
                            posX = block5.XPos + block5.XSize;
                            posY = block5.YPos;
                            posZ = block5.ZPos;
                            Block block6 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                            block6.SetDepthIndex(tempBlock.GetDepthIndex());
                            resList.Add(block6);
                            tempNum -= block6.CuboidNum;
                        }
                    }
                    else
                    {
                        if (tempNum > 0)
                        {
                            int yNum = tempNum;
                            int xNum = 1;
                            int zNum = 1;
                            float posX = tempBlock.XPos;
                            float posY = tempBlock.YPos;
                            float posZ = tempBlock.ZPos;

                            Block block8 = new Block(tempCuboid, xNum, yNum, zNum, posX, posY, posZ);
                            block8.SetDepthIndex(tempBlock.GetDepthIndex());
                            resList.Add(block8);
                            tempNum -= block8.CuboidNum;
                        }
                    }
                }
            }
            // Support and load levels are copied from the input so the cut list ranks the same as
            // the layout it replaces.
            resList.SetSupportLevel(blockList.GetSupportLevel());
            resList.SetLoadLevel(blockList.GetLoadLevel());
            return resList;
        }

        #endregion


        /// <summary>
        /// Scores two ways of filling around topBlock and returns the denser by
        /// BlockList.IsBetterDensity, with the residual volumes of that same result; the empty
        /// starting list means the first non-empty result is taken.
        /// </summary>
        internal static BlockList PackBestOrientation(Block topBlock, PackageList willLoadedPackage,
                                                   Volume loadvolume, float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList)
        {
            BlockList resultBlockList = new BlockList();
            residualVolumeList = new VolumeList();
            VolumeList tempVolumeList = new VolumeList();
            BlockList tempBlockList = OverspreadBlockListWhenTopLayerOverhungCrossAndHorizontal(topBlock, willLoadedPackage, loadvolume, maxWeight,
                                                                                                 bottomBlockList, out tempVolumeList);
            if (BlockList.IsBetterDensity(tempBlockList, resultBlockList))
            {
                resultBlockList = tempBlockList;
                residualVolumeList = tempVolumeList;
            }
            // The second strategy rebuilds the space under a raised topBlock and is tried only
            // when AllowsRaisedTop agrees.
            if (AllowsRaisedTop(topBlock, willLoadedPackage))
            {
                BlockList raisedBlockList = PackUnderTopBlock(topBlock, willLoadedPackage, loadvolume, maxWeight, bottomBlockList, out tempVolumeList);
                if (BlockList.IsBetterDensity(raisedBlockList, resultBlockList))
                {
                    resultBlockList = raisedBlockList;
                    residualVolumeList = tempVolumeList;
                }
            }
            return resultBlockList;
        }

        /// <summary>
        /// A block whose cuboid cannot support is always allowed to be raised. Otherwise a raise is
        /// refused if any other package still has units, is not bottom-only, has a sequence no
        /// later than the top block's package, and has a load bearing level no higher than it.
        /// </summary>
        private static bool AllowsRaisedTop(Block topBlock, PackageList packList)
        {
            if (!topBlock.CuboidType.CanSupport)
            {
                return true;
            }
            foreach (Package pack in packList)
            {
                if (pack.Quantity > 0 && !pack.BottomOnly && pack.PackSequence <= topBlock.CuboidType.PackageType.PackSequence
                    && !pack.Equals(topBlock.CuboidType.PackageType)
                    && pack.LoadBearingLevel <= topBlock.CuboidType.PackageType.LoadBearingLevel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tries four footprints under the top block, growing X and Z by 0, 0.05, 0.1 and 0.15 but
        /// never past the volume's own size. Each try works on fresh clones of the block, package
        /// list and volume, so quantities used by one try do not carry into the next.
        /// </summary>
        private static BlockList PackUnderTopBlock(Block topBlock, PackageList willLoadedPackage,
                                                    Volume loadvolume, float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList)
        {
            BlockList firstNewBlockList = new BlockList();
            VolumeList resVolumeList = new VolumeList();
            float minOverhangZSize = 0;

            // When a pre-occupied volume overlaps this space, the Y size of the first one is kept
            // free, reducing the height available under the top block.
            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(loadvolume);
            if (oldVolumeList.Count > 0)
            {
                minOverhangZSize = oldVolumeList[0].YSize;
            }
            float heightStep = 0.05f;
            for (int j = 0; j < 4; j++)
            {
                Block newTopBlock = topBlock.Clone();
                PackageList tempPackList = willLoadedPackage.Clone();
                Volume tempVolume = loadvolume.Clone();
                Volume newTempVolume = loadvolume.Clone();
                newTempVolume.XSize = Math.Min(topBlock.XSize + j * heightStep, tempVolume.XSize);
                newTempVolume.ZSize = Math.Min(topBlock.ZSize + j * heightStep, tempVolume.ZSize);
                // The height under the top block is what is left after its own height and the
                // kept-free height; example: 2.4 minus 0.8 minus 0.2 leaves 1.4.
                newTempVolume.YSize = loadvolume.YSize - newTopBlock.YSize - minOverhangZSize;

                VolumeList tempResVolumeList = new VolumeList();
                BlockList tempNewBlockList = PackBelowTopBlock(newTopBlock, newTempVolume, tempPackList, tempVolume, maxWeight, out tempResVolumeList);
                if (BlockList.IsBetterDensity(tempNewBlockList, firstNewBlockList))
                {
                    firstNewBlockList = tempNewBlockList;
                    resVolumeList = tempResVolumeList;
                }
            }
            residualVolumeList = resVolumeList;
            return firstNewBlockList;
        }

        /// <summary>
        /// Lays supporting packages under the top block, trims that layout so the block can rest on
        /// it, lifts the block to the layout's top, checks the layer limit and then packs the space
        /// beside the stack. Returns an empty list when no layout entry can carry the block or the
        /// layer limit would be passed.
        /// </summary>
        private static BlockList PackBelowTopBlock(Block topBlock, Volume underVolume, PackageList willLoadedPackage,
                                                   Volume loadvolume, float maxWeight, out VolumeList residualVolumeList)
        {
            BlockList resultBlockList = new BlockList();
            residualVolumeList = new VolumeList();
            // Only packages LoadPlanner reports as able to support the top block are offered for
            // the space underneath.
            PackageList supportPackList = LoadPlanner.GetSupportingPackages(topBlock, willLoadedPackage);
            // The cuboids of those packages, the under volume and the cut pieces all get the same
            // dimension mapper before BuildLayout, so they are measured the same way.
            supportPackList.ForEach(pack => pack.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = PackingOrders.OrderLargeMiddleSmall));
            underVolume.DimMapper = PackingOrders.OrderLargeMiddleSmall;
            VolumeList cutPieces = PackingContext.GetOverlappingPreOccupiedVolumes(underVolume);
            cutPieces.ForEach(volume => volume.DimMapper = PackingOrders.OrderLargeMiddleSmall);
            bool changed = false;
            // The weight budget for the layout leaves room for the top block that will be set on
            // it.
            StackEntryList layout = PalletPacking.BlockPacker.BuildLayout(underVolume, supportPackList, 3, maxWeight - topBlock.Weight, ref changed, cutPieces);
            if (TrimLayoutBelowBlock(ref layout, topBlock, underVolume))
            {
                BlockList bottomList = layout.BuildBlocks(underVolume);
                // The top block is moved up in place to rest on the highest Y reached by the
                // layout; the caller passes a clone, so its own block is not moved.
                topBlock.YPos = bottomList.MaxYOccupied;
                if (FitsLayerLimit(topBlock, bottomList, loadvolume))
                {
                    bottomList.Add(topBlock);
                    if (bottomList != null && bottomList.Count > 0)
                    {
                        resultBlockList.AddRange(bottomList);
                        // maxWeight is a local copy, so lowering it here affects only the side
                        // fill below.
                        maxWeight -= resultBlockList.TotalWeight;
                        willLoadedPackage.SubtractQuantities(resultBlockList.ToPackageList());
                        Volume sideVolume = loadvolume.Clone();
                        // The side volume starts where the stack ends in X and spans the stack's
                        // occupied Z range; example: stack to X 1.2 in a volume ending at 2.4
                        // gives a side volume 1.2 wide.
                        sideVolume.XPos = bottomList.MaxXOccupied;
                        sideVolume.XSize = loadvolume.XEnd - sideVolume.XPos;
                        sideVolume.ZSize = bottomList.MaxZOccupied - bottomList.MinZOccupied;
                        VolumeList sideVolumeList = new VolumeList();
                        sideVolumeList.Add(sideVolume);
                        // PackBySequence takes the loaded list by ref, so a clone is passed and
                        // resultBlockList gets only the blocks it returns.
                        BlockList loadedBlockList = resultBlockList.Clone();
                        BlockList sideBlockList = LoadPlanner.PackBySequence(ref sideVolumeList, ref willLoadedPackage, ref loadedBlockList, ref maxWeight);
                        if (sideBlockList.Count > 0)
                        {
                            resultBlockList.AddRange(sideBlockList);
                        }
                    }
                }
            }
            return resultBlockList;
        }

        /// <summary>
        /// Raises a copy of the volume to the top of the bottom blocks, refreshes its
        /// remaining-layer state from them, and accepts the top block only if its Y layer count is
        /// within the limit that follows.
        /// </summary>
        private static bool FitsLayerLimit(Block topBlock, BlockList bottomBlockList, Volume loadvolume)
        {
            Volume tempVolume = loadvolume.Clone();
            tempVolume.YPos = bottomBlockList.MaxYOccupied;
            tempVolume.RefreshRestLayerState(bottomBlockList);
            int layerLimit = tempVolume.GetLayerLimit(topBlock.CuboidType);
            if (topBlock.YNum > layerLimit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans from the last layout entry back to the first for the highest one that
        /// BlockList.CanStackOn accepts as a base for the top block, then drops every entry after
        /// it. Example: five entries with index 2 the highest match leaves entries 0 to 2. With no
        /// match the layout is emptied and false is returned.
        /// </summary>
        private static bool TrimLayoutBelowBlock(ref StackEntryList layout, Block topBlock, Volume loadvolume)
        {
            int count = layout.Count;
            int lastIndex = count - 1;
            BlockList topBlockList = new BlockList();
            topBlockList.Add(topBlock);
            bool found = false;
            for (int i = layout.Count - 1; i >= 0; i--)
            {
                // Clones the entry's blocks before shifting them to the volume's position so the
                // layout's own block type is not moved.
                BlockList entryBlockList = layout[i].Type.GetBlocks().Clone();
                entryBlockList.ShiftBlocks(loadvolume.XPos, loadvolume.YPos, loadvolume.ZPos);
                if (BlockList.CanStackOn(entryBlockList, topBlockList))
                {
                    lastIndex = i;
                    found = true;
                    break;
                }
            }
            if (found)
            {
                for (int i = count - 1; i > lastIndex; i--)
                {
                    layout.RemoveAt(i);
                }
            }
            else
            {
                layout.Clear();
            }
            return found;
        }

        /// <summary>
        /// Runs the fill routine three times with the top block's Z room extended by 0, h and 2h,
        /// where h is a quarter of the package's smallest dimension; example: 0.4 gives extensions
        /// 0, 0.1 and 0.2. Each run gets its own clone of the package list and volume.
        /// </summary>
        private static BlockList OverspreadBlockListWhenTopLayerOverhungCrossAndHorizontal(Block topBlock, PackageList willLoadedPackage,
                                                   Volume loadvolume, float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList)
        {

            BlockList resultBlockList = new BlockList();
            residualVolumeList = new VolumeList();

            PackageList willLoadedPackage2 = new PackageList();

            float height = topBlock.CuboidType.PackageType.MinDimention / 4;

            for (int i = 0; i < 3; i++)
            {

                willLoadedPackage2 = willLoadedPackage.Clone();
                VolumeList resVolList = null;
                Volume tempVolume = loadvolume.Clone();
                BlockList resBlockList = GetNewBlockListWhenChangeTopLayerCrossAndHorizontal(topBlock, willLoadedPackage2, tempVolume, maxWeight,
                                                                                                bottomBlockList, height * i, out resVolList);

                // A run is discarded when it leaves same-sequence units unplaced while already
                // placing earlier-sequence units; a discarded run also skips the early stop check
                // below.
                if (CheckBlockListEnough(resBlockList, topBlock.CuboidType.PackageType.PackSequence, willLoadedPackage2))  continue;

                if (BlockList.IsBetterDensity(resBlockList, resultBlockList))
                {
                    resultBlockList = resBlockList;
                    residualVolumeList = resVolList;
                }
                // When the top cuboid is shorter in Z than h, later extensions are not tried once
                // a run has been scored.
                if (topBlock.CuboidType.ZSize < height)
                {
                    break;
                }
            }

            return resultBlockList;
        }

        /// <summary>
        /// True when packList still has units of the given sequence and newBlockList contains units
        /// of earlier sequences; callers treat true as a reason to reject the block list.
        /// </summary>
        private static bool CheckBlockListEnough(BlockList newBlockList, int packageTypeSeq, PackageList packList)
        {
            if (packList.GetPackagesBySequence(packageTypeSeq).TotalNumber > 0 && newBlockList.ToPackageList().GetPreviousSequencePackages(packageTypeSeq).TotalNumber > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Places topBlock at the volume's origin and fills the rest of the volume around it. It
        /// changes loadvolume.ZSize and the top block package's Quantity in willLoadedPackage, so
        /// callers pass clones or accept the change.
        /// </summary>
        private static BlockList GetNewBlockListWhenChangeTopLayerCrossAndHorizontal(Block topBlock, PackageList willLoadedPackage,
                                  Volume loadvolume, float maxWeight, BlockList bottomBlockList, float extraZSize, out VolumeList residualVolList)
        {
            BlockList resultBlockList = new BlockList();
            residualVolList = new VolumeList();

            BlockList tempBlockList = bottomBlockList.Clone();
            // Z room is the block's depth plus extraZSize, but no more than the volume has; an
            // extraZSize of 1e+07 leaves ZSize as it was.
            loadvolume.ZSize = Math.Min(topBlock.ZSize + extraZSize, loadvolume.ZSize);
            resultBlockList.Add(topBlock);
            tempBlockList.Add(topBlock);
            maxWeight -= topBlock.Weight;
            // The top block's package type must be present in the list, since the index is used
            // directly to lower its quantity by the block's unit count.
            willLoadedPackage[willLoadedPackage.IndexOf(topBlock.CuboidType.PackageType)].Quantity -= topBlock.CuboidNum;

            VolumeList resVolList = new VolumeList();
            // The residual list starts from the column with the top block's X and Y extent over
            // the limited Z, split against the placed top block so only its free part stays.
            Volume topVolume = loadvolume.Clone();
            topVolume.XSize = topBlock.XSize;
            topVolume.YSize = topBlock.YSize;
            resVolList.Add(topVolume);
            // Support level 1 is set on the working list that holds the bottom blocks plus the top
            // block.
            tempBlockList.SetSupportLevel(1);
            VolumePlanner.SplitFreeVolume(resVolList, resultBlockList, topVolume);

            // Side volume: from the top block's X end to the volume's X end, over the full Y and
            // limited Z.
            Volume tempSubVolume = loadvolume.Clone();
            tempSubVolume.XPos = topBlock.XEnd;
            tempSubVolume.XSize = loadvolume.XEnd - tempSubVolume.XPos;

            // Above volume: from the top block's Y end to the volume's Y end, as wide in X as the
            // block, and carrying the block cuboid's load bearing level.
            Volume tempSubVolume2 = loadvolume.Clone();
            tempSubVolume2.YPos = topBlock.YEnd;
            tempSubVolume2.YSize = loadvolume.YEnd - tempSubVolume2.YPos;
            tempSubVolume2.XSize = topBlock.XSize;
            tempSubVolume2.LoadBearingLevel = topBlock.CuboidType.LoadBearingLevel;

            // When the top cuboid cannot support, only more units of its own package are tried
            // above it, in a copy of the above volume whose Z size is capped by the package's
            // MinOverhangZSize term.
            if (!topBlock.CuboidType.CanSupport)
            {
                Package LoadedPackage = willLoadedPackage[willLoadedPackage.IndexOf(topBlock.CuboidType.PackageType)];
                if (LoadedPackage.Quantity > 0)
                {
                    VolumeList orginTempVolumeList = new VolumeList();
                    Volume SmallVolume = tempSubVolume2.Clone();
                    SmallVolume.ZSize = Math.Min(SmallVolume.ZSize, topBlock.ZEnd + LoadedPackage.MinOverhangZSize);
                    orginTempVolumeList.Add(SmallVolume);
                    orginTempVolumeList.RefreshRestLayers(tempBlockList);
                    PackageList notSupportPackList = new PackageList();
                    notSupportPackList.Add(LoadedPackage.Clone());
                    // A clone of the package is packed, so its quantity is lowered by hand
                    // afterwards on the shared list entry.
                    BlockList resNotsupBlockList = LoadPlanner.PackVolumes(ref orginTempVolumeList, notSupportPackList, tempBlockList, maxWeight, true, 7);
                    if (resNotsupBlockList != null && resNotsupBlockList.TotalNumber > 0)
                    {
                        resultBlockList.AddRange(resNotsupBlockList);
                        tempBlockList.AddRange(resNotsupBlockList);
                        maxWeight -= resNotsupBlockList.TotalWeight;
                        LoadedPackage.Quantity -= resNotsupBlockList.TotalNumber;
                    }
                    else
                    {
                        Volume restVolume = tempSubVolume2.Clone();
                        // The residual is the part of the above space behind the top block in Z.
                        restVolume.ZPos = topBlock.ZEnd;
                        restVolume.ZSize = tempSubVolume2.ZEnd - restVolume.ZPos;
                        resVolList.Add(restVolume);
                    }
                }
                // The above volume is marked consumed whether or not anything was placed, so none
                // of the branches below packs it again.
                tempSubVolume2.SetConsumed(true);
            }

            PackageList willloadPackSamePackType = willLoadedPackage.GetPackagesBySequence(topBlock.CuboidType.PackageType.PackSequence);
            if (willloadPackSamePackType.TotalNumber > 0)
            {
                // Packs same-sequence units above the block first; the pre-pack snapshot lets the
                // step be undone if the new blocks cannot stack on what was there.
                if (!tempSubVolume2.IsConsumed())
                {
                    VolumeList tempVol5 = new VolumeList();
                    tempVol5.Add(tempSubVolume2.Clone());
                    tempVol5.RefreshRestLayers(tempBlockList);
                    // PackBySequence updates tempBlockList, the package list and maxWeight by ref,
                    // so this snapshot is the only way back to the earlier state.
                    BlockList tempBlockList3 = tempBlockList.Clone();
                    BlockList tempBlockList4 = LoadPlanner.PackBySequence(ref tempVol5, ref willloadPackSamePackType, ref tempBlockList, ref maxWeight);
                    if (!BlockList.CanStackOn(tempBlockList3, tempBlockList4))
                    {
                        // Undo: units and weight taken by the rejected blocks are given back and
                        // the working list is restored from the snapshot.
                        willloadPackSamePackType.AddQuantities(tempBlockList4.ToPackageList());
                        maxWeight += tempBlockList4.TotalWeight;

                        tempBlockList = tempBlockList3;
                        resVolList.Add(tempSubVolume2);
                        // After the undo the residual volumes are trimmed to the top block's Z
                        // end, and a new volume behind the block (block's X width, rest of the
                        // volume's Z) is added and packed instead.
                        resVolList.TrimToZLimit(topBlock.ZEnd);

                        Volume Vol = loadvolume.Clone();
                        Vol.ZPos = topBlock.ZEnd;
                        Vol.ZSize = loadvolume.ZEnd - Vol.ZPos;
                        Vol.XSize = topBlock.XSize;
                        resVolList.Add(Vol);
                        resVolList.RefreshRestLayers(tempBlockList);

                        tempBlockList4 = LoadPlanner.PackBySequence(ref resVolList, ref willloadPackSamePackType, ref tempBlockList, ref maxWeight);
                    }
                    else
                    {
                        // On success the above volume's remains, as updated by PackBySequence,
                        // join the residual list.
                        resVolList.AddRange(tempVol5);
                    }

                    if (tempBlockList4 != null && tempBlockList4.Count > 0)
                    {
                        resultBlockList.AddRange(tempBlockList4);
                    }
                }

                // The side volume is added only now, after the above space was handled, then
                // overlaps between residual volumes are split before the next same-sequence pass.
                resVolList.Add(tempSubVolume);
                resVolList.RefreshRestLayers(tempBlockList);
                resVolList.SplitOverlaps();
                BlockList tmplist3 = LoadPlanner.PackBySequence(ref resVolList, ref willloadPackSamePackType, ref tempBlockList, ref maxWeight);

                if (tmplist3 != null && tmplist3.Count > 0)
                {
                    resultBlockList.AddRange(tmplist3);
                }

                // Other packages are offered the leftover space only once every same-sequence unit
                // is placed.
                if (willloadPackSamePackType.TotalNumber == 0 && willLoadedPackage.TotalNumber > 0)
                {
                    BlockList tmplist4 = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                    if (tmplist4 != null && tmplist4.TotalNumber > 0)
                    {
                        resultBlockList.AddRange(tmplist4);
                    }
                }
            }
            else if (willLoadedPackage.TotalNumber > 0 && willloadPackSamePackType.TotalNumber == 0)
            {
                if (!tempSubVolume2.IsConsumed())
                {
                    resVolList.Add(tempSubVolume2);
                    resVolList.RefreshRestLayers(tempBlockList);
                    BlockList tmplist = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                    if (tmplist != null && tmplist.Count > 0)
                    {
                        resultBlockList.AddRange(tmplist);
                    }
                }

                resVolList.Add(tempSubVolume);
                resVolList.RefreshRestLayers(tempBlockList);

                BlockList tmplist2 = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                if (tmplist2 != null && tmplist2.Count > 0)
                {
                    resultBlockList.AddRange(tmplist2);
                }
            }
            else
            {
                if (!tempSubVolume2.IsConsumed())
                {
                    resVolList.Add(tempSubVolume2);
                }
                resVolList.Add(tempSubVolume);
            }

            residualVolList = resVolList;
            return resultBlockList;
        }

        /// <summary>
        /// Clones the package and the loaded list so PackVolumes cannot change the caller's copies;
        /// volumeList is updated through ref.
        /// </summary>
        internal static BlockList PackSinglePackage(ref VolumeList volumeList, Package pack, BlockList loadedBlockList, float maxWeight)
        {
            PackageList packlist = new PackageList();
            packlist.Add(pack.Clone());
            return LoadPlanner.PackVolumes(ref volumeList, packlist, loadedBlockList.Clone(), maxWeight, false, 7);
        }

        /// <summary>
        /// Picks packages one at a time by list order, scores each with PackParallelCandidates and
        /// keeps the best by IsBetterBlockList. It stops at the first package whose layout reaches
        /// a 0.5 loading rate, when no eligible package is left, or after six packages have been
        /// tried.
        /// </summary>
        internal static BlockList PackGreedyByWeight(PackageList packlist, Volume targetVolume, float maxWeight,
                                                            BlockList bottomBlockList, bool mustBeCross, bool partCross, out VolumeList resVolList)
        {
            resVolList = new VolumeList();
            BlockList tempBlockList = new BlockList();
            PackageList leaveOutPackagelist = new PackageList();
            BlockList resultBlockList = new BlockList();
            VolumeList tempVolumeList = new VolumeList();


            // The volume's remaining-layer state must reflect the bottom blocks before packages
            // are checked for fit.
            targetVolume.RefreshRestLayerState(bottomBlockList);
            do
            {
                Package pack = GetMaxVolumePackage(packlist, targetVolume, maxWeight, leaveOutPackagelist);
                if (pack == null)
                {
                    break;
                }
                tempBlockList = PackParallelCandidates(pack, packlist, targetVolume, maxWeight, bottomBlockList, mustBeCross, out resVolList);

                // With partCross set, a layout that places every unit in the list is returned at
                // once, with the residual volumes from that same call.
                if (partCross && tempBlockList.TotalNumber == packlist.TotalNumber)
                {
                    return tempBlockList;
                }


                if (BlockFitting.BlockPacker.IsBetterBlockList(tempBlockList, resultBlockList, targetVolume, packlist))
                {
                    resultBlockList = tempBlockList;
                    tempVolumeList = resVolList;
                }

                // Written as a negated less-than so that a NaN rate also ends the loop.
                if (!(BlockFitting.BlockPacker.GetLoadingRate(tempBlockList, targetVolume) < 0.5f))
                {
                    break;
                }
                // The tried package is excluded and the loop continues while at most five are
                // excluded, so six packages at most are tried.
                leaveOutPackagelist.Add(pack);

            } while (leaveOutPackagelist.Count <= 5);
            resVolList = tempVolumeList;
            return resultBlockList;
        }

        /// <summary>
        /// Returns the first package in list order that has units, is not excluded, has a sequence
        /// at least MaxOrder, can go into the volume, and weighs under the remaining budget;
        /// volumes are not compared, so list order decides.
        /// </summary>
        private static Package GetMaxVolumePackage(PackageList packagelist, Volume volume, float maxWeight, PackageList leaveOutPackagelist)
        {
            int lastPackOrder = packagelist.MaxOrder;
            foreach (Package tempPackage in packagelist)
            {
                if (tempPackage.Quantity > 0 && !leaveOutPackagelist.Contains(tempPackage)
                    && tempPackage.PackSequence >= lastPackOrder && volume.CanLoadInto(tempPackage, true)
                    && tempPackage.Weight < maxWeight + 0.0001f)
                {
                    return tempPackage;
                }
            }
            return null;
        }


        /// <summary>
        /// Same test as GetMaxVolumePackage without an exclusion list; PackBestLayer sorts the list
        /// first so list order decides the pick.
        /// </summary>
        private static Package GetMaxVolPackage(PackageList packagelist, Volume volume, float maxWeight)
        {
            int lastPackOrder = packagelist.MaxOrder;
            foreach (Package tempPackage in packagelist)
            {
                if (tempPackage.Quantity > 0 && tempPackage.PackSequence >= lastPackOrder
                    && volume.CanLoadInto(tempPackage, true)
                    && tempPackage.Weight < maxWeight + 0.0001f)
                {
                    return tempPackage;
                }
            }
            return null;
        }

        /// <summary>
        /// For each fitting orientation of the package, builds blocks using as many columns in X
        /// and rows in Z as stock allows, then tries up to four layer counts from the highest down.
        /// Each is scored by PackBestOrientation on a cloned package list, and the highest fill
        /// rate wins.
        /// </summary>
        internal static BlockList NewBlockListWhenTopLayerOverhungCrossAndHorizontal(Package willLoadedPackage, PackageList packlist,
                                                    Volume loadvolume, float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList)
        {
            residualVolumeList = new VolumeList();
            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(loadvolume);
            bool minusSmallBox = oldVolumeList.Count > 0;
            BlockList newBlockList = new BlockList();
            float maxFillRate = 0;
            BlockList tempBlockList = new BlockList();
            // Example: budget 50, unit weight 4, quantity 20 gives min(12, 20) = 12 units.
            int totalNum = Math.Min((int)((maxWeight + 0.0001f) / willLoadedPackage.Weight), willLoadedPackage.Quantity);
            if (totalNum <= 0)
                return newBlockList;   //不可再放货物
            int offset = 3;
            VolumeList tempRestVolumeList = null;

            foreach (Cuboid tempCuboidType in willLoadedPackage.CuboidsForUse)
            {
                if (!loadvolume.HasAtLeastSizeOf(tempCuboidType)) continue;
                int xNum = (int)((loadvolume.XSize + 0.0001f) / tempCuboidType.XSize);
                xNum = Math.Min(xNum, totalNum);
                int zNum = (int)((loadvolume.ZSize + 0.0001f) / tempCuboidType.ZSize);
                // Z rows are capped by what the chosen X count leaves; example: 12 units and 5
                // columns allow at most 2 rows.
                zNum = Math.Min(zNum, totalNum / xNum);
                int yLayer = (int)((loadvolume.YSize + 0.0001f) / tempCuboidType.YSize);
                // If the stacked height would pass the start of the first pre-occupied volume, one
                // layer is taken off.
                if (minusSmallBox && (loadvolume.YPos + tempCuboidType.YSize * yLayer > oldVolumeList[0].YPos))
                {
                    yLayer--;
                }
                yLayer = Math.Min(tempCuboidType.MaxLayer, yLayer);
                // Layers are capped so the block holds no more than the unit count; example: 12
                // units over 5 by 2 allows 1 layer.
                yLayer = Math.Min(yLayer, totalNum / (xNum * zNum));

                for (int y = yLayer; y > 0; y--)
                {
                    // With offset 3, layer counts yLayer down to yLayer - 3 are tried, at most
                    // four.
                    if (y < yLayer - offset) break;
                    Block tempLoadBlock = new Block(tempCuboidType, xNum, y, zNum, loadvolume.XPos, loadvolume.YPos, loadvolume.ZPos);
                    tempRestVolumeList = new VolumeList();
                    tempBlockList = PackBestOrientation(tempLoadBlock, packlist.Clone(),
                                                        loadvolume, maxWeight, bottomBlockList, out tempRestVolumeList);
                    if (tempBlockList != null && tempBlockList.Count > 0)
                    {
                        // Fill rate is placed volume over the volume's X by Y cross-section times
                        // the Z length used; example: 3 over 2 by 2 by 1.5 gives 0.5.
                        float fillRate = tempBlockList.TotalVolume / (loadvolume.XSize * loadvolume.YSize * (tempBlockList.MaxZOccupied - loadvolume.ZPos));
                        if (fillRate > maxFillRate + 0.0001f)
                        {
                            maxFillRate = fillRate;
                            newBlockList = tempBlockList;
                            residualVolumeList = tempRestVolumeList;
                        }
                    }
                }
            }


            return newBlockList;
        }

        /// <summary>
        /// Collects candidate blocks sequentially, then scores all of them in parallel with
        /// PackBestOrientation and keeps the best fill rate under a lock. Candidates whose rates
        /// are within 0.0001 of each other are settled by which finishes first, so equal candidates
        /// can win in any order.
        /// </summary>
        internal static BlockList PackParallelCandidates(Package commonPack, PackageList packlist, Volume targetVolume, float maxWeight,
                                            BlockList bottomBlockList, bool mustBeCross, out VolumeList residualVolumeList)
        {
            residualVolumeList = new VolumeList();
            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(targetVolume);
            bool minusSmallBox = oldVolumeList.Count > 0;

            BlockList resultBlockList = new BlockList();
            float maxFillRate = 0;
            float fillRate = 0;
            int totalNum = Math.Min((int)((maxWeight + 0.0001f) / commonPack.Weight), commonPack.Quantity);
            int offset = 0;
            // Without mustBeCross only the largest Y and X counts are tried; with it, up to three
            // values on each axis.
            if (mustBeCross)
            {
                offset = 2;
            }

            List<Block> candidateBlocks = new List<Block>();
            foreach (Cuboid tempCuboidType in commonPack.CuboidsForUse)
            {
                if (!targetVolume.HasAtLeastSizeOf(tempCuboidType))
                {
                    continue;
                }
                int yLayer = (int)((targetVolume.YSize + 0.0001f) / tempCuboidType.YSize);
                if (minusSmallBox && (targetVolume.YPos + tempCuboidType.YSize * yLayer > oldVolumeList[0].YPos))
                {
                    // Layers are cut to those that fit below the pre-occupied volume; example:
                    // start 0, obstacle at 1.0, cuboid 0.3 tall gives 3.33, so 3 layers.
                    yLayer = Math.Min(yLayer, (int)((oldVolumeList[0].YPos - targetVolume.YPos) / tempCuboidType.YSize + 1e-06f));
                }
                yLayer = Math.Min(tempCuboidType.MaxLayer, yLayer);
                yLayer = Math.Min(targetVolume.GetLayerLimit(tempCuboidType), yLayer);
                yLayer = Math.Min(yLayer, totalNum);

                for (int y = yLayer; y > 0; y--)
                {
                    if (y < yLayer - offset)
                    {
                        break;
                    }
                    int xNum = (int)((targetVolume.XSize + 0.0001f) / tempCuboidType.XSize);
                    // The column count is cut so that one Z row of x columns by y layers never
                    // exceeds the unit count.
                    xNum = Math.Min(xNum, totalNum / y);
                    for (int x = xNum; x > 0; x--)
                    {
                        if (x < xNum - offset)
                        {
                            break;
                        }
                        int zNum = (int)((targetVolume.ZSize + 0.0001f) / tempCuboidType.ZSize);
                        // Because x times y is at most totalNum, this quotient is at least 1, and
                        // zNum is 0 only if no row fits in Z.
                        zNum = Math.Min(zNum, totalNum / (x * y));
                        if (zNum > 0)
                        {
                            Block tempLoadBlock = new Block(tempCuboidType, x, y, zNum, targetVolume.XPos, targetVolume.YPos,
                                                            targetVolume.ZPos);
                            candidateBlocks.Add(tempLoadBlock);
                            // For bottom-only packages only the widest X count per layer count is
                            // kept.
                            if (tempCuboidType.PackageType.BottomOnly)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            VolumeList bestVolumeList = new VolumeList();
            // The lock guards maxFillRate, fillRate, resultBlockList and bestVolumeList, which
            // every parallel iteration reads and writes.
            object syncLock = new object();
            Parallel.ForEach(candidateBlocks, candidate =>
            {
                VolumeList tempRestVolumeList = new VolumeList();
                BlockList tempBlockList = PackBestOrientation(candidate, packlist, targetVolume, maxWeight, bottomBlockList, out tempRestVolumeList);
                lock (syncLock)
                {
                    if (tempBlockList != null && tempBlockList.Count > 0)
                    {
                        fillRate = tempBlockList.TotalVolume / (targetVolume.XSize * targetVolume.YSize * (tempBlockList.MaxZOccupied - targetVolume.ZPos));
                        if (fillRate > maxFillRate + 0.0001f)
                        {
                            maxFillRate = fillRate;
                            resultBlockList = tempBlockList;
                            bestVolumeList = tempRestVolumeList;
                        }
                    }
                }
            });
            residualVolumeList = bestVolumeList;
            return resultBlockList;
        }

        /// <summary>
        /// Packs the exact-count, shortest-length layout of one package from GetRealBlockList, then
        /// fills the free space inside that Z length with same-sequence packages and, once those
        /// are used up, with the rest. Returns an empty result when same-sequence units remain
        /// while earlier-sequence packages still have units.
        /// </summary>
        private static BlockList OverhangCascadeCrossAndHorizontal(Package pack, PackageList packlist, Volume targetVolume, float maxWeight,
                                                                   BlockList bottomBlockList, out VolumeList residualVolumeList)
        {
            residualVolumeList = new VolumeList();
            BlockList resultBlockList = new BlockList();
            PackageList tempPackList = packlist.Clone();
            BlockList tempBlockList = bottomBlockList.Clone();
            BlockList realBlockList = GetRealBlockList(targetVolume, pack, maxWeight, 7);
            if (realBlockList == null || realBlockList.Count == 0)
            {
                return resultBlockList;
            }
            VolumeList resVolList = new VolumeList();
            Volume tempVolume = targetVolume.Clone();
            // The working volume ends at the Z reached by that layout, and SplitFreeVolume leaves
            // its unoccupied parts in resVolList.
            tempVolume.ZSize = realBlockList.MaxZOccupied - tempVolume.ZPos;
            resVolList.Add(tempVolume);
            VolumePlanner.SplitFreeVolume(resVolList, realBlockList, tempVolume);
            // Quantities and weight are deducted from local copies before filling, so the fill
            // cannot reuse the units in the layout.
            tempPackList.SubtractQuantities(realBlockList.ToPackageList());
            maxWeight -= realBlockList.TotalWeight;
            tempBlockList.AddRange(realBlockList);
            resultBlockList.AddRange(realBlockList);
            resVolList.RefreshRestLayers(resultBlockList);

            PackageList samePackList = tempPackList.GetPackagesBySequence(pack.PackSequence);
            if (samePackList.TotalNumber > 0)
            {
                BlockList sameBlockList = LoadPlanner.PackBySequence(ref resVolList, ref samePackList, ref tempBlockList, ref maxWeight);
                if (sameBlockList != null && sameBlockList.Count > 0)
                {
                    resultBlockList.AddRange(sameBlockList);
                }
            }
            if (samePackList.TotalNumber == 0)
            {
                BlockList otherBlockList = LoadPlanner.PackBySequence(ref resVolList, ref tempPackList, ref tempBlockList, ref maxWeight);
                if (otherBlockList != null && otherBlockList.TotalNumber > 0)
                {
                    resultBlockList.AddRange(otherBlockList);
                }
            }
            // The earlier-sequence check reads the original packlist, not the reduced copy.
            if (samePackList.TotalNumber > 0 && packlist.GetPreviousSequencePackages(pack.PackSequence).TotalNumber > 0)
            {
                resVolList.Clear();
                resultBlockList.Clear();
                return resultBlockList;
            }
            residualVolumeList = resVolList;
            return resultBlockList;
        }

        /// <summary>
        /// Takes the first eligible package and enumerates block shapes: unitXToVolume counts
        /// layers along Y and unitYToVolume counts columns along X, with Z filling the rest. Each
        /// shape is filled by GetNewBlockListWhenChangeTopLayerCrossAndHorizontal, and
        /// OverhangCascadeCrossAndHorizontal is scored too; the largest placed volume wins.
        /// </summary>
        internal static BlockList PackAlongYAxis(PackageList packlist, Volume targetVolume, float maxWeight,
                                            BlockList bottomBlockList, bool mustBeCross, out VolumeList residualVolumeList)
        {
            residualVolumeList = new VolumeList();
            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(targetVolume);
            bool minusSmallBox = oldVolumeList.Count > 0;

            targetVolume.RefreshRestLayerState(bottomBlockList);
            Package tempPackage = GetMaxVolPackage(packlist, targetVolume, maxWeight);
            BlockList resultBlockList = new BlockList();
            float maxFillRate = 0;
            BlockList tempBlockList = new BlockList();
            if (tempPackage == null)
            {
                return resultBlockList;
            }
            int totalNum = Math.Min((int)((maxWeight + 0.0001f) / tempPackage.Weight), tempPackage.Quantity);
            int offset = 0;   //与顶层最高点相差的值
            if (mustBeCross)
            {
                offset = 2;
            }

            VolumeList tempRestVolumeList = null;
            foreach (Cuboid tempCuboidType in tempPackage.CuboidsForUse)
            {
                if (!targetVolume.HasAtLeastSizeOf(tempCuboidType))
                {
                    continue;
                }
                int unitXToVolume = (int)((targetVolume.YSize + 0.0001f) / tempCuboidType.YSize);
                if (minusSmallBox && (targetVolume.YPos + tempCuboidType.YSize * unitXToVolume > oldVolumeList[0].YPos))
                {
                    // When the stack would rise past the first pre-occupied volume's start, one
                    // layer is taken off.
                    unitXToVolume--;
                }
                unitXToVolume = Math.Min(tempCuboidType.MaxLayer, unitXToVolume);
                unitXToVolume = Math.Min(unitXToVolume, totalNum);
                unitXToVolume = Math.Min(unitXToVolume, targetVolume.GetLayerLimit(tempCuboidType));

                if (unitXToVolume > 0)
                {
                    for (int k = unitXToVolume; k > 0; k--)
                    {
                        if (k < unitXToVolume - offset)
                        {
                            break;
                        }
                        int unitYToVolume = (int)((targetVolume.XSize + 0.0001f) / tempCuboidType.XSize);
                        unitYToVolume = Math.Min(unitYToVolume, totalNum / k);
                        for (int i = unitYToVolume; i > 0; i--)
                        {
                            if (i < unitYToVolume - offset)
                            {
                                break;
                            }
                            int unitZToVolume = (int)((targetVolume.ZSize + 0.0001f) / tempCuboidType.ZSize);
                            // k is at most totalNum and i at most totalNum / k, so this quotient
                            // is at least 1.
                            unitZToVolume = Math.Min(unitZToVolume, totalNum / (i * k));
                            Block tempLoadBlock = new Block(tempCuboidType, i, k, unitZToVolume, targetVolume.XPos, targetVolume.YPos,
                                                         targetVolume.ZPos);

                            tempRestVolumeList = new VolumeList();
                            // The extra Z of 1e+07 keeps the full Z length; targetVolume is passed
                            // itself, and its ZSize is set to the same value.
                            tempBlockList = GetNewBlockListWhenChangeTopLayerCrossAndHorizontal(tempLoadBlock, packlist.Clone(),
                                                                                     targetVolume, maxWeight, bottomBlockList, 1e+07f, out tempRestVolumeList);
                            if (tempBlockList != null && tempBlockList.Count > 0 && tempBlockList.TotalVolume > maxFillRate)
                            {
                                resultBlockList = tempBlockList;
                                residualVolumeList = tempRestVolumeList;
                                maxFillRate = tempBlockList.TotalVolume;
                            }
                        }
                    }
                }
            }
            tempRestVolumeList = new VolumeList();

            // The cascade layout competes on the same total-volume score as the enumerated blocks.
            tempBlockList = OverhangCascadeCrossAndHorizontal(tempPackage, packlist, targetVolume, maxWeight,
                                                                     bottomBlockList, out tempRestVolumeList);

            if (tempBlockList != null && tempBlockList.Count > 0 && tempBlockList.TotalVolume > maxFillRate)
            {
                resultBlockList = tempBlockList;
                residualVolumeList = tempRestVolumeList;
                maxFillRate = tempBlockList.TotalVolume;
            }
            return resultBlockList;
        }

        //计算单一物品类型的最大装载积块列表
        internal static BlockList PackBestLayer(PackageList packlist, Volume targetVolume,
                                                                  float maxWeight, BlockList bottomBlockList, out VolumeList residualVolList)
        {
            // Picks one package after sorting, tries up to three layer counts and three column
            // counts per orientation with Z filling the rest, fills each block with
            // FillSinglePackageCuboidBlock, and keeps the largest placed volume.
            BlockList resultBlockList = new BlockList();
            float maxCellage = 0;
            BlockList tempBlockList = new BlockList();
            residualVolList = new VolumeList();

            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(targetVolume);

            bool minusSmallBox = oldVolumeList.Count > 0;

            targetVolume.RefreshRestLayerState(bottomBlockList);
            // The sort is in place, so the caller's list is reordered before the first eligible
            // package is picked.
            packlist.SortBySequenceAndSize();
            Package currPackage = GetMaxVolPackage(packlist, targetVolume, maxWeight);
            if (currPackage == null)
            {
                return resultBlockList;
            }

            int totalNum = Math.Min((int)((maxWeight + 0.0001f) / currPackage.Weight), currPackage.Quantity);

            VolumeList tempRestVolumeList = null;
            foreach (Cuboid tempCuboidType in currPackage.CuboidsForUse)
            {
                if (!targetVolume.HasAtLeastSizeOf(tempCuboidType))
                {
                    continue;
                }
                int unitXToVolume = (int)((targetVolume.YSize + 0.0001f) / tempCuboidType.YSize);
                if (minusSmallBox && (targetVolume.YPos + tempCuboidType.YSize * unitXToVolume > oldVolumeList[0].YPos))
                {
                    unitXToVolume--;
                }
                unitXToVolume = Math.Min(tempCuboidType.MaxLayer, unitXToVolume);
                unitXToVolume = Math.Min(unitXToVolume, totalNum);
                unitXToVolume = Math.Min(unitXToVolume, targetVolume.GetLayerLimit(tempCuboidType));
                for (int i = unitXToVolume; i > 0; i--)
                {
                    // A fixed window of 2 allows counts from the maximum down to two below it.
                    if (i < unitXToVolume - 2)
                    {
                        break;
                    }
                    int unitYToVolume = (int)((targetVolume.XSize + 0.0001f) / tempCuboidType.XSize);
                    unitYToVolume = Math.Min(unitYToVolume, totalNum / i);
                    for (int j = unitYToVolume; j > 0; j--)
                    {
                        if (j < unitYToVolume - 2)
                        {
                            break;
                        }
                        int unitZToVolume = (int)((targetVolume.ZSize + 0.0001f) / tempCuboidType.ZSize);
                        unitZToVolume = Math.Min(unitZToVolume, totalNum / (i * j));

                        Block tempLoadBlock = new Block(tempCuboidType, j, i, unitZToVolume, targetVolume.XPos,
                                                          targetVolume.YPos, targetVolume.ZPos);

                        tempRestVolumeList = new VolumeList();
                        // The cloned package list lets each shape deduct its own units without
                        // touching the others.
                        tempBlockList = FillSinglePackageCuboidBlock(tempLoadBlock, packlist.Clone(), targetVolume, maxWeight,
                                                                            bottomBlockList, out tempRestVolumeList);

                        if (tempBlockList != null && tempBlockList.Count > 0 && tempBlockList.TotalVolume > maxCellage)
                        {
                            resultBlockList = tempBlockList;
                            residualVolList = tempRestVolumeList;
                            maxCellage = tempBlockList.TotalVolume;
                        }
                    }
                }
            }
            return resultBlockList;
        }

        /// <summary>
        /// Variant of the top-block fill with no Z limit: the volume above covers only the block's
        /// footprint, and a third volume behind the block in Z, with the block's X width, is also
        /// filled. Unlike the Z-limited routine, above-volume fills are not rolled back.
        /// </summary>
        private static BlockList FillSinglePackageCuboidBlock(Block topBlock, PackageList willLoadedPackage,
                                  Volume loadvolume, float maxWeight, BlockList bottomBlockList, out VolumeList residualVolList)
        {
            BlockList resultBlockList = new BlockList();
            residualVolList = new VolumeList();

            BlockList tempBlockList = new BlockList();

            if (bottomBlockList.Count > 0)
            {
                // Bottom blocks are copied into the working list so later packing sees them as
                // occupied.
                tempBlockList.AddRange(bottomBlockList);
            }
            resultBlockList.Add(topBlock);
            tempBlockList.Add(topBlock);
            maxWeight -= topBlock.Weight;
            // The top block's package type must be in the list, since its index is used directly.
            willLoadedPackage[willLoadedPackage.IndexOf(topBlock.CuboidType.PackageType)].Quantity -= topBlock.CuboidNum;


            Volume tempVolume = loadvolume.Clone();
            VolumeList resVolList = new VolumeList();

            Volume tempSubVolume = tempVolume.Clone();
            tempSubVolume.XPos = topBlock.XEnd;
            tempSubVolume.XSize = tempVolume.XEnd - tempSubVolume.XPos;

            Volume tempSubVolume2 = tempVolume.Clone();
            tempSubVolume2.YPos = topBlock.YEnd;
            tempSubVolume2.YSize = tempVolume.YEnd - tempSubVolume2.YPos;
            tempSubVolume2.XSize = topBlock.XSize;
            // Z size is set to the block's depth, so the above volume sits exactly over the block.
            tempSubVolume2.ZSize = topBlock.ZSize;
            tempSubVolume2.LoadBearingLevel = topBlock.CuboidType.LoadBearingLevel;



            // Behind volume: from the block's Z end to the volume's Z end, as wide as the block in
            // X, over the full Y.
            Volume tempSubVolume3 = tempVolume.Clone();
            tempSubVolume3.ZPos = topBlock.ZEnd;
            tempSubVolume3.ZSize = tempVolume.ZEnd - tempSubVolume3.ZPos;
            tempSubVolume3.XSize = topBlock.XSize;
            // When the top cuboid cannot support, only its own package is tried above, and the
            // above volume is marked consumed afterwards even if nothing was placed.
            if (!topBlock.CuboidType.CanSupport)
            {
                Package LoadedPackage = willLoadedPackage[willLoadedPackage.IndexOf(topBlock.CuboidType.PackageType)];
                if (LoadedPackage.Quantity > 0)
                {
                    VolumeList orginTempVolumeList = new VolumeList();
                    orginTempVolumeList.Add(tempSubVolume2.Clone());
                    orginTempVolumeList.RefreshRestLayers(tempBlockList);
                    PackageList notSupportPackList = new PackageList();
                    notSupportPackList.Add(LoadedPackage.Clone());
                    BlockList resNotsupBlockList = LoadPlanner.PackVolumes(ref orginTempVolumeList, notSupportPackList, tempBlockList, maxWeight, true, 7);
                    if (resNotsupBlockList != null && resNotsupBlockList.TotalNumber > 0)
                    {
                        resultBlockList.AddRange(resNotsupBlockList);
                        tempBlockList.AddRange(resNotsupBlockList);
                        maxWeight -= resNotsupBlockList.TotalWeight;
                        LoadedPackage.Quantity -= resNotsupBlockList.TotalNumber;
                    }
                }
                tempSubVolume2.SetConsumed(true);
            }

            PackageList willloadPackSamePackType = willLoadedPackage.GetPackagesBySequence(topBlock.CuboidType.PackageType.PackSequence);
            if (willloadPackSamePackType.TotalNumber > 0)
            {
                if (!tempSubVolume2.IsConsumed())
                {
                    VolumeList tempVol5 = new VolumeList();
                    tempVol5.Add(tempSubVolume2.Clone());
                    tempVol5.RefreshRestLayers(tempBlockList);
                    // The above volume's remains, as updated by PackBySequence, are kept as
                    // residual whatever was placed.
                    BlockList tempBlockList4 = LoadPlanner.PackBySequence(ref tempVol5, ref willloadPackSamePackType, ref tempBlockList, ref maxWeight);
                    resVolList.AddRange(tempVol5);

                    if (tempBlockList4 != null && tempBlockList4.Count > 0)
                    {
                        resultBlockList.AddRange(tempBlockList4);
                    }
                }

                // Side and behind volumes are added after the above space and packed with
                // same-sequence units.
                resVolList.Add(tempSubVolume);
                resVolList.Add(tempSubVolume3);
                resVolList.RefreshRestLayers(tempBlockList);
                BlockList tmplist3 = LoadPlanner.PackBySequence(ref resVolList, ref willloadPackSamePackType, ref tempBlockList, ref maxWeight);

                if (tmplist3 != null && tmplist3.Count > 0)
                {
                    resultBlockList.AddRange(tmplist3);
                }

                // Other packages get the leftover space only once same-sequence units are used up.
                if (willloadPackSamePackType.TotalNumber == 0 && willLoadedPackage.TotalNumber > 0)
                {
                    BlockList tmplist4 = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                    if (tmplist4 != null && tmplist4.TotalNumber > 0)
                    {
                        resultBlockList.AddRange(tmplist4);
                    }
                }
            }
            else if (willLoadedPackage.TotalNumber > 0 && willloadPackSamePackType.TotalNumber == 0)
            {
                if (!tempSubVolume2.IsConsumed())
                {
                    resVolList.Add(tempSubVolume2);
                    resVolList.RefreshRestLayers(tempBlockList);
                    BlockList tmplist = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                    if (tmplist != null && tmplist.Count > 0)
                    {
                        resultBlockList.AddRange(tmplist);
                    }
                }

                // With no same-sequence units left, any package fills the above, side and behind
                // volumes.
                resVolList.Add(tempSubVolume);
                resVolList.Add(tempSubVolume3);
                resVolList.RefreshRestLayers(tempBlockList);

                BlockList tmplist2 = LoadPlanner.PackBySequence(ref resVolList, ref willLoadedPackage, ref tempBlockList, ref maxWeight);
                if (tmplist2 != null && tmplist2.Count > 0)
                {
                    resultBlockList.AddRange(tmplist2);
                }
            }
            else
            {
                if (!tempSubVolume2.IsConsumed())
                {
                    resVolList.Add(tempSubVolume2);
                }
                resVolList.Add(tempSubVolume);
            }

            residualVolList = resVolList;
            return resultBlockList;
        }

        /// <summary>
        /// Builds a stack of layers with CombineLayers, then walks the entries bottom-up, carving a
        /// layer of the entry's height off the bottom of the rest volume. Each layer's gaps are
        /// filled in turn with its own package, the next entry's package, then everything left; one
        /// block list per layer is returned.
        /// </summary>
        internal static List<BlockList> PackLayeredVolumes(PackageList packlist, Volume targetVolume, float maxWeight,
                                                           StackLayerList stackLayers, out VolumeList residualVolList)
        {
            List<BlockList> layerBlockLists = new List<BlockList>();
            residualVolList = new VolumeList();
            Volume restVolume = targetVolume.Clone();
            restVolume.DimMapper = PackingOrders.OrderLargeMiddleSmall;
            BlockList loadedBlockList = new BlockList();
            StackEntryList stackEntries = PalletPacking.BlockPacker.CombineLayers(restVolume, packlist, 3, maxWeight, stackLayers);
            BlockList stackBlockList = stackEntries.BuildBlocks(restVolume);
            stackBlockList.SetLoadLevel(4);
            PackageList restPackList = packlist.Clone();
            // All units and weight in the whole stack are deducted before any gap filling, so the
            // fills only use what the stack did not take.
            restPackList.SubtractQuantities(stackBlockList.ToPackageList());
            maxWeight -= stackBlockList.TotalWeight;
            if (stackEntries != null && stackEntries.Count > 0)
            {
                BlockList layerBlockList = new BlockList();
                for (int i = 0; i < stackEntries.Count; i++)
                {
                    layerBlockList = new BlockList();
                    BlockList entryBlockList = new StackEntryList { stackEntries[i] }.BuildBlocks(restVolume);
                    entryBlockList.SetLoadLevel(4);
                    Volume layerVolume = restVolume.Clone();
                    // Example: rest volume at Y 0 with size 2.4 and an entry 0.6 tall gives a 0.6
                    // layer, leaving the rest at Y 0.6 with size 1.8.
                    layerVolume.YSize = entryBlockList.MaxYOccupied - entryBlockList.MinYOccupied;
                    restVolume.YPos += layerVolume.YSize;
                    restVolume.YSize -= layerVolume.YSize;
                    restVolume.DimMapper = PackingOrders.OrderLargeMiddleSmall;
                    VolumeList layerVolumeList = new VolumeList();
                    layerVolumeList.Add(layerVolume);
                    // The layer volume is split against the entry's blocks so only its free parts
                    // are offered to the fills.
                    VolumePlanner.SplitFreeVolume(layerVolumeList, entryBlockList, layerVolume);
                    loadedBlockList.AddRange(entryBlockList);
                    layerBlockList.AddRange(entryBlockList);

                    PackageList fillPackList = new PackageList();
                    // The entry's package must be in the list, since its index is used directly.
                    Package entryPackage = restPackList[restPackList.IndexOf(stackEntries[i].Type.GetPackage())];
                    if (entryPackage.Quantity > 0)
                    {
                        fillPackList.Add(entryPackage.Clone());
                        // PackVolumes receives clones of the package and loaded list, so its
                        // returned blocks are deducted and recorded here by hand.
                        BlockList fillBlockList = LoadPlanner.PackVolumes(ref layerVolumeList, fillPackList, loadedBlockList.Clone(), maxWeight, false, 7);
                        if (fillBlockList != null && fillBlockList.Count > 0)
                        {
                            loadedBlockList.AddRange(fillBlockList);
                            layerBlockList.AddRange(fillBlockList);
                            restPackList.SubtractQuantities(fillBlockList.ToPackageList());
                            maxWeight -= fillBlockList.TotalWeight;
                        }
                    }
                    // The next entry's package fills this layer's gaps before the general fill;
                    // the last layer has no next entry.
                    if (i + 1 < stackEntries.Count)
                    {
                        fillPackList.Clear();
                        Package nextPackage = restPackList[restPackList.IndexOf(stackEntries[i + 1].Type.GetPackage())];
                        if (nextPackage.Quantity > 0)
                        {
                            fillPackList.Add(nextPackage.Clone());
                            BlockList nextBlockList = LoadPlanner.PackVolumes(ref layerVolumeList, fillPackList, loadedBlockList.Clone(), maxWeight, false, 7);
                            if (nextBlockList != null && nextBlockList.Count > 0)
                            {
                                loadedBlockList.AddRange(nextBlockList);
                                layerBlockList.AddRange(nextBlockList);
                                restPackList.SubtractQuantities(nextBlockList.ToPackageList());
                                maxWeight -= nextBlockList.TotalWeight;
                            }
                        }
                    }
                    // Any remaining stock is tried last, in whatever gaps the earlier fills left
                    // in this layer.
                    if (restPackList.TotalNumber > 0)
                    {
                        fillPackList = restPackList.Clone();
                        BlockList restBlockList = LoadPlanner.PackVolumes(ref layerVolumeList, fillPackList, loadedBlockList.Clone(), maxWeight, false, 7);
                        if (restBlockList != null && restBlockList.Count > 0)
                        {
                            loadedBlockList.AddRange(restBlockList);
                            layerBlockList.AddRange(restBlockList);
                            restPackList.SubtractQuantities(restBlockList.ToPackageList());
                            maxWeight -= restBlockList.TotalWeight;
                        }
                    }
                    layerBlockLists.Add(layerBlockList);
                    if (layerVolumeList != null && layerVolumeList.Count > 0)
                    {
                        residualVolList.AddRange(layerVolumeList);
                    }
                }
            }
            return layerBlockLists;
        }

        /// <summary>
        /// Sets the same dimension mapper on the volume and on every cuboid of the package,
        /// changing them in place, before building the options.
        /// </summary>
        internal static StackLayerList PackWithAllCuboids(Volume targetVolume, Package pack, float maxWeight)
        {
            targetVolume.DimMapper = PackingOrders.OrderLargeMiddleSmall;
            pack.CuboidsForUse.ForEach(cuboid => cuboid.DimMapper = PackingOrders.OrderLargeMiddleSmall);
            return PalletPacking.BlockPacker.BuildPackageOptions(targetVolume, pack, false, maxWeight, true, true);
        }

        /// <summary>
        /// A cloned package with quantity int.MaxValue leaves only volume and weight as limits; the
        /// caller's package is untouched and the residual volumes are discarded.
        /// </summary>
        internal static List<BlockList> PackUnlimited(Volume targetVolume, Package pack, float maxWeight, StackLayerList stackLayers)
        {
            PackageList packlist = new PackageList();
            Package unlimitedPack = pack.Clone();
            unlimitedPack.Quantity = int.MaxValue;
            packlist.Add(unlimitedPack);
            VolumeList residualVolList = new VolumeList();
            return PackLayeredVolumes(packlist, targetVolume, maxWeight, stackLayers, out residualVolList);
        }

        /// <summary>
        /// Tries the last three packages in list order. First each fills a volume cut to its
        /// smallest cuboid depth, using one Z slice and the top two layer and column counts. If no
        /// rate reaches 0.75, each distinct cuboid depth is tried as the volume's Z length too.
        /// </summary>
        internal static BlockList PackBestOfLastPackages(PackageList willLoadedPackage, Volume loadvolume,
                                                               float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList)
        {
            residualVolumeList = new VolumeList();
            float maxFillRate = 0;
            BlockList resultBlockList = new BlockList();
            BlockList tempBlockLists = new BlockList();

            for (int i = willLoadedPackage.Count - 1; i >= 0; i--)
            {
                // With Count 5, indices 4, 3 and 2 are tried; fewer packages mean fewer tries.
                if (i < willLoadedPackage.Count - 3) break;
                PackageList tempPackageList = willLoadedPackage.Clone();
                VolumeList restVolumeList = new VolumeList();
                Package tempPackage = tempPackageList[i];
                Volume tempSubVolume1 = loadvolume.Clone();
                tempSubVolume1.ZSize = tempPackage.MinCuboidZSize;
                tempBlockLists = PackWithOptions(tempPackage, tempPackageList, tempSubVolume1, maxWeight, bottomBlockList,
                                                                 out restVolumeList, false, false, 1, false, false, 1, false, true, 0);
                float curFillRate = BlockFitting.BlockPacker.GetLoadingRate(tempBlockLists, tempSubVolume1);
                if (curFillRate > maxFillRate + 0.00001f)
                {
                    maxFillRate = curFillRate;
                    resultBlockList = tempBlockLists;
                    residualVolumeList = restVolumeList;
                }
            }

            // The second pass runs only when the best thin-slice loading rate is under 0.75, and
            // must beat it by more than 0.00001 to replace it.
            if (maxFillRate < 0.75f)
            {
                for (int i = willLoadedPackage.Count - 1; i >= 0; i--)
                {
                    if (i < willLoadedPackage.Count - 3) break;
                    PackageList tempPackageList = willLoadedPackage.Clone();
                    VolumeList tempVolumeList = new VolumeList();
                    Package tempPackage = tempPackageList[i];
                    foreach (float zSize in GetTypesArrayOfZSize(tempPackage))
                    {
                        Volume resultVolume = loadvolume.Clone();
                        resultVolume.ZSize = zSize;
                        tempBlockLists = PackWithOptions(tempPackage, tempPackageList, resultVolume, maxWeight, bottomBlockList,
                                                                         out tempVolumeList, false, false, 1, false, false, 1, false, true, 0);
                        float fillRate = BlockFitting.BlockPacker.GetLoadingRate(tempBlockLists, resultVolume);
                        if (fillRate > maxFillRate + 0.00001f)
                        {
                            maxFillRate = fillRate;
                            resultBlockList = tempBlockLists;
                            residualVolumeList = tempVolumeList;
                        }
                    }
                }
            }

            return resultBlockList;
        }


        /// <summary>
        /// Collects each orientation's Z size once, in orientation order; equality is exact, so
        /// sizes differing by any float amount are both kept.
        /// </summary>
        private static float[] GetTypesArrayOfZSize(Package package)
        {
            List<float> typeList = new List<float>();
            foreach (Cuboid tempCuboidType in package.CuboidsForUse)
            {
                if (!typeList.Contains(tempCuboidType.ZSize))
                {
                    typeList.Add(tempCuboidType.ZSize);
                }
            }
            return typeList.ToArray();
        }

        /// <summary>
        /// Enumerates layer counts i (Y), column counts j (X) and depth counts k (Z), each from its
        /// maximum down to maximum minus its offset but not below 1. A without flag keeps only the
        /// maximum and a partWithout flag forces the maximum to 1. Each block is scored by
        /// PackBestOrientation on a cloned list.
        /// </summary>
        internal static BlockList PackWithOptions(Package singlePackage, PackageList partPackageList, Volume loadVolume,
                                                           float maxWeight, BlockList bottomBlockList, out VolumeList residualVolumeList, bool withoutX,
                                                           bool partWithoutX, int offsetX, bool withoutY, bool partWithoutY, int offsetY,
                                                           bool withoutZ, bool partWithoutZ, int offsetZ)
        {

            residualVolumeList = new VolumeList();
            VolumeList oldVolumeList = PackingContext.GetOverlappingPreOccupiedVolumes(loadVolume);
            bool haveSmallBox = oldVolumeList.Count > 0;
            BlockList resultBlockList = new BlockList();
            float maxFillRate = 0;
            float fillRate = 0;
            BlockList tempBlockLists = new BlockList();

            int totalNum = Math.Min((int)((maxWeight + 0.0001f) / singlePackage.Weight), singlePackage.Quantity);

            VolumeList tempVolumeList = null;
            loadVolume.RefreshRestLayerState(bottomBlockList);

            foreach (Cuboid tempCuboidType in singlePackage.CuboidsForUse)
            {
                if (loadVolume.HasAtLeastSizeOf(tempCuboidType))
                {
                    int unitXToVolume = (int)((loadVolume.YSize + 0.0001f) / tempCuboidType.YSize);
                    if (haveSmallBox && (loadVolume.YPos + tempCuboidType.YSize * unitXToVolume > oldVolumeList[0].YPos))
                    {
                        // Layers are cut to those that fit below the pre-occupied volume; example:
                        // 1.0 of room and 0.3 cuboids allow 3.
                        unitXToVolume = Math.Min(unitXToVolume, (int)((oldVolumeList[0].YPos - loadVolume.YPos) / tempCuboidType.YSize + 1e-06f));
                    }
                    unitXToVolume = Math.Min(tempCuboidType.MaxLayer, unitXToVolume);
                    unitXToVolume = Math.Min(loadVolume.GetLayerLimit(tempCuboidType), unitXToVolume);
                    unitXToVolume = Math.Min(unitXToVolume, totalNum);

                    if (unitXToVolume > 0)
                    {
                        if (partWithoutY)
                        {
                            // partWithoutY sets one layer, so only i = 1 is tried.
                            unitXToVolume = 1;
                        }
                        // Example: maximum 5 layers with offsetY 1 tries 5 and 4; with a maximum
                        // of 1 only 1.
                        int unitYToVolume = Math.Max(unitXToVolume - offsetY, 1);
                        if (withoutY)
                        {
                            unitYToVolume = unitXToVolume;
                        }

                        for (int i = unitXToVolume; i >= unitYToVolume; i--)
                        {

                            int unitYToVolume2 = (int)((loadVolume.XSize + 0.0001f) / tempCuboidType.XSize);

                            unitYToVolume2 = Math.Min(unitYToVolume2, totalNum / i);
                            // A layer count that leaves no unit for even one column is skipped.
                            if (unitYToVolume2 <= 0) continue;


                            if (partWithoutX)
                            {
                                unitYToVolume2 = 1;
                            }
                            int unitToVolume2 = Math.Max(unitYToVolume2 - offsetX, 1);
                            if (withoutX)
                            {
                                unitToVolume2 = unitYToVolume2;
                            }
                            for (int j = unitYToVolume2; j >= unitToVolume2; j--)
                            {

                                int unitZToVolume = (int)((loadVolume.ZSize + 0.0001f) / tempCuboidType.ZSize);

                                unitZToVolume = Math.Min(unitZToVolume, totalNum / (i * j));
                                // Zero happens when no cuboid fits in the volume's Z length; that
                                // column count is skipped.
                                if (unitZToVolume <= 0) continue;

                                if (partWithoutZ)
                                {
                                    unitZToVolume = 1;
                                }
                                // Example: maximum 6 with offsetZ 0 tries only 6; partWithoutZ
                                // first sets the maximum to 1.
                                int unitZToVolume2 = Math.Max(unitZToVolume - offsetZ, 1);
                                if (withoutZ)
                                {
                                    unitZToVolume2 = unitZToVolume;
                                }
                                for (int k = unitZToVolume; k >= unitZToVolume2; k--)
                                {
                                    Block tempLoadBlock = new Block(tempCuboidType, j, i, k, loadVolume.XPos, loadVolume.YPos,
                                                                    loadVolume.ZPos);
                                    tempVolumeList = new VolumeList();
                                    tempBlockLists = PackBestOrientation(tempLoadBlock, partPackageList.Clone(),
                                                                                       loadVolume, maxWeight, bottomBlockList, out tempVolumeList);

                                    if (tempBlockLists != null && tempBlockLists.Count > 0)
                                    {
                                        // Fill rate is placed volume over the cross-section times
                                        // the Z length used; the new result must beat the best by
                                        // more than 0.0001.
                                        fillRate = tempBlockLists.TotalVolume / (loadVolume.XSize * loadVolume.YSize * (tempBlockLists.MaxZOccupied - loadVolume.ZPos));
                                        if (fillRate > maxFillRate + 0.0001f)
                                        {
                                            maxFillRate = fillRate;
                                            resultBlockList = tempBlockLists;
                                            residualVolumeList = tempVolumeList;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resultBlockList;
        }
    }
}
