namespace LoadMaster.DalEf
{
    using System;
    using System.ComponentModel;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="sysdiagram")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class sysdiagram : EntityObject
    {
        public static sysdiagram Createsysdiagram(string name, int principal_id, int diagram_id)
        {
            return new sysdiagram {name=name, principal_id=principal_id, diagram_id=diagram_id};
        }

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                OnnameChanging(value);
                ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
                OnnameChanged();
            }
        }
        private string _name;
        partial void OnnameChanging(string value);
        partial void OnnameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int principal_id
        {
            get
            {
                return _principal_id;
            }
            set
            {
                OnprincipalIdChanging(value);
                ReportPropertyChanging("principal_id");
                _principal_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("principal_id");
                OnprincipalIdChanged();
            }
        }
        private int _principal_id;
        partial void OnprincipalIdChanging(int value);
        partial void OnprincipalIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int diagram_id
        {
            get
            {
                return _diagram_id;
            }
            set
            {
                if (_diagram_id != value)
                {
                    OndiagramIdChanging(value);
                    ReportPropertyChanging("diagram_id");
                    _diagram_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("diagram_id");
                    OndiagramIdChanged();
                }
            }
        }
        private int _diagram_id;
        partial void OndiagramIdChanging(int value);
        partial void OndiagramIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> version
        {
            get
            {
                return _version;
            }
            set
            {
                OnversionChanging(value);
                ReportPropertyChanging("version");
                _version = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("version");
                OnversionChanged();
            }
        }
        private Nullable<int> _version;
        partial void OnversionChanging(Nullable<int> value);
        partial void OnversionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public byte[] definition
        {
            get
            {
                return StructuralObject.GetValidValue(_definition);
            }
            set
            {
                OndefinitionChanging(value);
                ReportPropertyChanging("definition");
                _definition = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("definition");
                OndefinitionChanged();
            }
        }
        private byte[] _definition;
        partial void OndefinitionChanging(byte[] value);
        partial void OndefinitionChanged();
    }

    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="Task")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Task : EntityObject
    {
        public static Task CreateTask(global::System.Guid id, string name, global::System.DateTime shippingDate, int type, string createBy, global::System.DateTime createTime, bool hasPaid, global::System.Guid subscribeID, byte[] lastChanged)
        {
            return new Task {ID=id, Name=name, ShippingDate=shippingDate, Type=type, CreateBy=createBy, CreateTime=createTime, HasPaid=hasPaid, SubscribeID=subscribeID, LastChanged=lastChanged};
        }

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
                    OnIDChanging(value);
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                    OnIDChanged();
                }
            }
        }
        private global::System.Guid _ID;
        partial void OnIDChanging(global::System.Guid value);
        partial void OnIDChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private string _Name;
        partial void OnNameChanging(string value);
        partial void OnNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                OnDescriptionChanging(value);
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private string _Description;
        partial void OnDescriptionChanging(string value);
        partial void OnDescriptionChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string From
        {
            get
            {
                return _From;
            }
            set
            {
                OnFromChanging(value);
                ReportPropertyChanging("From");
                _From = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("From");
                OnFromChanged();
            }
        }
        private string _From;
        partial void OnFromChanging(string value);
        partial void OnFromChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string To
        {
            get
            {
                return _To;
            }
            set
            {
                OnToChanging(value);
                ReportPropertyChanging("To");
                _To = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("To");
                OnToChanged();
            }
        }
        private string _To;
        partial void OnToChanging(string value);
        partial void OnToChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ShippingDate
        {
            get
            {
                return _ShippingDate;
            }
            set
            {
                OnShippingDateChanging(value);
                ReportPropertyChanging("ShippingDate");
                _ShippingDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ShippingDate");
                OnShippingDateChanged();
            }
        }
        private global::System.DateTime _ShippingDate;
        partial void OnShippingDateChanging(global::System.DateTime value);
        partial void OnShippingDateChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int Type
        {
            get
            {
                return _Type;
            }
            set
            {
                OnTypeChanging(value);
                ReportPropertyChanging("Type");
                _Type = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Type");
                OnTypeChanged();
            }
        }
        private int _Type;
        partial void OnTypeChanging(int value);
        partial void OnTypeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string CreateBy
        {
            get
            {
                return _CreateBy;
            }
            set
            {
                OnCreateByChanging(value);
                ReportPropertyChanging("CreateBy");
                _CreateBy = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CreateBy");
                OnCreateByChanged();
            }
        }
        private string _CreateBy;
        partial void OnCreateByChanging(string value);
        partial void OnCreateByChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime CreateTime
        {
            get
            {
                return _CreateTime;
            }
            set
            {
                OnCreateTimeChanging(value);
                ReportPropertyChanging("CreateTime");
                _CreateTime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CreateTime");
                OnCreateTimeChanged();
            }
        }
        private global::System.DateTime _CreateTime;
        partial void OnCreateTimeChanging(global::System.DateTime value);
        partial void OnCreateTimeChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public bool HasPaid
        {
            get
            {
                return _HasPaid;
            }
            set
            {
                OnHasPaidChanging(value);
                ReportPropertyChanging("HasPaid");
                _HasPaid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("HasPaid");
                OnHasPaidChanged();
            }
        }
        private bool _HasPaid;
        partial void OnHasPaidChanging(bool value);
        partial void OnHasPaidChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SubscribeID
        {
            get
            {
                return _SubscribeID;
            }
            set
            {
                OnSubscribeIDChanging(value);
                ReportPropertyChanging("SubscribeID");
                _SubscribeID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SubscribeID");
                OnSubscribeIDChanged();
            }
        }
        private global::System.Guid _SubscribeID;
        partial void OnSubscribeIDChanging(global::System.Guid value);
        partial void OnSubscribeIDChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public byte[] LastChanged
        {
            get
            {
                return StructuralObject.GetValidValue(_LastChanged);
            }
            set
            {
                OnLastChangedChanging(value);
                ReportPropertyChanging("LastChanged");
                _LastChanged = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LastChanged");
                OnLastChangedChanged();
            }
        }
        private byte[] _LastChanged;
        partial void OnLastChangedChanging(byte[] value);
        partial void OnLastChangedChanged();
    
        #region Navigation Properties
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_LoadOptions_Tasks", "LoadOptions")]
        public EntityCollection<LoadOption> LoadOptions
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<LoadOption>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "LoadOptions");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<LoadOption>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "LoadOptions", value);
                }
            }
        }
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackedUnits_Tasks", "PackedUnits")]
        public EntityCollection<PackedUnit> PackedUnits
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "PackedUnits");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedUnits_Tasks", "PackedUnits", value);
                }
            }
        }
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackingContainers_Tasks", "PackingContainers")]
        public EntityCollection<PackingContainer> PackingContainers
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<PackingContainer>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "PackingContainers");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<PackingContainer>("LoadMaster.BusinessDataModel.FK_PackingContainers_Tasks", "PackingContainers", value);
                }
            }
        }
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackingGoods_Tasks", "PackingGoods")]
        public EntityCollection<PackingGood> PackingGoods
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<PackingGood>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "PackingGoods");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<PackingGood>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "PackingGoods", value);
                }
            }
        }

        #endregion
    }
}
