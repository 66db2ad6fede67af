using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LoadMaster.DalEf
{
    #region BusinessDataModel
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityType(NamespaceName="LoadMaster.BusinessDataModel", Name="PackedUnit")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class PackedUnit : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PackedUnit object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="loadStage">Initial value of the LoadStage property.</param>
        /// <param name="quantity">Initial value of the Quantity property.</param>
        /// <param name="sequenceNumber">Initial value of the SequenceNumber property.</param>
        /// <param name="outX">Initial value of the OutX property.</param>
        /// <param name="outY">Initial value of the OutY property.</param>
        /// <param name="outZ">Initial value of the OutZ property.</param>
        /// <param name="category">Initial value of the Category property.</param>
        /// <param name="containerOutX">Initial value of the ContainerOutX property.</param>
        /// <param name="containerOutY">Initial value of the ContainerOutY property.</param>
        /// <param name="containerOutZ">Initial value of the ContainerOutZ property.</param>
        /// <param name="containerWeight">Initial value of the ContainerWeight property.</param>
        /// <param name="maxLoad">Initial value of the MaxLoad property.</param>
        /// <param name="innerX">Initial value of the InnerX property.</param>
        /// <param name="innerY">Initial value of the InnerY property.</param>
        /// <param name="innerZ">Initial value of the InnerZ property.</param>
        /// <param name="extendSizeZ">Initial value of the ExtendSizeZ property.</param>
        /// <param name="extendSizeX">Initial value of the ExtendSizeX property.</param>
        /// <param name="maxPackHeight">Initial value of the MaxPackHeight property.</param>
        /// <param name="forkliftWays">Initial value of the ForkliftWays property.</param>
        /// <param name="cornerX">Initial value of the CornerX property.</param>
        /// <param name="cornerY">Initial value of the CornerY property.</param>
        /// <param name="cornerZ">Initial value of the CornerZ property.</param>
        /// <param name="doorX">Initial value of the DoorX property.</param>
        /// <param name="doorY">Initial value of the DoorY property.</param>
        /// <param name="hathZ">Initial value of the HathZ property.</param>
        /// <param name="hathY">Initial value of the HathY property.</param>
        /// <param name="lastChanged">Initial value of the LastChanged property.</param>
        public static PackedUnit CreatePackedUnit(global::System.Guid id, global::System.String name, global::System.Int32 loadStage, global::System.Int32 quantity, global::System.Int32 sequenceNumber, global::System.Single outX, global::System.Single outY, global::System.Single outZ, global::System.Int32 category, global::System.Single containerOutX, global::System.Single containerOutY, global::System.Single containerOutZ, global::System.Single containerWeight, global::System.Single maxLoad, global::System.Single innerX, global::System.Single innerY, global::System.Single innerZ, global::System.Single extendSizeZ, global::System.Single extendSizeX, global::System.Single maxPackHeight, global::System.Int32 forkliftWays, global::System.Single cornerX, global::System.Single cornerY, global::System.Single cornerZ, global::System.Single doorX, global::System.Single doorY, global::System.Single hathZ, global::System.Single hathY, global::System.Byte[] lastChanged)
        {
            PackedUnit packedUnit = new PackedUnit();
            packedUnit.ID = id;
            packedUnit.Name = name;
            packedUnit.LoadStage = loadStage;
            packedUnit.Quantity = quantity;
            packedUnit.SequenceNumber = sequenceNumber;
            packedUnit.OutX = outX;
            packedUnit.OutY = outY;
            packedUnit.OutZ = outZ;
            packedUnit.Category = category;
            packedUnit.ContainerOutX = containerOutX;
            packedUnit.ContainerOutY = containerOutY;
            packedUnit.ContainerOutZ = containerOutZ;
            packedUnit.ContainerWeight = containerWeight;
            packedUnit.MaxLoad = maxLoad;
            packedUnit.InnerX = innerX;
            packedUnit.InnerY = innerY;
            packedUnit.InnerZ = innerZ;
            packedUnit.ExtendSizeZ = extendSizeZ;
            packedUnit.ExtendSizeX = extendSizeX;
            packedUnit.MaxPackHeight = maxPackHeight;
            packedUnit.ForkliftWays = forkliftWays;
            packedUnit.CornerX = cornerX;
            packedUnit.CornerY = cornerY;
            packedUnit.CornerZ = cornerZ;
            packedUnit.DoorX = doorX;
            packedUnit.DoorY = doorY;
            packedUnit.HathZ = hathZ;
            packedUnit.HathY = hathY;
            packedUnit.LastChanged = lastChanged;
            return packedUnit;
        }

        #endregion
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Guid> TaskRef
        {
            get
            {
                return _TaskRef;
            }
            set
            {
                ReportPropertyChanging("TaskRef");
                _TaskRef = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TaskRef");
            }
        }
        private global::System.Nullable<global::System.Guid> _TaskRef;
        #endregion

    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                }
            }
        }
        private global::System.Guid _ID;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
            }
        }
        private global::System.String _Name;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private global::System.String _Description;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 LoadStage
        {
            get
            {
                return _LoadStage;
            }
            set
            {
                ReportPropertyChanging("LoadStage");
                _LoadStage = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LoadStage");
            }
        }
        private global::System.Int32 _LoadStage;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                ReportPropertyChanging("Quantity");
                _Quantity = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Quantity");
            }
        }
        private global::System.Int32 _Quantity;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 SequenceNumber
        {
            get
            {
                return _SequenceNumber;
            }
            set
            {
                ReportPropertyChanging("SequenceNumber");
                _SequenceNumber = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SequenceNumber");
            }
        }
        private global::System.Int32 _SequenceNumber;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutX
        {
            get
            {
                return _OutX;
            }
            set
            {
                ReportPropertyChanging("OutX");
                _OutX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OutX");
            }
        }
        private global::System.Single _OutX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutY
        {
            get
            {
                return _OutY;
            }
            set
            {
                ReportPropertyChanging("OutY");
                _OutY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OutY");
            }
        }
        private global::System.Single _OutY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutZ
        {
            get
            {
                return _OutZ;
            }
            set
            {
                ReportPropertyChanging("OutZ");
                _OutZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OutZ");
            }
        }
        private global::System.Single _OutZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ContainerName
        {
            get
            {
                return _ContainerName;
            }
            set
            {
                ReportPropertyChanging("ContainerName");
                _ContainerName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ContainerName");
            }
        }
        private global::System.String _ContainerName;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Category
        {
            get
            {
                return _Category;
            }
            set
            {
                ReportPropertyChanging("Category");
                _Category = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Category");
            }
        }
        private global::System.Int32 _Category;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ContainerOutX
        {
            get
            {
                return _ContainerOutX;
            }
            set
            {
                ReportPropertyChanging("ContainerOutX");
                _ContainerOutX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContainerOutX");
            }
        }
        private global::System.Single _ContainerOutX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ContainerOutY
        {
            get
            {
                return _ContainerOutY;
            }
            set
            {
                ReportPropertyChanging("ContainerOutY");
                _ContainerOutY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContainerOutY");
            }
        }
        private global::System.Single _ContainerOutY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ContainerOutZ
        {
            get
            {
                return _ContainerOutZ;
            }
            set
            {
                ReportPropertyChanging("ContainerOutZ");
                _ContainerOutZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContainerOutZ");
            }
        }
        private global::System.Single _ContainerOutZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ContainerWeight
        {
            get
            {
                return _ContainerWeight;
            }
            set
            {
                ReportPropertyChanging("ContainerWeight");
                _ContainerWeight = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContainerWeight");
            }
        }
        private global::System.Single _ContainerWeight;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single MaxLoad
        {
            get
            {
                return _MaxLoad;
            }
            set
            {
                ReportPropertyChanging("MaxLoad");
                _MaxLoad = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MaxLoad");
            }
        }
        private global::System.Single _MaxLoad;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerX
        {
            get
            {
                return _InnerX;
            }
            set
            {
                ReportPropertyChanging("InnerX");
                _InnerX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InnerX");
            }
        }
        private global::System.Single _InnerX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerY
        {
            get
            {
                return _InnerY;
            }
            set
            {
                ReportPropertyChanging("InnerY");
                _InnerY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InnerY");
            }
        }
        private global::System.Single _InnerY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerZ
        {
            get
            {
                return _InnerZ;
            }
            set
            {
                ReportPropertyChanging("InnerZ");
                _InnerZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InnerZ");
            }
        }
        private global::System.Single _InnerZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ExtendSizeZ
        {
            get
            {
                return _ExtendSizeZ;
            }
            set
            {
                ReportPropertyChanging("ExtendSizeZ");
                _ExtendSizeZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ExtendSizeZ");
            }
        }
        private global::System.Single _ExtendSizeZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ExtendSizeX
        {
            get
            {
                return _ExtendSizeX;
            }
            set
            {
                ReportPropertyChanging("ExtendSizeX");
                _ExtendSizeX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ExtendSizeX");
            }
        }
        private global::System.Single _ExtendSizeX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single MaxPackHeight
        {
            get
            {
                return _MaxPackHeight;
            }
            set
            {
                ReportPropertyChanging("MaxPackHeight");
                _MaxPackHeight = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MaxPackHeight");
            }
        }
        private global::System.Single _MaxPackHeight;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 ForkliftWays
        {
            get
            {
                return _ForkliftWays;
            }
            set
            {
                ReportPropertyChanging("ForkliftWays");
                _ForkliftWays = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ForkliftWays");
            }
        }
        private global::System.Int32 _ForkliftWays;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerX
        {
            get
            {
                return _CornerX;
            }
            set
            {
                ReportPropertyChanging("CornerX");
                _CornerX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CornerX");
            }
        }
        private global::System.Single _CornerX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerY
        {
            get
            {
                return _CornerY;
            }
            set
            {
                ReportPropertyChanging("CornerY");
                _CornerY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CornerY");
            }
        }
        private global::System.Single _CornerY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerZ
        {
            get
            {
                return _CornerZ;
            }
            set
            {
                ReportPropertyChanging("CornerZ");
                _CornerZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CornerZ");
            }
        }
        private global::System.Single _CornerZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single DoorX
        {
            get
            {
                return _DoorX;
            }
            set
            {
                ReportPropertyChanging("DoorX");
                _DoorX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DoorX");
            }
        }
        private global::System.Single _DoorX;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single DoorY
        {
            get
            {
                return _DoorY;
            }
            set
            {
                ReportPropertyChanging("DoorY");
                _DoorY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DoorY");
            }
        }
        private global::System.Single _DoorY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single HathZ
        {
            get
            {
                return _HathZ;
            }
            set
            {
                ReportPropertyChanging("HathZ");
                _HathZ = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HathZ");
            }
        }
        private global::System.Single _HathZ;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single HathY
        {
            get
            {
                return _HathY;
            }
            set
            {
                ReportPropertyChanging("HathY");
                _HathY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HathY");
            }
        }
        private global::System.Single _HathY;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Guid> PcID
        {
            get
            {
                return _PcID;
            }
            set
            {
                ReportPropertyChanging("PcID");
                _PcID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PcID");
            }
        }
        private global::System.Nullable<global::System.Guid> _PcID;
        #endregion
    
        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Byte[] LastChanged
        {
            get
            {
                return StructuralObject.GetValidValue(_LastChanged);
            }
            set
            {
                ReportPropertyChanging("LastChanged");
                _LastChanged = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LastChanged");
            }
        }
        private global::System.Byte[] _LastChanged;
        #endregion
    

    
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [EdmRelationshipNavigationProperty("LoadMaster.BusinessDataModel", "FK_PackedBlocks_PackedUnits", "PackedBlocks")]
        public EntityCollection<PackedBlock> PackedBlocks
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<PackedBlock>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedBlocks");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<PackedBlock>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedBlocks", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [EdmRelationshipNavigationProperty("LoadMaster.BusinessDataModel", "FK_PackedUnits_Tasks", "Tasks")]
        public Task Task
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "Tasks").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "Tasks").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Task> TaskReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "Tasks");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "Tasks", value);
                }
            }
        }

        #endregion
    }

    #endregion
    
}
