/*
 * Builds a section: a group of blocks stacked along one axis inside a resident box, plus
 * accompanying volumes that border it. The constructor trims the resident to the blocks' occupied
 * extent along the section direction, then derives compactness, density and load-order range,
 * clips the accompanying volumes, and computes a weight-weighted center. This order matters
 * because the clipping uses the trimmed resident's ends. Sections are ordered by an externally
 * assigned SortKey with a 0.0001 tolerance, and Clone rebuilds a section through the constructor
 * so length, compactness, density, order range and center are recomputed.
 */
using System;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// 块段类，用于将装入集装箱内的物品组合成块状的区段,实现自相似的基本原理。
    /// 每一个块段限定一个而空间，该空间可以再分成块段的容器(称为居住Residence)，
    /// 有可能包含一个非块段空间(满足容器减去块段空间后的空间，仍满足8角体体形)，
    /// 称为随从
    /// </summary>
    public class Section : IComparable
    {
        /// <summary>
        /// 块段组合方向
        /// </summary>
        private readonly SectionDir _dir;

        /// <summary>
        /// 块段中物品最大装载顺序号
        /// </summary>
        private readonly int _maxOrder;

        ///<summary>
        /// 块段中物品最小装载顺序号
        /// </summary>
        private readonly int _minOrder;

        /// <summary>
        /// 随从立方体序列
        /// </summary>
        private readonly VolumeList _acompanys;

        /// <summary>
        /// 居住空间长方体
        /// </summary>
        private readonly Volume _resident;

        /// <summary>
        /// 块段中所有物品装载空间长方体序列
        /// </summary>
        private BlockList _innerBlocks;

        /// <summary>
        /// 块段长度
        /// </summary>
        private readonly float _length;

        /// <summary>
        /// 块段在组合序列中的序号
        /// </summary>
        private int _number;

        /// <summary>
        /// 排序键
        /// </summary>
        private double _sortKey;

        /// <summary>
        /// 块段时间紧凑度，是对成块性的近似描述，关系到块段中带有大量空隙的程度
        /// </summary>
        private readonly float _compactness;

        /// <summary>
        /// 块段重心
        /// </summary>
        private float[] _graveCenter;

        /// <summary>
        /// 块段当前的超载程度，当块段快要充满时，被设置为小于正常值。
        /// </summary>
        private float _deniser;

        /// <summary>
        /// 构造方法
        /// </summary>
        public Section(BlockList blocks, Volume resident, VolumeList acompanys, SectionDir dir)
        {
            // Initial value only; the constructor later overwrites it through Density with weight
            // per resident capacity.
            this._deniser = 1.0f;
            this._dir = dir;
            this.InnerBlocks = blocks;
            // The trim below is applied to the object returned by Clone, not to the resident
            // argument itself.
            this._resident = resident.Clone();
            // The resident shrinks only along the section direction, to the blocks' occupied span,
            // e.g. blocks from Z 100 to 1300 give ZSize and Length 1200; a direction matching no
            // case leaves Length at 0 and the resident unchanged.
            switch (dir)
            {
                // 设置块段在不同堆叠方向上的长度

                case SectionDir.Z:
                    this.Resident.ZSize = this.InnerBlocks.MaxZOccupied - this.InnerBlocks.MinZOccupied;
                    this._length = this.Resident.ZSize;
                    break;
                case SectionDir.Y:
                    this.Resident.YSize = this.InnerBlocks.MaxYOccupied - this.InnerBlocks.MinYOccupied;
                    this._length = this.Resident.YSize;
                    break;
                case SectionDir.X:
                    this.Resident.XSize = this.InnerBlocks.MaxXOccupied - this.InnerBlocks.MinXOccupied;
                    this._length = this.Resident.XSize;
                    break;
            }
            // 计算块段的成块度
            this._compactness = this.InnerBlocks.TotalVolume / this.Resident.Capacity;
            // 设置随从序列
            this._acompanys = acompanys;
            // 密度是pod容器的密度
            this.Density = this.Weight / this.Resident.Capacity;
            // 获取段中物品装载顺序的最大最小值
            this._minOrder = this.InnerBlocks.ExpandPackages().MinOrder;
            // The order bounds come from expanding the blocks into their packages; the accompany
            // list stored just above is the caller's list itself, and its volumes are clipped in
            // place next.
            this._maxOrder = this.InnerBlocks.ExpandPackages().MaxOrder;
            // 拼块调整
            this.ModifyAcompanysPosAndDim();
            // 计算重心位置
            this.CalculateGraveCenter();
        }

        /// <summary>
        /// 访问块段组合的最大顺序号
        /// </summary>
        public int MaxOrder
        {
            get { return this._maxOrder; }
        }

        /// <summary>
        /// 访问块段组合的最小顺序号
        /// </summary>
        public int MinOrder
        {
            get { return _minOrder; }
        }

        /// <summary>
        /// 访问块段的随从立方体
        /// </summary>
        public VolumeList Acompanys
        {
            get { return this._acompanys; }
        }

        /// <summary>
        /// 访问块段的居住长方体
        /// </summary>
        public Volume Resident
        {
            get { return this._resident; }
        }

        /// <summary>
        /// 访问块段组合内部物品序列
        /// </summary>
        public BlockList InnerBlocks
        {
            get { return this._innerBlocks; }
            set { this._innerBlocks = value; }
        }

        /// <summary>
        /// 访问块段长度，即在某一方向的坐标量测
        /// </summary>
        public float Length
        {
            get { return this._length; }
        }

        /// <summary>
        /// 装入本区段的物品总数
        /// </summary>
        public int TotalGoodsNumber
        {
            get
            {
                return this.InnerBlocks.TotalNumber;
            }
        }

        /// <summary>
        /// 访问组合序号
        /// </summary>
        public int Number
        {
            get { return this._number; }
            // Set externally to the section's position in a combination; Clone does not carry it
            // over, so a clone starts at 0.
            set { this._number = value; }
        }

        /// <summary>
        /// 对IComparable的显示实现，仅用于将object对象强制类型转换为T
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return CompareTo((Section)obj);
        }

        /// <summary>
        /// 访问块段的关键字
        /// </summary>
        public double SortKey
        {
            get
            {
                return this._sortKey;
            }
            // SortKey is the only value CompareTo uses; SectionList.SortByCompactness sets it to
            // minus the compactness, and a clone starts with 0.
            set
            {
                _sortKey = value;
            }
        }

        /// <summary>
        /// 访问块段的重量
        /// </summary>
        public float Weight
        {
            get
            {
                return this.InnerBlocks.TotalWeight;
            }
        }

        /// <summary>
        /// 访问块段的紧密度
        /// </summary>
        public float Compactness
        {
            // Block volume divided by the trimmed resident's capacity, e.g. 0.9 of packed volume
            // in a resident of capacity 1.0 gives 0.9; a lower value means more empty space.
            get { return this._compactness; }
        }

        /// <summary>
        /// 访问块段的重心坐标
        /// </summary>
        public float[] GraveCenter
        {
            get { return this._graveCenter; }
            private set { this._graveCenter = value; }
        }

        /// <summary>
        /// 访问块段的超载程度
        /// </summary>
        public float Density
        {
            get { return this._deniser; }
            // After construction this holds Weight / Resident.Capacity rather than the initial
            // 1.0, e.g. 500 kg in a resident of capacity 2.5 gives 200; the setter lets callers
            // change it afterwards.
            set { this._deniser = value; }
        }

        /// <summary>
        /// 计算块段的近似重心坐标
        /// </summary>
        internal void CalculateGraveCenter()
        {
            // Takes each block's geometric center, weights it by block weight, divides by total
            // weight, then subtracts the resident position so the result is relative to the
            // resident corner. E.g. weights 10 and 30 with X centers 0.5 and 1.5 give (5 + 45) /
            // 40 = 1.25. With zero total weight the float division yields NaN coordinates.
            this.GraveCenter = new float[] { 0, 0, 0 };
            float m = this.InnerBlocks.TotalWeight;
            float gX = 0, gY = 0, gZ = 0;
            float sumX = 0, sumY = 0, sumZ = 0;
            foreach (Block b in this.InnerBlocks)
            {
                gX = b.XPos + b.XSize / 2;
                gY = b.YPos + b.YSize / 2;
                gZ = b.ZPos + b.ZSize / 2;
                sumX += gX * b.Weight;
                sumY += gY * b.Weight;
                sumZ += gZ * b.Weight;
            }
            this.GraveCenter[0] = sumX / m - this.Resident.XPos;
            this.GraveCenter[1] = sumY / m - this.Resident.YPos;
            this.GraveCenter[2] = sumZ / m - this.Resident.ZPos;
        }

        /// <summary>
        /// 拼块调整
        /// </summary>
        private void ModifyAcompanysPosAndDim()
        {
            // Each accompanying volume is cut back so it ends no further than the resident in Z, X
            // and Y, e.g. with resident ZEnd 1200 a volume at ZPos 1000 with ZSize 400 becomes
            // ZSize 200; the volumes are modified in place.
            foreach (Volume vol in this.Acompanys)
            {
                if (vol.ZEnd > this.Resident.ZEnd)
                    vol.ZSize = this.Resident.ZEnd - vol.ZPos;
                if (vol.XEnd > this.Resident.XEnd)
                    vol.XSize = this.Resident.XEnd - vol.XPos;
                if (vol.YSize > this.Resident.YEnd - vol.YPos)
                    vol.YSize = this.Resident.YEnd - vol.YPos;

                // A volume left thinner than 0.0001 on any axis, including one cut to zero or
                // negative size, is marked consumed.
                if (vol.XSize < 0.0001f || vol.YSize < 0.0001f || vol.ZSize < 0.0001f)
                    vol.SetConsumed(true);
            }
        }

        /// <summary>
        /// 深度拷贝Section对象
        /// </summary>
        public Section Clone()
        {
            // Number and SortKey are not copied; the new section starts with both at 0.
            BlockList newblocks = this.InnerBlocks.Clone();
            Volume newresident = this.Resident.Clone();
            VolumeList newacompanys = this.Acompanys.Clone();
            return new Section(newblocks, newresident, newacompanys, this._dir);
        }

        /// <summary>
        /// 泛型接口IComparable的实现
        /// </summary>
        public int CompareTo(Section other)
        {
            // Keys differing by no more than 0.0001 compare equal, e.g. 0.50005 and 0.5 return 0.
            double diff = this.SortKey - other.SortKey;
            if (diff > 0.0001f)
            {
                return 1;
            }
            if (diff < -0.0001f)
            {
                return -1;
            }
            return 0;
        }
    }
}
