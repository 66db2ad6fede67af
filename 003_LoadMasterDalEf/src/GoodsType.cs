/*
 * Defines one Entity Framework entity class whose attributes bind it to the conceptual type
 * GoodsType in the LoadMaster.BusinessDataModel namespace, with ID as its entity key. Each
 * property wraps a private backing field, and each setter brackets the field write with
 * ReportPropertyChanging and ReportPropertyChanged so the EntityObject base can track edits.
 * StructuralObject.SetValidValue sits between the incoming value and the field, and for strings
 * its flag decides whether null is accepted. The static factory fills every property marked
 * non-nullable in one call, leaving Description and SubscribeID at null. DataContract with
 * IsReference true lets a serialized graph keep shared references to one instance.
 */
namespace LoadMaster.DalEf
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// GoodsType
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="GoodsType")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class GoodsType : EntityObject
    {
        /// <summary>
        /// Create a new GoodsType object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="shape">Initial value of the Shape property.</param>
        /// <param name="length">Initial value of the Length property.</param>
        /// <param name="width">Initial value of the Width property.</param>
        /// <param name="height">Initial value of the Height property.</param>
        /// <param name="weight">Initial value of the Weight property.</param>
        /// <param name="color">Initial value of the Color property.</param>
        /// <param name="loadBearingLevel">Initial value of the LoadBearingLevel property.</param>
        /// <param name="caseLevel">Initial value of the CaseLevel property.</param>
        /// <param name="innerNumber">Initial value of the InnerNumber property.</param>
        /// <param name="c0Allow">Initial value of the C0Allow property.</param>
        /// <param name="c0Support">Initial value of the C0Support property.</param>
        /// <param name="c0MaxLayer">Initial value of the C0MaxLayer property.</param>
        /// <param name="c0MaxNoSupportRatio">Initial value of the C0MaxNoSupportRatio property.</param>
        /// <param name="c1Allow">Initial value of the C1Allow property.</param>
        /// <param name="c1Support">Initial value of the C1Support property.</param>
        /// <param name="c1MaxLayer">Initial value of the C1MaxLayer property.</param>
        /// <param name="c1MaxNoSupportRatio">Initial value of the C1MaxNoSupportRatio property.</param>
        /// <param name="c2Allow">Initial value of the C2Allow property.</param>
        /// <param name="c2Support">Initial value of the C2Support property.</param>
        /// <param name="c2MaxLayer">Initial value of the C2MaxLayer property.</param>
        /// <param name="c2MaxNoSupportRatio">Initial value of the C2MaxNoSupportRatio property.</param>
        /// <param name="c3Allow">Initial value of the C3Allow property.</param>
        /// <param name="c3Support">Initial value of the C3Support property.</param>
        /// <param name="c3MaxLayer">Initial value of the C3MaxLayer property.</param>
        /// <param name="c3MaxNoSupportRatio">Initial value of the C3MaxNoSupportRatio property.</param>
        /// <param name="c4Allow">Initial value of the C4Allow property.</param>
        /// <param name="c4Support">Initial value of the C4Support property.</param>
        /// <param name="c4MaxLayer">Initial value of the C4MaxLayer property.</param>
        /// <param name="c4MaxNoSupportRatio">Initial value of the C4MaxNoSupportRatio property.</param>
        /// <param name="c5Allow">Initial value of the C5Allow property.</param>
        /// <param name="c5Support">Initial value of the C5Support property.</param>
        /// <param name="c5MaxLayer">Initial value of the C5MaxLayer property.</param>
        /// <param name="c5MaxNoSupportRatio">Initial value of the C5MaxNoSupportRatio property.</param>
        /// <param name="netWeight">Initial value of the NetWeight property.</param>
        /// <param name="caseType">Initial value of the CaseType property.</param>
        /// <param name="lastChanged">Initial value of the LastChanged property.</param>
        public static GoodsType CreateGoodsType(global::System.Guid id, global::System.String name, global::System.Int32 shape, global::System.Single length, global::System.Single width, global::System.Single height, global::System.Single weight, global::System.Int32 color, global::System.Int32 loadBearingLevel, global::System.Int32 caseLevel, global::System.Int32 innerNumber, global::System.Boolean c0Allow, global::System.Boolean c0Support, global::System.Int32 c0MaxLayer, global::System.Single c0MaxNoSupportRatio, global::System.Boolean c1Allow, global::System.Boolean c1Support, global::System.Int32 c1MaxLayer, global::System.Single c1MaxNoSupportRatio, global::System.Boolean c2Allow, global::System.Boolean c2Support, global::System.Int32 c2MaxLayer, global::System.Single c2MaxNoSupportRatio, global::System.Boolean c3Allow, global::System.Boolean c3Support, global::System.Int32 c3MaxLayer, global::System.Single c3MaxNoSupportRatio, global::System.Boolean c4Allow, global::System.Boolean c4Support, global::System.Int32 c4MaxLayer, global::System.Single c4MaxNoSupportRatio, global::System.Boolean c5Allow, global::System.Boolean c5Support, global::System.Int32 c5MaxLayer, global::System.Single c5MaxNoSupportRatio, global::System.Single netWeight, global::System.Int32 caseType, global::System.Byte[] lastChanged)
        {
            // The factory uses the parameterless constructor and then assigns through the public
            // setters rather than the backing fields, so every value passes the same validation as
            // a later edit. For example, a null name is checked by the Name setter during
            // construction, and the factory returns nothing in that case.
            GoodsType goodstype = new GoodsType();
            // ID is set first, but no later assignment depends on it. Each setter stands alone and
            // reads no other property, so the order of these assignments only mirrors the
            // parameter list.
            goodstype.ID = id;
            // Name is the only string the factory requires, and its setter validates it with the
            // non-nullable flag. Description, the other string, is not a parameter and so starts
            // as null.
            goodstype.Name = name;
            // Shape, Color, LoadBearingLevel, CaseLevel, InnerNumber and CaseType are stored as
            // raw Int32 values. Nothing in this class checks them against a range or a set of
            // allowed codes, so any integer, including zero or a negative one, is kept as given.
            goodstype.Shape = shape;
            // Length, Width and Height are single-precision floats copied as given, with no check
            // for zero, negative or NaN values. They are independent fields, and the class derives
            // nothing from them, such as a volume.
            goodstype.Length = length;
            goodstype.Width = width;
            goodstype.Height = height;
            goodstype.Weight = weight;
            goodstype.Color = color;
            goodstype.LoadBearingLevel = loadBearingLevel;
            goodstype.CaseLevel = caseLevel;
            goodstype.InnerNumber = innerNumber;
            // The twenty C-prefixed parameters form six groups, C0 through C5, each holding an
            // Allow flag, a Support flag, a MaxLayer integer and a MaxNoSupportRatio float. The
            // factory requires all of them, so a caller cannot leave one group at its default by
            // omission.
            goodstype.C0Allow = c0Allow;
            goodstype.C0Support = c0Support;
            goodstype.C0MaxLayer = c0MaxLayer;
            goodstype.C0MaxNoSupportRatio = c0MaxNoSupportRatio;
            goodstype.C1Allow = c1Allow;
            goodstype.C1Support = c1Support;
            goodstype.C1MaxLayer = c1MaxLayer;
            goodstype.C1MaxNoSupportRatio = c1MaxNoSupportRatio;
            goodstype.C2Allow = c2Allow;
            goodstype.C2Support = c2Support;
            goodstype.C2MaxLayer = c2MaxLayer;
            goodstype.C2MaxNoSupportRatio = c2MaxNoSupportRatio;
            goodstype.C3Allow = c3Allow;
            goodstype.C3Support = c3Support;
            goodstype.C3MaxLayer = c3MaxLayer;
            goodstype.C3MaxNoSupportRatio = c3MaxNoSupportRatio;
            goodstype.C4Allow = c4Allow;
            goodstype.C4Support = c4Support;
            goodstype.C4MaxLayer = c4MaxLayer;
            goodstype.C4MaxNoSupportRatio = c4MaxNoSupportRatio;
            goodstype.C5Allow = c5Allow;
            goodstype.C5Support = c5Support;
            goodstype.C5MaxLayer = c5MaxLayer;
            goodstype.C5MaxNoSupportRatio = c5MaxNoSupportRatio;
            // NetWeight and Weight are separate stored floats. Nothing in this class relates one
            // to the other or checks that one is at most the other.
            goodstype.NetWeight = netWeight;
            goodstype.CaseType = caseType;
            // LastChanged is the last required value. A new entity therefore needs a byte array
            // from the caller, even though the value may later be replaced from the store.
            goodstype.LastChanged = lastChanged;
            // Description and SubscribeID are still null at this point. The returned object is not
            // attached to any context by this method, so adding it to a context is left to the
            // caller.
            return goodstype;
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ID
        {
            // The getter returns the stored Guid directly. Guid is a value type, so the caller
            // gets its own copy and cannot alter the key by mutating the result.
            get
            {
                return this._ID;
            }
            set
            {
                // ID is the only setter with an equality guard. Assigning the Guid it already
                // holds returns at once and reports nothing. Every other setter in this class
                // reports a change even when the new value equals the old one; for example,
                // setting Shape to 3 when it is already 3 still raises both notifications.
                if (this._ID != value)
                {
                    // The changing notice must come before the field write, because the base class
                    // can still read the old value at this point. Moving it after the assignment
                    // would report the change only once the original value was already lost.
                    this.ReportPropertyChanging("ID");
                    // For a Guid there is no null to reject, so SetValidValue receives a
                    // non-nullable value, and the assignment runs only when the key actually
                    // differs.
                    this._ID = StructuralObject.SetValidValue(value);
                    // The changed notice comes last, after the field holds the new key, so
                    // anything that reacts to it reads the updated ID rather than the previous
                    // one.
                    this.ReportPropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// Backing store for the entity key. Until a value is assigned it holds Guid.Empty, which
        /// the factory overwrites with whatever id the caller passes.
        /// </summary>
        private global::System.Guid _ID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // Unlike the ID setter, this one reports a change on every assignment, including
                // one that repeats the current string.
                this.ReportPropertyChanging("Name");
                // The false argument marks Name as non-nullable, matching IsNullable=false on the
                // attribute above. A null value is rejected here before the field changes, and by
                // then ReportPropertyChanging has already been called. An empty string is not null
                // and is stored as given.
                this._Name = StructuralObject.SetValidValue(value, false);
                // This is reached only when the validation above accepted the value, so a rejected
                // null ends the setter after the changing notice with no matching changed notice.
                this.ReportPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Default is null until the factory or a caller sets it. Reading Name on an object built
        /// with the parameterless constructor can therefore return null despite the non-nullable
        /// mapping.
        /// </summary>
        private global::System.String _Name;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                // The changing notice precedes the write here just as for every other property, so
                // the old description can still be read when the notice fires.
                this.ReportPropertyChanging("Description");
                // Passing true marks Description as nullable, matching IsNullable=true on its
                // attribute, so null is accepted and stored. This is the one string the factory
                // does not require.
                this._Description = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        /// <summary>
        /// Stays null on objects made by the factory, since the factory takes no description
        /// parameter.
        /// </summary>
        private global::System.String _Description;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Shape
        {
            get
            {
                return this._Shape;
            }
            set
            {
                this.ReportPropertyChanging("Shape");
                // Value-type setters such as this one pass the value to SetValidValue with no
                // nullability flag. There is no null for an Int32, so the stored Shape is the
                // integer the caller gave.
                this._Shape = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Shape");
            }
        }
        private global::System.Int32 _Shape;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Length
        {
            get
            {
                return this._Length;
            }
            set
            {
                this.ReportPropertyChanging("Length");
                // Float setters follow the same pattern as the integer ones. A value such as 0.5f
                // or -1f is stored unchanged, since no range check happens anywhere in this class.
                this._Length = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Length");
            }
        }
        /// <summary>
        /// Backing field for Length; zero until assigned. Width and Height below use the same
        /// layout with their own fields.
        /// </summary>
        private global::System.Single _Length;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this.ReportPropertyChanging("Width");
                this._Width = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Width");
            }
        }
        private global::System.Single _Width;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this.ReportPropertyChanging("Height");
                this._Height = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Height");
            }
        }
        private global::System.Single _Height;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Weight
        {
            get
            {
                return this._Weight;
            }
            set
            {
                this.ReportPropertyChanging("Weight");
                // Weight is reported and stored exactly like the dimension properties. No
                // conversion or unit handling happens on the way in or out.
                this._Weight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Weight");
            }
        }
        private global::System.Single _Weight;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Color
        {
            get
            {
                return this._Color;
            }
            set
            {
                this.ReportPropertyChanging("Color");
                // Color is an integer code stored as given. The class assigns it no meaning and
                // does not check it against any list of colors.
                this._Color = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Color");
            }
        }
        private global::System.Int32 _Color;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 LoadBearingLevel
        {
            get
            {
                return this._LoadBearingLevel;
            }
            set
            {
                this.ReportPropertyChanging("LoadBearingLevel");
                // LoadBearingLevel is written without reference to CaseLevel or any other
                // property. Keeping related values consistent is up to the caller.
                this._LoadBearingLevel = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LoadBearingLevel");
            }
        }
        private global::System.Int32 _LoadBearingLevel;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 CaseLevel
        {
            get
            {
                return this._CaseLevel;
            }
            set
            {
                this.ReportPropertyChanging("CaseLevel");
                this._CaseLevel = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CaseLevel");
            }
        }
        private global::System.Int32 _CaseLevel;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 InnerNumber
        {
            get
            {
                return this._InnerNumber;
            }
            set
            {
                this.ReportPropertyChanging("InnerNumber");
                // InnerNumber accepts any Int32, including zero or a negative number. The class
                // applies no lower bound.
                this._InnerNumber = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("InnerNumber");
            }
        }
        private global::System.Int32 _InnerNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C0Allow
        {
            get
            {
                return this._C0Allow;
            }
            set
            {
                this.ReportPropertyChanging("C0Allow");
                // The C0 group begins here. Its four setters use the same three-step pattern and
                // touch only their own backing fields, so changing C0Allow never alters C0Support,
                // C0MaxLayer or C0MaxNoSupportRatio.
                this._C0Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C0Allow");
            }
        }
        private global::System.Boolean _C0Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C0Support
        {
            get
            {
                return this._C0Support;
            }
            set
            {
                this.ReportPropertyChanging("C0Support");
                this._C0Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C0Support");
            }
        }
        private global::System.Boolean _C0Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C0MaxLayer
        {
            get
            {
                return this._C0MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C0MaxLayer");
                // C0MaxLayer is a plain Int32. A value of 0 is stored as given, and the class does
                // not decide whether that means none or no limit.
                this._C0MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C0MaxLayer");
            }
        }
        private global::System.Int32 _C0MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C0MaxNoSupportRatio
        {
            get
            {
                return this._C0MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C0MaxNoSupportRatio");
                // C0MaxNoSupportRatio is a float with no bounds check, so values outside 0 to 1
                // are stored unchanged.
                this._C0MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C0MaxNoSupportRatio");
            }
        }
        private global::System.Single _C0MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C1Allow
        {
            get
            {
                return this._C1Allow;
            }
            set
            {
                this.ReportPropertyChanging("C1Allow");
                // The C1 group repeats the C0 layout with separate fields. Setting one group's
                // members never affects another group's.
                this._C1Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C1Allow");
            }
        }
        private global::System.Boolean _C1Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C1Support
        {
            get
            {
                return this._C1Support;
            }
            set
            {
                this.ReportPropertyChanging("C1Support");
                this._C1Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C1Support");
            }
        }
        private global::System.Boolean _C1Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C1MaxLayer
        {
            get
            {
                return this._C1MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C1MaxLayer");
                this._C1MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C1MaxLayer");
            }
        }
        private global::System.Int32 _C1MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C1MaxNoSupportRatio
        {
            get
            {
                return this._C1MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C1MaxNoSupportRatio");
                this._C1MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C1MaxNoSupportRatio");
            }
        }
        private global::System.Single _C1MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C2Allow
        {
            get
            {
                return this._C2Allow;
            }
            set
            {
                this.ReportPropertyChanging("C2Allow");
                // Same pattern for C2. If a group is added or removed, the property, its backing
                // field, the factory parameter and the factory assignment must all change
                // together, or the factory will fail to set a required value.
                this._C2Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C2Allow");
            }
        }
        private global::System.Boolean _C2Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C2Support
        {
            get
            {
                return this._C2Support;
            }
            set
            {
                this.ReportPropertyChanging("C2Support");
                this._C2Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C2Support");
            }
        }
        private global::System.Boolean _C2Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C2MaxLayer
        {
            get
            {
                return this._C2MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C2MaxLayer");
                this._C2MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C2MaxLayer");
            }
        }
        private global::System.Int32 _C2MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C2MaxNoSupportRatio
        {
            get
            {
                return this._C2MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C2MaxNoSupportRatio");
                this._C2MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C2MaxNoSupportRatio");
            }
        }
        private global::System.Single _C2MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C3Allow
        {
            get
            {
                return this._C3Allow;
            }
            set
            {
                this.ReportPropertyChanging("C3Allow");
                // C3Allow follows the identical pattern, reporting a change even when the flag
                // already holds the given value.
                this._C3Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C3Allow");
            }
        }
        private global::System.Boolean _C3Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C3Support
        {
            get
            {
                return this._C3Support;
            }
            set
            {
                this.ReportPropertyChanging("C3Support");
                this._C3Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C3Support");
            }
        }
        private global::System.Boolean _C3Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C3MaxLayer
        {
            get
            {
                return this._C3MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C3MaxLayer");
                this._C3MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C3MaxLayer");
            }
        }
        private global::System.Int32 _C3MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C3MaxNoSupportRatio
        {
            get
            {
                return this._C3MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C3MaxNoSupportRatio");
                this._C3MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C3MaxNoSupportRatio");
            }
        }
        private global::System.Single _C3MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C4Allow
        {
            get
            {
                return this._C4Allow;
            }
            set
            {
                this.ReportPropertyChanging("C4Allow");
                // C4Allow is stored independently of C4Support. No rule here makes one flag depend
                // on the other.
                this._C4Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C4Allow");
            }
        }
        private global::System.Boolean _C4Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C4Support
        {
            get
            {
                return this._C4Support;
            }
            set
            {
                this.ReportPropertyChanging("C4Support");
                this._C4Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C4Support");
            }
        }
        private global::System.Boolean _C4Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C4MaxLayer
        {
            get
            {
                return this._C4MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C4MaxLayer");
                this._C4MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C4MaxLayer");
            }
        }
        private global::System.Int32 _C4MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C4MaxNoSupportRatio
        {
            get
            {
                return this._C4MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C4MaxNoSupportRatio");
                this._C4MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C4MaxNoSupportRatio");
            }
        }
        private global::System.Single _C4MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C5Allow
        {
            get
            {
                return this._C5Allow;
            }
            set
            {
                this.ReportPropertyChanging("C5Allow");
                // C5 is the last group of the series. Its four members are the last C-prefixed
                // arguments the factory takes, just before netWeight.
                this._C5Allow = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C5Allow");
            }
        }
        private global::System.Boolean _C5Allow;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C5Support
        {
            get
            {
                return this._C5Support;
            }
            set
            {
                this.ReportPropertyChanging("C5Support");
                this._C5Support = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C5Support");
            }
        }
        private global::System.Boolean _C5Support;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C5MaxLayer
        {
            get
            {
                return this._C5MaxLayer;
            }
            set
            {
                this.ReportPropertyChanging("C5MaxLayer");
                this._C5MaxLayer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C5MaxLayer");
            }
        }
        private global::System.Int32 _C5MaxLayer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C5MaxNoSupportRatio
        {
            get
            {
                return this._C5MaxNoSupportRatio;
            }
            set
            {
                this.ReportPropertyChanging("C5MaxNoSupportRatio");
                // Like the other ratio properties, C5MaxNoSupportRatio accepts any float,
                // including NaN, without complaint.
                this._C5MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("C5MaxNoSupportRatio");
            }
        }
        private global::System.Single _C5MaxNoSupportRatio;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single NetWeight
        {
            get
            {
                return this._NetWeight;
            }
            set
            {
                this.ReportPropertyChanging("NetWeight");
                // NetWeight is required by the factory but, like Weight, has no check, so it may
                // hold a value larger than Weight.
                this._NetWeight = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("NetWeight");
            }
        }
        private global::System.Single _NetWeight;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 CaseType
        {
            get
            {
                return this._CaseType;
            }
            set
            {
                this.ReportPropertyChanging("CaseType");
                // CaseType is an integer separate from CaseLevel. Both are set without validation
                // and without reference to each other.
                this._CaseType = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("CaseType");
            }
        }
        private global::System.Int32 _CaseType;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> SubscribeID
        {
            get
            {
                return this._SubscribeID;
            }
            set
            {
                this.ReportPropertyChanging("SubscribeID");
                // SubscribeID is a Nullable Guid, and the overload used here accepts null,
                // matching IsNullable=true on the attribute. The factory never sets it, so it
                // stays null until assigned.
                this._SubscribeID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SubscribeID");
            }
        }
        /// <summary>
        /// Default null means that objects from the factory, or from the parameterless constructor,
        /// carry no SubscribeID.
        /// </summary>
        private Nullable<global::System.Guid> _SubscribeID;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] LastChanged
        {
            get
            {
                // This is the one getter that passes its field through
                // StructuralObject.GetValidValue instead of returning it directly. Any change to
                // the array must still be made through the setter, because editing the returned
                // array in place never calls ReportPropertyChanging, so the change would not be
                // reported.
                return StructuralObject.GetValidValue(this._LastChanged);
            }
            set
            {
                this.ReportPropertyChanging("LastChanged");
                // The true argument lets this setter accept a null array, even though the property
                // attribute says IsNullable=false. The factory still always supplies a value from
                // its lastChanged parameter.
                this._LastChanged = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LastChanged");
            }
        }
        /// <summary>
        /// Holds whatever array the setter was given. Other code should read and replace it only
        /// through the LastChanged property, so the notification calls are never skipped.
        /// </summary>
        private global::System.Byte[] _LastChanged;
    }
}
