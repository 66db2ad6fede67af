/*
 * Models one goods line for loading: its size, weight, quantity, load-bearing level, packing
 * options and six orientation constraints. The full constructor turns each allowed orientation
 * into a Cuboid. It keeps two lists: every built cuboid, and the cuboids currently offered for
 * placement. SelectSupportingCuboids narrows the second list, ResetCuboidsForUse restores it and
 * RebuildCuboids recreates both. Equality and hashing use the instance ID, ordering uses SortKey
 * with a small tolerance, and IsSameSpecification decides whether two lines can be treated alike.
 * Every constructor takes its sequence number from a shared counter, so construction order fixes
 * SequnceNo.
 */
using System;
using System.Collections.Generic;
using LoadMaster.DataAccess;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Packing normal goods
    /// </summary>
    public class Package : IOrderItem, IComparable
    {
        /// <summary>
        /// Only read and written through PointedUnitModel; nothing else in this class uses it.
        /// </summary>
        private PackedContainer _pointedUnitModel;
        private string _stackCode;
        /// <summary>
        /// Every constructor sets this to -1 instead of leaving it at 0.
        /// </summary>
        private int _layerKey;
        private float _xInterstice;

        private float _zInterstice;

        /// <summary>
        /// Readonly and assigned only by the full constructor, so packages built with the
        /// parameterless or ID-only constructor always report InnerQuantity 0.
        /// </summary>
        private readonly int _innerQuantity;

        private float _yInterstice;
        #region Property declare
        protected bool _allowPartition;
        protected bool _bottomOnly;
        protected EncaseManner _caseManner;
        protected EncaseType _caseType;
        protected int _color;
        /// <summary>
        /// The cuboids currently offered for placement. After construction or RebuildCuboids this
        /// is the same list object as _ownedCuboids; SelectSupportingCuboids and ResetCuboidsForUse
        /// give it a list of its own.
        /// </summary>
        protected List<Cuboid> _cuboidsForUse;
        protected RemainderDeal _dealRemainder;
        protected string _description;
        protected Guid _goodsTypeID;
        protected string _groupName;
        protected float _height;
        protected Guid _id;

        protected bool _isPadding;

        protected float _length;
        protected int _loadBearingLevel;
        protected string _name;
        protected PackedContainer _nestUnit;
        
        /// <summary>
        /// Every cuboid built from _packConstrains, one per allowed orientation with a positive
        /// MaxLayer. Exposed as AllCuboids.
        /// </summary>
        protected List<Cuboid> _ownedCuboids;
        /// <summary>
        /// One entry per orientation; the array index is passed to each Cuboid as its orientation
        /// index.
        /// </summary>
        protected PackConstrain[] _packConstrains;
        protected int _packPriority;
        protected int _packSequence;
        protected string _pointedContainerName;
        protected bool _preferUnitLoading;
        protected int _quantity;
        protected int _quantityInSuite;
        protected int _sequenceNo;
        protected ShapeType _shape;
        protected double _sortKey;
        protected string _suiteName;
        /// <summary>
        /// When CaseType is UnitSKU, ValidVolume uses this package's Volume times InnerQuantity.
        /// </summary>
        protected Package _underCase;
        protected Package _upCase;
        protected float _weight;
        
        protected float _width;
        #endregion Property declare

        /// <summary>
        /// A goods line of a task. Its six orientation rules give the cuboids; overhangs are
        /// stored in percent.
        /// </summary>
        public Package(PackingGoodsDto data)
            : this(data.ID, data.TypeRef ?? data.ID, data.GoodsName, data.Description, data.Shape, data.Length, data.Width, data.Height,
                data.Weight, data.Color, data.BearingLevel, data.BottomOnly, data.InnerNumber, data.Quantity, data.Sequence, 0f, 0f, 0f,
                new[]
                {
                    new PackConstrain(0, data.C0Allow, data.C0Support, data.C0MaxLayer, data.C0MaxNoSupportRatio / 100f),
                    new PackConstrain(1, data.C1Allow, data.C1Support, data.C1MaxLayer, data.C1MaxNoSupportRatio / 100f),
                    new PackConstrain(2, data.C2Allow, data.C2Support, data.C2MaxLayer, data.C2MaxNoSupportRatio / 100f),
                    new PackConstrain(3, data.C3Allow, data.C3Support, data.C3MaxLayer, data.C3MaxNoSupportRatio / 100f),
                    new PackConstrain(4, data.C4Allow, data.C4Support, data.C4MaxLayer, data.C4MaxNoSupportRatio / 100f),
                    new PackConstrain(5, data.C5Allow, data.C5Support, data.C5MaxLayer, data.C5MaxNoSupportRatio / 100f)
                },
                data.Priority > 0, true, data.SuiteName ?? string.Empty, data.QuantityInSuite)
        {
            // The chained constructor has already run, set these fields to defaults and built the
            // cuboids; these assignments then replace the defaults with the DTO values.
            _groupName = data.GroupName ?? string.Empty;
            _stackCode = data.StackCode ?? string.Empty;
            _pointedContainerName = data.PointedContainerName;
            _preferUnitLoading = data.PreferUnitLoad;
            // The integer codes are cast straight to the enums, so a code that matches no named
            // member is kept as that number.
            _caseManner = (EncaseManner)data.InterimCase;
            _dealRemainder = (RemainderDeal)data.RemainderDeal;
            _caseType = (EncaseType)data.CaseType;
        }

        /// <summary>
        /// Builds no cuboids and sets no constraints, so AllCuboids stays null until PackConstrains
        /// is assigned and RebuildCuboids is called, as CloneDimensions does.
        /// </summary>
        public Package()
        {
            _cuboidsForUse = new List<Cuboid>();
            _groupName = string.Empty;
            _stackCode = string.Empty;
            _layerKey = -1;
            _id = Guid.NewGuid();
            // Each instance takes the next value of the shared counter.
            _sequenceNo = ConfigCore.PackingOrders.SequenceCounter++; 
            _quantity = 1;
        }
        /// <summary>
        /// Same defaults as the parameterless constructor, but keeps the given ID instead of
        /// creating a new one.
        /// </summary>
        public Package(Guid id)
        {
            _cuboidsForUse = new List<Cuboid>();
            _groupName = string.Empty;
            _stackCode = string.Empty;
            _layerKey = -1;
            _id = id;
            // Post-increment: this instance gets the current counter value and the counter moves
            // on by one.
            _sequenceNo = ConfigCore.PackingOrders.SequenceCounter++;
            _quantity = 1;
        }

        /// <param name="id">Goods instance ID</param>
        /// <param name="goodsTypeID">Goods type ID</param>
        /// <param name="goodsTypeName">Goods type name</param>
        /// <param name="goodsTypeDescription">Goods type code</param>
        public Package(Guid id, Guid goodsTypeID, string goodsTypeName, string goodsTypeDescription, int shape,
            float length, float width, float height, float weight, int color, int loadBearingLevel, bool bottomOnly,
            int innerQuantity, int number, int packOrder, float xInterstice, float yInterstice, float zInterstice,
            PackConstrain[] packConstrains, bool isPadding, bool isSimple, string suiteName, int quantityInSuite)
        {
            _cuboidsForUse = new List<Cuboid>();
            _groupName = string.Empty;
            _stackCode = string.Empty;
            _layerKey = -1;
            // As in the other constructors, post-increment gives this instance the current counter
            // value.
            _sequenceNo = ConfigCore.PackingOrders.SequenceCounter++;
            _id = id;
            _goodsTypeID = goodsTypeID;
            _name = goodsTypeName;
            _description = goodsTypeDescription;
            _shape = (ShapeType) shape;
            _length = length;
            _width = width;
            _height = height;
            _weight = weight;
            _color = color;
            _loadBearingLevel = loadBearingLevel;
            _bottomOnly = bottomOnly;
            _innerQuantity = innerQuantity;
            _quantity = number;
            _packSequence = packOrder;
            // Must be assigned before BuildCuboids runs, because BuildCuboids reads this array to
            // decide which orientations become cuboids.
            _packConstrains = packConstrains;
            _isPadding = isPadding;
            _suiteName = suiteName;
            _quantityInSuite = quantityInSuite;
            XInterstice = xInterstice;
            YInterstice = yInterstice;
            ZInterstice = zInterstice; 
            
            // BuildCuboids passes this package to each new Cuboid, so the dimensions and clearance
            // values above are set first.
            _ownedCuboids = BuildCuboids();
            
            
            // Both fields now refer to one list; ResetCuboidsForUse checks for this before
            // clearing.
            _cuboidsForUse = _ownedCuboids;
            // Padding goods get priority 1 and all others 0. The DTO constructor passes Priority >
            // 0 as isPadding, so any positive priority there leads to 1 here.
            if (_isPadding)
            {
                PackPriority = 1;
            }
            else
            {
                PackPriority = 0;
            }
        }

        /// <summary>
        /// Sequence number of goods instance
        /// </summary>
        public int SequnceNo
        {
            // Fixed at construction from the shared counter and never changed afterwards.
            get { return _sequenceNo; }
        }

        /// <summary>
        /// Outer packing mode
        /// </summary>
        public EncaseManner CaseManner
        {
            get { return _caseManner; }
            set { _caseManner = value; }
        }

        public string PointedContainerName
        {
            get { return _pointedContainerName; }
            set { _pointedContainerName = value; }
        }

        public RemainderDeal DealRemainder
        {
            get { return _dealRemainder; }
            set { _dealRemainder = value; }
        }

        public PackedContainer PointedUnitModel
        {
            get { return _pointedUnitModel; }
            set { _pointedUnitModel = value; }
        }

        public Package UpCase
        {
            get { return _upCase; }
            set { _upCase = value; }
        }

        public Package UnderCase
        {
            get { return _underCase; }
            set { _underCase = value; }
        }

        public EncaseType CaseType
        {
            get { return _caseType; }
            set { _caseType = value; }
        }

        public bool AllowPartition
        {
            get { return _allowPartition; }
            set { _allowPartition = value; }
        }

        public string SuiteName
        {
            get { return _suiteName; }
            set { _suiteName = value; }
        }

        public int QuantityInSuite
        {
            get { return _quantityInSuite; }
            set { _quantityInSuite = value; }
        }

        /// <summary>
        /// Unique identification of type
        /// </summary>
        public Guid GoodsTypeID
        {
            get { return _goodsTypeID; }
        }

        /// <summary>
        /// Load bearing level
        /// </summary>
        public int LoadBearingLevel
        {
            get { return _loadBearingLevel; }
            set { _loadBearingLevel = value; }
        }

        /// <summary>
        /// Unique identification of instance
        /// </summary>
        public Guid ID
        {
            get { return _id; }
        }


        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ShapeType Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public float Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        public PackConstrain[] PackConstrains
        {
            get { return _packConstrains; }
            set { _packConstrains = value; }
        }

        public PackedContainer NestUnit
        {
            get { return _nestUnit; }
            set { _nestUnit = value; }
        }

        public virtual int PackSequence
        {
            get { return _packSequence; }
            set { _packSequence = value; }
        }

        /// <summary>
        /// The bounding-box volume, reduced by π/4 for cylinders. With length and width equal to
        /// the diameter this is πr²h: a 10 × 10 × 20 cylinder gives 2000 × 0.7854 ≈ 1570.8.
        /// </summary>
        public float Volume
        {
            get
            {
                var result = _length*_width*_height;
                if (_shape.Equals(ShapeType.Cylinder))
                {
                    result *= (float) (Math.PI/4);
                }
                return result;
            }
        }

        public float Density
        {
            // Float division, so a zero Volume gives infinity, or NaN when Weight is also zero.
            get { return Weight/Volume; }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public double SortKey
        {
            get { return _sortKey; }
            set { _sortKey = value; }
        }

        public int Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public List<Cuboid> AllCuboids
        {
            get { return _ownedCuboids; }
            set { _ownedCuboids = value; }
        }

        public List<Cuboid> CuboidsForUse
        {
            get { return _cuboidsForUse; }
            set { _cuboidsForUse = value; }
        }

        public int PackPriority
        {
            get { return _packPriority; }
            set { _packPriority = value; }
        }

        public bool IsPadding
        {
            get { return _isPadding; }
            set { _isPadding = value; }
        }

        public float MaxZPack
        {
            get
            {
                // Reads the first owned cuboid, so at least one must exist. Unlike MinCuboidZSize
                // this reads the owned list, not the in-use list, and has no empty check.
                var result = _ownedCuboids[0].ZSize;
                foreach (var cuboid in _ownedCuboids)
                {
                    result = Math.Max(result, cuboid.ZSize);
                }
                return result;
            }
        }

        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        public bool BottomOnly
        {
            get { return _bottomOnly; }
            set { _bottomOnly = value; }
        }

        public string StackCode
        {
            get { return _stackCode; }
            set { _stackCode = value; }
        }

        public int LayerKey
        {
            get { return _layerKey; }
            set { _layerKey = value; }
        }

        public float XInterstice
        {
            get { return _xInterstice; }
            set { _xInterstice = value; }
        }

        public float ZInterstice
        {
            get { return _zInterstice; }
            set { _zInterstice = value; }
        }

        public float YInterstice
        {
            get { return _yInterstice; }
            set { _yInterstice = value; }
        }


        public float TotalWeight
        {
            // Per-unit Weight times Quantity; for example 2.5 × 40 = 100.
            get { return Weight*_quantity; }
        }

        public float TotalVolume
        {
            // Uses Volume, so the cylinder factor carries into the total.
            get { return Volume*_quantity; }
        }

        public float MaxDimention
        {
            // The largest of the three box edges.
            get { return Math.Max(Length, Math.Max(Width, Height)); }
        }

        public float MinDimention
        {
            // The smallest of the three box edges.
            get { return Math.Min(_height, Math.Min(_length, _width)); }
        }

        public virtual float ValidVolume
        {
            get
            {
                // The plain box product, without the cylinder factor that Volume applies.
                var result = _width*_height*_length;
                // A UnitSKU with an under case counts its inner items instead: an under-case
                // Volume of 0.5 and InnerQuantity 12 give 6.
                if (_caseType == EncaseType.UnitSKU && _underCase != null)
                {
                    result = _underCase.Volume*InnerQuantity;
                }

                return result;
            }
        }

        public int InnerQuantity
        {
            get { return _innerQuantity; }
        }

        /// <summary>
        ///     The minium length of cuboid 
        /// </summary>
        public float MinCuboidZSize
        {
            get
            {
                // An empty in-use list returns 0 rather than throwing.
                if (CuboidsForUse.Count == 0)
                {
                    return 0;
                }
                var result = CuboidsForUse[0].ZSize;
                foreach (var cuboid in CuboidsForUse)
                {
                    // Scans the in-use cuboids, so after SelectSupportingCuboids only supporting
                    // orientations count.
                    result = Math.Min(cuboid.ZSize, result);
                }

                return result;
            }
        }

        public float MinOverhangZSize
        {
            get
            {
                // Starting value 1e7; with no in-use cuboids it is returned as it is.
                var result = (float) 1e7;
                foreach (var cuboid in CuboidsForUse)
                {
                    // The part of the cuboid's ZSize that may lack support: ZSize 100 with
                    // MinSupportRate 0.8 gives 20. The smallest value over all in-use cuboids
                    // wins.
                    result = Math.Min(cuboid.ZSize*(1-cuboid.MinSupportRate), result);
                }

                return result;
            }

        }

        // Implementation of interface IComparable
        int IComparable.CompareTo(object obj)
        {
            // The cast requires obj to be a Package; any other type throws InvalidCastException.
            return (CompareTo((Package) obj));
        }

        internal List<Cuboid> BuildCuboids()
        {
            var cuboids = new List<Cuboid>();
            // The loop index is the orientation index, so allowing only constraints 0 and 2 gives
            // two cuboids with indices 0 and 2. If no constraint qualifies, the list is empty.
            for (int i = 0; i < _packConstrains.Length; i++)
            {
                var pc = _packConstrains[i];
                // An orientation needs to be allowed and to have a MaxLayer above zero to produce
                // a cuboid.
                if (pc.Allow && pc.MaxLayer > 0)
                {
                    var cuboid = new Cuboid(this, i, pc);
                    cuboids.Add(cuboid);
                }
            }
            return cuboids;
        }

        public override bool Equals(object obj)
        {
            var goods = obj as Package;
            if (goods == null)
            {
                return false;
            }
            // Only the instance ID is compared. A Clone copies _id, so a clone equals its source,
            // while two packages of identical specification but different IDs are unequal.
            return _id == goods.ID;
        }

        public override int GetHashCode()
        {
            // Hashes the same ID that Equals compares, so the two stay consistent for dictionaries
            // and sets.
            return _id.GetHashCode();
        }

        public int CompareTo(Package other)
        {
            // Differences within ±0.0001 count as equal: keys 1.00005 and 1.0 compare as 0, while
            // 1.001 and 1.0 give 1.
            var num = _sortKey - other.SortKey;
            const double tiny = (float) 0.0001;
            if (num > tiny)
            {
                return 1;
            }
            if (num < -tiny)
            {
                return (-1);
            }
            return 0;
        }

        public IOrderItem GetClone()
        {
            return Clone();
        }

        public Package Clone()
        {
            // MemberwiseClone copies every field, so reference fields such as _packConstrains,
            // _upCase, _underCase and NestUnit still point to the same objects in both packages.
            var goods = (Package) MemberwiseClone();
            //Deep copy all cuboid instance.
            goods._ownedCuboids = new List<Cuboid>();
            foreach (var cuboid in _ownedCuboids)
            {
                goods._ownedCuboids.Add(cuboid.Clone());
            }
            // Each list is copied on its own, so the clone's in-use cuboids are separate objects
            // from its owned cuboids even when the source shared one list for both.
            goods._cuboidsForUse = new List<Cuboid>();
            foreach (var cuboid in _cuboidsForUse)
            {
                goods._cuboidsForUse.Add(cuboid.Clone());
            }
            return goods;
        }

        
        /// <summary>
        /// Treats two lines as the same specification when they share suite, pack sequence, group,
        /// bottom-only flag, case manner, remainder handling, dimensions, load-bearing level,
        /// weight if requested, and equivalent constraints. ID, name, color, shape and quantity are
        /// not compared.
        /// </summary>
        internal bool IsSameSpecification(Package goods, bool checkWeight)
        {
            if (goods == null)
            {
                return false;
            }

            if (_suiteName != goods.SuiteName)
            {
                return false;
            }

            if (PackSequence != goods.PackSequence)
            {
                return false;
            }

            if (!GroupName.Equals(goods.GroupName))
            {
                return false;
            }
            if (BottomOnly != goods.BottomOnly)
            {
                return false;
            }
            if (CaseManner != goods.CaseManner)
            {
                return false;
            }
            if (DealRemainder != goods.DealRemainder)
            {
                return false;
            }
            // Dimensions and weight match within 0.0001, so 100.00005 and 100 count as the same
            // length.
            const float tiny = (float) 0.0001;
            if (_length > goods.Length + tiny || _length < goods._length - tiny)
            {
                return false;
            }
            if (_width > goods.Width + tiny || _width < goods.Width - tiny)
            {
                return false;
            }
            if (_height > goods.Height + tiny || _height < goods.Height - tiny)
            {
                return false;
            }

            if (_loadBearingLevel != goods._loadBearingLevel)
            {
                return false;
            }
            // Passing false lets lines that differ only in weight still match.
            if (checkWeight)
            {
                if (Weight > goods.Weight + tiny || Weight < goods.Weight - tiny)
                {
                    return false;
                }
            }
            if (!PackConstrain.AreEquivalent(_packConstrains, goods.PackConstrains))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first container whose CanAccept returns true; an empty list returns
        /// false.
        /// </summary>
        internal bool CanFitIn(ContainerList deterContainers)
        {
            foreach (Container container in deterContainers)
            {
                if (container.CanAccept(this))
                {
                    return true;
                }
            }
            return false;
        }

        internal void RebuildCuboids()
        {
            // Recreates the cuboids from the current constraints and makes both fields refer to
            // the same new list, dropping any earlier narrowing of the in-use list.
            _ownedCuboids = BuildCuboids();
            _cuboidsForUse = _ownedCuboids;
        }

        internal void ResetCuboidsForUse()
        {
            // When the in-use list is still the same object as the owned list, it is first given
            // its own list so that Clear does not empty the owned list.
            if (ReferenceEquals(_cuboidsForUse, _ownedCuboids))
            {
                _cuboidsForUse = new List<Cuboid>();
            }
            _cuboidsForUse.Clear();
            // Refills the in-use list with every owned cuboid, which undoes
            // SelectSupportingCuboids.
            _cuboidsForUse.AddRange(_ownedCuboids);
        }

        internal static Package CloneDimensions(Package goods)
        {
            // The new package gets a fresh ID and the next sequence number. Only the listed fields
            // are copied, so name, shape, colour, case settings and suite take their defaults. The
            // constraint array is the same object as the source's.
            var renewGoods = new Package
            {
                Length = goods.Length,
                Width = goods.Width,
                Height = goods.Height,
                Weight = goods.Weight,
                Quantity = goods.Quantity,
                GroupName = goods.GroupName,
                PackSequence = goods.PackSequence,
                LoadBearingLevel = goods.LoadBearingLevel,
                IsPadding = goods.IsPadding,
                XInterstice = goods.XInterstice,
                ZInterstice = goods.ZInterstice,
                YInterstice = goods.YInterstice,
                PackConstrains = goods.PackConstrains
            };
            // Needed because the parameterless constructor builds no cuboids; this builds them
            // from the copied constraints.
            renewGoods.RebuildCuboids();
            return renewGoods;
        }

        internal void SelectSupportingCuboids()
        {
            // A new list, so filtering here never removes cuboids from the owned list. If no
            // cuboid can support, the in-use list is empty.
            _cuboidsForUse = new List<Cuboid>();
            foreach (Cuboid cuboid in _ownedCuboids)
            {
                if (cuboid.CanSupport)
                {
                    _cuboidsForUse.Add(cuboid);
                }
            }
        }

        internal bool HasNonSupportingCuboid()
        {
            // Checks only the in-use list, so it returns false right after
            // SelectSupportingCuboids.
            foreach (var cuboid in _cuboidsForUse)
            {
                if (!cuboid.CanSupport)
                {
                    return true;
                }
            }
            return false;
        }

        internal int GetMaxLayer()
        {
            // Starts at 0, so an empty in-use list gives 0.
            var result = 0;
            foreach (var cuboid in CuboidsForUse)
            {
                result = Math.Max(result, cuboid.MaxLayer);
            }
            return result;
        }

        /// <summary>
        /// is ObligatoryToPutOnPallet = true ,unit goods should be put onto pallet
        /// </summary>
        public bool IsObligatoryToPutOnPallet
        {
            get { return _isObligatoryToPutOnPallet; }
            set { _isObligatoryToPutOnPallet = value; }
        }
        
        /// <summary>
        /// Only read and written through IsObligatoryToPutOnPallet.
        /// </summary>
        protected bool _isObligatoryToPutOnPallet;
        protected Container _prePointedContainer;
        protected bool _preferUnitPallet;
        /// <summary>
        /// Only read and written through PreDesignedPackModel.
        /// </summary>
        protected PackedContainer _preDesignedPackModel;

        public Container PrePointedContainer
        {
            get { return _prePointedContainer; }
            set { _prePointedContainer = value; }
        }

        public bool PreferUnitPallet
        {
            get { return _preferUnitPallet; }
            set { _preferUnitPallet = value; }
        }

        public PackedContainer PreDesignedPackModel
        {
            get { return _preDesignedPackModel; }
            set { _preDesignedPackModel = value; }
        }
    }
}
