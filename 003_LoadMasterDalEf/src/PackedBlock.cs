/*
 * Maps one PackedBlock entity of the LoadMaster.BusinessDataModel conceptual model onto a CLR
 * object for the Entity Framework ObjectContext API. Callers build a new instance through the
 * static factory, which pushes each required value through the public setters. Each scalar setter,
 * apart from an unchanged key, reports the change to the entity's change tracker before and after
 * it writes its private backing field. ID is the entity key, and a single related PackedUnit is
 * reached through the relationship manager rather than through a field. Class attributes let both
 * the EDM metadata loader and the DataContract serializer, with IsReference=true so shared objects
 * keep their identity in the graph, discover the same properties.
 */
namespace LoadMaster.DalEf {
        using global::System;
        using System.Data.Objects;
        using System.Data.Objects.DataClasses;
        using System.Data.EntityClient;
        using System.ComponentModel;
        using System.Xml.Serialization;
        using System.Runtime.Serialization;
        
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="PackedBlock")]
        [Serializable()]
        [DataContractAttribute(IsReference=true)]
        public class PackedBlock : EntityObject {
            /// <summary>
            /// Create a new PackedBlock object.
            /// </summary>
            /// <param name="boxRef">Initial value of the BoxRef property.</param>
            /// <param name="id">Initial value of the ID property.</param>
            /// <param name="blockNo">Initial value of the BlockNo property.</param>
            /// <param name="locType">Initial value of the LocType property.</param>
            /// <param name="xPos">Initial value of the XPos property.</param>
            /// <param name="yPos">Initial value of the YPos property.</param>
            /// <param name="zPos">Initial value of the ZPos property.</param>
            /// <param name="xNum">Initial value of the XNum property.</param>
            /// <param name="yNum">Initial value of the YNum property.</param>
            /// <param name="zNum">Initial value of the ZNum property.</param>
            /// <param name="xInterstice">Initial value of the XInterstice property.</param>
            /// <param name="zInterstice">Initial value of the ZInterstice property.</param>
            /// <param name="packingGoodsID">Initial value of the PackingGoodsID property.</param>
            /// <param name="isSimple">Initial value of the IsSimple property.</param>
            /// <param name="unitX">Initial value of the UnitX property.</param>
            /// <param name="unitY">Initial value of the UnitY property.</param>
            /// <param name="unitZ">Initial value of the UnitZ property.</param>
            /// <param name="color">Initial value of the Color property.</param>
            /// <param name="unitWeight">Initial value of the UnitWeight property.</param>
            /// <param name="lastChanged">Initial value of the LastChanged property.</param>
            public static PackedBlock CreatePackedBlock(global::System.Guid boxRef, global::System.Guid id, int blockNo, int locType, float xPos, float yPos, float zPos, int xNum, int yNum, int zNum, float xInterstice, float zInterstice, global::System.Guid packingGoodsID, bool isSimple, float unitX, float unitY, float unitZ, int color, float unitWeight, byte[] lastChanged) {
                // Uses the parameterless constructor and then the property setters instead of
                // writing fields directly, so each value passes the same SetValidValue call and
                // change notifications that later edits go through. Only properties the model
                // marks non-nullable are parameters; NestPackedUnitRef, GoodsTypeName and
                // GoodsTypeDescription stay null until they are set separately.
                PackedBlock packedBlock = new PackedBlock();
                packedBlock.BoxRef = boxRef;
                // ID goes through the guarded setter below, so it raises notifications only if the
                // passed key differs from what the field holds at that moment.
                packedBlock.ID = id;
                packedBlock.BlockNo = blockNo;
                packedBlock.LocType = locType;
                packedBlock.XPos = xPos;
                packedBlock.YPos = yPos;
                packedBlock.ZPos = zPos;
                packedBlock.XNum = xNum;
                packedBlock.YNum = yNum;
                packedBlock.ZNum = zNum;
                packedBlock.XInterstice = xInterstice;
                packedBlock.ZInterstice = zInterstice;
                packedBlock.PackingGoodsID = packingGoodsID;
                packedBlock.IsSimple = isSimple;
                packedBlock.UnitX = unitX;
                packedBlock.UnitY = unitY;
                packedBlock.UnitZ = unitZ;
                packedBlock.Color = color;
                packedBlock.UnitWeight = unitWeight;
                // The order of these assignments carries no dependency, since each setter touches
                // only its own field and reads no other property.
                packedBlock.LastChanged = lastChanged;
                // The new entity is neither attached nor added to any ObjectContext here, so it is
                // tracked and saved only once a caller adds it to a context.
                return packedBlock;
            }
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public global::System.Guid BoxRef {
                get {
                    return this._BoxRef;
                }
                // Unlike the ID setter there is no equality check, so assigning BoxRef its current
                // value still raises both notifications.
                set {
                    // ReportPropertyChanging and ReportPropertyChanged bracket the write so the
                    // change tracker sees the property before and after the new value lands. A
                    // field written outside this pair would be left out of what the context
                    // records and out of the PropertyChanging and PropertyChanged events.
                    this.ReportPropertyChanging("BoxRef");
                    // For a non-nullable value type such as Guid, StructuralObject.SetValidValue
                    // has nothing to reject and returns the value as given.
                    this._BoxRef = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("BoxRef");
                }
            }
            /// <summary>
            /// Backing store for BoxRef. Code inside the class that assigns this field directly
            /// would skip the change notifications the setter raises.
            /// </summary>
            private global::System.Guid _BoxRef;
            /// <summary>
            /// Backing store for the entity key ID, declared next to _BoxRef rather than beside its
            /// property. Like the other fields, it holds the type's default until CreatePackedBlock
            /// or a setter assigns it.
            /// </summary>
            private global::System.Guid _ID;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
            [DataMemberAttribute()]
            public global::System.Guid ID {
                get {
                    return this._ID;
                }
                set {
                    // Because of the equality guard, giving the key the value it already has does
                    // nothing and raises no notifications; only a different Guid is reported and
                    // stored.
                    if (this._ID != value) {
                        this.ReportPropertyChanging("ID");
                        this._ID = StructuralObject.SetValidValue(value);
                        this.ReportPropertyChanged("ID");
                    }
                }
            }
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int BlockNo {
                get {
                    return _BlockNo;
                }
                set {
                    // BlockNo follows the same notify, store, notify pattern as BoxRef, as do the
                    // other int, float and bool properties below. No range or sign check is made,
                    // so zero or negative numbers are stored as given.
                    ReportPropertyChanging("BlockNo");
                    _BlockNo = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("BlockNo");
                }
            }
            private int _BlockNo;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int LocType {
                get {
                    return _LocType;
                }
                set {
                    // This class puts no limit on which int values LocType may hold.
                    ReportPropertyChanging("LocType");
                    _LocType = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("LocType");
                }
            }
            private int _LocType;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float XPos {
                get {
                    return _XPos;
                }
                set {
                    // SetValidValue passes a float through unchanged, so XPos, YPos and ZPos
                    // accept any float value, including NaN and infinities.
                    ReportPropertyChanging("XPos");
                    _XPos = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("XPos");
                }
            }
            private float _XPos;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float YPos {
                get {
                    return _YPos;
                }
                set {
                    ReportPropertyChanging("YPos");
                    _YPos = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("YPos");
                }
            }
            private float _YPos;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float ZPos {
                get {
                    return _ZPos;
                }
                set {
                    ReportPropertyChanging("ZPos");
                    _ZPos = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ZPos");
                }
            }
            private float _ZPos;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int XNum {
                get {
                    return _XNum;
                }
                set {
                    // XNum, YNum and ZNum are stored independently. Nothing in this entity
                    // multiplies them or checks one against another, so no derived total is kept
                    // here.
                    ReportPropertyChanging("XNum");
                    _XNum = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("XNum");
                }
            }
            private int _XNum;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int YNum {
                get {
                    return _YNum;
                }
                set {
                    ReportPropertyChanging("YNum");
                    _YNum = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("YNum");
                }
            }
            private int _YNum;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int ZNum {
                get {
                    return _ZNum;
                }
                set {
                    ReportPropertyChanging("ZNum");
                    _ZNum = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ZNum");
                }
            }
            private int _ZNum;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float XInterstice {
                get {
                    return _XInterstice;
                }
                set {
                    // Stored as given with no lower bound, so a negative XInterstice or
                    // ZInterstice is kept unchanged.
                    ReportPropertyChanging("XInterstice");
                    _XInterstice = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("XInterstice");
                }
            }
            private float _XInterstice;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float ZInterstice {
                get {
                    return _ZInterstice;
                }
                set {
                    ReportPropertyChanging("ZInterstice");
                    _ZInterstice = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ZInterstice");
                }
            }
            private float _ZInterstice;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public global::System.Guid PackingGoodsID {
                get {
                    return _PackingGoodsID;
                }
                set {
                    // PackingGoodsID is a plain non-nullable Guid property, not a navigation
                    // property; this class holds only the Guid and exposes no related object for
                    // it.
                    this.ReportPropertyChanging("PackingGoodsID");
                    this._PackingGoodsID = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("PackingGoodsID");
                }
            }
            private global::System.Guid _PackingGoodsID;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [DataMemberAttribute()]
            public Nullable<global::System.Guid> NestPackedUnitRef {
                get {
                    return this._NestPackedUnitRef;
                }
                set {
                    // The Nullable<Guid> overload of SetValidValue accepts null, which matches
                    // IsNullable=true. Clearing this value by assigning null is therefore a valid
                    // write and is reported like any other change.
                    this.ReportPropertyChanging("NestPackedUnitRef");
                    this._NestPackedUnitRef = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("NestPackedUnitRef");
                }
            }
            private Nullable<global::System.Guid> _NestPackedUnitRef;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public bool IsSimple {
                get {
                    return _IsSimple;
                }
                set {
                    // A plain bool. Nothing in this class reads IsSimple to change how any other
                    // property behaves.
                    ReportPropertyChanging("IsSimple");
                    _IsSimple = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("IsSimple");
                }
            }
            private bool _IsSimple;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [DataMemberAttribute()]
            public string GoodsTypeName {
                get {
                    return _GoodsTypeName;
                }
                set {
                    ReportPropertyChanging("GoodsTypeName");
                    // The second argument, true, tells SetValidValue that null is allowed, which
                    // matches IsNullable=true on the attribute. With false, a null assignment
                    // would throw instead of storing null.
                    _GoodsTypeName = StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("GoodsTypeName");
                }
            }
            private string _GoodsTypeName;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
            [DataMemberAttribute()]
            public string GoodsTypeDescription {
                get {
                    return _GoodsTypeDescription;
                }
                set {
                    ReportPropertyChanging("GoodsTypeDescription");
                    // Follows the same null-permitting rule as GoodsTypeName, and no length check
                    // is made on the string here.
                    _GoodsTypeDescription = StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("GoodsTypeDescription");
                }
            }
            private string _GoodsTypeDescription;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float UnitX {
                get {
                    return _UnitX;
                }
                set {
                    // UnitX, UnitY, UnitZ and UnitWeight are stored as separate floats, and this
                    // class computes nothing from them.
                    ReportPropertyChanging("UnitX");
                    _UnitX = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UnitX");
                }
            }
            private float _UnitX;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float UnitY {
                get {
                    return _UnitY;
                }
                set {
                    ReportPropertyChanging("UnitY");
                    _UnitY = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UnitY");
                }
            }
            private float _UnitY;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float UnitZ {
                get {
                    return _UnitZ;
                }
                set {
                    ReportPropertyChanging("UnitZ");
                    _UnitZ = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UnitZ");
                }
            }
            private float _UnitZ;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public int Color {
                get {
                    return _Color;
                }
                set {
                    // This class does no conversion on the int stored in Color.
                    ReportPropertyChanging("Color");
                    _Color = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Color");
                }
            }
            private int _Color;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public float UnitWeight {
                get {
                    return _UnitWeight;
                }
                set {
                    ReportPropertyChanging("UnitWeight");
                    _UnitWeight = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("UnitWeight");
                }
            }
            private float _UnitWeight;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
            [DataMemberAttribute()]
            public byte[] LastChanged {
                get {
                    // Unlike every other getter, this one does not return its field directly. It
                    // passes the array through StructuralObject.GetValidValue, the library helper
                    // for byte[] values.
                    return StructuralObject.GetValidValue(_LastChanged);
                }
                set {
                    ReportPropertyChanging("LastChanged");
                    _LastChanged = StructuralObject.SetValidValue(value, true);
                    ReportPropertyChanged("LastChanged");
                }
            }
            /// <summary>
            /// Backing store for LastChanged. It is read only through the getter's GetValidValue
            /// call and written only through the setter.
            /// </summary>
            private byte[] _LastChanged;
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [XmlIgnoreAttribute()]
            [SoapIgnoreAttribute()]
            [DataMemberAttribute()]
            [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackedBlocks_PackedUnits", "PackedUnits")]
            public PackedUnit PackedUnit {
                // Navigation property for the single PackedUnit on the PackedUnits end of
                // FK_PackedBlocks_PackedUnits. It has no backing field: each get and set looks up
                // the EntityReference from the relationship manager, so it reflects whatever the
                // relationship currently holds.
                get {
                    // Returns the reference's Value, which is null when the reference holds no
                    // related PackedUnit.
                    return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedUnits").Value;
                }
                // Assigning Value sets the relationship through the relationship manager, and
                // assigning null clears it. The relationship name and role strings must match
                // those in the navigation attribute and in PackedUnitReference, or the lookup
                // names a different or unknown relationship.
                set {
                    ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedUnits").Value = value;
                }
            }
            /// <summary>
            /// No Metadata Documentation available.
            /// </summary>
            [BrowsableAttribute(false)]
            [DataMemberAttribute()]
            public EntityReference<PackedUnit> PackedUnitReference {
                // Exposes the EntityReference itself, on which callers can use members such as
                // Load or EntityKey. Browsable(false) hides it from designers, but it remains a
                // data member, so DataContract serialization carries the reference. The XmlIgnore
                // and SoapIgnore attributes on PackedUnit keep the XML and SOAP serializers from
                // walking into the related object.
                get {
                    return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedUnits");
                }
                set {
                    // A null assignment is ignored and leaves the existing reference in place. A
                    // non-null reference is handed to InitializeRelatedReference, which connects
                    // it to this entity under the same relationship and role names used by the
                    // getter.
                    if ((value != null)) {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<PackedUnit>("LoadMaster.BusinessDataModel.FK_PackedBlocks_PackedUnits", "PackedUnits", value);
                    }
                }
            }
        }
    }
