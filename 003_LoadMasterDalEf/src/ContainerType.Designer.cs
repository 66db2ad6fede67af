using System;
using System.ComponentModel;
using System.Data.EntityClient;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LoadMaster.DalEf
{
    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="ContainerType")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class ContainerType : EntityObject
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new ContainerType object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="type">Initial value of the Type property.</param>
        /// <param name="outX">Initial value of the OutX property.</param>
        /// <param name="outY">Initial value of the OutY property.</param>
        /// <param name="outZ">Initial value of the OutZ property.</param>
        /// <param name="weight">Initial value of the Weight property.</param>
        /// <param name="maxLoad">Initial value of the MaxLoad property.</param>
        /// <param name="innerX">Initial value of the InnerX property.</param>
        /// <param name="innerY">Initial value of the InnerY property.</param>
        /// <param name="innerZ">Initial value of the InnerZ property.</param>
        /// <param name="extendSizeLengthwize">Initial value of the ExtendSizeLengthwize property.</param>
        /// <param name="extendSizeWidthwize">Initial value of the ExtendSizeWidthwize property.</param>
        /// <param name="maxPackHeight">Initial value of the MaxPackHeight property.</param>
        /// <param name="cornerCuboidXSize">Initial value of the CornerCuboidXSize property.</param>
        /// <param name="cornerCuboidYSize">Initial value of the CornerCuboidYSize property.</param>
        /// <param name="cornerCuboidZSize">Initial value of the CornerCuboidZSize property.</param>
        /// <param name="doorHeight">Initial value of the DoorHeight property.</param>
        /// <param name="doorWidth">Initial value of the DoorWidth property.</param>
        /// <param name="forkliftWays">Initial value of the ForkliftWays property.</param>
        /// <param name="reinforcingFlatThickness">Initial value of the ReinforcingFlatThickness property.</param>
        /// <param name="hathLength">Initial value of the HathLength property.</param>
        /// <param name="hathHeight">Initial value of the HathHeight property.</param>
        /// <param name="lastChanged">Initial value of the LastChanged property.</param>
        public static ContainerType CreateContainerType(global::System.Guid id, global::System.String name, global::System.Int32 type, global::System.Single outX, global::System.Single outY, global::System.Single outZ, global::System.Single weight, global::System.Single maxLoad, global::System.Single innerX, global::System.Single innerY, global::System.Single innerZ, global::System.Single extendSizeLengthwize, global::System.Single extendSizeWidthwize, global::System.Single maxPackHeight, global::System.Single cornerCuboidXSize, global::System.Single cornerCuboidYSize, global::System.Single cornerCuboidZSize, global::System.Single doorHeight, global::System.Single doorWidth, global::System.Int32 forkliftWays, global::System.Single reinforcingFlatThickness, global::System.Single hathLength, global::System.Single hathHeight, global::System.Byte[] lastChanged)
        {
            ContainerType containerType = new ContainerType();
            containerType.ID = id;
            containerType.Name = name;
            containerType.Type = type;
            containerType.OutX = outX;
            containerType.OutY = outY;
            containerType.OutZ = outZ;
            containerType.Weight = weight;
            containerType.MaxLoad = maxLoad;
            containerType.InnerX = innerX;
            containerType.InnerY = innerY;
            containerType.InnerZ = innerZ;
            containerType.ExtendSizeLengthwize = extendSizeLengthwize;
            containerType.ExtendSizeWidthwize = extendSizeWidthwize;
            containerType.MaxPackHeight = maxPackHeight;
            containerType.CornerCuboidXSize = cornerCuboidXSize;
            containerType.CornerCuboidYSize = cornerCuboidYSize;
            containerType.CornerCuboidZSize = cornerCuboidZSize;
            containerType.DoorHeight = doorHeight;
            containerType.DoorWidth = doorWidth;
            containerType.ForkliftWays = forkliftWays;
            containerType.ReinforcingFlatThickness = reinforcingFlatThickness;
            containerType.HathLength = hathLength;
            containerType.HathHeight = hathHeight;
            containerType.LastChanged = lastChanged;
            return containerType;
        }

        #endregion

        #region Primitive Properties
        private global::System.Guid _ID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ID
        {
            get
            {
                return _ID;
            }
            set
            {
                if (_ID != value)
                {
                    this.ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.String _Name;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
            
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Description;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
            
                this.ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        private global::System.Int32 _Type;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Type
        {
            get
            {
                return _Type;
            }
            set
            {
                this.ReportPropertyChanging("Type");
                _Type = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Type");
            }
        }
        private global::System.Single _OutX;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single OutX
        {
            get
            {
                return _OutX;
            }
            set
            {
                this.ReportPropertyChanging("OutX");
                _OutX = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutX");
            }
        }
        private global::System.Single _OutY;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single OutY
        {
            get
            {
                return _OutY;
            }
            set
            {
                this.ReportPropertyChanging("OutY");
                _OutY = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutY");
            }
        }
        private global::System.Single _OutZ;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single OutZ
        {
            get
            {
                return _OutZ;
            }
            set
            {
                this.ReportPropertyChanging("OutZ");
                _OutZ = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutZ");
            }
        }
        private global::System.Single _Weight;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                this.ReportPropertyChanging("Weight");
                _Weight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Weight");
            }
        }
        private global::System.Single _MaxLoad;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single MaxLoad
        {
            get
            {
                return _MaxLoad;
            }
            set
            {
                this.ReportPropertyChanging("MaxLoad");
                _MaxLoad = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MaxLoad");
            }
        }
        private global::System.Single _InnerX;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single InnerX
        {
            get
            {
                return _InnerX;
            }
            set
            {
                this.ReportPropertyChanging("InnerX");
                _InnerX = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerX");
            }
        }
        private global::System.Single _InnerY;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single InnerY
        {
            get
            {
                return _InnerY;
            }
            set
            {
                this.ReportPropertyChanging("InnerY");
                _InnerY = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerY");
            }
        }
        private global::System.Single _InnerZ;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single InnerZ
        {
            get
            {
                return _InnerZ;
            }
            set
            {
                this.ReportPropertyChanging("InnerZ");
                _InnerZ = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerZ");
            }
        }
        private global::System.Single _ExtendSizeLengthwize;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single ExtendSizeLengthwize
        {
            get
            {
                return _ExtendSizeLengthwize;
            }
            set
            {
                this.ReportPropertyChanging("ExtendSizeLengthwize");
                _ExtendSizeLengthwize = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExtendSizeLengthwize");
            }
        }
        private global::System.Single _ExtendSizeWidthwize;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single ExtendSizeWidthwize
        {
            get
            {
                return _ExtendSizeWidthwize;
            }
            set
            {
                this.ReportPropertyChanging("ExtendSizeWidthwize");
                _ExtendSizeWidthwize = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExtendSizeWidthwize");
            }
        }
        private global::System.Single _MaxPackHeight;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single MaxPackHeight
        {
            get
            {
                return _MaxPackHeight;
            }
            set
            {
                this.ReportPropertyChanging("MaxPackHeight");
                _MaxPackHeight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MaxPackHeight");
            }
        }
        private global::System.Single _CornerCuboidXSize;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single CornerCuboidXSize
        {
            get
            {
                return _CornerCuboidXSize;
            }
            set
            {
                this.ReportPropertyChanging("CornerCuboidXSize");
                _CornerCuboidXSize = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidXSize");
            }
        }
        private global::System.Single _CornerCuboidYSize;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single CornerCuboidYSize
        {
            get
            {
                return _CornerCuboidYSize;
            }
            set
            {
                this.ReportPropertyChanging("CornerCuboidYSize");
                _CornerCuboidYSize = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidYSize");
            }
        }
        private global::System.Single _CornerCuboidZSize;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single CornerCuboidZSize
        {
            get
            {
                return _CornerCuboidZSize;
            }
            set
            {
                this.ReportPropertyChanging("CornerCuboidZSize");
                _CornerCuboidZSize = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidZSize");
            }
        }
        private global::System.Single _DoorHeight;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single DoorHeight
        {
            get
            {
                return _DoorHeight;
            }
            set
            {
                this.ReportPropertyChanging("DoorHeight");
                _DoorHeight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DoorHeight");
            }
        }
        private global::System.Single _DoorWidth;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single DoorWidth
        {
            get
            {
                return _DoorWidth;
            }
            set
            {
                this.ReportPropertyChanging("DoorWidth");
                _DoorWidth = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DoorWidth");
            }
        }
        private global::System.Int32 _ForkliftWays;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ForkliftWays
        {
            get
            {
                return _ForkliftWays;
            }
            set
            {
                this.ReportPropertyChanging("ForkliftWays");
                _ForkliftWays = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ForkliftWays");
            }
        }
        private global::System.Single _ReinforcingFlatThickness;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single ReinforcingFlatThickness
        {
            get
            {
                return _ReinforcingFlatThickness;
            }
            set
            {
                this.ReportPropertyChanging("ReinforcingFlatThickness");
                _ReinforcingFlatThickness = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ReinforcingFlatThickness");
            }
        }
        private global::System.Single _HathLength;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single HathLength
        {
            get
            {
                return _HathLength;
            }
            set
            {
                this.ReportPropertyChanging("HathLength");
                _HathLength = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("HathLength");
            }
        }
        private global::System.Single _HathHeight;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single HathHeight
        {
            get
            {
                return _HathHeight;
            }
            set
            {
                this.ReportPropertyChanging("HathHeight");
                _HathHeight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("HathHeight");
            }
        }
        private Nullable<global::System.Guid> _SubscribeID;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> SubscribeID
        {
            get
            {
                return _SubscribeID;
            }
            set
            {
                this.ReportPropertyChanging("SubscribeID");
                _SubscribeID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SubscribeID");
            }
        }
        private global::System.Byte[] _LastChanged;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] LastChanged
        {
            get
            {
                return StructuralObject.GetValidValue(_LastChanged);
            }
            set
            {
                this.ReportPropertyChanging("LastChanged");
                _LastChanged = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LastChanged");
            }
        }

        #endregion

    
    }
}
