#pragma warning disable 1591

namespace LoadMaster.DalEf
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="PackingContainer")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class PackingContainer : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PackingContainer object.
        /// </summary>
        /// <param name="taskRef">Initial value of the TaskRef property.</param>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="xSave">Initial value of the XSave property.</param>
        /// <param name="ySave">Initial value of the YSave property.</param>
        /// <param name="zSave">Initial value of the ZSave property.</param>
        /// <param name="cost">Initial value of the Cost property.</param>
        /// <param name="loadStage">Initial value of the LoadStage property.</param>
        /// <param name="category">Initial value of the Category property.</param>
        /// <param name="outX">Initial value of the OutX property.</param>
        /// <param name="outY">Initial value of the OutY property.</param>
        /// <param name="outZ">Initial value of the OutZ property.</param>
        /// <param name="weight">Initial value of the Weight property.</param>
        /// <param name="maxLoad">Initial value of the MaxLoad property.</param>
        /// <param name="innerX">Initial value of the InnerX property.</param>
        /// <param name="innerY">Initial value of the InnerY property.</param>
        /// <param name="innerZ">Initial value of the InnerZ property.</param>
        /// <param name="extendSizeZ">Initial value of the ExtendSizeZ property.</param>
        /// <param name="extendSizeX">Initial value of the ExtendSizeX property.</param>
        /// <param name="maxPackHeight">Initial value of the MaxPackHeight property.</param>
        /// <param name="forkliftWays">Initial value of the ForkliftWays property.</param>
        /// <param name="cornerCuboidXSize">Initial value of the CornerCuboidXSize property.</param>
        /// <param name="cornerCuboidYSize">Initial value of the CornerCuboidYSize property.</param>
        /// <param name="cornerCuboidZSize">Initial value of the CornerCuboidZSize property.</param>
        /// <param name="doorX">Initial value of the DoorX property.</param>
        /// <param name="doorY">Initial value of the DoorY property.</param>
        /// <param name="lastChanged">Initial value of the LastChanged property.</param>
        public static PackingContainer CreatePackingContainer(global::System.Guid taskRef, global::System.Guid id, global::System.Single xSave, global::System.Single ySave, global::System.Single zSave, global::System.Single cost, global::System.Int32 loadStage, global::System.Int32 category, global::System.Single outX, global::System.Single outY, global::System.Single outZ, global::System.Single weight, global::System.Single maxLoad, global::System.Single innerX, global::System.Single innerY, global::System.Single innerZ, global::System.Single extendSizeZ, global::System.Single extendSizeX, global::System.Single maxPackHeight, global::System.Int32 forkliftWays, global::System.Single cornerCuboidXSize, global::System.Single cornerCuboidYSize, global::System.Single cornerCuboidZSize, global::System.Single doorX, global::System.Single doorY, global::System.Byte[] lastChanged)
        {
            return new PackingContainer
            {
                TaskRef = taskRef,
                ID = id,
                XSave = xSave,
                YSave = ySave,
                ZSave = zSave,
                Cost = cost,
                LoadStage = loadStage,
                Category = category,
                OutX = outX,
                OutY = outY,
                OutZ = outZ,
                Weight = weight,
                MaxLoad = maxLoad,
                InnerX = innerX,
                InnerY = innerY,
                InnerZ = innerZ,
                ExtendSizeZ = extendSizeZ,
                ExtendSizeX = extendSizeX,
                MaxPackHeight = maxPackHeight,
                ForkliftWays = forkliftWays,
                CornerCuboidXSize = cornerCuboidXSize,
                CornerCuboidYSize = cornerCuboidYSize,
                CornerCuboidZSize = cornerCuboidZSize,
                DoorX = doorX,
                DoorY = doorY,
                LastChanged = lastChanged,
            };
        }

        #endregion 
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TaskRef
        {
            get
            {
                return _TaskRef;
            }
            set
            {
                this.OnTaskRefChanging(value);
                this.ReportPropertyChanging("TaskRef");
                this._TaskRef = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("TaskRef");
                this.OnTaskRefChanged();
            }
        }
        private global::System.Guid _TaskRef;
        partial void OnTaskRefChanging(global::System.Guid value);
        partial void OnTaskRefChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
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
                    OnIDChanging(value);
                    this.ReportPropertyChanging("ID");
                    this._ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("ID");
                    OnIDChanged();
                }
            }
        }
        private global::System.Guid _ID;
        partial void OnIDChanging(global::System.Guid value);
        partial void OnIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ContainerName
        {
            get
            {
                return _ContainerName;
            }
            set
            {
                OnContainerNameChanging(value);
                this.ReportPropertyChanging("ContainerName");
                this._ContainerName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ContainerName");
                OnContainerNameChanged();
            }
        }
        private global::System.String _ContainerName;
        partial void OnContainerNameChanging(global::System.String value);
        partial void OnContainerNameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return _Description;
            }
            set
            {
                OnDescriptionChanging(value);
                this.ReportPropertyChanging("Description");
                this._Description = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private global::System.String _Description;
        partial void OnDescriptionChanging(global::System.String value);
        partial void OnDescriptionChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single XSave
        {
            get
            {
                return _XSave;
            }
            set
            {
                OnXSaveChanging(value);
                this.ReportPropertyChanging("XSave");
                this._XSave = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("XSave");
                OnXSaveChanged();
            }
        }
        private global::System.Single _XSave;
        partial void OnXSaveChanging(global::System.Single value);
        partial void OnXSaveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single YSave
        {
            get
            {
                return _YSave;
            }
            set
            {
                OnYSaveChanging(value);
                this.ReportPropertyChanging("YSave");
                this._YSave = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("YSave");
                OnYSaveChanged();
            }
        }
        private global::System.Single _YSave;
        partial void OnYSaveChanging(global::System.Single value);
        partial void OnYSaveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ZSave
        {
            get
            {
                return _ZSave;
            }
            set
            {
                OnZSaveChanging(value);
                this.ReportPropertyChanging("ZSave");
                this._ZSave = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ZSave");
                OnZSaveChanged();
            }
        }
        private global::System.Single _ZSave;
        partial void OnZSaveChanging(global::System.Single value);
        partial void OnZSaveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single Cost
        {
            get
            {
                return _Cost;
            }
            set
            {
                OnCostChanging(value);
                this.ReportPropertyChanging("Cost");
                this._Cost = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Cost");
                OnCostChanged();
            }
        }
        private global::System.Single _Cost;
        partial void OnCostChanging(global::System.Single value);
        partial void OnCostChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 LoadStage
        {
            get
            {
                return _LoadStage;
            }
            set
            {
                OnLoadStageChanging(value);
                this.ReportPropertyChanging("LoadStage");
                this._LoadStage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LoadStage");
                OnLoadStageChanged();
            }
        }
        private global::System.Int32 _LoadStage;
        partial void OnLoadStageChanging(global::System.Int32 value);
        partial void OnLoadStageChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 Category
        {
            get
            {
                return _Category;
            }
            set
            {
                OnCategoryChanging(value);
                this.ReportPropertyChanging("Category");
                this._Category = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Category");
                OnCategoryChanged();
            }
        }
        private global::System.Int32 _Category;
        partial void OnCategoryChanging(global::System.Int32 value);
        partial void OnCategoryChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutX
        {
            get
            {
                return _OutX;
            }
            set
            {
                OnOutXChanging(value);
                this.ReportPropertyChanging("OutX");
                this._OutX = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutX");
                OnOutXChanged();
            }
        }
        private global::System.Single _OutX;
        partial void OnOutXChanging(global::System.Single value);
        partial void OnOutXChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutY
        {
            get
            {
                return _OutY;
            }
            set
            {
                OnOutYChanging(value);
                this.ReportPropertyChanging("OutY");
                this._OutY = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutY");
                OnOutYChanged();
            }
        }
        private global::System.Single _OutY;
        partial void OnOutYChanging(global::System.Single value);
        partial void OnOutYChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single OutZ
        {
            get
            {
                return _OutZ;
            }
            set
            {
                OnOutZChanging(value);
                this.ReportPropertyChanging("OutZ");
                this._OutZ = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OutZ");
                OnOutZChanged();
            }
        }
        private global::System.Single _OutZ;
        partial void OnOutZChanging(global::System.Single value);
        partial void OnOutZChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                OnWeightChanging(value);
                this.ReportPropertyChanging("Weight");
                this._Weight = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Weight");
                OnWeightChanged();
            }
        }
        private global::System.Single _Weight;
        partial void OnWeightChanging(global::System.Single value);
        partial void OnWeightChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single MaxLoad
        {
            get
            {
                return _MaxLoad;
            }
            set
            {
                OnMaxLoadChanging(value);
                this.ReportPropertyChanging("MaxLoad");
                this._MaxLoad = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MaxLoad");
                OnMaxLoadChanged();
            }
        }
        private global::System.Single _MaxLoad;
        partial void OnMaxLoadChanging(global::System.Single value);
        partial void OnMaxLoadChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerX
        {
            get
            {
                return _InnerX;
            }
            set
            {
                OnInnerXChanging(value);
                this.ReportPropertyChanging("InnerX");
                this._InnerX = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerX");
                OnInnerXChanged();
            }
        }
        private global::System.Single _InnerX;
        partial void OnInnerXChanging(global::System.Single value);
        partial void OnInnerXChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerY
        {
            get
            {
                return _InnerY;
            }
            set
            {
                OnInnerYChanging(value);
                this.ReportPropertyChanging("InnerY");
                this._InnerY = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerY");
                OnInnerYChanged();
            }
        }
        private global::System.Single _InnerY;
        partial void OnInnerYChanging(global::System.Single value);
        partial void OnInnerYChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single InnerZ
        {
            get
            {
                return _InnerZ;
            }
            set
            {
                OnInnerZChanging(value);
                this.ReportPropertyChanging("InnerZ");
                this._InnerZ = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerZ");
                OnInnerZChanged();
            }
        }
        private global::System.Single _InnerZ;
        partial void OnInnerZChanging(global::System.Single value);
        partial void OnInnerZChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ExtendSizeZ
        {
            get
            {
                return _ExtendSizeZ;
            }
            set
            {
                OnExtendSizeZChanging(value);
                this.ReportPropertyChanging("ExtendSizeZ");
                this._ExtendSizeZ = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExtendSizeZ");
                OnExtendSizeZChanged();
            }
        }
        private global::System.Single _ExtendSizeZ;
        partial void OnExtendSizeZChanging(global::System.Single value);
        partial void OnExtendSizeZChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single ExtendSizeX
        {
            get
            {
                return _ExtendSizeX;
            }
            set
            {
                OnExtendSizeXChanging(value);
                this.ReportPropertyChanging("ExtendSizeX");
                this._ExtendSizeX = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExtendSizeX");
                OnExtendSizeXChanged();
            }
        }
        private global::System.Single _ExtendSizeX;
        partial void OnExtendSizeXChanging(global::System.Single value);
        partial void OnExtendSizeXChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single MaxPackHeight
        {
            get
            {
                return _MaxPackHeight;
            }
            set
            {
                OnMaxPackHeightChanging(value);
                this.ReportPropertyChanging("MaxPackHeight");
                this._MaxPackHeight = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("MaxPackHeight");
                OnMaxPackHeightChanged();
            }
        }
        private global::System.Single _MaxPackHeight;
        partial void OnMaxPackHeightChanging(global::System.Single value);
        partial void OnMaxPackHeightChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 ForkliftWays
        {
            get
            {
                return _ForkliftWays;
            }
            set
            {
                OnForkliftWaysChanging(value);
                this.ReportPropertyChanging("ForkliftWays");
                this._ForkliftWays = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ForkliftWays");
                OnForkliftWaysChanged();
            }
        }
        private global::System.Int32 _ForkliftWays;
        partial void OnForkliftWaysChanging(global::System.Int32 value);
        partial void OnForkliftWaysChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerCuboidXSize
        {
            get
            {
                return _CornerCuboidXSize;
            }
            set
            {
                OnCornerCuboidXSizeChanging(value);
                this.ReportPropertyChanging("CornerCuboidXSize");
                this._CornerCuboidXSize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidXSize");
                OnCornerCuboidXSizeChanged();
            }
        }
        private global::System.Single _CornerCuboidXSize;
        partial void OnCornerCuboidXSizeChanging(global::System.Single value);
        partial void OnCornerCuboidXSizeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerCuboidYSize
        {
            get
            {
                return _CornerCuboidYSize;
            }
            set
            {
                OnCornerCuboidYSizeChanging(value);
                this.ReportPropertyChanging("CornerCuboidYSize");
                this._CornerCuboidYSize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidYSize");
                OnCornerCuboidYSizeChanged();
            }
        }
        private global::System.Single _CornerCuboidYSize;
        partial void OnCornerCuboidYSizeChanging(global::System.Single value);
        partial void OnCornerCuboidYSizeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single CornerCuboidZSize
        {
            get
            {
                return _CornerCuboidZSize;
            }
            set
            {
                OnCornerCuboidZSizeChanging(value);
                this.ReportPropertyChanging("CornerCuboidZSize");
                this._CornerCuboidZSize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CornerCuboidZSize");
                OnCornerCuboidZSizeChanged();
            }
        }
        private global::System.Single _CornerCuboidZSize;
        partial void OnCornerCuboidZSizeChanging(global::System.Single value);
        partial void OnCornerCuboidZSizeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single DoorX
        {
            get
            {
                return _DoorX;
            }
            set
            {
                OnDoorXChanging(value);
                this.ReportPropertyChanging("DoorX");
                this._DoorX = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DoorX");
                OnDoorXChanged();
            }
        }
        private global::System.Single _DoorX;
        partial void OnDoorXChanging(global::System.Single value);
        partial void OnDoorXChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Single DoorY
        {
            get
            {
                return _DoorY;
            }
            set
            {
                OnDoorYChanging(value);
                this.ReportPropertyChanging("DoorY");
                this._DoorY = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DoorY");
                OnDoorYChanged();
            }
        }
        private global::System.Single _DoorY;
        partial void OnDoorYChanging(global::System.Single value);
        partial void OnDoorYChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Single> HathZ
        {
            get
            {
                return _HathZ;
            }
            set
            {
                OnHathZChanging(value);
                this.ReportPropertyChanging("HathZ");
                this._HathZ = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("HathZ");
                OnHathZChanged();
            }
        }
        private global::System.Nullable<global::System.Single> _HathZ;
        partial void OnHathZChanging(global::System.Nullable<global::System.Single> value);
        partial void OnHathZChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.Single> HathY
        {
            get
            {
                return _HathY;
            }
            set
            {
                OnHathYChanging(value);
                this.ReportPropertyChanging("HathY");
                this._HathY = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("HathY");
                OnHathYChanged();
            }
        }
        private global::System.Nullable<global::System.Single> _HathY;
        partial void OnHathYChanging(global::System.Nullable<global::System.Single> value);
        partial void OnHathYChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] LastChanged
        {
            get
            {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(_LastChanged);
            }
            set
            {
                OnLastChangedChanging(value);
                this.ReportPropertyChanging("LastChanged");
                this._LastChanged = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LastChanged");
                OnLastChangedChanged();
            }
        }
        private byte[] _LastChanged;
        partial void OnLastChangedChanging(byte[] value);
        partial void OnLastChangedChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackingContainers_Tasks", "Tasks")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public LoadMaster.DalEf.Task Task
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LoadMaster.DalEf.Task>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "Tasks").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LoadMaster.DalEf.Task>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "Tasks").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<LoadMaster.DalEf.Task> TaskReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<LoadMaster.DalEf.Task>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "Tasks");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<LoadMaster.DalEf.Task>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "Tasks", value);
                }
            }
        }

        #endregion
    }
}
