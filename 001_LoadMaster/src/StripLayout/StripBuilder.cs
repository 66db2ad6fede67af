/*
 * Lays out one layer's blocks around a row of stacks as head, middle and tail zones along one
 * axis. The constructor captures the layer, stack footprint and cuboid types. SetCuboids picks the
 * axis, placement mode and head and tail cuboids. Compute then sizes the zones (ComputeExtents),
 * packs each zone through BlockPacker (BuildBlocks), and shifts the zones end to end into one list
 * (MergeBlocks).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using PalletPacking;

namespace StripLayout
{//---------------- ctor ------------------
    class StripBuilder
    {//---------------- ctor ------------------
        public StripBuilder(Volume layer, VolumeList stacks, List<Cuboid> cuboids, int mixPattern, float thickness)
        {

            // Works on a copy moved to the origin, so every zone box and block offset is relative
            // to the layer's own corner.
            this.layerVolume = layer.Clone();
            layerVolume.Pos1 = 0;
            layerVolume.Pos2 = 0;
            layerVolume.Pos3 = 0;


            // Rotated packing is the default; only mix pattern 3 turns it off.
            isRotatedLayer = true;
            if (mixPattern == 3)
                isRotatedLayer = false;

            layerThickness = thickness;

            cuboidTypes = cuboids;

            stackCount = stacks.Count;
            // Reads stacks[0], so at least one stack is required. The first stack's footprint
            // stands for every stack, for example in stackDim1 * stackCount. The flag is 0 when
            // that stack sits at Pos2 near zero and 1 otherwise; later steps use it to drop one
            // extent and to choose which blocks shift past the stacks.
            if (stacks[0].Pos2 < 0.0001f)
                stackExpansionFlag = 0;
            else
                stackExpansionFlag = 1;

            stackDim1 = stacks[0].Dim1;
            stackDim2 = stacks[0].Dim2;



            headBlocks = new BlockList();
            middleBlocks = new BlockList();
            tailBlocks = new BlockList();

            stackVolumes = stacks;
        }

        //--------------- ctor end ------------------



        //--------------- reset --------------------
        internal void SetCuboids(int direction, int placement, Cuboid headCuboid, Cuboid tailCuboid)
        {
            // Must run before Compute: with direction left at 0, neither BuildBlocks nor
            // MergeBlocks enters a branch, and Compute returns an empty list. Fresh lists keep
            // blocks from an earlier run out of the next merge.
            this.direction = direction;
            this.placement = placement;
            this.headCuboid = headCuboid;
            this.tailCuboid = tailCuboid;

            headBlocks = new BlockList();
            middleBlocks = new BlockList();
            tailBlocks = new BlockList();
        }
        //--------------- reset end --------------------


        //--------------- ComputeExtents --------------------
        void ComputeExtents()
        {
            // A missing head or tail cuboid leaves its extent at 0, which removes that zone's
            // length from the layout.
            this.headExtent = 0;
            this.tailExtent = 0;
            if (placement == 0)
            {
                if (this.direction == 1)//1-x(dim1), 2-y(dim2)
                {
                    // Fits one more cuboid than whole cuboids fit across the stack, so the zone
                    // always reaches past it. For example, stackDim1 100 and Dim1 30 give (3 + 1)
                    // * 30 = 120, and an exact fit of 25 gives (4 + 1) * 25 = 125. The 0.0001
                    // stops float error from dropping an exact quotient to the integer below.
                    if (this.headCuboid != null)
                        headExtent = ((int)(stackDim1 / headCuboid.Dim1 + 0.0001f) + 1) * headCuboid.Dim1;//计算容器头部头部的宽度方向可摆放头件个数 * 头件宽度
                    if (tailCuboid != null)
                        tailExtent = ((int)(stackDim1 / tailCuboid.Dim1 + 0.0001f) + 1) * tailCuboid.Dim1;//容器头部尾件个数 * 尾件宽度
                    else
                        return;
                }
                else
                {
                    // Uses the same rule along Dim2. Afterwards the stack flag keeps only one end:
                    // flag 0 clears the tail extent and flag 1 clears the head extent.
                    if (this.headCuboid != null)
                        headExtent = ((int)(stackDim2 / headCuboid.Dim2 + 0.0001f) + 1) * headCuboid.Dim2;
                    if (tailCuboid != null)
                        tailExtent = ((int)(stackDim2 / tailCuboid.Dim2 + 0.0001f) + 1) * tailCuboid.Dim2;


                    //Dim2
                    if (stackExpansionFlag == 0)
                        tailExtent = 0;
                    if (stackExpansionFlag == 1)
                    {
                        headExtent = 0;
                        return;
                    }
                       

                }
            }
            else
            {
                // In the other placement mode, each present zone is exactly one stack long instead
                // of a whole count of cuboids.
                if (this.direction == 1)//Dim1
                {
                    if (this.headCuboid != null)
                        headExtent = stackDim1;

                    if (tailCuboid != null)
                        tailExtent = stackDim1;
                    else
                        return;
                }
                else//Dim2
                {
                    if (this.headCuboid != null)
                        headExtent = stackDim2;

                    if (tailCuboid != null)
                        tailExtent = stackDim2;
                }
            }
        }

        /// <summary>
        /// Packs each zone into its own box cut from the layer copy, storing results in headBlocks,
        /// middleBlocks and tailBlocks. Block positions are set later by MergeBlocks.
        /// </summary>
        void BuildBlocks()
        {
            //Dim1
            if (this.direction == 1)//1-x(dim1), 2-y(dim2)
            {
                if (headExtent > 0.0001f)
                {
                    // The head box is headExtent long and spans the layer less one stack depth
                    // (Dim2 - stackDim2).
                    Volume ABox = this.layerVolume.Clone();
                    ABox.Dim1 = headExtent;
                    ABox.Dim2 = layerVolume.Dim2 - stackDim2;

                    headBlocks = BlockPacker.BuildBlocksForGroup(ABox, cuboidTypes,
                                                           isRotatedLayer, layerThickness, false);
                }


                if (tailExtent > 0.0001f)
                {
                    Volume ABox = this.layerVolume.Clone();
                    ABox.Dim1 = tailExtent;
                    ABox.Dim2 = layerVolume.Dim2 - stackDim2;
                    tailBlocks = BlockPacker.BuildBlocksForGroup(ABox, cuboidTypes,
                                                           isRotatedLayer, layerThickness, false);
                }


                // A middle zone exists only if head and tail fit in the layer together. Its length
                // removes, for each present zone, the larger of that zone's packed end and the
                // stack width. Example: layer 1000, head blocks ending at 110, tail blocks ending
                // at 90 and stackDim1 100 leave 1000 - 110 - 100 = 790.
                if (layerVolume.Dim1 + 0.0001f > headExtent + tailExtent)
                {
                    float  dim1Value = layerVolume.Dim1;
                    if (headExtent > 0.0001f)
                        dim1Value -= Math.Max(headBlocks.GetMaxDim1End(), stackDim1);
                    if (tailExtent > 0.0001f)
                        dim1Value -= Math.Max(tailBlocks.GetMaxDim1End(), stackDim1);

                    Volume ABox = layerVolume.Clone();
                    ABox.Dim1 = dim1Value;
                    middleBlocks = BlockPacker.BuildBlocksForGroup(ABox, cuboidTypes, isRotatedLayer, layerThickness, false);
                }
                else
                {
                    // When head and tail overflow the layer, all three zones are emptied and this
                    // direction yields no blocks.
                    headBlocks.Clear();
                    tailBlocks.Clear();
                    middleBlocks.Clear();
                }

                
            }
            else
            {
                if (direction == 2)
                {
                    // The head and tail extents are taken off the layer's Dim2. A remainder below
                    // -0.0001 leaves all three lists untouched.
                    float dim2Value = layerVolume.Dim2 - tailExtent - headExtent;
                    if (dim2Value >= -1 * 0.0001f)
                    {
                        if (isRotatedLayer)
                        {
                            Volume ABox = layerVolume.Clone();
                            ABox.Dim2 = dim2Value;

                            middleBlocks = BlockPacker.PackCuboids(cuboidTypes,  //找出完全填满一层可用Cuboid
                                                                ABox, 
                                                                true, 
                                                                layerThickness);

                            // The rotated branch never packs a head zone. Without a tail cuboid,
                            // the middle zone is the whole result.
                            if (tailCuboid == null)
                                return;

                            // Caps the tail's layer count from the middle blocks. First cuboid
                            // MaxLayer 10 with Y count 3 leaves 7; a second block with Y count 2
                            // lowers that to 5, and its own MaxLayer 6 minus 2 gives min(5, 4) =
                            // 4. The second block counts only when there are exactly two; with no
                            // middle items the tail cuboid's own MaxLayer applies.
                            int maxLayerNumber = tailCuboid.MaxLayer;
                            if (middleBlocks.TotalNumber > 0)
                            {
                                maxLayerNumber = middleBlocks[0].CuboidType.MaxLayer - middleBlocks[0].GetYCount();
                                if (middleBlocks.Count == 2)
                                {
                                    maxLayerNumber -= middleBlocks[1].GetYCount();
                                    maxLayerNumber = Math.Min(maxLayerNumber,
                                                              middleBlocks[1].CuboidType.MaxLayer - middleBlocks[1].GetYCount());
                                }
                            }

                            // The tail box takes the Dim2 left past the middle blocks, the Dim1
                            // left beside all stacks, and the middle blocks' lowest load-bearing
                            // level.
                            Volume newForOneStack = this.layerVolume.Clone();
                            newForOneStack.Dim2 = this.layerVolume.Dim2 - middleBlocks.GetMaxDim2End();

                            newForOneStack.Dim1 = this.layerVolume.Dim1 - stackDim1 * stackCount;
                            newForOneStack.LoadBearingLevel = middleBlocks.GetMinLoadBearingLevel();

                            tailBlocks = BlockPacker.CreateSingleBlock(this.tailCuboid,
                                                                   newForOneStack, maxLayerNumber);


                        }
                        else
                        {
                            // The unrotated branch packs a head zone beside the stacks plus the
                            // middle zone, and builds no tail blocks.
                            Volume newForOneStack = this.layerVolume.Clone();
                            newForOneStack.Dim1 = this.layerVolume.Dim1 - stackDim1 * stackCount;
                            newForOneStack.Dim2 = this.headExtent;
                            this.headBlocks = BlockPacker.BuildBlocksForGroup(newForOneStack, this.cuboidTypes,
                                                                       this.isRotatedLayer, this.layerThickness, false);


                            Volume newVolume = this.layerVolume.Clone();
                            newVolume.Dim2 = dim2Value;
                            middleBlocks = BlockPacker.BuildBlocksForGroup(newVolume, cuboidTypes,
                                                                   isRotatedLayer, layerThickness, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Places the zones with a running offset along the working axis and collects them in head,
        /// middle, tail order. When a head cuboid is set, the offset starts at the larger of the
        /// head blocks' end and the stack size.
        /// </summary>
        BlockList MergeBlocks()
        {
            BlockList ruslt = new BlockList();
            if (this.direction == 1)
            {
                float firstPatternMiddleBlockH = 0;
                if (headCuboid != null)
                {
                    if (headBlocks.TotalNumber > 0)
                    {
                        ruslt.AddRange(headBlocks);
                        // With flag 0, the head blocks also shift one stack depth along Dim2.
                        if (stackExpansionFlag == 0)
                            headBlocks.MoveBlocks(0, stackDim2, 0);
                    }
                    firstPatternMiddleBlockH = Math.Max(headBlocks.GetMaxDim1End(), stackDim1);
                }


                if (middleBlocks.TotalNumber > 0)
                {
                    // The middle starts at the offset, which then jumps to the middle's end. If
                    // the middle is empty, the tail follows the head's end instead.
                    middleBlocks.MoveBlocks(firstPatternMiddleBlockH, 0, 0);
                    ruslt.AddRange(middleBlocks);
                    firstPatternMiddleBlockH = middleBlocks.GetMaxDim1End();
                }

                if (tailBlocks.TotalNumber > 0)
                {
                    tailBlocks.MoveBlocks(firstPatternMiddleBlockH, 0, 0);
                    if (stackExpansionFlag == 0)
                        tailBlocks.MoveBlocks(0, stackDim2, 0);
                    ruslt.AddRange(tailBlocks);
                }
            }


            if (direction == 2)
            {
                float firstPatternMiddleBlockH = 0;
                if (headCuboid != null)
                {
                    if (headBlocks.TotalNumber > 0)
                    {
                        ruslt.AddRange(headBlocks);
                        // Head blocks shift one stack width along Dim1 only for flag 0 with the
                        // first stack at Pos1 near zero.
                        if (stackExpansionFlag == 0 && stackVolumes[0].Pos1 < 0.0001f)
                            headBlocks.MoveBlocks(stackDim1, 0, 0);
                    }
                    firstPatternMiddleBlockH = Math.Max(
                                                        headBlocks.GetMaxDim2End(),
                                                        stackDim2);                    
                }

                // With flag 0, the middle starts no earlier than one stack length, even without a
                // head cuboid.
                if (stackExpansionFlag == 0)
                    firstPatternMiddleBlockH = Math.Max(firstPatternMiddleBlockH, stackDim2);


                if (middleBlocks.TotalNumber > 0)
                {
                    ruslt.AddRange(middleBlocks);
                    middleBlocks.MoveBlocks(0, firstPatternMiddleBlockH, 0);
                    firstPatternMiddleBlockH = middleBlocks.GetMaxDim2End();
                }

                if (tailBlocks.TotalNumber > 0)
                {
                    ruslt.AddRange(tailBlocks);
                    tailBlocks.MoveBlocks(0, firstPatternMiddleBlockH, 0);
                    // For flag 1, the tail rather than the head gets the Dim1 shift past a stack
                    // at Pos1 near zero.
                    if (stackExpansionFlag == 1 && stackVolumes[0].Pos1 < 0.0001f)
                        tailBlocks.MoveBlocks(stackDim1, 0, 0);
                }
            }

            return ruslt;
        }



        /// <summary>
        /// The order is fixed: the extents size the zone boxes in BuildBlocks, and MergeBlocks
        /// reads the packed ends to set offsets.
        /// </summary>
        internal BlockList Compute()
        {
            ComputeExtents();
            BuildBlocks();
            return MergeBlocks();
        }



       
        //------------ndata---------------
        private readonly int stackCount;//Stack of cuboids through dim1 direction

        private readonly float stackDim1;//Stack Width
        private readonly float stackDim2;//Stack Length


        private readonly int stackExpansionFlag;

        private readonly VolumeList stackVolumes;//单货栈列表
        private readonly List<Cuboid> cuboidTypes;



        private int direction;//1-x, 2-y
        private int placement;


        private readonly bool isRotatedLayer;



        private float headExtent;

        private Cuboid headCuboid;//头件cuboid

        private BlockList tailBlocks;
        private BlockList middleBlocks;//中间层货物block


        private BlockList headBlocks;


        /// <summary>
        /// Origin copy of the layer that every zone box is cloned from.
        /// </summary>
        private readonly Volume layerVolume;//layerVolume

        private float tailExtent;


        private Cuboid tailCuboid;
        private readonly float layerThickness;
    }
}
