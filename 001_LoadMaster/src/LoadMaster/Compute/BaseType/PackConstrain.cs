/*
 * Holds one location type's packing rules: whether packing is allowed, whether support is
 * required, a layer limit and a no-support ratio limit. Two rule sets can be compared entry by
 * entry. Two disallowed rules count as equivalent whatever their other values.
 */
using System;
using System.Linq;

namespace LoadMaster.Compute.BaseType
{
    public class PackConstrain
    {
        private int _locType;
        private bool _allow;
        private bool _support;
        private int _maxLayer;
        private float _maxNoSupportRatio;

        public PackConstrain(int locType, bool allow, bool support, int maxLayer, float maxNoSupportRatio)
        {
            this._allow = true;
            this.LocType = locType;
            this.Allow = allow;
            this.Support = support;
            this.MaxLayer = maxLayer;
            this.MaxNoSupportRatio = maxNoSupportRatio;
        }

        public int LocType
        {
            get
            {
                return this._locType;
            }
            set
            {
                this._locType = value;
            }
        }

        public bool Allow
        {
            get
            {
                return this._allow;
            }
            set
            {
                this._allow = value;
            }
        }

        public bool Support
        {
            get
            {
                return this._support;
            }
            set
            {
                this._support = value;
            }
        }

        public int MaxLayer
        {
            get
            {
                return this._maxLayer;
            }
            set
            {
                this._maxLayer = value;
            }
        }

        public float MaxNoSupportRatio
        {
            get
            {
                return this._maxNoSupportRatio;
            }
            set
            {
                this._maxNoSupportRatio = value;
            }
        }

        /// <summary>
        /// Compares positions 0 to the shorter length minus one, so extra entries in the longer
        /// array are ignored and two empty arrays are equivalent.
        /// </summary>
        internal static bool AreEquivalent(PackConstrain[] c, PackConstrain[] e)
    {
        for (int i = 0; i < Math.Min(c.Length, e.Length); i++)
        {
            if (!IsEquivalent(c[ i], e[ i]))
            {
                return false;
            }
        }
        return true;
    }

        /// <summary>
        /// LocType is not compared, and the float ratio is compared exactly. For example,
        /// Allow=false with MaxLayer 3 and Allow=false with MaxLayer 5 are equivalent because
        /// neither permits packing.
        /// </summary>
        static bool IsEquivalent(PackConstrain c, PackConstrain e)
    {
        if ((c.MaxLayer == e.MaxLayer && c.Support == e.Support && c.Allow == e.Allow && c.MaxNoSupportRatio == e.MaxNoSupportRatio) || (!c.Allow && !e.Allow))
        {
            return true;
        }
        return false;
    }
 
    }
}
