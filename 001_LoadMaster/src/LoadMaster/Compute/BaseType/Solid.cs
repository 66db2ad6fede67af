/*
 * Models an axis-aligned box by start position and size arrays indexed X, Y, Z, plus a mapper that
 * lets Dim1-3 and Pos1-3 address the axes in another order. It orders boxes by an externally set
 * SortKey and offers placement tests (face adjacency, containment, separation, overlap) on world
 * axes or on mapped dimensions, all using a 0.0001 tolerance so values that differ only by float
 * rounding still count as touching. Ends are always computed as position plus size, so changing
 * either one updates every test.
 */
using System;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// 实心体类，长方体和长方形都是实心体
    /// </summary>
    public class Solid:IComparable
    {
        /// <summary>
        /// 保存实心体在长、宽、高3个方向上起点的位置坐标
        /// </summary>
        protected float[] _pos;

        /// <summary>
        /// 保存实心体在长、宽、高3个方向上的尺寸
        /// </summary>
        protected float[] _dim;

        /// <summary>
        /// 实心体在长、宽、高3个方向上的映射规则
        /// </summary>
        protected int[] _mapper;

        /// <summary>
        /// 排序键值
        /// </summary>
        private double _sortKey;

        /// <summary>
        /// 实心体在XYZ 3个方向上的尺寸
        /// </summary>
        public float[] Dims
        {
            get { return this._dim; }
            // The getter hands out the array itself, so writing into it changes this solid; the
            // setter replaces it wholesale.
            set { this._dim = value; }
        }

        /// <summary>
        /// 实心体在XYZ3个方向上的映射数组
        /// </summary>
        public int[] DimMapper
        {
            get { return this._mapper; }
            // Entry i names the real axis behind Dim(i+1) and Pos(i+1); each entry must be 0, 1 or
            // 2, and a repeated value makes two accessors alias the same axis.
            set { this._mapper = value; }
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public Solid()
        {
            // Position and size start at zero, so a default solid has zero capacity.
            this._pos = new float[3];
            this._dim = new float[3];
            // Identity mapper: Dim1, Dim2, Dim3 equal XSize, YSize, ZSize until DimMapper is
            // replaced.
            this._mapper = new int[] { 0, 1, 2 };
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Solid(float xpos, float ypos, float zpos, float xsize, float ysize, float zsize)
        {
            this._pos = new float[] { xpos, ypos, zpos };
            this._dim = new float[] { xsize, ysize, zsize };
            this._mapper = new int[] { 0, 1, 2 };
        }

        /// <summary>
        /// 访问轴X上的坐标
        /// </summary>
        public float XPos
        {
            // XPos, YPos and ZPos index the position array directly and ignore the mapper.
            get { return this._pos[0]; }
            set { this._pos[0] = value; }
        }

        /// <summary>
        /// 访问轴Y上的坐标分量
        /// </summary>
        public float YPos
        {
            get { return this._pos[1]; }
            set { this._pos[1] = value; }
        }

        /// <summary>
        /// 访问轴Z上的坐标分量
        /// </summary>
        public float ZPos
        {
            get { return this._pos[2]; }
            set { this._pos[2] = value; }
        }

        /// <summary>
        /// 访问轴X上的尺寸分量
        /// </summary>
        public float XSize
        {
            get { return this._dim[0]; }
            set { this._dim[0] = value; }
        }

        /// <summary>
        /// 访问轴Y上的尺寸分量
        /// </summary>
        public float YSize
        {
            get { return this._dim[1]; }
            set { this._dim[1] = value; }
        }

        /// <summary>
        /// 访问轴Z上的尺寸分量
        /// </summary>
        public float ZSize
        {
            get { return this._dim[2]; }
            set { this._dim[2] = value; }
        }

        /// <summary>
        /// 访问实心体的排序键值
        /// </summary>
        public double SortKey
        {
            get { return _sortKey; }
            set { _sortKey = value; }
        }

        /// <summary>
        /// 访问实心体的体积
        /// </summary>
        public float Capacity
        {
            // Volume as the float product of the three sizes, e.g. 2 × 3 × 4 = 24; any zero size
            // gives 0.
            get { return this._dim[0] * this._dim[1] * this._dim[2]; }
        }

        /// <summary>
        /// 访问实心体第一维方向上的尺寸
        /// </summary>
        public float Dim1
        {
            // With mapper {2, 0, 1}, Dim1 reads and writes ZSize, Dim2 XSize and Dim3 YSize.
            get { return this._dim[this._mapper[0]]; }
            set { this._dim[this._mapper[0]] = value; }
        }

        /// <summary>
        /// 访问实心体第二维方向上的尺寸
        /// </summary>
        public float Dim2
        {
            get { return this._dim[this._mapper[1]]; }
            set { this._dim[this._mapper[1]] = value; }
        }

        /// <summary>
        /// 访问实心体第三维方向上的尺寸
        /// </summary>
        public float Dim3
        {
            get { return this._dim[this._mapper[2]]; }
            set { this._dim[this._mapper[2]] = value; }
        }

        /// <summary>
        /// 访问实心体第一维方向上的坐标
        /// </summary>
        public float Pos1
        {
            get { return this._pos[this._mapper[0]]; }
            set { this._pos[this._mapper[0]] = value; }
        }

        /// <summary>
        /// 访问实心体第二维方向上的坐标
        /// </summary>
        public float Pos2
        {
            get { return this._pos[this._mapper[1]]; }
            set { this._pos[this._mapper[1]] = value; }
        }

        /// <summary>
        /// 访问实心体第三维方向上的坐标
        /// </summary>
        public float Pos3
        {
            get { return this._pos[this._mapper[2]]; }
            set { this._pos[this._mapper[2]] = value; }
        }

        /// <summary>
        /// 访问实心体第一维的右边界
        /// </summary>
        public float Dim1End
        {
            // End on a mapped dimension, e.g. Pos1 1.5 and Dim1 2 give 3.5.
            get { return this.Pos1 + this.Dim1; }
        }

        /// <summary>
        /// 访问实心体第二维的右边界
        /// </summary>
        public float Dim2End
        {
            get { return this.Pos2 + this.Dim2; }
        }

        /// <summary>
        /// 访问实心体的第三维右边界
        /// </summary>
        public float Dim3End
        {
            get { return this.Pos3 + this.Dim3; }
        }

        /// <summary>
        ///  访问实心体在Xe轴的右边界
        /// </summary>
        public float XEnd
        {
            // World-axis end, independent of the mapper; the adjacency, containment and separation
            // tests use these.
            get { return this.XPos + this.XSize; }
        }

        /// <summary>
        ///  访问实心体在Ye轴的右边界
        /// </summary>
        public float YEnd
        {
            get { return this.YPos + this.YSize; }
        }

        /// <summary>
        ///  访问实心体在Ze轴的右边界
        /// </summary>
        public float ZEnd
        {
            get { return this.ZPos + this.ZSize; }
        }

        /// <summary>
        /// 对泛型接口IComparable的显式实现
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            // Casting throws InvalidCastException when obj is not a Solid.
            return CompareTo((Solid)obj);
        }

        /// <summary>
        /// 泛型接口IComparable的实现，所有后类都可以共享
        /// </summary>
        public int CompareTo(Solid other)
        {
            // Keys within 0.0001 compare equal; the tolerance is a float literal compared against
            // the double difference.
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

        /// <summary>
        /// 拷贝实心体
        /// </summary>
        public Solid Clone()
        {
            // Shallow copy: the clone shares the _pos, _dim and _mapper arrays with this instance,
            // so setting XPos or a size on either one changes both.
            return (Solid)this.MemberwiseClone();
        }

        #region 实心体的定位比较方法

        /// <summary>
        /// 判断本实心体是否在S右侧相邻，S是否在本实心体的左侧相临是判断两个实心体是否左右相临
        /// 其实都是判断第1维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系
        /// </summary>
        internal bool IsAdjacentAlongX(Solid a)
        {
            // True when this box starts where a ends on X, within 0.0001, and the two faces share
            // an area thicker than 0.0001 in both Y and Z. E.g. a spanning X 0 to 2 and this
            // starting at X 2 qualifies only if their Y and Z ranges overlap; meeting only along
            // an edge returns false.
            if (Math.Abs(this.XPos - a.XEnd) < 0.0001f &&
                Math.Min(a.ZEnd, this.ZEnd) - Math.Max(a.ZPos, this.ZPos) > 0.0001f &&
                Math.Min(a.YEnd, this.YEnd) - Math.Max(a.YPos, this.YPos) > 0.0001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否在S1的左侧相邻，S1是否在本实心体的右侧相邻，
        /// 其实都是判断第1维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系
        /// </summary>
        internal bool IsAdjacentAlongXFrom(Solid a)
        {
            // Same test with roles swapped: true when a starts at this box's X end.
            return a.IsAdjacentAlongX(this) ? true : false;
        }

        /// <summary>
        /// 判断本实心体是否在S的后侧相邻，S是否在本实心体的上侧相邻
        /// 其实都是判断第2维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系  
        /// </summary>
        internal bool IsAdjacentAlongY(Solid a)
        {
            // Same rule as along X, with Y as the contact axis and X and Z forming the shared
            // face.
            if (Math.Abs(this.YPos - a.YEnd) < 0.0001f &&
                Math.Min(a.ZEnd, this.ZEnd) - Math.Max(a.ZPos, this.ZPos) > 0.0001f &&
                Math.Min(a.XEnd, this.XEnd) - Math.Max(a.XPos, this.XPos) > 0.0001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否在S的上侧相邻，S是否在本实心体的后侧相邻，
        /// 其实都是判断第2维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系
        /// </summary>
        internal bool IsAdjacentAlongYFrom(Solid a)
        {
            // True when a starts at this box's Y end with a shared X-Z face.
            return a.IsAdjacentAlongY(this) ? true : false;
        }

        /// <summary>
        /// 判断本实心体是否在S的下侧相邻，S是否在本实心体的上侧相邻
        /// 其实都是判断第3维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系
        /// </summary>
        internal bool IsAdjacentAlongZ(Solid a)
        {
            // True when this box starts at a's Z end and their X and Y ranges overlap by more than
            // 0.0001.
            if (Math.Abs(this.ZPos - a.ZEnd) < 0.0001f &&
                Math.Min(a.YEnd, this.YEnd) - Math.Max(a.YPos, this.YPos) > 0.0001f &&
                Math.Min(a.XEnd, this.XEnd) - Math.Max(a.XPos, this.XPos) > 0.0001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否在S的上侧相邻，S是否在本实心体的下侧相邻，
        /// 其实都是判断第3维度的贴靠情况
        /// 贴靠的定义：两个包装体之间只隔了一个包装体的厚度，这个包装体的厚度， 
        /// 也就是两个包装体之间的最小距离ESP，如果是有重叠，那么这两个包装体属于过盈，也属于贴靠关系
        /// </summary>
        internal bool IsAdjacentAlongZFrom(Solid a)
        {
            // True when a starts at this box's Z end with a shared X-Y face.
            return a.IsAdjacentAlongZ(this) ? true : false;
        }
        #endregion

        #region 实体体的双向包容测试
        /// <summary>
        ///  判断本实心体是否包含S
        /// </summary>
        internal bool Contains(Solid other)
        {
            // Each face of other may stick out past this box by up to 0.0001, e.g. other.XPos
            // 0.99995 still counts as inside a box starting at 1.
            if (other.XPos + (0.0001f) > this.XPos &&
                other.XEnd - (0.0001f) < this.XEnd &&
                other.YPos + (0.0001f) > this.YPos &&
                other.YEnd - (0.0001f) < this.YEnd &&
                other.ZPos + (0.0001f) > this.ZPos &&
                other.ZEnd - (0.0001f) < this.ZEnd)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体在3个方向上的尺寸是否都不小于实心体S的尺寸
        /// </summary>
        internal bool HasAtLeastSizeOf(Solid a)
        {
            // Size-only test ignoring position, with the same 0.0001 slack, e.g. XSize 1.99995
            // still fits a size of 2 on X.
            if (this.XSize + (0.0001f) > a.XSize &&
                this.YSize + (0.0001f) > a.YSize &&
                this.ZSize + (0.0001f) > a.ZSize)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体与S是否在某一维度上分开，且间隙大于ESP
        /// </summary>
        internal bool IsSeparatedFrom(Solid a)
        {
            // True when along some axis the gap between the boxes exceeds 0.0001; touching or
            // overlapping boxes return false.
            if (this.XEnd + (0.0001f) < a.XPos ||
                this.XPos - (0.0001f) > a.XEnd ||
                this.YEnd + (0.0001f) < a.YPos ||
                this.YPos - (0.0001f) > a.YEnd ||
                this.ZEnd + (0.0001f) < a.ZPos ||
                this.ZPos - (0.0001f) > a.ZEnd)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体与S是否在某一维度上分开，允许ESP的过盈
        /// </summary>
        internal bool TouchesOrOverlaps(Solid a)
        {
            // True when along some axis the boxes are apart, touch, or overlap by less than
            // 0.0001, so their interiors do not intersect; it differs from IsSeparatedFrom only
            // for touching or barely overlapping faces, where this returns true.
            if (this.XEnd - (0.0001f) < a.XPos ||
                this.XPos + (0.0001f) > a.XEnd ||
                this.YEnd - (0.0001f) < a.YPos ||
                this.YPos + (0.0001f) > a.YEnd ||
                this.ZEnd - (0.0001f) < a.ZPos ||
                this.ZPos + (0.0001f) > a.ZEnd)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// 判断本实心体是否与实心体S重叠，是判断两个实心体是否有重叠部分
        /// </summary>
        internal bool OverlapsVolume(Solid a)
        {
            // Requires overlap thicker than 0.0001 on all three axes; faces that only touch do not
            // count.
            if (Math.Min(this.XEnd, a.XEnd) - Math.Max(this.XPos, a.XPos) > 0.0001f &&
                Math.Min(this.YEnd, a.YEnd) - Math.Max(this.YPos, a.YPos) > 0.0001f &&
                Math.Min(this.ZEnd, a.ZEnd) - Math.Max(this.ZPos, a.ZPos) > 0.0001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否与实心体S在第一、二维(平面2维，不考虑第3维)上有重叠
        /// </summary>
        internal bool IsDime1Overlap(Solid a)
        {
            // Checks only mapped dimensions 1 and 2 and ignores the third; with the default mapper
            // that is the X-Y footprint.
            if (Math.Min(this.Dim1End, a.Dim1End) - Math.Max(this.Pos1, a.Pos1) > 0.0001f &&
                Math.Min(this.Dim2End, a.Dim2End) - Math.Max(this.Pos2, a.Pos2) > 0.0001f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否与实心体S在映射后的第1、2、3维中的某一维上分离
        /// </summary>
        internal bool IsSeparatedInMappedDims(Solid a)
        {
            // Mapped-dimension counterpart of TouchesOrOverlaps: true when in some mapped
            // dimension the boxes are apart, touch, or overlap by less than 0.0001.
            if (this.Dim1End - (0.0001f) < a.Pos1 ||
                this.Pos1 + (0.0001f) > a.Dim1End ||
                this.Dim2End - (0.0001f) < a.Pos2 ||
                this.Pos2 + (0.0001f) > a.Dim2End ||
                this.Dim3End - (0.0001f) < a.Pos3 ||
                this.Pos3 + (0.0001f) > a.Dim3End)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断本实心体是否与实心体S在第1、2、3个维度上(3维的，立体空间)有重叠
        /// </summary>
        internal bool OverlapsInMappedDims(Solid a)
        {
            // Mapped-dimension counterpart of OverlapsVolume; with the default mapper it gives the
            // same result.
            if (Math.Min(this.Dim1End, a.Dim1End) - Math.Max(this.Pos1, a.Pos1) > 0.0001f &&
                Math.Min(this.Dim2End, a.Dim2End) - Math.Max(this.Pos2, a.Pos2) > 0.0001f &&
                Math.Min(this.Dim3End, a.Dim3End) - Math.Max(this.Pos3, a.Pos3) > 0.0001f)
            {
                return true;
            }
            return false;
        }
    }
}
