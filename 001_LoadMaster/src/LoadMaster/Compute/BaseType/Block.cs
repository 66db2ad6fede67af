/*
 * Models a rectangular block of identical cuboids laid out as a grid. It holds per-axis counts,
 * the block's overall dimensions (each count times the cuboid size on that axis) and its position.
 * Pack index, stack level, depth index and container id are kept as placement bookkeeping. Counts
 * can be set straight by axis through XNum/YNum/ZNum, or through the cuboid's DimMapper with
 * SetXCount and its kin, and each setter keeps the matching dimension in step. Blocks order by
 * SortKey within a small tolerance, compare equal by package, location type, position and counts,
 * and turn into a Package whose quantity is the cuboid count.
 */
using System;
using System.Runtime.CompilerServices;

namespace LoadMaster.Compute.BaseType
{
    public class Block : Solid, IComparable
    {
        /// <summary>
        /// Cuboid counts indexed by axis 0..2; CuboidNum multiplies all three.
        /// </summary>
        private int[] _counts;

        /// <summary>
        /// Starts as a fresh Guid, but both constructors overwrite it with the package type's ID.
        /// </summary>
        private Guid _nestPackedUnitRef;

        private int _stackLevel;

        private int _depthIndex;

        private readonly Cuboid _cuboid;

        private int _packIndex;

        private Guid _containerGuid;

        /// <summary>
        /// Takes positions through Pos1..Pos3 and counts in mapper order, unlike the public
        /// constructor, which takes X, Y, Z directly. _dim, _mapper and _cuboid must be assigned
        /// before the Set*Count calls, because those setters index through _mapper and write sizes
        /// read from CuboidType into _dim.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Block(Cuboid aCuboid, float pos1, float pos2, float pos3, int dim1, int dim2, int dim3)
        {
            _counts = new int[3];
            _nestPackedUnitRef = Guid.NewGuid();
            _packIndex = -1;
            _dim = new float[3];
            _mapper = aCuboid.DimMapper;
            _cuboid = aCuboid;
            SetXCount(dim1);
            SetYCount(dim2);
            SetZCount(dim3);
            Pos1 = pos1;
            Pos2 = pos2;
            Pos3 = pos3;
            SetStackLevel(0);
            SetPackIndex(-1);
            NestPackedUnitRef = aCuboid.PackageType.ID;
        }

        /// <summary>
        /// Counts and positions are given per X, Y, Z axis, and each dimension is the count times
        /// the cuboid's size on that axis, e.g. 4 cuboids of XSize 0.5 give an X dimension of 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Block(Cuboid aCuboid, int xNum, int yNum, int zNum, float xPos, float yPos, float zPos)
        {
            _counts = new int[3];
            _nestPackedUnitRef = Guid.NewGuid();
            _packIndex = -1;
            _mapper = aCuboid.DimMapper;
            _cuboid = aCuboid;
            _counts = new[] { xNum, yNum, zNum };
            _pos = new[] { xPos, yPos, zPos };
            _dim = new[]
                       {
                           xNum*aCuboid.XSize, yNum*aCuboid.YSize,
                           zNum*aCuboid.ZSize
                       };
            SetStackLevel(0);
            SetPackIndex(-1);
            NestPackedUnitRef = aCuboid.PackageType.ID;
        }

