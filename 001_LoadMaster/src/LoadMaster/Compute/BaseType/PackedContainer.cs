/*
 * Describes one loaded container or pallet. It keeps the placed blocks, or sections that the
 * blocks are taken from, and derives the content weight, volume and weight rates, densities, outer
 * size and floor coverage from them. PackedContainerList sorts loads through a tolerant SortKey
 * comparison and sums their cost. PalletContainer is a Container whose usable size is the pallet
 * plus allowed overhang. Its CanAccept refuses packages that would fit entirely inside an overhang
 * strip.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoadMaster.Compute.BaseType
{
    public class PackedContainer : IComparable, IPackedContainer
    {
        protected float _areaCoverRate;
        protected BlockList _blocks;
        protected float _contentVolume;
        protected float _contentWeight;
        protected float _height;
        protected Guid _id;
        protected float _length;
        protected int _number;
        protected PackageList _packedPackages;
        protected int _packMode;
        protected VolumeList _restVolumes;
        protected SectionList _sections;
        protected float _totalWeight;
        protected Container _unit;
        protected float _volumeRate;
        protected float _weightRate;
        protected float _maxContainerDensity;
        protected float _goodsAvgDensity;
        protected float _width;
        /// <summary>
        /// Set by PackedContainerList before it sorts; CompareTo orders by this value alone.
        /// </summary>
        private float _sortKey;

        /// <summary>
        /// Builds an empty load without calling UpdateStatistics, so PackedPackages and RestVolumes
        /// stay null until they are set or recomputed.
        /// </summary>
        public PackedContainer()
        {
            this._number = 1;
            this._id = Guid.NewGuid();
            this._blocks = new BlockList();
            this._unit = new Container();
            this._sections = new SectionList();
        }

        /// <summary>
        /// Block mode (PackMode 0); a null block list becomes an empty one, so UpdateStatistics can
        /// still read totals.
        /// </summary>
        public PackedContainer(Container box, BlockList blocks)
        {
            this._number = 1;
            if (blocks == null)
            {
                blocks = new BlockList();
            }
            this._id = Guid.NewGuid();
            this._unit = box;
            this._blocks = blocks;
            this._sections = new SectionList();
            this._packMode = 0;
            this.UpdateStatistics();
        }

        /// <summary>
        /// Section mode (PackMode 1): rest volumes must be built from the sections before
        /// UpdateStatistics, which then replaces the block list with the sections' inner blocks.
        /// </summary>
        public PackedContainer(Container box, SectionList sections)
        {
            this._number = 1;
            this._id = Guid.NewGuid();
            this._unit = box;
            this._sections = sections;
            this._blocks = new BlockList();
            this._packMode = 1;
            this.BuildRestVolumes();
            this.UpdateStatistics();
        }

        /// <summary>
        /// Takes the blocks and free volumes as they are passed; PackMode keeps its default of 0.
        /// </summary>
        public PackedContainer(Container objUnit, BlockList hadPacked, VolumeList volumes)
        {
            this._number = 1;
            this._id = Guid.NewGuid();
            this._sections = new SectionList();
            this._unit = objUnit;
            this._blocks = hadPacked;
            this._restVolumes = volumes;
            this.UpdateStatistics();
        }

        public int PackMode
        {
            get
            {
                return this._packMode;
            }
            set
            {
                this._packMode = value;
            }
        }

        public SectionList Sections
        {
            get
            {
                return this._sections;
            }
            set
            {
                this._sections = value;
            }
        }

        public PackageList PackedPackages
        {
            get
            {
                return this._packedPackages;
            }
        }

        public float ContentVolume
        {
            get
            {
                return this._contentVolume;
            }
        }

        public float ContentWeight
        {
            get
            {
                return this._contentWeight;
            }
        }

        public float TotalWeight
        {
            get
            {
                return this._totalWeight;
            }
        }

        public float WeightRate
        {
            get
            {
                return this._weightRate;
            }
        }

        public float VolumeRate
        {
            get
            {
                return this._volumeRate;
            }
        }

        public float MaxContainerDensity
        {
            get
            {
                return this._maxContainerDensity;
            }
        }

        public float GoodsAvgDensity
        {
            get
            {
                return this._goodsAvgDensity;
            }
        }

        public float Cost
        {
            get
            {
                return this._unit.Cost;
            }
        }

        public float SortKey
        {
            get
            {
                return this._sortKey;
            }
            set
            {
                this._sortKey = value;
            }
        }

        public float AreaCoverRate
        {
            get
            {
                return this._areaCoverRate;
            }
        }

        public Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public VolumeList RestVolumes
        {
            get
            {
                return this._restVolumes;
            }
            set
            {
                this._restVolumes = value;
            }
        }

        public Container Container
        {
            get
            {
                return this._unit;
            }
        }

        public BlockList Blocks
        {
            get
            {
                return this._blocks;
            }
            set
            {
                this._blocks = value;
            }
        }

        public int Quantity
        {
            get
            {
                return this._number;
            }
            set
            {
                this._number = value;
            }
        }

        /// <summary>
        /// Length of this packed container.
        /// </summary>
        public float Length
        {
            get
            {
                return this._length;
            }
        }

        /// <summary>
        /// Width of this packed container.
        /// </summary>
        public float Width
        {
            get
            {
                return this._width;
            }
        }

        /// <summary>
        /// Height of this packed container.
        /// </summary>
        public float Height
        {
            get
            {
                return this._height;
            }
        }

        /// <summary>
        /// Free space is the tail of the container beyond the sections plus each section's
        /// companion volumes. Companion volumes are moved from their section's resident coordinates
        /// into container coordinates. For example, with sections 100 and 150 long, the second
        /// section's volumes get a Z offset of 100 minus its Resident.ZPos.
        /// </summary>
        private void BuildRestVolumes()
        {
            this._restVolumes = new VolumeList();
            float num = this.Container.LengthForUse - this._sections.TotalLength;
            Volume volume = this.Container.AvailableVolume.Clone();
            // The tail volume starts where the last section ends and runs to LengthForUse.
            volume.ZPos = this._sections.TotalLength;
            volume.ZSize = num;
            float num2 = 0f;
            foreach (Section section in this._sections)
            {
                if (section.Acompanys != null)
                {
                    VolumeList volumeList = section.Acompanys.Clone();
                    volumeList.Translate(0f - section.Resident.XPos, 0f - section.Resident.YPos, num2 - section.Resident.ZPos);
                    this._restVolumes.AddRange(volumeList);
                }
                // Running Z offset: the sum of the lengths of the sections already passed.
                num2 += section.Length;
            }
            this._restVolumes.Add(volume);
            // The merge runs only after every volume, the tail included, is in the list, so
            // neighbours from different sources can be joined.
            this._restVolumes.MergeZSimilarNeighbours();
        }

        /// <summary>
        /// Recomputes every derived figure from the current blocks; call it again after the blocks
        /// or sections change, since the setters do not.
        /// </summary>
        internal virtual void UpdateStatistics()
        {
            if (this._sections != null && this._sections.Count > 0)
            {
                // A non-empty section list overrides whatever block list was set.
                this._blocks = this._sections.GetInnerBlocks(0f);
            }
            this._packedPackages = this._blocks.ExpandPackages();
            this._contentVolume = this._blocks.TotalVolume;
            this._contentWeight = this._blocks.TotalWeight;
            if (this._unit != null)
            {
                this._totalWeight = this._blocks.TotalWeight + this._unit.ContainerWeight;
                this._weightRate = this._contentWeight / this._unit.MaxLoad;
                // Closed containers report their own fixed dimensions and measure the volume rate
                // against ValidCapacity.
                if (this._unit is BoxContainer || this._unit is RailcarContainer || this._unit is HighLowPlatformContainer)
                {
                    this._volumeRate = this._contentVolume / this._unit.ValidCapacity;
                    this._height = this._unit.ContainerHeight;
                    this._length = this._unit.ContainerLength;
                    this._width = this._unit.ContainerWidth;
                }
                // A pallet's outer size grows with any overhang: width and length take the larger
                // of the occupied span and the deck size. For example, a 1200 deck with blocks
                // spanning 1250 gives length 1250. Height is the top of the load plus the deck
                // height.
                if (this._unit is PalletContainer)
                {
                    this._width = Math.Max(this._blocks.MaxXOccupied - this._blocks.MinXOccupied, this._unit.ContainerWidth);
                    this._length = Math.Max(this._blocks.MaxZOccupied - this._blocks.MinZOccupied, this._unit.ContainerLength);
                    this._height = this._blocks.MaxYOccupied + this._unit.ContainerHeight;
                    // The pallet volume rate uses the usable box (deck plus extension, by the pack
                    // height), not ValidCapacity.
                    this._volumeRate = this._blocks.TotalVolume / (this._unit.LengthForUse * this._unit.WidthForUse * this._unit.HeightForUse);
                }
            }
            this._maxContainerDensity = this._unit.MaxLoad / this._unit.ValidCapacity;
            this._goodsAvgDensity = this._contentWeight / this._blocks.TotalVolume;
            this.UpdateAreaCoverRate();
        }

        /// <summary>
        /// Counts the footprint of blocks standing on the floor (YPos below 1E-05) against Length ×
        /// Width. Those must already be set, so this runs last in UpdateStatistics. For example,
        /// two 600×400 floor blocks on a 1200×800 pallet give 480000 / 960000 = 0.5.
        /// </summary>
        private void UpdateAreaCoverRate()
        {
            float num = 0f;
            foreach (Block block in this._blocks)
            {
                if (block.YPos < 1E-05f)
                {
                    num += block.XSize * block.ZSize;
                }
            }
            this._areaCoverRate = num / (this._length * this._width);
        }

        /// <summary>
        /// MemberwiseClone shares every reference field; only the block list is replaced with its
        /// own Clone(). The copy keeps the same ID, so Equals and GetHashCode treat it as equal to
        /// the source until ID is reassigned.
        /// </summary>
        public PackedContainer Clone()
        {
            PackedContainer packedContainer = (PackedContainer)base.MemberwiseClone();
            packedContainer.Blocks = this._blocks.Clone();
            return packedContainer;
        }

        /// <summary>
        /// The shift is half the difference between the deck size and the occupied span on each
        /// axis. For example, a 1000 wide deck with an 800 wide span gives an X shift of 100.
        /// Statistics are not recomputed here.
        /// </summary>
        internal void CenterPallet()
        {
            if (this.Container is PalletContainer)
            {
                float num = Blocks.MaxXOccupied - Blocks.MinXOccupied;
                float num2 = Blocks.MaxZOccupied - Blocks.MinZOccupied;
                float x = this.Container.ContainerWidth / 2f - num / 2f;
                float z = this.Container.ContainerLength / 2f - num2 / 2f;
                Blocks.ShiftBlocks(x, 0f, z);
            }
        }

        /// <summary>
        /// Compare the sort keys.
        /// </summary>
        public int CompareTo(PackedContainer other)
        {
            // Keys within 0.0001 of each other compare equal; for example, 0.50000 and 0.50005
            // return 0.
            float num = this.SortKey - other.SortKey;
            if (num > 0.0001f)
            {
                return 1;
            }
            if (num < -0.0001f)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Compare the sort keys.
        /// </summary>
        int IComparable.CompareTo(object other)
        {
            return this.CompareTo((PackedContainer)other);
        }

        /// <summary>
        /// Identity is the Guid alone, so two loads with different contents but the same ID are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PackedContainer packedContainer = obj as PackedContainer;
            return packedContainer != null && (this._id == packedContainer.ID);
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
    }

    public class PackedContainerList : List<PackedContainer>
    {
        /// <summary>
        /// Adds each entry's container Cost once; Quantity is not multiplied in.
        /// </summary>
        public float TotalCost
        {
            get
            {
                float num = 0f;
                foreach (PackedContainer packedContainer in this)
                {
                    num += packedContainer.Cost;
                }
                return num;
            }
        }

        internal void SortByVolumeRate()
        {
            foreach (PackedContainer packedContainer in this)
            {
                // The key is negated so the ascending Sort puts the highest volume rate first.
                packedContainer.SortKey = -packedContainer.VolumeRate;
            }
            this.Sort();
        }

        internal void RefreshSortKeys()
        {
            this.ForEach(delegate(PackedContainer r)
            {
                // The key is the negated cost, so the most expensive container type sorts first.
                r.SortKey = -r.Container.Cost;
            });
            this.Sort();
        }

        /// <summary>
        /// Returns a plain List rather than a PackedContainerList; each element is copied with
        /// PackedContainer.Clone.
        /// </summary>
        public List<PackedContainer> Clone()
        {
            return this.Select((PackedContainer r) => r.Clone()).ToList<PackedContainer>();
        }
    }

    /// <summary>
    /// A pallet kind container.
    /// </summary>
    public class PalletContainer : Container
    {
        private float _packHeightLimit;
        private readonly float _packageThickness;
        private readonly int _forkliftWays;
        private float _maxLengthExtend;
        private float _maxWidthExtend;
        private Volume _noSupportVolumeZ;
        private Volume _noSupportVolumeX;

        /// <summary>
        /// Inner dimensions equal the deck. Usable length and width add the allowed overhang, and
        /// the usable height is the pack height limit rather than the deck height. For example, a
        /// 1200 deck with a 50 length extension gives a LengthForUse of 1250.
        /// </summary>
        public PalletContainer(Guid id, string containerTypeName, 
            Guid containerTypeID, float cost, 
            float containerLength, float containerWidth, float containerHeight,
            float containerWeight, float maxLoad, float maxLengthExtend, 
            float maxWidthExtend, float packHeightLimit, 
            float packageThickness, int forkliftWays)
            : base(id, containerTypeName, containerTypeID, cost, containerLength, containerWidth, containerHeight, containerWeight, maxLoad)
        {
            this._innerX = containerWidth;
            this._innerY = containerHeight;
            this._innerZ = containerLength;
            this.MaxLenghtExtend = maxLengthExtend;
            this.MaxWidthExtend = maxWidthExtend;
            this._packHeightLimit = packHeightLimit;
            this._lengthForUse = this._containerLength + maxLengthExtend;
            this._widthForUse = this._containerWidth + maxWidthExtend;
            this._heightForUse = packHeightLimit;
            this._packageThickness = packageThickness;
            this._forkliftWays = forkliftWays;
            this._avalilableVolume = new Volume(0f, 0f, 0f, this._widthForUse, this._heightForUse, this._lengthForUse, VolumeType.FloorLevel);
        }

        /// <summary>
        /// A package that fits wholly inside either overhang strip would have no deck under it, so
        /// it is refused even when the base check passes.
        /// </summary>
        internal override bool CanAccept(Package firstPack)
        {
            return base.CanAccept(firstPack) && !this.NoSupportVolumeZ.CanLoadInto(firstPack, false) && !this.NoSupportVolumeX.CanLoadInto(firstPack, false);
        }

        /// <summary>
        /// Packing Height Limit.
        /// </summary>
        public float PackHeightLimit
        {
            get
            {
                return this._packHeightLimit;
            }
        }

        public float PackageThickness
        {
            get
            {
                return this._packageThickness;
            }
        }

        public int ForkliftWays
        {
            get
            {
                return this._forkliftWays;
            }
        }

        /// <summary>
        /// Maximum length extension of this type container.
        /// </summary>
        public float MaxLenghtExtend
        {
            get
            {
                return this._maxLengthExtend;
            }
            set
            {
                this._maxLengthExtend = value;
            }
        }

        /// <summary>
        /// Maximum width extension of this type container.
        /// </summary>
        public float MaxWidthExtend
        {
            get
            {
                return this._maxWidthExtend;
            }
            set
            {
                this._maxWidthExtend = value;
            }
        }

        /// <summary>
        /// Built on first read from the current _heightForUse and then cached, so a later
        /// ApplyHeight does not resize this strip.
        /// </summary>
        public Volume NoSupportVolumeZ
        {
            get
            {
                if (this._noSupportVolumeZ == null)
                {
                    this._noSupportVolumeZ = new Volume(0f, 0f, 0f, this._containerWidth, this._heightForUse, this.MaxLenghtExtend, VolumeType.FloorLevel);
                }
                return this._noSupportVolumeZ;
            }
        }

        /// <summary>
        /// Strip as wide as the width extension and as long as the deck; it is cached the same way
        /// as NoSupportVolumeZ.
        /// </summary>
        public Volume NoSupportVolumeX
        {
            get
            {
                if (this._noSupportVolumeX == null)
                {
                    this._noSupportVolumeX = new Volume(0f, 0f, 0f, this.MaxWidthExtend, this._heightForUse, this._containerLength, VolumeType.FloorLevel);
                }
                return this._noSupportVolumeX;
            }
        }

        /// <summary>
        /// Change heightForUse attribute.
        /// </summary>
        /// <param name="heightLimit">Current packed container height, can also change more precisely.</param>
        internal override void ApplyHeight(float heightLimit)
        {
            // The limit includes the deck, so the deck height is subtracted, and Math.Min means
            // the usable height can only shrink. For example, 1500 usable, deck 150 and limit 1400
            // give 1250. The available volume is rebuilt so that it reflects the new height.
            this._heightForUse = Math.Min(this._heightForUse, heightLimit - this.ContainerHeight);
            this._avalilableVolume = new Volume(0f, 0f, 0f, this._widthForUse, this._heightForUse, this._lengthForUse, VolumeType.FloorLevel);
        }

        /// <summary>
        /// The ID determines whether it is equivalent.
        /// </summary>
        /// <param name="obj">Object to compared.</param>
        /// <returns>Judgment for if equal.</returns>
        public override bool Equals(object obj)
        {
            PalletContainer palletContainer = obj as PalletContainer;
            return palletContainer != null && palletContainer.ID.Equals(ID);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
