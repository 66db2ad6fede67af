/*
 * Holds placed cargo blocks for the packing computation and answers questions about them: totals
 * of count, volume and weight, occupied extents along X, Y and Z, and comparisons between
 * candidate layouts. It also regroups blocks into layers or rows, splits them into single-cuboid
 * units, and turns them into package lists, unwrapping nested containers and inner cases.
 * TakeByCount picks a requested number of cuboids in two steps. GetBlocksNotOverlapTopSurface uses
 * getListByZ to find Z cuts through the front corner column and takes everything under the highest
 * cut that fits. getTopNBlocks then fills the remainder layer by layer, and MergeSameBlocks
 * recombines those layers into stacks. CanStackOn checks load-bearing levels and per-cell
 * footprint support before one list is placed on another.
 */
using System;
using System.Collections.Generic;

using MixPallets;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Derives from List&lt;Block&gt;, so callers add, remove and index blocks directly; every
    /// aggregate property below is recomputed on each read by walking the current contents.
    /// </summary>
    public class BlockList:List<Block>
    {
        /// <summary>
        /// These two fields only hold what SetSupportLevel and SetLoadLevel store; they are not
        /// derived from the blocks, unlike GetMinLoadBearingLevel and GetMaxLoadBearingLevel, which
        /// scan the list each time.
        /// </summary>
        int _minLBLevel;
        int _maxLBLevel;

        public BlockList()
        {
            _minLBLevel = 0;
            _maxLBLevel = 0;
        }

        #region for Volume

        internal int GetSupportLevel()
        {
            return _minLBLevel;
        }
        internal void SetSupportLevel(int value)
        {
            _minLBLevel = value;
        }
        /// <summary>
        /// The lowest LoadBearingLevel of the blocks in this container.
        /// </summary>
        internal int GetMinLoadBearingLevel()
        {
            // 256 is returned for an empty list; a block's level replaces it only when strictly
            // lower.
            int min = 256;
            foreach (Block item in this)
            {
                if (item.LoadBearingLevel < min)
                {
                    min = item.LoadBearingLevel;
                }
            }

            return min;
        }
        /// <summary>
        /// The highest LoadBearingLevel of the blocks in this container.
        /// </summary>
        internal int GetMaxLoadBearingLevel()
        {
            // Starts at 0, so an empty list, or one whose levels are all zero or below, yields 0.
            int max = 0;
            foreach (Block item in this)
            {
                if (item.LoadBearingLevel > max)
                {
                    max = item.LoadBearingLevel;
                }
            }

            return max;
        }
        internal int GetLoadLevel()
        {
            return _maxLBLevel;
        }
        internal void SetLoadLevel(int value)
        {
            _maxLBLevel = value;
        }
        #endregion


        /// <summary>
        /// Volumn of the shpping unit that will be crated into this <see cref="LoadMaster.Compute.BaseType.Block"/> .
        /// </summary>
        public float TotalVolume
        {
            get
            {
                float sum=0;
                foreach (Block item in this)
                {                    
                    // Each block adds its cuboid count times the package volume, e.g. 12 cuboids
                    // of volume 0.05 add 0.6.
                    sum += item.CuboidNum * item.CuboidType.PackageType.Volume;
                }
                return sum;
            }
        }
        /// <summary>
        /// 箱内理论容积, 码垛计算中就是托盘上可以码放的物体的立方体积
        /// </summary>
        public float TotalValidVolume
        {
            get
            {
                float sum = 0;
                foreach (Block item in this)
                {
                    // Same sum as TotalVolume but using each package's ValidVolume.
                    sum += item.CuboidNum * item.CuboidType.PackageType.ValidVolume;
                }
                return sum;
            }
        }

        /// <summary>
        /// The count of cargo that will be crated into this <see cref="LoadMaster.Compute.BaseType.Block"/> .
        /// </summary>
        public int TotalNumber
        {
            get
            {
                int sum=0;

                foreach (Block item in this)
                {
                    sum += item.CuboidNum;
                }
                return sum;
            }
        }

        public float TotalWeight
        {
            get
            {
                float sum = 0;
                foreach (Block item in this)
                {
                    // Weight is read per block and is not multiplied by CuboidNum here.
                    sum +=  item.Weight;
                }
                return sum;
            }
        }

        public float MaxZOccupied
        {
            get
            {
                // Starts at 0, so an empty list reports 0; the same holds for the X and Y maxima
                // below.
                float max = 0.0f;
                foreach (Block item in this)
                {
                    if (item.ZPos + item.ZSize > max)
                    {
                        max = item.ZPos + item.ZSize;
                    }
                }
                return max;
            }
        }
        public float MinZOccupied
        {
            get
            {
                // 10000000 is the empty-list result, as with the X and Y minima; anything that
                // subtracts MinZOccupied from MaxZOccupied needs a non-empty list.
                float min = 10000000.0f;
                foreach (Block item in this)
                {
                    if (item.ZPos < min)
                    {
                        min = item.ZPos;
                    }
                }
                return min;
            }
        }
        public float MaxXOccupied
        {
            get
            {
                float max = 0.0f;
                foreach (Block item in this)
                {
                    if (item.XEnd > max)
                    {
                        max = item.XEnd;
                    }
                }
                return max;
            }
        }
        public float MinXOccupied
        {
            get
            {
                float min = 10000000.0f;
                foreach (Block item in this)
                {
                    if (item.XPos < min)
                    {
                        min = item.XPos;
                    }
                }
                return min;
            }
        }
        public float MaxYOccupied
        {
            get
            {
                float max = 0.0f;
                foreach (Block item in this)
                {
                    if (item.YEnd > max)
                    {
                        max = item.YEnd;
                    }
                }
                return max;
            }
        }
        public float MinYOccupied
        {
            get
            {
                float min = 10000000.0f;
                foreach (Block item in this)
                {
                    if (item.YPos < min)
                    {
                        min = item.YPos;
                    }
                }
                return min;
            }
        }

        internal float GetMaxDim1End()
        {
            float max=0;
            foreach (Block item in this)
            {
                max = Math.Max(max, item.Dim1End);
            }
            return max;
        }
        internal float GetMaxDim2End()
        {
            float max = 0;
            foreach (Block item in this)
            {
                max = Math.Max(max, item.Dim2End);
            }
            return max;
        }

        /// <summary>
        /// 所有箱子都必须可以作为支撑
        /// </summary>
        internal bool AllCanSupport()
        {
            // An empty list returns true.
            foreach (Block item in this)
            {
                if (!item.CuboidType.CanSupport)
                {
                    return false;
                }
            }
            return true;
        }

        internal BlockList SelectByLevel(int level)
        {
            BlockList result = new BlockList();
            foreach (Block item in this)
            {
                // Matches on GetDepthIndex; the returned list holds the same Block objects as this
                // one.
                if (item.GetDepthIndex() == level)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        public BlockList Clone()
        {
            BlockList temp = new BlockList();

            foreach(Block item in this)
            {
                temp.Add(item.Clone());
            }
            return temp;
        }

        /// <summary>
        /// Get a most SmallestXSize in the container.
        /// </summary>
        internal float GetMinXSize()
        {
            // 1000000 is returned for an empty list; only the cuboid type's XSize is compared, not
            // the block's total extent.
            float smlstXSize = 1000000f;
            foreach (Block item in this)
            {
                if (item.CuboidType.XSize < smlstXSize)
                {
                    smlstXSize = item.CuboidType.XSize;
                }
            }
            return smlstXSize;
        }

        /// <summary>
        /// Ranks candidate layouts: a null other always loses and an empty list never wins.
        /// Otherwise the larger TotalVolume wins when it leads by more than 0.00001. On equal
        /// volume the lower MaxZOccupied wins, e.g. volumes 2.0 and 2.0 with tops 120 and 130 make
        /// the 120 list better.
        /// </summary>
        internal bool IsBetterThan(BlockList other)
        {
            if (other == null)
            {
                return true;
            }
            if (this.Count == 0)
            {
                return false;
            }
            if (this.TotalVolume > other.TotalVolume + 0.00001)
            {
                return true;
            }

            if (this.TotalVolume > other.TotalVolume - 0.00001 && this.TotalVolume < other.TotalVolume + 0.00001)
            {
                if (this.MaxZOccupied + 0.00001 < other.MaxZOccupied)
                {
                    return true;
                }
            }            
            return false;
        }

        internal void SortByZThenX()
        {
            foreach (Block item in this)
            {
                // List.Sort uses Block's own comparison; the key weights ZPos by 1000 before
                // adding XPos, so it orders by Z first only while XPos stays below 1000, e.g. Z 2
                // and X 5 give 2005.
                item.SortKey = item.ZPos * 1000 + item.XPos;
            }
            this.Sort();
        }
        internal void SortBySupportWeight()
        {
            foreach (Block item in this)
            {
                // Negating puts a larger SupportWeight, then a larger XSize, at a smaller key,
                // e.g. support 3 with XSize 40 gives -3040 and support 2 with XSize 60 gives
                // -2060.
                item.SortKey = - item.CuboidType.SupportWeight * 1000 - item.XSize;
            }
            this.Sort();
        }

        /// <summary>
        /// Adjust all blocks in this block list to the position of oringal point.
        /// </summary>        
        internal void MoveBlocks(float orgX, float orgY, float orgZ)
        {
            foreach (Block item in this)
            {
                item.OffsetPos(orgX, orgY, orgZ);
            }
        }

        /// <summary>
        /// Only a strictly larger TotalNumber counts, so equal counts return false; a null other
        /// returns true before thisone is checked.
        /// </summary>
        internal static bool IsMoreNumerous(BlockList thisone, BlockList other)
        {
            if (other == null)
            {
                return true;
            }
            if (thisone == null)
            {
                return false;
            }

            if (thisone.TotalNumber > other.TotalNumber)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares volume per unit of occupied Z height, e.g. volume 6 over Z 10 to 40 gives 0.2.
        /// A null on either side or an empty other returns true. When the two values are within
        /// 0.0001, the list whose first block holds more cuboids wins.
        /// </summary>
        internal static bool IsBetterDensity(BlockList thisone, BlockList other)
        {
            if (thisone == null || other == null || other.Count == 0)
            {
                return true;
            }
            if (thisone.Count == 0)
            {
                return false;
            }

            if (thisone.TotalVolume / (thisone.MaxZOccupied - thisone.MinZOccupied) > other.TotalVolume / (other.MaxZOccupied - other.MinZOccupied) + 0.0001)
            {
                return true;
            }
            if (Math.Abs(thisone.TotalVolume / (thisone.MaxZOccupied - thisone.MinZOccupied) - other.TotalVolume / (other.MaxZOccupied - other.MinZOccupied)) < 0.0001)
            {
                if (thisone.Count > 0 && other.Count > 0 && thisone[0].CuboidNum > other[0].CuboidNum)
                {
                    return true;
                }
            }

            return false;
        }

        internal BlockList SelectByPackage(Package pkg)
        {
            BlockList result = new BlockList();
            foreach (Block item in this)
            {
                // Compares each block's package with pkg through Equals; matched blocks are
                // shared, not copied.
                if (item.CuboidType.PackageType.Equals(pkg))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Sorts this list in place before grouping, so callers see the new order afterwards.
        /// </summary>
        internal List<BlockList> OrderBlocksByLayer()
        {
            List<BlockList> result = new List<BlockList>();
            Block previousBlock = null;


            foreach (Block item in this)
            {
                // ZPos times 1000000 plus XPos orders by Z, then X, as long as XPos stays below
                // 1000000.
                item.SortKey = item.ZPos * 1000000 + item.XPos;
            }
            this.Sort();

            BlockList lastBlockList = new BlockList();
            foreach (Block temp in this)
            {
                if (previousBlock == null)
                {
                    previousBlock = temp;
                    lastBlockList = new BlockList();
                    lastBlockList.Add(temp);
                }
                else if (Math.Abs(temp.ZPos - previousBlock.ZPos) < 0.0001 && Math.Abs(temp.ZEnd - previousBlock.ZEnd) < 0.0001)
                {
                    // A block joins the current layer when both its ZPos and ZEnd match those of
                    // the layer's first block within 0.0001; previousBlock is only reset when a
                    // new layer starts.
                    lastBlockList.Add(temp);
                }
                else
                {
                    // A different Z range closes the current layer; the last open layer is
                    // appended after the loop.
                    result.Add(lastBlockList);
                    previousBlock = temp;
                    lastBlockList = new BlockList();
                    lastBlockList.Add(temp);
                }
            }
            if (lastBlockList.Count > 0)
            {
                result.Add(lastBlockList);
            }

            return result;
        }
        /// <summary>
        /// Groups only adjacent blocks, in the current order and without sorting: a block joins the
        /// last group when its GetDepthIndex equals the GetStackLevel of that group's first block,
        /// otherwise it opens a new group.
        /// </summary>
        internal List<BlockList> GroupByRow()
        {
            List<BlockList> result = new List<BlockList>();

            foreach (Block temp in this)
            {
                if (result.Count == 0)
                {
                    BlockList list = new BlockList();
                    list.Add(temp);
                    result.Add(list);
                }
                else if (temp.GetDepthIndex() == result[result.Count - 1][0].GetStackLevel())
                {
                    result[result.Count - 1].Add(temp);
                }
                else
                {
                    BlockList list = new BlockList();
                    list.Add(temp);
                    result.Add(list);

                }
            }

            return result;
        }

        /// <summary>
        /// Checks membership both ways with List.Contains, so counts are ignored: [a, a] and [a]
        /// are reported as containing the same blocks.
        /// </summary>
        internal static bool ContainsSameBlocks(BlockList one, BlockList other)
        {
            foreach (Block item in one)
            {
                if (!other.Contains(item))
                {
                    return false;
                }
            }
            foreach (Block item in other)
            {
                if (!one.Contains(item))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Concatenates in list order; the result holds the same Block objects.
        /// </summary>
        internal static BlockList Combine(List<BlockList> list)
        {
            BlockList result = new BlockList();
            foreach (BlockList temp in list)
            {
                result.AddRange(temp);
            }
            return result;
        }

        internal void ShiftBlocks(float x, float y, float z)
        {
            foreach (Block item in this)
            {
                item.Translate(x, y, z);
            }
        }

        /// <summary>
        /// Loops over X, then Z, then Y, emitting one Block of counts 1, 1, 1 per cuboid offset by
        /// whole cuboid sizes, e.g. XNum 2 with XSize 40 at X 0 yields units at X 0 and 40.
        /// </summary>
        internal BlockList SplitIntoUnits()
        {
            BlockList result = new BlockList();
            foreach (Block item in this)
            {
                for (int i = 0; i < item.XNum; i++)
                {
                    for (int j = 0; j < item.ZNum; j++)
                    {
                        for (int k = 0; k < item.YNum; k++)
                        {
                            // Each unit gets a thickness of 1 in X, Y and Z. Stacking in Y is
                            // expanded one unit per cuboid height.
                            float x = item.XPos + i * item.CuboidType.XSize;
                            float y = item.YPos + k * item.CuboidType.YSize;
                            float z = item.ZPos + j * item.CuboidType.ZSize;
                            result.Add(new Block(item.CuboidType, 1, 1, 1, x, y, z));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Folds every block's package into one PackageList through AddPackage, then builds a
        /// second list in which nested containers and unit-SKU cases are replaced by their
        /// contents.
        /// </summary>
        internal PackageList ExpandPackages()
        {
            PackageList result = new PackageList();
            foreach (Block item in this)
            {
                Package temp = item.ToPackage();
                result.AddPackage(temp);
            }

            PackageList tempPL=new PackageList();
            foreach (Package p in result)
            {
                if (p is NestedContainerPackage)
                {
                    // A nested container is expanded once per unit of its Quantity by recursing
                    // into its own blocks, so containers inside containers are flattened too;
                    // Quantity 3 adds the inner contents three times.
                    int i = p.Quantity;
                    while (i-- >0)
                    {
                        tempPL.AddQuantities(((NestedContainerPackage)p).Blocks.ExpandPackages());
                    }
                }
                else if (p.CaseType == EncaseType.UnitSKU && p.UnderCase != null)
                {
                    // The inner case gets InnerQuantity times Quantity, e.g. 4 cases of 12 give 48
                    // inner units.
                    Package innerPackage = p.UnderCase.Clone();
                    innerPackage.Quantity = p.InnerQuantity * p.Quantity;
                    tempPL.AddPackage(innerPackage);
                }
                else
                {
                    tempPL.AddPackage(p);
                }
            }

            return tempPL;
        }

        /// <summary>
        /// Unlike ExpandPackages, this keeps nested containers and cases as they are.
        /// </summary>
        internal PackageList ToPackageList()
        {
            PackageList result = new PackageList();
            foreach (Block item in this)
            {

                Package temp = item.ToPackage();
                result.AddPackage(temp);
            }

            return result;
        }

        internal bool HasBottomOnlyPackage()
        {
            foreach (Block item in this)
            {
                if (item.CuboidType.PackageType.BottomOnly)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recombines single-layer blocks into stacks. Each pass takes the first remaining block
        /// and gathers every block with an equal CuboidType, XNum and ZNum at the same X and Z
        /// position. It sets the first block's YNum to the group size and removes the group from
        /// blist. blist must hold at least one block, since blist[0] is read before the count is
        /// checked, and it is left empty afterwards.
        /// </summary>
        internal static BlockList MergeSameBlocks(BlockList blist)
        {
            BlockList result = new BlockList();
            BlockList tempList;
            Block tempBlockOld;
            do
            {
                tempList = new BlockList();
                tempBlockOld = blist[0];
                tempList.Add(tempBlockOld);
                for (int i = 1; i < blist.Count; i++)
                {
                    if (tempBlockOld.CuboidType.Equals(blist[i].CuboidType) &&
                        blist[i].XNum == tempBlockOld.XNum &&
                        blist[i].ZNum == tempBlockOld.ZNum &&
                        (Math.Abs(tempBlockOld.XPos - blist[i].XPos) + Math.Abs(tempBlockOld.ZPos - blist[i].ZPos)) < 0.00001)
                    {
                        tempList.Add(blist[i]);
                    }
                }
                // YNum becomes the number of matched entries, which equals the stacked layer count
                // only when each entry is one layer high, as flattenByLayers produces.
                tempBlockOld.YNum = tempList.Count;
                result.Add(tempBlockOld);
                foreach (Block item in tempList)
                {
                    blist.Remove(item);
                }

            } while (blist.Count != 0);
            return result;
        }

        /// <summary>
        /// Takes all content below the highest Z cut holding no more than number cuboids. The rest
        /// then comes layer by layer from the slice between that cut and the next one. The result
        /// can hold fewer than number when no further slice exists.
        /// </summary>
        internal static BlockList TakeByCount(BlockList blist, int number)
        {
            BlockList result = new BlockList();
            BlockList topList;
            BlockList shortage;

            GetBlocksNotOverlapTopSurface(blist, out topList, out shortage, number);

            if (topList.TotalNumber > 0)
            {
                result.AddRange(topList);
            }

            number -= topList.TotalNumber;

            if (number > 0 && shortage.Count > 0)
            {
                BlockList newTopList = getTopNBlocks(shortage, number);
                if (newTopList.TotalNumber > 0)
                {
                    result.AddRange(newTopList);
                }
            }

            return result;
        }

        private static BlockList getTopNBlocks(BlockList bList, int number)
        {
            // Splitting into single Y layers and sorting by YPos, then ZPos, makes the lowest
            // layers get taken first.
            BlockList tempBL = flattenByLayers(bList);

            tempBL.Sort(ComparedBlockByYPos);


            BlockList result = new BlockList();

            int counter = 0;
            foreach (Block item in tempBL)
            {
                // Whole layers are taken while their XNum times ZNum cuboids still fit in the
                // remaining count.
                if (counter + item.XNum * item.ZNum <= number)
                {
                    result.Add(item);
                    counter += item.XNum * item.ZNum;
                }
                else
                {

                    Block newBlock = item.Clone();
                    // The overflowing layer is cut into full X columns of ZNum cuboids, and one
                    // extra column holds the leftover; 7 remaining with ZNum 3 gives XNum 2 (6
                    // cuboids) and a last column with ZNum 1 placed at newBlock.XEnd.
                    newBlock.XNum = (number - counter) / item.ZNum;
                    if (newBlock.XNum > 0)
                    {
                        result.Add(newBlock);
                        counter += newBlock.CuboidNum;
                    }
                    if (number - counter <= 0)
                    {
                        break;
                    }


                    Block lastBlock = newBlock.Clone();

                    lastBlock.XPos = newBlock.XEnd;
                    lastBlock.ZNum = number - counter;

                    lastBlock.XNum = 1;

                    result.Add(lastBlock);

                    break;
                }


            }


            // Layers sharing type, counts and X-Z position are merged back into stacks.
            return MergeSameBlocks(result);
        }

        /// <summary>
        /// Each copy sits one cuboid YSize above the previous one, e.g. YNum 3 at YPos 0 with YSize
        /// 20 gives layers at 0, 20 and 40.
        /// </summary>
        private static BlockList flattenByLayers(BlockList bList)
        {
            BlockList result = new BlockList();

            foreach (Block oneBlock in bList)
            {
                for (int i = 0; i < oneBlock.YNum; i++)
                {
                    Block temp = oneBlock.Clone();
                    temp.YNum = 1;
                    temp.YPos = temp.YPos + oneBlock.CuboidType.YSize * i;
                    result.Add(temp);
                }
            }

            return result;
        }
        /// <summary>
        /// Finds two Z cuts: result gets the content below the highest cut holding at most number
        /// cuboids, and shortage gets what lies between that cut and the first cut holding more.
        /// avgHeight is the occupied Z span scaled by number over TotalNumber, e.g. span 100 with
        /// 30 of 60 cuboids gives 50. bList must be non-empty, since TotalNumber is a divisor and
        /// getTopBlock reads bList[0].
        /// </summary>
        private static void GetBlocksNotOverlapTopSurface(BlockList bList, out BlockList result, out BlockList shortage, int number)
        {
            float avgHeight = (bList.MaxZOccupied - bList.MinZOccupied) * number / bList.TotalNumber;

            result = new BlockList();
            shortage = new BlockList();

            BlockList topSolution = bList.Clone();
            Block topBlock = getTopBlock(bList, avgHeight);
            float currentTop = topBlock.ZEnd;
            BlockList newList = getListByZ(bList, currentTop);
            if (newList.TotalNumber > number)
            {
                // Too many below the cut: lower it one cuboid height at a time, stepping to the
                // block beneath in the corner column when the cut leaves the current block;
                // topSolution keeps the last cut that still held too many.
                while (newList.TotalNumber > number)
                {

                    topSolution = newList;
                    currentTop -= topBlock.CuboidType.ZSize;
                    if (currentTop < topBlock.ZPos - 0.00001)
                    {
                        topBlock = getBlockLowerLevel(bList, topBlock);
                        if (topBlock == null)
                        {
                            break;
                        }
                        currentTop = topBlock.ZEnd - topBlock.CuboidType.ZSize;
                    }
                    if (currentTop < bList.MinZOccupied - 0.00001)
                    {
                        break;
                    }
                    newList = getListByZ(bList, currentTop);

                }

                // If the loop stopped for lack of blocks or height, newList can still exceed
                // number and shortage stays empty.
                if (newList.TotalNumber <= number)
                {
                    shortage = newList;
                }
            }
            else//newList.TotalNumber <= number
            {
                // Too few or exactly enough below the cut: raise it one cuboid height at a time,
                // stepping to the block above in the corner column. shortage keeps the last cut
                // that fit, and topSolution the first cut that holds more.
                while (newList.TotalNumber <= number)
                {
                    shortage = newList;

                    currentTop += topBlock.CuboidType.ZSize;
                    if (currentTop > topBlock.ZEnd + 0.00001)
                    {
                        topBlock = getBlockUpperLevel(bList, topBlock);
                        if (topBlock == null)
                        {
                            break;
                        }
                        currentTop = topBlock.ZPos + topBlock.CuboidType.ZSize;
                    }
                    newList = getListByZ(bList, currentTop);
                }
                if (newList.TotalNumber > number)
                {
                    topSolution = newList;
                }

            }
            result = shortage;
            // shortage becomes topSolution minus the fitting cut, which is the slice getTopNBlocks
            // fills from.
            shortage = removeSameBlocks(shortage, topSolution);
        }

        /// <summary>
        /// Looks only in the front corner column (minimum X and Y) for a block whose ZPos meets
        /// block.ZEnd within 0.00001; returns null at the top of the stack.
        /// </summary>
        private static Block getBlockUpperLevel(BlockList bList, Block block)
        {
            float x = bList.MinXOccupied;
            float y = bList.MinYOccupied;
            foreach (Block item in bList)
            {
                if (item.ZPos >= block.ZEnd - 0.00001 && item.ZPos <= block.ZEnd + 0.00001 && item.XPos < x + 0.00001 && item.YPos < y + 0.00001)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of getBlockUpperLevel: finds a corner-column block whose ZEnd meets block.ZPos,
        /// or returns null at the bottom.
        /// </summary>
        private static Block getBlockLowerLevel(BlockList bList, Block block)
        {
            float x = bList.MinXOccupied;
            float y = bList.MinYOccupied;
            foreach (Block item in bList)
            {
                if (Math.Abs(item.ZEnd - block.ZPos) < 0.00001 && item.XPos < x + 0.00001 && item.YPos < y + 0.00001)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes bList's content from removeList in place and returns it. A block found by
        /// IndexOf is dropped whole. Otherwise a block of the same type at the same position is
        /// trimmed from its bottom, e.g. ZNum 5 minus 2 leaves 3 starting at item.ZEnd, and dropped
        /// when nothing is left.
        /// </summary>
        private static BlockList removeSameBlocks(BlockList bList, BlockList removeList)
        {
            foreach (Block item in bList)
            {
                int index = removeList.IndexOf(item);
                if (index >= 0)
                {
                    Block block = removeList[index];
                    removeList.Remove(block);
                }
                else
                {
                    Block block = removeList.getBlockEqual(item);
                    if (block != null)
                    {
                        block.ZPos = item.ZEnd;
                        block.ZNum -= item.ZNum;
                        if (block.ZNum == 0)
                        {
                            removeList.Remove(block);
                        }
                    }


                }
            }
            return removeList;
        }

        /// <summary>
        /// Matches type and position, summing the X, Y and Z differences against 0.00001; returns
        /// the first match or null.
        /// </summary>
        private Block getBlockEqual(Block item)
        {
            foreach (Block block in this)
            {
                if (block.CuboidType.Equals(item.CuboidType) && Math.Abs(block.XPos - item.XPos) + Math.Abs(block.YPos - item.YPos) + Math.Abs(block.ZPos - item.ZPos) < 0.00001)
                {
                    return block;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns clones of blocks ending at or below height, plus blocks crossing height cut down
        /// to the whole cuboids that fit under it; blocks starting at or above height are left out.
        /// </summary>
        private static BlockList getListByZ(BlockList bList, float height)
        {
            BlockList top = new BlockList();
            BlockList topOverlap = new BlockList();
            foreach (Block item in bList)
            {
                if (item.ZEnd - 0.00001 < height)
                {
                    top.Add(item.Clone());
                    continue;
                }
                if (item.ZPos + 0.00001 > height)
                {
                    continue;
                }


                topOverlap.Add(item.Clone());
            }
            foreach (Block item in topOverlap)
            {
                // Counts whole cuboids below the cut, with 0.00001 slack so exact fits are kept,
                // e.g. ZPos 10, ZSize 4 and height 19 give 2.25, truncated to 2.
                item.ZNum = (int)((height + 0.00001 - item.ZPos) / item.CuboidType.ZSize + 0.00001);
                if (item.ZNum > 0)
                {
                    top.Add(item);
                }
            }

            return top;
        }


        /// <summary>
        /// Get the Block Top in the big avgHeight which was overlapped
        /// </summary>
        /// <param name="bList">The BlockList you base on.</param>
        /// <param name="avgHeight">The height the block has to overlap.</param>
        /// <returns></returns>
        private static Block getTopBlock(BlockList bList, float avgHeight)
        {

            // Defaults to the first block when no corner-column block straddles avgHeight; a later
            // straddling block replaces an earlier one.
            Block result = bList[0];
            float xPos = bList.MinXOccupied;
            float yPos = bList.MinYOccupied;

            foreach (Block item in bList)
            {
                if (item.XPos > xPos + 0.00001 || item.YPos > yPos + 0.00001)
                {
                    continue;//只考虑可视角度的顶部状况
                }
                // avgHeight must lie strictly inside the block's Z range; a block starting or
                // ending exactly there is skipped.
                if (item.ZPos < avgHeight - 0.00001 && item.ZEnd > avgHeight + 0.00001)
                {
                    result = item;
                }
            }
            return result;
        }

        /// <summary>
        /// A Comparor ,which used to sort by Y pos of the block.
        /// </summary>
        public static int ComparedBlockByYPos(Block one, Block other)
        {
            // Differences within 0.00001 count as equal, so blocks are ordered by YPos, then ZPos,
            // and 0 is returned when both match.
            float orgY = one.YPos - other.YPos;
            if (orgY < -0.00001)
            {
                return -1;
            }
            if (orgY > 0.00001)
            {
                return 1;
            }
            if (one.ZPos < other.ZPos - 0.00001)
            {
                return -1;
            }
            if (one.ZPos > other.ZPos + 0.00001)
            {
                return 1;
            }

            return 0;
        }


        /// <summary>
        /// up may go on down only if up's lowest load-bearing level is at least down's highest, the
        /// first block of up can support, and every footprint cell of down is covered by up beyond
        /// its MinSupportRate.
        /// </summary>
        internal static bool CanStackOn(BlockList up, BlockList down)
        {
            //强度都不合适
            if (up.GetMinLoadBearingLevel() < down.GetMaxLoadBearingLevel())
            {
                return false;
            }

            if (!up[0].CuboidType.CanSupport)
            {
                return false;
            }

            bool result = true;

            // Each cell is one cuboid wide in X and Z but keeps its block's full YNum.
            BlockList tempList = get1UnitBlockList4Area(down);

            for (int i = tempList.Count - 1; i >= 0; i--)
            {
                if (!isOverlapBigEnough(tempList[i], up, tempList[i].CuboidType.MinSupportRate))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }



        /// <summary>
        /// 把下层的BlockList分解为一个一个ANB = 1I1 的单元Block的List
        /// </summary>
        private static BlockList get1UnitBlockList4Area(BlockList down)
        {
            float x = 0f;
            float z = 0f;
            BlockList result = new BlockList();
            Block block = null;

            foreach (Block item in down)
            {
                for (int i = 0; i < item.XNum; i++)
                {
                    for (int j = 0; j < item.ZNum; j++)
                    {
                        x = item.XPos + i * item.CuboidType.XSize;
                        z = item.ZPos + j * item.CuboidType.ZSize;
                        block = new Block(item.CuboidType, 1, item.YNum, 1, x, item.YPos, z);
                        result.Add(block);
                    }
                }
            }

            return result;
        }
        private static bool isOverlapBigEnough(Block onePart, BlockList partners, float minSupportRate)
        {
            float w = 0;
            float l = 0;
            // The needed area is the cell's X-Z footprint times the rate, e.g. 40 by 30 at 0.8
            // needs more than 960; overlaps with all up blocks are summed and must exceed it
            // strictly.
            float sqr1Need = onePart.CuboidType.XSize * onePart.CuboidType.ZSize * minSupportRate;
            float sqrOnHold = 0.0f;
            bool result = false;
            float resultValue = 0.0f;
            foreach (Block item in partners)
            {
                if (isThereInside(onePart, item))
                {
                    w = Math.Min(onePart.XEnd, item.XEnd) - Math.Max(onePart.XPos, item.XPos);
                    l = Math.Min(onePart.ZEnd, item.ZEnd) - Math.Max(onePart.ZPos, item.ZPos);
                    resultValue = w * l;
                    sqrOnHold += resultValue;
                }
            }
            if (sqrOnHold > sqr1Need)
            {
                result = true;
            }

            return result;
        }

        private static bool isThereInside(Block one, Block other)
        {
            bool result = true;

            // Blocks whose X or Z ranges only touch, or overlap by less than 0.0001, are not
            // treated as overlapping.
            if (one.XPos + 0.0001 > other.XEnd
                || other.XPos + 0.0001 > one.XEnd
                || one.ZPos + 0.0001 > other.ZEnd
                || other.ZPos + 0.0001 > one.ZEnd)
            {
                result = false;
            }
            return result;
        }


    }
}