        public Guid NestPackedUnitRef
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _nestPackedUnitRef; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _nestPackedUnitRef = value; } 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetStackLevel()
        {
            return _stackLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetStackLevel(int value)
        {
            _stackLevel = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetDepthIndex()
        {
            return _depthIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetDepthIndex(int value)
        {
            _depthIndex = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetXCount()
        {
            // Goes through _mapper, so this count sits on the cuboid's first mapped axis, not
            // necessarily axis 0 as in XNum.
            return _counts[_mapper[0]];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetXCount(int value)
        {
            _counts[_mapper[0]] = value;
            // Keeps the dimension on the mapped axis equal to the count times the cuboid's Dim1.
            _dim[_mapper[0]] = value*CuboidType.Dim1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetYCount()
        {
            return _counts[_mapper[1]];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetYCount(int value)
        {
            _counts[_mapper[1]] = value;
            _dim[_mapper[1]] = value*CuboidType.Dim2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetZCount()
        {
            return _counts[_mapper[2]];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetZCount(int value)
        {
            _counts[_mapper[2]] = value;
            _dim[_mapper[2]] = value*CuboidType.Dim3;
        }

        /// <summary>
        /// E.g. counts 3, 2 and 4 give 24 cuboids.
        /// </summary>
        public int CuboidNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (_counts[0]*_counts[1]*_counts[2]); }
        }

        public int XNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _counts[0]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _counts[0] = value; _dim[0] = CuboidType.XSize*value; }
        }

        public int YNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _counts[1]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _counts[1] = value; _dim[1] = value*CuboidType.YSize; }
        }

        public int ZNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _counts[2]; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _counts[2] = value; _dim[2] = value*CuboidType.ZSize; }
        }

        public Cuboid CuboidType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cuboid; }
        }

        public float Weight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CuboidType.PackageType.Weight*CuboidNum;}
        }

        /// <summary>
        /// Weight the block can still bear: the layers left below MaxLayer, times one package
        /// weight, times the cuboids per layer (XNum*ZNum). E.g. MaxLayer 5, YNum 2, weight 10,
        /// XNum 3 and ZNum 2 give 3*10*6 = 180; a cuboid type that cannot support anything yields
        /// 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal float GetSupportedWeight()
        {
            if (CuboidType.CanSupport)
            {
                return (CuboidType.MaxLayer - YNum)*CuboidType.PackageType.Weight*XNum*ZNum;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetPackIndex()
        {
            return _packIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetPackIndex(int value)
        {
            _packIndex = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Guid GetContainerGuid()
        {
            return _containerGuid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetContainerGuid(Guid value)
        {
            _containerGuid = value;
        }

        public int LoadBearingLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CuboidType.LoadBearingLevel; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        int IComparable.CompareTo(object other)
        {
            // The cast means a non-Block argument throws InvalidCastException.
            return CompareTo((Block) other);
        }

        /// <summary>
        /// Moves along XPos/YPos/ZPos, whereas OffsetPos moves Pos1..Pos3, the coordinates the
        /// internal constructor sets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Translate(float c, float e, float o)
        {
            XPos += c;
            YPos += e;
            ZPos += o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OffsetPos(float c, float e, float o)
        {
            Pos1 += c;
            Pos2 += e;
            Pos3 += o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Block Clone()
        {
            // MemberwiseClone shares array references, so each array is copied afterwards to let
            // the clone's counts, dimensions and position change without touching this block; the
            // cuboid reference stays shared.
            var tmpj = (Block) MemberwiseClone();
            tmpj._dim = new float[3];
            _dim.CopyTo(tmpj._dim, 0);
            tmpj._pos = new float[3];
            _pos.CopyTo(tmpj._pos, 0);
            tmpj._mapper = new int[3];
            _mapper.CopyTo(tmpj._mapper, 0);
            tmpj._counts = new int[3];
            _counts.CopyTo(tmpj._counts, 0);
            return tmpj;
        }

        /// <summary>
        /// 使用SortKey属性进行比较
        /// 如果SortKey相同返回0，否则返回1或者-1
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(Block other)
        {
            // Differences within 0.0001 count as equal, e.g. SortKeys 2.00005 and 2.0 compare as
            // 0.
            var comparison = SortKey - other.SortKey;
            if (comparison > 0.0001f)
            {
                return 1;
            }
            if (comparison < -0.0001f)
            {
                return -1;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Package ToPackage()
        {
            // Quantity is set on a clone of the package type, e.g. a 2x3x4 block gives 24.
            var tmpj = CuboidType.PackageType.Clone();
            tmpj.Quantity = XNum*YNum*ZNum;
            return tmpj;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // plain Block.
            if (obj == null || (GetType() != obj.GetType()))
            {
                return false;
            }
            var tmpj = (Block)obj;
            // Positions need only match within 0.0001 per axis, while counts must match exactly.
            return (CuboidType.PackageType.Equals(tmpj.CuboidType.PackageType)) &&
                   (CuboidType.LocType == tmpj.CuboidType.LocType)
                   && (Math.Abs(tmpj.ZPos - ZPos) < 0.0001f)
                   && (Math.Abs(tmpj.YPos - YPos) < 0.0001f)
                   && (Math.Abs(tmpj.XPos - XPos) < 0.0001f)
                   && (tmpj.XNum == XNum)
                   && (tmpj.YNum == YNum)
                   && (tmpj.ZNum == ZNum);
        }

        /// <summary>
        /// 使用位置XYZ来hash
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Scales X by a million and Y by a thousand before hashing the float sum, e.g.
            // position (1, 2, 3) hashes the float 1002003.
            return (XPos*10000*100 + YPos*1000 + ZPos).GetHashCode();
        }
    }
}
