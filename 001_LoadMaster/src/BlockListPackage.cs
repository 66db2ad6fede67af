/*
 * Wraps a BlockList of already-placed blocks as one Package, so a group of blocks can be packed
 * again as a single item. The constructor expands the blocks into their packages. It takes the
 * occupied extents as length (Z), width (X) and height (Y), and copies weight, load-bearing level
 * and the bottom-only flag from the blocks. It then decides which of two orientations are allowed
 * and rebuilds cuboids. Later queries read the stored block list and the expanded packages.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute.Interface;

using global::MixPallets; namespace Packing.Blocks {
    class BlockListPackage : global::LoadMaster.Compute.BaseType.Package {
        #region Fields
       
        /// <summary>
        /// Sizes and constraints are computed from this list once, in the constructor, while
        /// ValidVolume re-reads it on every call.
        /// </summary>
        protected BlockList PackBlocks;
        readonly PackageList _expandedPackages;
       

        #endregion

        #region Methods

        public BlockListPackage(BlockList pkl) {
            PackBlocks = pkl;
            _expandedPackages = PackBlocks.ExpandPackages();

            // Bounding extent of the occupied space: for example, Z occupied from 100 to 700 gives
            // a length of 600.
            _length = PackBlocks.MaxZOccupied - PackBlocks.MinZOccupied;
            _width = PackBlocks.MaxXOccupied - PackBlocks.MinXOccupied;
            _height = PackBlocks.MaxYOccupied - PackBlocks.MinYOccupied;
            _weight = PackBlocks.TotalWeight;

            _id = Guid.NewGuid();
            _description = string.Empty;
            _name = string.Empty;

            _shape = ShapeType.Cube;
            _color = 0;

            _loadBearingLevel = PackBlocks.GetMinLoadBearingLevel();
            _bottomOnly = PackBlocks.HasBottomOnlyPackage();

            InitPackConstrains();

            RebuildCuboids();

            // Sequence and padding flag come only from the first expanded package, so the block
            // list must expand to at least one package or this indexing throws.
            _packSequence = _expandedPackages[0].PackSequence;
            _isPadding = _expandedPackages[0].IsPadding;
        }

        internal BlockList GetBlockList() {
            return PackBlocks;
        }

        #endregion

        #region Properties

        public override float ValidVolume {
            get {
                float validVolume = 0f;
                foreach (Block b in PackBlocks) {
                    // Each block holds XNum*YNum*ZNum copies of one package type: for example,
                    // 2*3*1 copies of volume 0.5 add 3.
                    validVolume += b.XNum * b.YNum * b.ZNum * b.CuboidType.PackageType.ValidVolume;
                }

                return validVolume;
            }
        }

        internal float GetAverageHeight() {
            // Spreads the valid volume over the footprint: volume 6 over width 2 and length 1.5
            // gives 2. A zero footprint yields infinity or NaN rather than an exception.
            return ValidVolume / (_width * _length);
        }

        internal PackageList GetFlattenedPackages() {
            PackageList pl = new PackageList();
            foreach (Package p in _expandedPackages) {
                // Nested container packages are replaced by the packages packed inside them, and
                // every other package is added unchanged.
                if (p is NestedContainerPackage) {
                    pl.AddQuantities(((NestedContainerPackage)p).GetPackedPackages());
                } else {
                    pl.AddPackage(p);
                }
            }
            return pl;
        }

        #endregion

        void InitPackConstrains() {
            bool canTurn = true;
            foreach (Block b in PackBlocks) {
                // LocType values are paired 0↔1, 2↔3 and 4↔5. Any value outside 0–5 leaves the
                // pair at 0.
                int pairLocType = 0;
                switch (b.CuboidType.LocType) {
                    case 0:
                    case 2:
                    case 4:
                        pairLocType = b.CuboidType.LocType + 1;
                        break;
                    case 1:
                    case 3:
                    case 5:
                        pairLocType = b.CuboidType.LocType - 1;
                        break;
                }

                bool found = false;
                foreach (Cuboid cu in b.CuboidType.PackageType.AllCuboids) {
                    if (cu.LocType == pairLocType) {
                        found = true;
                    }
                }

                // One block whose package type has no cuboid with the paired LocType is enough to
                // forbid turning. An empty block list keeps canTurn true.
                if (!found) {
                    canTurn = false;
                    break;
                }
            }

            _packConstrains = new PackConstrain[2] {
                new PackConstrain(OrientationType.LX, true, true, 1, 0.33f),
                new PackConstrain(OrientationType.WY, true, true, 1, 0.33f)
            };

            // Only the second (WY) orientation is switched off, so the LX orientation is always
            // allowed.
            if (!canTurn) {
                PackConstrains[1].Allow = false;
            }
        }

        internal Cuboid FindBestCuboid(float depth) {
            float wasteDepth = float.MaxValue;
            Cuboid minUsedCuboid = null;
            foreach (Cuboid cu in _cuboidsForUse) {
                // Waste is the depth left after fitting whole cuboids along X. Depth 100 with
                // XSize 30 fits 3, giving waste 10. The 0.0001 keeps an exact fit such as 90/30
                // from rounding down to 2. Ties keep the earlier cuboid, and an empty list returns
                // null.
                float waste = depth - (int)((depth + 0.0001f) / cu.XSize) * cu.XSize;
                if (waste < wasteDepth) {
                    wasteDepth = waste;
                    minUsedCuboid = cu;
                }
            }

            return minUsedCuboid;
        }

        public override bool Equals(object obj) {
            if (!(obj is BlockListPackage p)) {
                return false;
            }

            // Any object that is not a BlockListPackage, including null, is unequal. Otherwise the
            // two block lists' contents are compared.
            return BlockList.ContainsSameBlocks(GetBlockList(), p.GetBlockList());
        }

        [SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode() {
            // Equality compares block contents, so every instance shares one hash value.
            return 0;
        }

        public BlockListPackage ShallowClone() {
            // The clone shares PackBlocks and _expandedPackages with the original, so changes to
            // those lists show through both.
            return (BlockListPackage) MemberwiseClone();
        }
    }
}
