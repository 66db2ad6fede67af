using System;
using LoadMaster.Compute.Util;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Cuboid with different support strategies.
    /// </summary>
    public class Cuboid : Solid, IComparable
    {
        private int _loadBearingLevel;
        private float _maxXuanKongRate;
        private bool _canSupport;
        private int _locType;
        private Package _aPackage;
        private int _maxLayer;
        private bool _bottomOnly;

        /// <summary>
        /// Constructor of Cuboid.
        /// </summary>
        /// <param name="aPackage"></param>
        /// <param name="locType"></param>
        /// <param name="constrain"></param>
        public Cuboid(Package aPackage, int locType,PackConstrain constrain)
        {
            float adjWidth = aPackage.Width;
            float adjHeight = aPackage.Height;
            float adjLength = aPackage.Length;
            // Each case swaps the package extents into the order width, height, length for that
            // orientation. For example, with 10 x 20 x 30 (W x H x L), Width gives 20 x 10 x 30
            // and Depth gives 30 x 10 x 20. Unknown values keep the original orientation.
            switch (locType)
            {
                case (int)PackageLocation.Height:   //------长方体竖放------Package location originally is height.
                    Swap(ref adjLength, ref adjWidth);
                    break;
                case (int)PackageLocation.Width:    //------长方体侧放------Package location originally is width.
                    Swap(ref adjWidth, ref adjHeight);
                    break;
                case (int)PackageLocation.Depth:    //------长方体斜放------Package location originally is depth
                    Swap(ref adjWidth, ref adjHeight);
                    Swap(ref adjWidth, ref adjLength);
                    break;
                case (int)PackageLocation.HeightWidth:  //------长方体竖侧------
                    Swap(ref adjLength, ref adjHeight);
                    break;
                case (int)PackageLocation.HeightWidthDepth:  //------长方体竖侧斜------
                    Swap(ref adjLength, ref adjHeight);
                    Swap(ref adjLength, ref adjWidth);
                    break;
                case (int)PackageLocation.Original:
                    break;
                default:
                    break;
            }
            _aPackage = aPackage;
            // Interstices are added after the swap, so the X, Y and Z gaps always stay on the
            // container axes whatever the orientation.
            Dims = new[] { adjWidth + aPackage.XInterstice, adjHeight + aPackage.YInterstice, adjLength + aPackage.ZInterstice };
            _maxLayer = constrain.MaxLayer;
            _locType = locType;
            _canSupport = constrain.Support;
            _maxXuanKongRate = constrain.MaxNoSupportRatio;
            _loadBearingLevel = aPackage.LoadBearingLevel;
            _bottomOnly = aPackage.BottomOnly;

        }

        public bool BottomOnly
        {
            get
            {
                return _bottomOnly;
            }
            set
            {
                _bottomOnly = value;
            }
        }


        /// <summary>
        /// Get load bearing level.
        /// </summary>
        public int LoadBearingLevel
        {
            get
            {
                return _loadBearingLevel;
            }
        }

        /// <summary>
        /// Get the minimum rate of area of this package needs support.
        /// </summary>
        public float MinSupportRate
        {
            get
            {
                // This is the complement of the allowed unsupported share; for example, 0.3 gives
                // 0.7.
                return 1 - _maxXuanKongRate;
            }
        }

        /// <summary>
        /// Max rate of area of this package needs support.
        /// </summary>
        public float MaxXuanKongRate
        {
            get
            {
                return _maxXuanKongRate;
            }
        }

        /// <summary>
        /// Get or set a bool indicating whether this cuboid can be suppported.
        /// </summary>
        public bool CanSupport
        {
            get
            {
                return _canSupport;
            }
            set
            {
                _canSupport = value;
            }
        }
        
        /// <summary>
        /// Get the location type.
        /// </summary>
        public int LocType
        {
            get { return _locType; }
        }

        public Package PackageType
        {
            get { return _aPackage; }
        }

        public int MaxLayer
        {
            get
            {
                return _maxLayer;
            }
            set
            {
                _maxLayer = value;
            }
        }

        /// <summary>
        /// Get the support weight this cuboid can provide if it is sit at the bottom.
        /// Assuming that the package can support other packages.
        /// </summary>
        public float SupportWeight
        {
            get
            {
                // The bottom cuboid carries every layer above it. For example, MaxLayer 4 and
                // weight 5 gives 15. When MaxLayer is 0 the result is negative.
                return CanSupport ? (MaxLayer - 1) * PackageType.Weight: 0;
            }
        }

        #region IComparable Members

        int IComparable.CompareTo(object other)
        {
            return CompareTo((Cuboid)other);
        }

        #endregion

        /// <summary>
        /// Swap two floats.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void Swap(ref float x, ref float y)
        {
            float temp = x;
            x = y;
            y = temp;
        }

        /// <summary>
        /// Compares this cuboid against the other
        /// </summary>
        /// <param name="other"></param>
        /// <returns>
        /// Less than 0, if this cuboid ranks before the other;
        /// 0, if they are equal;
        /// Greater than 0, if this cuboid ranks after the other.
        /// </returns>
        public int CompareTo(Cuboid other)
        {
            // SortKey is a float difference widened to double, and values within 0.0001 compare as
            // equal.
            double score = SortKey - other.SortKey;
            if (score > 0.0001f)
                return 1;
            if (score < -0.0001f)
                return -1;
            return 0;
        }

        /// <summary>
        /// Deep Clone.
        /// </summary>
        public Cuboid Clone()
        {
            // The arrays are copied so that moving or remapping the clone does not change the
            // source. The Package reference is still shared.
            Cuboid result = (Cuboid)MemberwiseClone();
            result._dim = new float[3];
            _dim.CopyTo(result._dim, 0);
            result._pos = new float[3];
            _pos.CopyTo(result._pos, 0);
            result._mapper = new int[3];
            _mapper.CopyTo(result._mapper, 0);
            return result;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Cuboid;
            if (other == null)
                return false;
            // Equality ignores position and dimensions, so two placed copies of the same package
            // in the same orientation are equal.
            return other.PackageType.Equals(this.PackageType) && other.LocType == this.LocType;
        }

        public override int GetHashCode()
        {
            // This is consistent with Equals because both use only the package and the
            // orientation. LocType values that differ by 10 from another package's offset can
            // collide.
            return this.PackageType.ID.GetHashCode() * 10 + this.LocType;
        }

    }
}
