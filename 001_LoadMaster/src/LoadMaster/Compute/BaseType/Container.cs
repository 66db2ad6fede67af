/*
 * Describes one container type: its outer size, weight, cost and load limit, plus usable length,
 * width and height that bound the space packing works in. The usable extents build a floor-level
 * Volume at the origin, which becomes AvailableVolume; ValidCapacity is that volume's capacity
 * minus the summed PreOccupiedVolumes. CanAccept tests one package against a volume rebuilt from
 * the usable extents and against MaxLoad, and CanLoadAllPackages runs it over a package list.
 * ApplyHeight swaps in a new available volume, so capacity read before it reflects the old height.
 * Containers sort by SortKey within a tolerance and are equal by ID alone.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute.Util;

namespace LoadMaster.Compute.BaseType
{
	public class Container : IComparable
	{
		public int Quantity { get; set; }

		/// <summary>
		/// Usable extents start at 1 on each axis and the minimum use rate at 0.5; the available
		/// volume is built from the container itself.
		/// </summary>
		public Container()
		{
            _heightForUse = 1f;
            _lengthForUse = 1f;
            _widthForUse = 1f;
			_preOccupiedVolumes = new VolumeList();
            _avalilableVolume = new Volume(this);
            _minUseRateRequired = 0.5f;
		}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		public Container(Guid id, string containerTypeName, Guid containterTypeID, float cost, float containerLength, float containerWidth,
			float containerHeight, float containerWeight, float maxLoad)
		{
			_cost = cost;
		    _id = id;
			_typeName = containerTypeName;
            _typeID = containterTypeID;
			_containerLength = containerLength;
			_containerWidth = containerWidth;
			_containerHeight = containerHeight;
			_containerWeight = containerWeight;
			_maxLoad = maxLoad;
            // The available volume is a floor-level box at the origin spanning the usable width,
            // height and length fields as they stand when this runs.
            _avalilableVolume = new Volume(0f, 0f, 0f, _widthForUse, _heightForUse, _lengthForUse, VolumeType.FloorLevel);
            _preOccupiedVolumes = new VolumeList();
			_minUseRateRequired = 0.5f;
		}

		protected Volume _frontVol;

		public Volume FrontVolume
		{
			get { return _frontVol; }
		}

		protected Volume _backVol;

		public Volume BackVolume
		{
			get { return _backVol; }
		}

		protected float _innerX;

		public float InnerX
		{
			get { return _innerX; }
		}
		protected float _innerY;

		public float InnerY
		{
			get { return _innerY; }
		}
		protected float _innerZ;

		public float InnerZ
		{
			get { return _innerZ; }
		}


		protected float _minUseRateRequired;
		public float MinUseRateRequired
		{
			get { return _minUseRateRequired; }
			set { _minUseRateRequired = value; }
		}

		protected Guid _id;
		public Guid ID
		{
			get { return _id; }
		}

		protected string _typeName;
		public string ContainerName
		{
			get
			{
				return _typeName;
			}
		}

        protected Guid _typeID;
        public Guid ContainerTypeID
        {
            get
            {
                return _typeID;
            }
        }

		protected float _containerLength;

		public float ContainerLength
		{
			get { return _containerLength; }
		}

		protected float _containerWidth;

		public float ContainerWidth
		{
			get { return _containerWidth; }
		}

		protected float _containerHeight;

		public float ContainerHeight
		{
			get { return _containerHeight; }
		}

		protected float _containerWeight;

		public float ContainerWeight
		{
			get { return _containerWeight; }
		}

		protected float _lengthForUse;

		public float LengthForUse
		{
			get { return _lengthForUse; }
		}

		protected float _widthForUse;

		public float WidthForUse
		{
			get { return _widthForUse; }
			set { _widthForUse = value; }
		}

		protected float _heightForUse;

		public float HeightForUse
		{
			get { return _heightForUse; }
			set { _heightForUse = value; }
		}

		protected float _maxLoad;
		public float MaxLoad
		{
			get { return _maxLoad; }
			set { _maxLoad = value; }
		}

		protected float _sortKey;
		public float SortKey
		{
			get { return _sortKey; }
			set { _sortKey = value; }
		}

		protected float _cost;
		/// <summary>
		/// Gets cost of this type of container.
		/// </summary>
		public float Cost
		{
			get { return _cost; }
		}



		public int Category { get; set; }

		#region Volume
		protected Volume _avalilableVolume;

		public virtual Volume AvailableVolume
		{
			get { return _avalilableVolume; }
			set { _avalilableVolume = value; }
		}

		/// <summary>
        /// 任意摆放的添加与剩余空间取交集相交体积列表
		/// </summary>
		protected VolumeList _preOccupiedVolumes;
		public VolumeList PreOccupiedVolumes
		{
			get { return _preOccupiedVolumes; }
		}

		/// <summary>
        /// 已有大体积占据与剩余空间计算出来的超出部分总和
		/// </summary>
		public virtual float ValidCapacity
		{
			// Example: available capacity 100 with pre-occupied volumes summing to 30 gives 70.
			get { return _avalilableVolume.Capacity - _preOccupiedVolumes.GetTotalCapacity(); }
		}
		#endregion

		#region IComparable Members

		int IComparable.CompareTo(object other)
		{
			return CompareTo((Container)other);
		}

		#endregion

        /// <summary>
        /// 判断container可以安置的空间,如果是立方体整个的体积,如果是梯形体,每个长度的里外梯形的体积.
        /// </summary>
        internal virtual IEnumerable<Volume> GetInitialVolumes()
        {
            // One volume built from the whole container; overrides may return several volumes
            // instead.
            var volumeList = new VolumeList();
            var vmList = new Volume(this);
            volumeList.Add(vmList);
            return volumeList;
        }

		/// <summary>
		/// Compares this object agains the other
		/// </summary>
		/// <param name="other"></param>
		/// <returns>Less than 0, if this object ranks before the other;
		/// 0, if they are equal;
		/// Greater than 0, if this object ranks after the other.</returns>
		public int CompareTo(Container other)
		{
			// Keys within 0.0001 rank equal. Example: 1.00005 against 1.0 gives a difference of
			// 0.00005, so 0 is returned; 2 against 1 returns 1.
			float score = _sortKey - other._sortKey;
			if (score > 0.0001f)
			{
				return 1;
			}
			if (score < -0.0001f)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Shallow clone.
		/// </summary>
		public Container Clone()
		{
			// MemberwiseClone copies field references, so the clone shares the same Volume and
			// VolumeList objects; adding to PreOccupiedVolumes on one affects both, while
			// reassigning AvailableVolume on one does not.
			return (Container)this.MemberwiseClone();
		}

        /// <summary>
        /// 主要是对第一个裸包装的验证
        /// </summary>
        /// <param name="firstPack"></param>
        internal virtual bool CanAccept(Package firstPack)
        {
            // A fresh volume from the usable extents is used rather than AvailableVolume, so space
            // already claimed by pre-occupied volumes does not count against the package here.
            var otherAvailableVolume = new Volume(0f, 0f, 0f, _widthForUse, _heightForUse, _lengthForUse, VolumeType.FloorLevel);
            // Weight must be strictly below MaxLoad; a package weighing exactly MaxLoad is
            // rejected.
            return otherAvailableVolume.CanLoadInto(firstPack, true) && firstPack.Weight < MaxLoad;
        }

        /// <summary>
        /// Checks whether every package with a remaining quantity fits into the container.
        /// </summary>
        internal static bool CanLoadAllPackages(Container container, PackageList packageList)
        {
            foreach (var package in packageList)
            {
                // Packages with zero or negative quantity are skipped, so an empty list or one
                // with nothing left returns true.
                if (package.Quantity > 0)
                {
                    // The first package that fails ends the scan with false.
                    if (!container.CanAccept(package))
                        return false;
                }
            }
            return true;
        }


        public override bool Equals(object obj)
        {
            var other = obj as Container;
            if (other == null)
                return false;
            // Equality looks only at ID, matching GetHashCode, so two instances with the same ID
            // but different sizes or usable extents count as equal in sets and dictionaries.
            return (this._id == other.ID);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        /// <summary>
        /// Change the avaliable volume according to this try height.
        /// Volume may be greater after this call.
        /// </summary>
        internal virtual void ApplyHeight(float tryHeight)
        {
            // The stored height changes too, so later CanAccept calls test against this height.
            _heightForUse = tryHeight;
            // Width and length keep their current values; a taller height gives a larger available
            // volume, and pre-occupied volumes are kept, so ValidCapacity changes by the same
            // amount.
            _avalilableVolume = new Volume(0f, 0f, 0f, _widthForUse, _heightForUse, _lengthForUse, VolumeType.FloorLevel);
        }

	}
}
