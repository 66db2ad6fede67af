/*
 * Models an axis-aligned free space that packages may go into. Each space carries a consumed flag,
 * a load-bearing level and per-LayerKey limits on how many more layers may be stacked in it.
 * CanLoadInto checks a package in three steps: bottom-only goods, then the level, then whether any
 * of the package's cuboid orientations fits by size and still has a layer limit above zero.
 * RefreshRestLayerState rebuilds those limits from packed blocks lying under the space, and
 * GetLayerLimit reads them back. Clone gives an independent copy, and CompareTo orders spaces by a
 * SortKey that callers set just before sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Object defining a volume of space
    /// </summary>
    public class Volume : Solid, IComparable
    {
        #region Fields
        //Dictionary with the maximum number of layer per layer type
        private Dictionary<int, int> _maxLayerNum;
        //Flag indicating whether the volume had bee processed
        private bool _isProcessed = false;
        //Minimic the max load on the volume
        private int _loadBearingLevel = 0;
        #endregion

        #region Constructor
        internal Volume(float xPos, float yPos, float zPos, float xSize, float ySize, float zSize, int loadBearingLevel)
            : base(xPos, yPos, zPos, xSize, ySize, zSize)
        {
            // Starts with no overrides, so GetLayerLimit falls back to each cuboid's MaxLayer
            // until RefreshRestLayerState fills this.
            _maxLayerNum = new Dictionary<int, int>();
            SetConsumed(false);
            LoadBearingLevel = loadBearingLevel;
        }

        /// <summary>
        /// Builds the whole usable interior of the unit as one space; the floor level marks it as
        /// resting on the floor, which CanLoadInto requires for bottom-only packages.
        /// </summary>
        internal Volume(Container aUnit)
        {
            _maxLayerNum = new Dictionary<int, int>();

            // Only the sizes are set here, in width, height, length order; the position is left as
            // the base class sets it.
            Dims = new float[] { aUnit.WidthForUse, aUnit.HeightForUse, aUnit.LengthForUse };

            SetConsumed(false);
            LoadBearingLevel = VolumeType.FloorLevel;
        }
        #endregion

        #region Properties

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsConsumed()
        {
            return _isProcessed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetConsumed(bool value)
        {
            _isProcessed = value;
        }

        internal int LoadBearingLevel
        {
            get { return _loadBearingLevel; }
            set { _loadBearingLevel = value; }
        }
        #endregion

        #region Interface implementations

        int IComparable.CompareTo(object other)
        {
            return CompareTo((Volume)other);
        }
        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CanLoadInto(Package p, bool isRestLayerControlEnable)
        {
            //if do not allow wine only in bottom layer, only support bottom layer, so, if this sea is not bottom layer condition cannot meet return false
            if (p.BottomOnly && LoadBearingLevel != VolumeType.FloorLevel)
            {
                // Bottom-only goods may go only into a space with the floor level; any space
                // created with a lower level is refused here.
                return false;
            }

            //If not on bottom, need to double check the load bearing level
            if (isRestLayerControlEnable && LoadBearingLevel < p.LoadBearingLevel)
            {
                return false;
            }

            //Simple logic : Check if the package can be truly sit down in the volume, it is possible some cuboid of the volume cannot support the package any way
            foreach (Cuboid c in p.CuboidsForUse)
            {
                if (HasAtLeastSizeOf(c) && GetLayerLimit(c) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetLayerLimit(Cuboid aCuboid)
        {
            // A key is only present after RefreshRestLayerState found blocks of that layer key
            // beneath this space.
            if (_maxLayerNum.ContainsKey(aCuboid.PackageType.LayerKey))
            {
                return _maxLayerNum[aCuboid.PackageType.LayerKey];
            }
            else
            {
                return aCuboid.MaxLayer;
            }
        }

        /// <summary>
        /// Update the rest layer state considering the volume had been occupied by a block list
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshRestLayerState(BlockList blocksHadPacked)
        {
            //Reset the layer
            _maxLayerNum = new Dictionary<int, int>();

            // Only blocks at or below this space's floor whose X-Z footprint overlaps it are
            // considered. If there are none, the limits stay empty and each cuboid's own MaxLayer
            // applies.
            BlockList blocks = GetRelatedBlocks(blocksHadPacked);

            if (blocks.Count <= 0)
                return;

            List<Dictionary<int, int>> totalLayers = new List<Dictionary<int, int>>();

            // Groups the blocks into horizontal layers by YPos, starting from the lowest.
            List<BlockList> lss = GetAllLayers(blocks);

            // Each pass treats the remaining layers, from the current bottom upward, as one stack
            // and computes what is left for each key, then drops the bottom layer. Example with
            // two layers of key 5, MaxLayer 4, YNum 2 below and 1 above: the first pass gives
            // 4-(2+1)=1, the second gives 4-1=3.
            while (lss.Count > 0)
            {
                //The available maximum layer per package type in one layer
                Dictionary<int, Cuboid> cuboids = GetLayerAvailableMaxLayer(lss);
                //The occupied layer per package type in one layer
                List<Dictionary<int, int>> occuLayers = GetOccupiedLayers(lss);
                //The total occupied layer per package type in one layer
                Dictionary<int, int> occuMixedLayers = SumOccupiedLayers(occuLayers);

                Dictionary<int, int> availableLayer = new Dictionary<int, int>();

                foreach (KeyValuePair<int, Cuboid> p in cuboids)
                {
                    // The remaining allowance is the smallest MaxLayer seen for the key minus the
                    // summed layer counts of the stack. Occupied keys that have no entry in
                    // cuboids are ignored.
                    availableLayer.Add(p.Key, p.Value.MaxLayer);
                    if (occuMixedLayers.ContainsKey(p.Key))
                        availableLayer[p.Key] -= occuMixedLayers[p.Key];
                }

                totalLayers.Add(availableLayer);

                lss.RemoveAt(0);
            }

            // Folds every pass together, keeping the minimum per key. In the example above, min(1,
            // 3) gives 1 layer left for key 5. A key seen in only some passes keeps the value from
            // those passes.
            Dictionary<int, int> lr = totalLayers[0];

            for (int i = 1; i < totalLayers.Count; i++)
            {
                Dictionary<int, int> dx = totalLayers[i];

                foreach (int n in dx.Keys)
                {
                    if (lr.ContainsKey(n))
                    {
                        lr[n] = Math.Min(lr[n], dx[n]);
                    }
                    else
                    {
                        lr.Add(n, dx[n]);
                    }
                }
            }

            _maxLayerNum = lr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<int, Cuboid> GetLayerAvailableMaxLayer(List<BlockList> layers)
        {
            // Builds one map per layer from layer key to the cuboid with the smallest MaxLayer in
            // that layer.
            List<Dictionary<int, Cuboid>> occuList = new List<Dictionary<int, Cuboid>>();

            foreach (BlockList bl in layers)
            {
                Dictionary<int, Cuboid> occu = GetLayerOccupiedMaxLayer(bl);
                occuList.Add(occu);
            }

            // The bottom layer's map is the base; keys found in later layers are added only when
            // missing, so a key already present keeps the bottom layer's cuboid.
            Dictionary<int, Cuboid> aveable = occuList[0];

            for (int i = 1; i < occuList.Count - 1; i++)
            {
                foreach (KeyValuePair<int, Cuboid> dc in occuList[i])
                {
                    if (!aveable.ContainsKey(dc.Key))
                    {
                        aveable.Add(dc.Key, dc.Value);
                    }
                }
            }

            return aveable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<int, Cuboid> GetLayerOccupiedMaxLayer(BlockList bl)
        {
            Dictionary<int, Cuboid> layerCuboids = new Dictionary<int, Cuboid>();

            foreach (Block b in bl)
            {
                // When several blocks in one layer share a layer key, the cuboid with the lower
                // MaxLayer wins. That makes the limit the strictest one among them.
                if (layerCuboids.ContainsKey(b.CuboidType.PackageType.LayerKey))
                {
                    if (b.CuboidType.MaxLayer < layerCuboids[b.CuboidType.PackageType.LayerKey].MaxLayer)
                        layerCuboids[b.CuboidType.PackageType.LayerKey] = b.CuboidType;
                }
                else
                {
                    layerCuboids.Add(b.CuboidType.PackageType.LayerKey, b.CuboidType);
                }
            }

            return layerCuboids;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<int, int> SumOccupiedLayers(List<Dictionary<int, int>> layersOccu)
        {
            Dictionary<int, int> lo = new Dictionary<int, int>();

            if (layersOccu.Count <= 0)
                return lo;

            // The first layer's map is summed into in place and returned. For example, {5:2} and
            // {5:1, 7:3} give {5:3, 7:3}.
            Dictionary<int, int> avLay = layersOccu[0];

            for (int i = 1; i < layersOccu.Count; i++)
            {
                AddD(avLay, layersOccu[i]);
            }

            return avLay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddD(Dictionary<int, int> da, Dictionary<int, int> db)
        {
            foreach (KeyValuePair<int, int> p in db)
            {
                if (!da.ContainsKey(p.Key))
                {
                    da.Add(p.Key, p.Value);
                }
                else
                {
                    da[p.Key] += p.Value;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Dictionary<int, int>> GetOccupiedLayers(List<BlockList> layers)
        {
            List<Dictionary<int, int>> l = new List<Dictionary<int, int>>();

            foreach (BlockList bl in layers)
            {
                Dictionary<int, int> p = new Dictionary<int, int>();

                foreach (Block b in bl)
                {
                    if (!p.ContainsKey(b.CuboidType.PackageType.LayerKey))
                    {
                        // Within one layer the largest YNum per key counts as that layer's height
                        // in layers, not the sum of YNum values.
                        p.Add(b.CuboidType.PackageType.LayerKey, b.YNum);
                    }
                    else
                    {
                        p[b.CuboidType.PackageType.LayerKey] = Math.Max(p[b.CuboidType.PackageType.LayerKey], b.YNum);
                    }
                }

                l.Add(p);
            }

            return l;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<BlockList> GetAllLayers(BlockList bl)
        {
            //Sort first

            foreach (Block b in bl)
            {
                // Each block's SortKey is set to its YPos before sorting. The grouping below
                // depends on the list being in ascending YPos, because it only ever appends to the
                // last group.
                b.SortKey = b.YPos;
            }

            bl.Sort();

            List<BlockList> l = new List<BlockList>();

            // Starting at -1 makes the first block open a layer whenever its YPos is at least 0. A
            // later block opens a new layer only if it is more than 0.0001 above the current
            // layer's YPos.
            float currenty = -1;

            foreach (Block b in bl)
            {
                if (b.YPos > currenty + 0.0001f)
                {
                    BlockList bs = new BlockList();
                    bs.Add(b);
                    currenty = b.YPos;
                    l.Add(bs);
                }
                else
                {
                    l[l.Count - 1].Add(b);
                }
            }

            return l;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList GetRelatedBlocks(BlockList blocks)
        {
            BlockList relatectBlocks = new BlockList();

            foreach (Block b in blocks)
            {
                // Blocks that start above this space's floor (more than 0.00001 higher) cannot be
                // underneath it and are skipped.
                if (b.YPos > YPos + 0.00001f) continue;

                //Intersection based on x and z directions
                if (Math.Min(XEnd, b.XEnd) - Math.Max(XPos, b.XPos) > 0.0001f && Math.Min(ZEnd, b.ZEnd) - Math.Max(b.ZPos, ZPos) > 0.0001f)
                {
                    relatectBlocks.Add(b);
                }
            }

            return relatectBlocks;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(Volume other)
        {
            // Keys that differ by no more than 0.0001 count as equal, so Sort may order such
            // volumes either way.
            double comRs = SortKey - other.SortKey;

            if (comRs > 0.0001f)
            {
                return 1;
            }
            else if (comRs < -0.0001f)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Volume Clone()
        {
            // MemberwiseClone shares reference fields, so the size, position and mapper arrays and
            // the layer map are replaced with fresh copies. Resizing the clone then leaves the
            // source untouched.
            Volume vc = (Volume)this.MemberwiseClone();

            vc._dim = new float[3];
            this._dim.CopyTo(vc._dim, 0);

            vc._pos = new float[3];
            this._pos.CopyTo(vc._pos, 0);

            vc._mapper = new int[3];
            this._mapper.CopyTo(vc._mapper, 0);

            vc._maxLayerNum = new Dictionary<int, int>();
            foreach (int k in this._maxLayerNum.Keys)
            {
                vc._maxLayerNum.Add(k, this._maxLayerNum[k]);
            }

            return (vc);
        }
        #endregion
        #region Object override
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Volume p = (Volume)obj;

            // Return true if the fields match
            if (XPos == p.XPos && YPos == p.YPos && ZPos == p.ZPos && XSize == p.XSize && YSize == p.YSize && ZSize == p.ZSize && IsConsumed() == p.IsConsumed())
            {
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Multiplication binds tighter than &, so this is the three position hashes and-ed
            // with the product of the three size hashes. Volumes equal under Equals share every
            // input and hash alike.
            return XPos.GetHashCode() & YPos.GetHashCode() & ZPos.GetHashCode() &
                   XSize.GetHashCode() * YSize.GetHashCode() * ZSize.GetHashCode();
        }
        #endregion

        #region Moved from Volume List

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CanLoadAll(PackageList boxes)
        {
            // Uses rest-layer control. An empty list returns true.
            foreach (Package p in boxes)
            {
                if (!CanLoadInto(p, true))
                {
                    return false;
                }
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CanLoadAny(PackageList boxes)
        {
            // Also uses rest-layer control; an empty list returns false.
            foreach (Package p in boxes)
            {
                if (CanLoadInto(p, true))
                {
                    return true;
                }
            }

            return false;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ConflictsWithBlocks(Package package, BlockList supports)
        {
            // Returns true as soon as any orientation both fits by size and can stack on the
            // supports, as decided in IsFitWithSupports.
            foreach (Cuboid c in package.CuboidsForUse)
            {
                if (IsFitWithSupports(c, supports))
                {
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsFitWithSupports(Cuboid c, BlockList supports)
        {
            if (HasAtLeastSizeOf(c))
            {
                BlockList b = new BlockList();
                // A single Block of cuboid c, built with arguments 1, 1, 1 at this space's corner
                // position, is tested against the supports with BlockList.CanStackOn.
                Block bx = new Block(c, 1, 1, 1, XPos, YPos, ZPos);
                b.Add(bx);

                if (BlockList.CanStackOn(supports, b))
                {
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsDegenerate()
        {
            // Any side below 0.00001 makes the volume degenerate, even if the other two sides are
            // large.
            if (XSize < 0.00001f || YSize < 0.00001f || ZSize < 0.00001f)
                return true;

            return false;
        }

        #endregion
    }
}
