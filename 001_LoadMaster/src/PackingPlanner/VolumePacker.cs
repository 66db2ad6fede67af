using System;
using System.Collections.Generic;
using Packing;
using DisplayOptions;
using Packing.Blocks;
using PalletPacking;
using LoadMaster.Compute.BaseType;

namespace PackingPlanner
{
    /// <summary>
    /// Processing box and cartons Load the car
    /// 装载卡车（超越算法）的算法
    /// </summary>
    class VolumePacker
    {
        /// <summary>
        /// Loaded volumes sequentially
        /// 依次已经装载的体积
        /// </summary>
        private VolumeList packedVolList;
        /// <summary>
        /// Remaining volume to be loaded sequentially
        /// 依次剩余需要装载的体积
        /// </summary>
        private VolumeList unPackedVolList;
        /// <summary>
        /// Remaining Weight sequentially
        /// 依次剩余需要装载的重量
        /// </summary>
        private float remainWeight;
        /// <summary>
        /// Main loading area
        /// </summary>
        private readonly Volume sideVolume;
        /// <summary>
        /// Gap area left beside the last loaded blocks
        /// </summary>
        private Volume topVolume;
        /// <summary>
        /// Getting a list of all the loading areas in use
        /// </summary>
        public VolumeList GetActiveVolumes()
        {
            VolumeList _volumeList = new VolumeList();
            if (sideVolume != null)
            {
                _volumeList.Add(sideVolume);
            }
            if (topVolume != null)
            {
                _volumeList.Add(topVolume);
            }
            return _volumeList;
        }
        /// <summary>
        /// Initialization
        /// 初始化
        /// </summary>
        public VolumePacker(Volume packVol, float weight, VolumeList packVolList)
        {
            sideVolume = packVol;
            topVolume = null;
            packedVolList = new VolumeList();
            unPackedVolList = packVolList;
            remainWeight = weight;
        }
        /// <summary>
        /// Handling box loading area processing
        /// </summary>
        internal BlockList PackBlocks(ref PackageList packageTypeList)
        {
            BlockList _blocks = new BlockList();
            packageTypeList.SortByHeight();
            foreach (Package packageType in packageTypeList)
            {
                // A type heavier than the weight left can never be placed, so it is skipped rather
                // than looped on.
                if (packageType.Weight > remainWeight + 0.0001f)
                {
                    continue;
                }
                while (packageType.Quantity > 0)
                {
                    // The count is limited both by the stock on hand and by how many whole cartons
                    // the remaining weight allows. For example, 100 kg left at 30 kg each gives 3.
                    // The 0.0001 tolerance lets an exact multiple through despite float rounding.
                    int iCur = Math.Min(packageType.Quantity, (int)(remainWeight / packageType.Weight + 0.0001f));
                    if (iCur <= 0)
                    {
                        break;
                    }
                    // When there is no gap, the next layer is built across the main area. When a
                    // gap exists, single-layer blocks fill the gap first.
                    if (topVolume == null)
                    {
                        //First package
                        BlockList tblocks = MultiLayerLoadInSortBox(packageType, iCur);
                        if (tblocks != null && tblocks.Count > 0)
                        {
                            packageType.Quantity -= tblocks.TotalNumber;
                            remainWeight -= tblocks.TotalWeight;
                            DivisionVolume(tblocks);
                            _blocks.AddRange(tblocks);
                        }
                        else
                        {
                            // When the main area can take no block of this type, the rest of this
                            // type is left unpacked and the next type is tried.
                            break;
                        }
                    }
                    else
                    {
                        //Generate a successful area of loading
                        Block _pack = SingleLayerLoadInSortBox(packageType, iCur);
                        if (_pack != null)
                        {
                            packageType.Quantity -= _pack.CuboidNum;
                            remainWeight -= _pack.Weight;
                            DivisionVolume(_pack);
                            _blocks.Add(_pack);
                        }
                        else//Not in single layer loaded area
                        {
                            //Take the other package filling
                            Package tPackage = GetEmptyPackage(packageTypeList);
                            if (tPackage != null)
                            {
                                iCur = Math.Min(tPackage.Quantity, (int)(remainWeight / tPackage.Weight + 0.0001f));
                                _pack = SingleLayerLoadInSortBox(tPackage, iCur);
                                if (_pack != null)
                                {
                                    tPackage.Quantity -= _pack.CuboidNum;
                                    remainWeight -= _pack.Weight;
                                    DivisionVolume(_pack);
                                    _blocks.Add(_pack);
                                    continue;
                                }
                            }
                            // Nothing fits the gap, so the gap is dropped. The next pass then
                            // builds a new layer in the main area, which keeps the loop from
                            // repeating the same failure.
                            topVolume = null;
                        }
                    }
                }

            }
            return _blocks;
        }
        /// <summary>
        /// Sorts the packages by their weight per footprint area against the average weight the loading areas can take
        /// </summary>
        private PackageList PrioritySorting(PackageList packList)
        {
            float f = sideVolume.XSize * sideVolume.ZSize;

            if (topVolume != null)
            {
                f += topVolume.XSize * topVolume.ZSize;
            }

            // This is the average weight per unit of floor area the remaining weight allows, with
            // a 10% margin. Types denser than this per footprint are counted as heavy.
            float per = remainWeight / f * 1.1f;//Handling pckage average weight
            PackageList CouldObtainNearSizeList = new PackageList(), NeedObtainFarawaySizeList = new PackageList();

            PackageListSeparation(packList, ref CouldObtainNearSizeList, ref NeedObtainFarawaySizeList, per);

            // When all types fall on one side, there is nothing to balance, so the list is just
            // sorted by height.
            if (NeedObtainFarawaySizeList.Count == 0)
            {
                CouldObtainNearSizeList.SortByHeight();
                return CouldObtainNearSizeList;
            }
            if (CouldObtainNearSizeList.Count == 0)
            {
                NeedObtainFarawaySizeList.SortByHeight();
                return NeedObtainFarawaySizeList;
            }

            PackageList rList = new PackageList();
            float rArea = 0f, rAV = 0f, rW = 0f;
            // Single cartons are taken from the heavy and light lists in turn, which keeps the
            // running weight per area near the average. A heavy carton is taken while the running
            // density is below the average, and a light one otherwise. This continues until the
            // floor area or the weight is used up.
            while (rArea < f && rW < remainWeight)
            {
                Package package = null;
                if (rAV < per)
                {
                    package = NeedObtainFarawaySizeList.FirstAvailablePackage;
                    if (package == null)
                        break;
                    Package newPackage = package.Clone();
                    newPackage.Quantity = 1;
                    rList.AddPackage(newPackage);
                    // Each clone has a quantity of 1, so this is assumed to take one carton from
                    // the source list. A list that runs empty ends the loop through
                    // FirstAvailablePackage returning null.
                    NeedObtainFarawaySizeList.RemovePackage(newPackage);
                    rArea += newPackage.Length * newPackage.Width;
                    rW += newPackage.Weight;
                    rAV = rW / rArea;
                }
                else
                {
                    package = CouldObtainNearSizeList.FirstAvailablePackage;
                    if (package == null)
                        break;
                    Package newPackage = package.Clone();
                    newPackage.Quantity = 1;
                    rList.AddPackage(newPackage);
                    CouldObtainNearSizeList.RemovePackage(newPackage);
                    rArea += newPackage.Length * newPackage.Width;
                    rW += newPackage.Weight;
                    rAV = rW / rArea;
                }
            }
            rList.SortByHeight();
            // Whatever stock was not picked during balancing is appended after the balanced part,
            // light list first.
            PackageList c1 = CouldObtainNearSizeList.GetAvailablePackages();
            if (c1.Count > 0)
            {
                rList.AddRange(c1);
            }
            PackageList c2 = NeedObtainFarawaySizeList.GetAvailablePackages();
            if (c2.Count > 0)
            {
                rList.AddRange(c2);
            }
            return rList;
        }
        /// <summary>
        /// Production lists can be obtained through the surface size and can not be obtained size list by surface area. Distinction between the use of surface
        /// </summary>
        /// <param name="packList">List of products packaging</param>
        /// <param name="CouldObtainNearSizeList">List can be obtained near over normal carton size</param>
        /// <param name="NeedObtainFarawaySizeList">List of shipping carton size far away from normal</param>
        /// <param name="per">Comparison parameters</param>
        private void PackageListSeparation(PackageList packList, ref PackageList CouldObtainNearSizeList, ref PackageList NeedObtainFarawaySizeList, float per)
        {
            foreach (Package p in packList)
            {
                // This is the weight per footprint area (Length × Width), compared with the
                // threshold from PrioritySorting.
                if (p.Weight / (p.Length * p.Width) > per)
                {
                    NeedObtainFarawaySizeList.Add(p.Clone());
                }
                else
                {
                    CouldObtainNearSizeList.Add(p.Clone());
                }
            }
        }
        /// <summary>
        /// Finds a package that still fits into the gap area
        /// </summary>
        private Package GetEmptyPackage(PackageList packList)
        {
            foreach (Package p in packList)
            {
                if (p.Quantity > 0)
                {
                    // A type that is out of stock or heavier than the weight left is passed over.
                    // Only a type that has some orientation narrow enough for the gap is returned.
                    if (p.Weight > remainWeight + 1e-05f)
                    {
                        continue;
                    }
                    if (CuboidListContainsAreaAbsorbedCuboid(p, topVolume))
                    {
                        return p;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Whether a cuboid of the package fits into the width of the area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="area"></param>
        private bool CuboidListContainsAreaAbsorbedCuboid(Package p, Volume area)
        {
            foreach (Cuboid c in p.CuboidsForUse)
            {
                // Only the X width is checked here, not depth or height.
                if (c.XSize < area.XSize + 1e-05f)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Get loaded area after cube
        /// 获取装载区域后的长方体
        /// </summary>
        private void DivisionVolume(Block pack)
        {
            // A gap starting at the main area's left end takes the block flush left. Any other gap
            // takes it flush against its right end (XEnd).
            if (topVolume.XPos < sideVolume.XPos + 0.0001f)
            {
                pack.Translate(topVolume.XPos, topVolume.YPos, topVolume.ZPos);
            }
            else
            {
                pack.Translate(topVolume.XEnd - pack.XSize, topVolume.YPos, topVolume.ZPos);
            }
            if (topVolume.ZSize > pack.ZSize)
            {
                topVolume.ZPos += pack.ZSize;
                topVolume.ZSize -= pack.ZSize;
            }
            else
            {
                // A gap that starts at the main area's left end lies on the left. The block was then
                // placed at the left, so the new gap is moved to the right end of the main area.
                bool blnClearUpToDown = true;
                if (topVolume.XPos < sideVolume.XPos + 0.0001f)
                {
                    blnClearUpToDown = false;
                }
                // The block is deeper than what is left of the gap. The overhang in Z, pack.ZSize
                // minus the gap's ZSize, is taken from the front of the main area. The new gap is
                // the width the block leaves free across that overhang.
                float packZsize = pack.ZSize - topVolume.ZSize;
                topVolume = sideVolume.Clone();
                topVolume.ZSize = packZsize;
                topVolume.XSize = sideVolume.XSize - pack.XSize;
                if (!blnClearUpToDown)
                {
                    topVolume.XPos = sideVolume.XEnd - topVolume.XSize;
                }
                sideVolume.ZSize -= packZsize;
                sideVolume.ZPos += packZsize;
            }
        }
        /// <summary>
        /// Get loaded area after cube
        /// </summary>
        private void DivisionVolume(BlockList subset)
        {
            subset.ShiftBlocks(sideVolume.XPos, sideVolume.YPos, sideVolume.ZPos);
            if (subset.Count == 1)
            {
                if (subset[0].XNum > 1)
                {
                    Block pack = subset[0].Clone();
                    // A single multi-column block is split into two side-by-side blocks. The left
                    // block keeps XNum/2 rounded down and the right block takes the rest, placed
                    // flush with the right end. For example, XNum 5 gives 2 on the left and 3 on
                    // the right.
                    pack.XNum = (subset[0].XNum + 1) / 2;
                    pack.XPos = sideVolume.XEnd - pack.XSize;
                    subset[0].XNum -= pack.XNum;
                    subset.Add(pack);
                    sideVolume.ZPos += pack.ZSize;
                    sideVolume.ZSize -= pack.ZSize;
                }
                else
                {
                    topVolume = sideVolume.Clone();
                    topVolume.XPos = subset[0].XEnd;
                    topVolume.XSize = sideVolume.XEnd - topVolume.XPos;
                    topVolume.ZSize = subset[0].ZSize;
                    sideVolume.ZPos += topVolume.ZSize;
                    sideVolume.ZSize -= topVolume.ZSize;
                }
            }
            else if (subset.Count == 2)
            {
                // With two blocks, the second is pushed to the right end. Whichever block is
                // shallower in Z leaves a gap beside the deeper one, and that gap becomes the new
                // top volume.
                subset[1].XPos = sideVolume.XEnd - subset[1].XSize;
                if (subset[0].ZSize > subset[1].ZSize + 0.0001f)
                {
                    topVolume = sideVolume.Clone();
                    topVolume.ZSize = subset[0].ZSize - subset[1].ZSize;
                    topVolume.XPos = subset[0].XEnd;
                    topVolume.XSize = sideVolume.XEnd - topVolume.XPos;
                    topVolume.ZPos = subset[1].ZEnd;
                    sideVolume.ZPos += subset[0].ZSize;
                    sideVolume.ZSize -= subset[0].ZSize;
                }
                else
                {
                    topVolume = sideVolume.Clone();
                    topVolume.ZSize = subset[1].ZSize - subset[0].ZSize;
                    topVolume.XSize = sideVolume.XSize - subset[1].XSize;
                    topVolume.ZPos = subset[0].ZEnd;
                    sideVolume.ZPos += subset[1].ZSize;
                    sideVolume.ZSize -= subset[1].ZSize;
                }
            }
            else
            {
                // For three or more blocks, the main area restarts behind the deepest block and no
                // gap is kept. This is because the uneven fronts cannot be described as one
                // rectangular gap.
                float f = subset.MaxZOccupied;
                sideVolume.ZSize -= (f - sideVolume.ZPos);
                sideVolume.ZPos = f;
                topVolume = null;
            }
        }
        /// <summary>
        /// Single layer loading into the gap area
        /// </summary>
        private Block SingleLayerLoadInSortBox(Package packageType, int c)
        {
            // If even the narrower footprint side is wider than the gap, no orientation can fit,
            // so the loop is skipped.
            if (topVolume.XSize < Math.Min(packageType.Length, packageType.Width) - 0.0001f)
            {
                return null;
            }
            Block _rtnPack = null;
            for (int i = 0; i < packageType.CuboidsForUse.Count; i++)
            {
                Cuboid cuboid = packageType.CuboidsForUse[i];
                int iX = (int)(topVolume.XSize / cuboid.XSize + 0.0001f);
                // A cuboid may stick out of the gap's depth into the main area behind it. Its Z
                // size is therefore checked against both depths together.
                if (iX > 0 && cuboid.ZSize < topVolume.ZSize + sideVolume.ZSize + 0.0001f)
                {
                    //Not stack
                    if (c < iX)
                    {
                        Block tPackage = new Block(cuboid, c, 1, 1, 0f, 0f, 0f);
                        // Among the orientations, the widest block wins, so the gap is filled as
                        // fully as possible across X.
                        if (_rtnPack == null || _rtnPack.XSize < tPackage.XSize - 0.0001f)
                        {
                            _rtnPack = tPackage;
                        }
                    }
                    else//Need single layer stack
                    {
                        int iz = (int)(topVolume.ZSize / cuboid.ZSize + 0.0001f);
                        iz = Math.Min(c / iX, iz);
                        // One row past what fits in the gap is allowed when it stays within the
                        // gap plus the main area and enough cartons remain. That extra row is what
                        // DivisionVolume takes from the main area.
                        if ((iz + 1) * cuboid.ZSize < topVolume.ZSize + sideVolume.ZSize + 0.0001f && (iz + 1) * iX <= c)
                        {
                            Block tPackage = new Block(cuboid, iX, 1, iz + 1, 0f, 0f, 0f);
                            if (_rtnPack == null || _rtnPack.XSize < tPackage.XSize - 0.0001f)
                            {
                                _rtnPack = tPackage;
                            }
                        }
                        else
                        {
                            Block tPackage = new Block(cuboid, iX, 1, iz, 0f, 0f, 0f);
                            if (_rtnPack == null || _rtnPack.XSize < tPackage.XSize - 0.0001f)
                            {
                                _rtnPack = tPackage;
                            }
                        }
                    }
                }
            }
            return _rtnPack;
        }
        /// <summary>
        /// Multi-layer loading into the main area
        /// </summary>
        private BlockList MultiLayerLoadInSortBox(Package package, int c)
        {
            BlockList subSet = new BlockList();
            if (c < 1 || !sideVolume.CanLoadInto(package, true))
            {
                return subSet;
            }
            Cuboid singleCuboid = package.CuboidsForUse[0];
            Cuboid doubleCuboid = null;
            if (package.CuboidsForUse.Count > 1)
            {
                doubleCuboid = package.CuboidsForUse[1];
            }
            else
            {
                doubleCuboid = singleCuboid;
            }
            // When both orientations fit, GetGoodStack picks how many columns of each fill the
            // width best.
            if (sideVolume.HasAtLeastSizeOf(singleCuboid) && sideVolume.HasAtLeastSizeOf(doubleCuboid))
            {
                int i1 = 0, i2 = 0;
                GetGoodStack(sideVolume.XSize, singleCuboid.XSize, doubleCuboid.XSize, ref i1, ref i2, package.Quantity);
                subSet = PutCuboidHeightBlockInBoth(sideVolume.ZSize, singleCuboid, i1, doubleCuboid, i2, c);
            }
            else if (sideVolume.HasAtLeastSizeOf(singleCuboid))
            {
                int i = (int)(sideVolume.XSize / singleCuboid.XSize + 0.0001f);
                subSet = PutCuboidHeightBlockInHalf(sideVolume.ZSize, singleCuboid, i, c);
            }
            else if (sideVolume.HasAtLeastSizeOf(doubleCuboid))
            {
                int i = (int)(sideVolume.XSize / doubleCuboid.XSize + 0.0001f);
                subSet = PutCuboidHeightBlockInHalf(sideVolume.ZSize, doubleCuboid, i, c);
            }
            return subSet;
        }
        /// <summary>
        /// Depending on the area and quantity produced by the number of primary and secondary faces of the carton optimal layered
        /// 根据区域和数量生产出主副切面的箱子的最佳分层数
        /// </summary>
        /// <param name="centralSectionZ">Area size to fill</param>
        /// <param name="singleCSX">Size of the primary surface of the carton</param>
        /// <param name="doubleCSX">Size of the secondary surface of the carton</param>
        /// <param name="face1">Level resulting from the primary surface</param>
        /// <param name="face2">Level resulting from the secondary face</param>
        /// <param name="packageNum">Package quantities used to generate calculated level</param>
        private void GetGoodStack(float centralSectionZ, float singleCSX, float doubleCSX, ref int face1, ref int face2, int packageNum)
        {
            // The names speak of Z, but the caller passes the main area's X width and the cuboids'
            // X sizes. The width is filled with f1 primary and f2 secondary columns.
            int i = (int)(centralSectionZ / singleCSX + 0.0001f);//Maximum number of primary surface can be
            int j = (int)(centralSectionZ / doubleCSX + 0.0001f);//Maximum number of secondary is able to
            float maxSum = 0;
            // This tries every pair of counts and keeps the one that covers the most width without
            // going over it or over the quantity. When all pairs are 0, face1 and face2 keep their
            // incoming values.
            for (int f1 = 0; f1 <= i; f1++)
            {
                for (int f2 = 0; f2 <= j; f2++)
                {
                    if (f1 + f2 <= packageNum)
                    {
                        float sum = f1 * singleCSX + f2 * doubleCSX;
                        if (sum > centralSectionZ + 0.0001f)
                        {
                            // Sizes grow with f2, so once the sum passes the width, larger f2
                            // cannot fit either.
                            break;
                        }
                        else if (sum > maxSum + 0.0001f)
                        {
                            maxSum = sum;
                            face1 = f1;
                            face2 = f2;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// In a two-sided placed cuboid Y-height level in accordance with a given condition
        /// 按照给定的条件在两面放置的长方体按Y轴高度分层
        /// </summary>
        /// <param name="area">Partition area Width</param>
        /// <param name="singleCSX">Primary surface of the floor</param>
        /// <param name="c1">Number of floor layers Primary face of</param>
        /// <param name="doubleCSX">Secondary to bottom</param>
        /// <param name="c2">Number of floor layers Secondary to bottom</param>
        /// <param name="allLoadNum">To load the box count</param>
        private BlockList PutCuboidHeightBlockInBoth(float area, Cuboid singleCSX, int c1, Cuboid doubleCSX, int c2, int allLoadNum)
        {
            BlockList _rtnBlocks = new BlockList();
            if (c1 == 0)
            {
                _rtnBlocks = PutCuboidHeightBlockInHalf(area, doubleCSX, c2, allLoadNum);
            }
            else if (c2 == 0)
            {
                _rtnBlocks = PutCuboidHeightBlockInHalf(area, singleCSX, c1, allLoadNum);
            }
            else
            {
                _rtnBlocks = PutSingleAndDoubleCuboidInBothBlocks(area, singleCSX, c1, doubleCSX, c2, allLoadNum);
            }
            return _rtnBlocks;
        }
        /// <summary>
        /// Face in order to place a carton placed in the distance of each
        /// 按照给定的分层数将箱子在每个面放置的分层处理
        /// </summary>
        /// <param name="spaceHeight">Zoning Height</param>
        /// <param name="singleCubiod">Primary surface of the floor</param>
        /// <param name="i1">Number of the floor Primary face of</param>
        /// <param name="doubleCubiod">Secondary to bottom</param>
        /// <param name="i2">Number of floor layer secondary to bottom</param>
        /// <param name="allLoadNum">To load the box count</param>
        private BlockList PutSingleAndDoubleCuboidInBothBlocks(float spaceHeight, Cuboid singleCubiod, int i1, Cuboid doubleCubiod, int i2, int allLoadNum)
        {
            BlockList _rtnBlocks = new BlockList();
            float initHeight = 0f;
            float singleHeight = 0f;
            int a1 = 0;
            int a2 = 0;
            bool stoppedOnSingle = false;
            Block suboldSingle = null;
            while (true)
            {
                // The two column groups are built one layer at a time, with a layer added to
                // whichever group is lower. When they are equal, a secondary layer is added first.
                // A loop that stops on the primary side may add a partial top row.
                if (singleHeight > initHeight)
                {
                    if (allLoadNum >= i1 && initHeight + singleCubiod.ZSize < spaceHeight)
                    {
                        a1++;
                        initHeight += singleCubiod.ZSize;
                        allLoadNum -= i1;
                        continue;
                    }
                    if (allLoadNum > 0 && allLoadNum < i1 && initHeight + singleCubiod.ZSize < spaceHeight)
                    {
                        suboldSingle = new Block(singleCubiod, allLoadNum, 1, 1, 0f, 0f, initHeight);
                        allLoadNum = 0;
                    }
                    stoppedOnSingle = true;
                    break;
                }
                else
                {
                    if (allLoadNum < i2 || singleHeight + doubleCubiod.ZSize >= spaceHeight)
                    {
                        break;
                    }
                    else
                    {
                        a2++;
                        singleHeight += doubleCubiod.ZSize;
                        allLoadNum -= i2;
                    }
                }
            }
            // A partial row on the secondary side is added only when the loop stopped while
            // raising that side.
            if (!stoppedOnSingle && allLoadNum > 0 && allLoadNum < i2 && singleHeight + doubleCubiod.ZSize < spaceHeight)
            {
                suboldSingle = new Block(doubleCubiod, allLoadNum, 1, 1, 0f, 0f, singleHeight);
                allLoadNum = 0;
            }
            float subLengthX = 0f;
            if (a1 > 0)
            {
                Block pOneBlock = new Block(singleCubiod, i1, 1, a1, 0f, 0f, 0f);
                _rtnBlocks.Add(pOneBlock);
                subLengthX += pOneBlock.XSize;
            }
            if (a2 > 0)
            {
                Block pTwoBlock = new Block(doubleCubiod, i2, 1, a2, subLengthX, 0f, 0f);
                _rtnBlocks.Add(pTwoBlock);
            }
            if (suboldSingle != null)
            {
                // A partial row of the secondary type sits above the secondary column, so it is
                // shifted right by the width of the primary column.
                if (suboldSingle.CuboidType.Equals(doubleCubiod))
                {
                    suboldSingle.XPos = subLengthX;
                }
                _rtnBlocks.Add(suboldSingle);
            }
            return _rtnBlocks;
        }
        /// <summary>
        /// Has loaded into the two-dimensional operating space is calculated dock
        /// 一次已经装载到了载货站的二维操作的计算
        /// </summary>
        /// <param name="spaceHeight">Zoning Height</param>
        /// <param name="cubiod">Single object to be laid</param>
        /// <param name="maxNum">The maximum possible amount of primary surface layers</param>
        /// <param name="allLoadNum">The maximum possible quantity to be loaded</param>
        private BlockList PutCuboidHeightBlockInHalf(float spaceHeight, Cuboid cubiod, int maxNum, int allLoadNum)
        {
            BlockList _rtnBlocks = new BlockList();
            float subCurHeight = 0f;	//To block the current overall height
            // The layer count is limited by height and by full rows of maxNum. If not even one
            // full row is possible, a single partial row of allLoadNum cartons is returned
            // instead.
            int maxLayerNum = Math.Min((int)(spaceHeight / cubiod.ZSize + 0.0001f), allLoadNum / maxNum);
            if (maxLayerNum > 0)
            {
                Block pBlock = new Block(cubiod, maxNum, 1, maxLayerNum, 0f, 0f, 0f);
                _rtnBlocks.Add(pBlock);
                allLoadNum -= pBlock.CuboidNum;
                subCurHeight += pBlock.ZSize;
                spaceHeight -= pBlock.ZSize;
            }
            else
            {
                Block pBlock = new Block(cubiod, allLoadNum, 1, 1, 0f, 0f, subCurHeight);
                _rtnBlocks.Add(pBlock);
            }
            return _rtnBlocks;
        }

        #region Singlelayer, polylayer loaded iterations
        internal PackageList OptimizePackages(PackageList packList)
        {
            ColumnPlanner planner = new ColumnPlanner(new LayoutOptions()
            {
                RequiredOverlapRate = 0.99f,
                FullLayersOnly = false,
                ShowGrid = true,
                AllowPile = true
            });
            PackageList _backPackList = packList.Clone();//Product list packaging Initialize
            foreach (Package p in _backPackList)
            {
                // Spacing is set to zero for planning and restored afterwards from the matching
                // source package, looked up through the first block's package type.
                p.XInterstice = 0f;
                p.ZInterstice = 0f;
                p.RebuildCuboids();
            }
            Volume tTransferArea = sideVolume.Clone();
            PackageList vReturn = planner.PackAll(ref _backPackList, tTransferArea, remainWeight);
            foreach (BlockListPackage p in vReturn)
            {
                // This lookup assumes the first block's package type is present in packList.
                p.XInterstice = packList[packList.IndexOf(p.GetBlockList()[0].CuboidType.PackageType)].XInterstice;
                p.ZInterstice = packList[packList.IndexOf(p.GetBlockList()[0].CuboidType.PackageType)].ZInterstice;
                p.RebuildCuboids();
            }
            return vReturn;
        }
        #endregion

        #region Multiple stacked processing
        /// <summary>
        /// Stacks further packages on top of the blocks beyond the border
        /// </summary>
        internal void PackLayer(ref BlockList blocks, ref PackageList packageList, float border)
        {
            BlockList pendingBlocks = PackedBlocks(ref blocks, border);
            if (pendingBlocks.Count > 0)
            {
                // The blocks past the border are split into single-cuboid blocks, so each stack
                // top is treated separately.
                pendingBlocks = PackAssloc(pendingBlocks);
                BlockList _addBlocks = new BlockList();
                BlockList _removeBlocks = new BlockList();
                foreach (Block b in pendingBlocks)
                {
                    PackagePackedProcess(b, ref packageList, ref _removeBlocks, ref _addBlocks);
                }
                // Replacements are applied after the loop, because PackagePackedProcess must not
                // change pendingBlocks while it is being enumerated.
                _removeBlocks.ForEach(b => pendingBlocks.Remove(b));
                _addBlocks.ForEach(b => pendingBlocks.Add(b));
                blocks.AddRange(pendingBlocks);
            }
        }
        private void PackagePackedProcess(Block packedBlock, ref PackageList packageList, ref BlockList removeBlocks, ref BlockList addBlocks)
        {
            BlockList _packBlocks = ((BlockListPackage)packedBlock.CuboidType.PackageType).GetBlockList();
            PackageList _stackablePackages = GetStackablePackages(_packBlocks, packageList);
            if (_stackablePackages.Count > 0)
            {
                Block _topBlock = _packBlocks[_packBlocks.Count - 1];
                // The space above the top block runs from its top up to the main area's height,
                // with the block's footprint.
                Volume _liftUpArea = new Volume(_topBlock.XPos, _topBlock.YEnd, _topBlock.ZPos, _topBlock.XSize, sideVolume.YSize - _topBlock.YEnd, _topBlock.ZSize, _topBlock.CuboidType.LoadBearingLevel);
                _liftUpArea.RefreshRestLayerState(_packBlocks);
                BlockList _stackedBlocks = BlockPacker.PackVolume(_liftUpArea, _stackablePackages, this.remainWeight, 4);
                if (_stackedBlocks != null && _stackedBlocks.Count > 0)
                {
                    remainWeight = remainWeight - _stackedBlocks.TotalWeight;
                    packageList.SubtractQuantities(_stackedBlocks.ToPackageList());
                    BlockList t1 = _packBlocks.Clone();
                    t1.AddRange(_stackedBlocks);
                    BlockListPackage t2 = new BlockListPackage(t1);
                    // The original block and the cartons stacked on it are wrapped into one
                    // composite package. The composite is placed at the original position and
                    // keeps the original orientation index.
                    Block t3 = new Block(t2.CuboidsForUse[packedBlock.CuboidType.LocType], 1, 1, 1, packedBlock.XPos, packedBlock.YPos, packedBlock.ZPos);
                    removeBlocks.Add(packedBlock);
                    addBlocks.Add(t3);
                }
            }
        }
        /// <summary>
        /// Returning a list of products that fit on the top surface of the upper layer
        /// </summary>
        /// <param name="bases"></param>
        /// <param name="packageList"></param>
        private PackageList GetStackablePackages(BlockList bases, PackageList packageList)
        {
            PackageList _rtnList = new PackageList();
            float _remainYSize = sideVolume.YSize - bases.MaxYOccupied;
            Block _packageTopLayerCuboid = bases[bases.Count - 1];
            if (!_packageTopLayerCuboid.CuboidType.CanSupport)
            {
                return _rtnList;
            }
            int _bearLevel = _packageTopLayerCuboid.CuboidType.LoadBearingLevel;
            float _targetTopSurfaceXSize = _packageTopLayerCuboid.XSize;
            float _targetTopSurfaceZSize = _packageTopLayerCuboid.ZSize;
            foreach (Package p in packageList)
            {
                if (p.Quantity > 0 && p.Height <= _remainYSize - 1e-05f && p.Weight <= remainWeight + 1e-05f && p.LoadBearingLevel <= _bearLevel)
                {
                    // A carton qualifies only if its footprint matches the top surface exactly, in
                    // either rotation.
                    if (Math.Abs(p.Width - _targetTopSurfaceXSize) + Math.Abs(p.Length - _targetTopSurfaceZSize) < 1e-05f
                    || Math.Abs(p.Width - _targetTopSurfaceZSize) + Math.Abs(p.Length - _targetTopSurfaceXSize) < 1e-05f)
                    {
                        _rtnList.Add(p);
                    }
                }
            }
            return _rtnList;
        }
        /// <summary>
        /// Splits the blocks into blocks of a single cuboid each
        /// </summary>
        /// <param name="bases"></param>
        private BlockList PackAssloc(BlockList bases)
        {
            BlockList _rtnList = new BlockList();
            foreach (Block t in bases)
            {
                for (int iX = 0; iX < t.XNum; iX++)
                {
                    for (int iZ = 0; iZ < t.ZNum; iZ++)
                    {
                        float cZPos = t.ZPos + iZ * t.CuboidType.ZSize;
                        float cXPos = t.XPos + iX * t.CuboidType.XSize;
                        Block _singleBlock = t.Clone();
                        _singleBlock.ZPos = cZPos;
                        _singleBlock.XPos = cXPos;
                        _singleBlock.XNum = 1;
                        _singleBlock.ZNum = 1;
                        _rtnList.Add(_singleBlock);
                    }
                }
            }
            return _rtnList;
        }
        /// <summary>
        /// Removes the blocks beyond the border and returns them; blocks crossing the border are split
        /// </summary>
        /// <param name="bases"></param>
        /// <param name="border"></param>
        private BlockList PackedBlocks(ref BlockList bases, float border)
        {
            BlockList _overBorderBlocks = new BlockList();//Across the border block (entire package in front of the border)
            BlockList _thoughRightBorderBlocks = new BlockList();//Across the border block (package traversal a right boundary)
            foreach (Block bs in bases)
            {
                // A block that starts at or after the border lies wholly beyond it. A block that
                // starts before the border but ends past it is treated as crossing the border and
                // is split below.
                if (bs.ZPos > border - 1e-05f)
                {
                    _overBorderBlocks.Add(bs);
                }
                else if (bs.ZEnd > border + 1e-05f)
                {
                    _thoughRightBorderBlocks.Add(bs);
                }
            }
            // Blocks are only removed from bases after the loop above has finished. Removing them
            // while enumerating the same list would invalidate the enumerator.
            foreach (Block bs in _overBorderBlocks)
            {
                bases.Remove(bs);
            }
            foreach (Block bs in _thoughRightBorderBlocks)
            {
                bases.Remove(bs);
            }
            foreach (Block bs in _thoughRightBorderBlocks)
            {
                for (int i = 1; i <= bs.ZNum; i++)
                {
                    // This finds the first cuboid whose far Z face reaches the border. For
                    // example, with ZPos 0, cuboid Z 300, ZNum 4 and border 700, i = 3 gives 900 ≥
                    // 700. So 2 cuboids stay (0 to 600) and 2 go past the border (600 to 1200).
                    if (bs.ZPos + bs.CuboidType.ZSize * i >= border - 1e-05f)
                    {
                        Block _useBlock = bs.Clone();
                        _useBlock.ZNum = i - 1;
                        if (_useBlock.ZNum > 0)
                        {
                            bases.Add(_useBlock);
                        }
                        Block _overBlock = bs.Clone();
                        // When ZNum is reduced to zero, ZEnd still begins at the block's original
                        // ZPos. The part past the border therefore starts where the kept cuboids
                        // end, and the two parts together hold every cuboid of the original block.
                        _overBlock.ZPos = _useBlock.ZEnd;
                        _overBlock.ZNum = bs.ZNum - _useBlock.ZNum;
                        _overBorderBlocks.Add(_overBlock);
                        break;
                    }
                }
            }
            return _overBorderBlocks;
        }
        #endregion
    }
}
