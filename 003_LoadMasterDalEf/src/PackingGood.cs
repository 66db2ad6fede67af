/*
 * Defines a persistable record of one packed good for an Entity Framework ObjectContext: fixed
 * measurements and weights, several handling flags, six parallel C0–C5 stacking-rule groups, a
 * timestamp byte array, and a link to one Task. CreatePackingGood builds an unattached instance by
 * pushing every required value through the ordinary property setters. Each setter runs the same
 * sequence: an optional partial "Changing" hook, a change-tracker notification, validation through
 * StructuralObject.SetValidValue, a second notification, then a partial "Changed" hook. The Task
 * and TaskReference properties hold no field of their own; both resolve the same relationship end
 * through the RelationshipManager inherited from EntityObject.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Data.Metadata.Edm;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace LoadMaster.DalEf
{
    #region Entities

    /// <summary>
    /// アイテム
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="PackingGood")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class PackingGood : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PackingGood object.
        /// </summary>
        /// <param name="taskRef">Initial value of the TaskRef property.</param>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="goodsName">Initial value of the GoodsName property.</param>
        /// <param name="quantity">Initial value of the Quantity property.</param>
        /// <param name="sequence">Initial value of the Sequence property.</param>
        /// <param name="cost">Initial value of the Cost property.</param>
        /// <param name="priority">Initial value of the Priority property.</param>
        /// <param name="quantityInSuite">Initial value of the QuantityInSuite property.</param>
        /// <param name="interimCase">Initial value of the InterimCase property.</param>
        /// <param name="preferUnitLoad">Initial value of the PreferUnitLoad property.</param>
        /// <param name="remainderDeal">Initial value of the RemainderDeal property.</param>
        /// <param name="shape">Initial value of the Shape property.</param>
        /// <param name="length">Initial value of the Length property.</param>
        /// <param name="width">Initial value of the Width property.</param>
        /// <param name="height">Initial value of the Height property.</param>
        /// <param name="weight">Initial value of the Weight property.</param>
        /// <param name="color">Initial value of the Color property.</param>
        /// <param name="loadBearingLevel">Initial value of the LoadBearingLevel property.</param>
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
        /// <param name="lastChanged">Initial value of the LastChanged property.</param>
        public static PackingGood CreatePackingGood(global::System.Guid taskRef, global::System.Guid id, global::System.String goodsName, global::System.Int32 quantity, global::System.Int32 sequence, global::System.Single cost, global::System.Int32 priority, global::System.Int32 quantityInSuite, global::System.Int32 interimCase, global::System.Boolean preferUnitLoad, global::System.Int32 remainderDeal, global::System.Int32 shape, global::System.Single length, global::System.Single width, global::System.Single height, global::System.Single weight, global::System.Int32 color, global::System.Int32 loadBearingLevel, global::System.Int32 innerNumber, global::System.Boolean c0Allow, global::System.Boolean c0Support, global::System.Int32 c0MaxLayer, global::System.Single c0MaxNoSupportRatio, global::System.Boolean c1Allow, global::System.Boolean c1Support, global::System.Int32 c1MaxLayer, global::System.Single c1MaxNoSupportRatio, global::System.Boolean c2Allow, global::System.Boolean c2Support, global::System.Int32 c2MaxLayer, global::System.Single c2MaxNoSupportRatio, global::System.Boolean c3Allow, global::System.Boolean c3Support, global::System.Int32 c3MaxLayer, global::System.Single c3MaxNoSupportRatio, global::System.Boolean c4Allow, global::System.Boolean c4Support, global::System.Int32 c4MaxLayer, global::System.Single c4MaxNoSupportRatio, global::System.Boolean c5Allow, global::System.Boolean c5Support, global::System.Int32 c5MaxLayer, global::System.Single c5MaxNoSupportRatio, global::System.Single netWeight, global::System.Byte[] lastChanged)
        {
            // The parameterless constructor leaves every field at its CLR default, so each
            // assignment below runs through its setter with all hooks and notifications. No
            // context tracks this object yet, so the notifications only raise PropertyChanging and
            // PropertyChanged events. Properties that take no parameter keep their defaults after
            // the factory returns: the nullable strings and TypeRef stay null, and BottomOnly
            // stays false even though its column is non-nullable.
            PackingGood packingGood = new PackingGood();
            // TaskRef is a plain scalar here. It holds a Guid, and nothing in this method sets or
            // checks the Task navigation property from it.
            packingGood.TaskRef = taskRef;
            // At this point the object is still detached, so the key can be assigned freely. A
            // non-empty ID differs from the default Guid.Empty, so the ID setter's equality guard
            // lets this call through.
            packingGood.ID = id;
            // GoodsName is validated as non-nullable. A null goodsName makes SetValidValue throw,
            // and the half-built object is dropped before anyone receives it.
            packingGood.GoodsName = goodsName;
            // Quantity, Sequence and the other integer values are stored as given. No setter
            // checks their range, so zero or negative counts pass through unchanged.
            packingGood.Quantity = quantity;
            packingGood.Sequence = sequence;
            packingGood.Cost = cost;
            packingGood.Priority = priority;
            packingGood.QuantityInSuite = quantityInSuite;
            packingGood.InterimCase = interimCase;
            packingGood.PreferUnitLoad = preferUnitLoad;
            packingGood.RemainderDeal = remainderDeal;
            // Shape, Color, LoadBearingLevel and similar integer codes are stored as plain
            // numbers. Nothing in this class maps them to named values or rejects codes outside
            // some set.
            packingGood.Shape = shape;
            // Length, Width and Height are single-precision floats and none of them is checked.
            // Zero, negative, NaN or infinite values are kept exactly as passed.
            packingGood.Length = length;
            packingGood.Width = width;
            packingGood.Height = height;
            packingGood.Weight = weight;
            packingGood.Color = color;
            packingGood.LoadBearingLevel = loadBearingLevel;
            packingGood.InnerNumber = innerNumber;
            // Each of the six groups C0 through C5 gets the same four values in the same order:
            // the Allow flag, the Support flag, the MaxLayer integer and the MaxNoSupportRatio
            // float. The properties do not depend on each other, so the order does not change the
            // result.
            packingGood.C0Allow = c0Allow;
            packingGood.C0Support = c0Support;
            packingGood.C0MaxLayer = c0MaxLayer;
            packingGood.C0MaxNoSupportRatio = c0MaxNoSupportRatio;
            packingGood.C1Allow = c1Allow;
            packingGood.C1Support = c1Support;
            packingGood.C1MaxLayer = c1MaxLayer;
            packingGood.C1MaxNoSupportRatio = c1MaxNoSupportRatio;
            packingGood.C2Allow = c2Allow;
            packingGood.C2Support = c2Support;
            packingGood.C2MaxLayer = c2MaxLayer;
            packingGood.C2MaxNoSupportRatio = c2MaxNoSupportRatio;
            packingGood.C3Allow = c3Allow;
            packingGood.C3Support = c3Support;
            packingGood.C3MaxLayer = c3MaxLayer;
            packingGood.C3MaxNoSupportRatio = c3MaxNoSupportRatio;
            packingGood.C4Allow = c4Allow;
            packingGood.C4Support = c4Support;
            packingGood.C4MaxLayer = c4MaxLayer;
            packingGood.C4MaxNoSupportRatio = c4MaxNoSupportRatio;
            packingGood.C5Allow = c5Allow;
            packingGood.C5Support = c5Support;
            packingGood.C5MaxLayer = c5MaxLayer;
            packingGood.C5MaxNoSupportRatio = c5MaxNoSupportRatio;
            // NetWeight and Weight are set independently. No code here relates the two, so a net
            // weight larger than the gross weight is stored without complaint.
            packingGood.NetWeight = netWeight;
            // The caller's array goes through the LastChanged setter, which calls SetValidValue
            // with the nullable flag set to true.
            packingGood.LastChanged = lastChanged;
            // The instance is returned detached. It is persisted only after the caller adds or
            // attaches it to an ObjectContext; until then no state entry exists for it.
            return packingGood;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// TaskRef is a non-key scalar column marked non-nullable. DataMember includes it in
        /// DataContract serialization, so it travels with the entity even when the Task navigation
        /// value is not loaded.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid TaskRef
        {
            get
            {
                // The getter returns the backing field directly. For a Guid that is a value copy,
                // so callers cannot change the stored value through the result.
                return _TaskRef;
            }
            set
            {
                // OnTaskRefChanging runs before any notification or assignment. An implementation
                // in another part of this partial class can throw to reject the value, and field
                // and tracker then stay untouched. If no part implements the hook, the call and
                // the evaluation of its argument are removed at compile time.
                OnTaskRefChanging(value);
                // The tracker is told before the field changes so that it can capture the current
                // value as the original. Reversing this call and the assignment would make the
                // tracker see the new value as the original one.
                ReportPropertyChanging("TaskRef");
                // For a Guid, SetValidValue returns the value as it is; the call only keeps every
                // setter in the same shape.
                _TaskRef = StructuralObject.SetValidValue(value);
                // ReportPropertyChanged pairs with the earlier ReportPropertyChanging call. On an
                // attached entity it records the new value in the state entry and raises
                // PropertyChanged for bindings.
                ReportPropertyChanged("TaskRef");
                // OnTaskRefChanged runs last, after the field holds the new value and listeners
                // have been notified. Any further logic can therefore read TaskRef and see the
                // updated Guid.
                OnTaskRefChanged();
            }
        }
        /// <summary>
        /// The field stays Guid.Empty until a setter or the materializer assigns it.
        /// </summary>
        private global::System.Guid _TaskRef;
        partial void OnTaskRefChanging(global::System.Guid value);
        partial void OnTaskRefChanged();

        /// <summary>
        /// 対象ID
        /// </summary>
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
                // Only the key setter compares old and new values. When the same ID is assigned
                // again, no notification fires, so re-setting an identical key on a tracked entity
                // does not reach the change tracker. An actual change is still reported, and an
                // attached entity rejects changes to its key members through that report.
                if (_ID != value)
                {
                    OnIDChanging(value);
                    ReportPropertyChanging("ID");
                    // The key is stored only after the Changing report, so a rejected key change
                    // leaves _ID at its old value.
                    _ID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                    OnIDChanged();
                }
            }
        }
        /// <summary>
        /// ID carries EntityKeyProperty=true, so this field's value forms the EntityKey once the
        /// object is attached or loaded.
        /// </summary>
        private global::System.Guid _ID;
        partial void OnIDChanging(global::System.Guid value);
        partial void OnIDChanged();
    
        /// <summary>
        /// 品名
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String GoodsName
        {
            get
            {
                // The getter returns the same string reference. Strings are immutable, so sharing
                // the reference cannot change the stored value.
                return _GoodsName;
            }
            set
            {
                OnGoodsNameChanging(value);
                ReportPropertyChanging("GoodsName");
                // The false argument tells SetValidValue that null is not allowed, matching
                // IsNullable=false on the attribute. Assigning null throws before _GoodsName is
                // replaced, although OnGoodsNameChanging and ReportPropertyChanging have already
                // run by then.
                _GoodsName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("GoodsName");
                OnGoodsNameChanged();
            }
        }
        private global::System.String _GoodsName;
        partial void OnGoodsNameChanging(global::System.String value);
        partial void OnGoodsNameChanged();
    
        /// <summary>
        /// 備考
        /// </summary>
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
                OnDescriptionChanging(value);
                ReportPropertyChanging("Description");
                // Passing true lets null through, so Description can be cleared by assigning null.
                // An empty string is kept as an empty string, not turned into null.
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
                OnDescriptionChanged();
            }
        }
        private global::System.String _Description;
        partial void OnDescriptionChanging(global::System.String value);
        partial void OnDescriptionChanged();
    
        /// <summary>
        /// 数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Quantity
        {
            get
            {
                // No setter in this class compares the new value with the old one apart from ID.
                // Assigning the same Quantity twice still raises both notifications and both hooks
                // each time.
                return _Quantity;
            }
            set
            {
                OnQuantityChanging(value);
                ReportPropertyChanging("Quantity");
                // Any Int32 is accepted, including zero and negatives. Range rules for Quantity
                // must live in an OnQuantityChanging implementation or in calling code.
                _Quantity = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Quantity");
                OnQuantityChanged();
            }
        }
        private global::System.Int32 _Quantity;
        partial void OnQuantityChanging(global::System.Int32 value);
        partial void OnQuantityChanged();
    
        /// <summary>
        /// 順番
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Sequence
        {
            get
            {
                return _Sequence;
            }
            set
            {
                OnSequenceChanging(value);
                ReportPropertyChanging("Sequence");
                // Sequence is stored as given. Nothing here keeps sequence numbers unique or
                // contiguous across the goods of one task.
                _Sequence = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Sequence");
                OnSequenceChanged();
            }
        }
        private global::System.Int32 _Sequence;
        partial void OnSequenceChanging(global::System.Int32 value);
        partial void OnSequenceChanged();
    
        /// <summary>
        /// 下荷のみ
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean BottomOnly
        {
            get
            {
                // BottomOnly is a non-nullable Boolean but is not a CreatePackingGood parameter.
                // Instances made through the factory start with false until this setter runs.
                return _BottomOnly;
            }
            set
            {
                OnBottomOnlyChanging(value);
                ReportPropertyChanging("BottomOnly");
                // SetValidValue passes a Boolean through as it is, so false and true are both
                // stored without checks.
                _BottomOnly = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("BottomOnly");
                OnBottomOnlyChanged();
            }
        }
        private global::System.Boolean _BottomOnly;
        partial void OnBottomOnlyChanging(global::System.Boolean value);
        partial void OnBottomOnlyChanged();
    
        /// <summary>
        /// 積み込み費用
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Cost
        {
            get
            {
                // Cost is a Single like the measurements, so values carry single precision only.
                return _Cost;
            }
            set
            {
                OnCostChanging(value);
                ReportPropertyChanging("Cost");
                // Negative or NaN costs are not rejected by this setter.
                _Cost = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Cost");
                OnCostChanged();
            }
        }
        private global::System.Single _Cost;
        partial void OnCostChanging(global::System.Single value);
        partial void OnCostChanged();
    
        /// <summary>
        /// 優先度
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Priority
        {
            get
            {
                return _Priority;
            }
            set
            {
                OnPriorityChanging(value);
                ReportPropertyChanging("Priority");
                // Priority is an unchecked Int32. Nothing in this class decides whether higher or
                // lower numbers come first.
                _Priority = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Priority");
                OnPriorityChanged();
            }
        }
        private global::System.Int32 _Priority;
        partial void OnPriorityChanging(global::System.Int32 value);
        partial void OnPriorityChanged();
    
        /// <summary>
        /// スイート名
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String SuiteName
        {
            get
            {
                return _SuiteName;
            }
            set
            {
                OnSuiteNameChanging(value);
                ReportPropertyChanging("SuiteName");
                // SuiteName allows null, as in its IsNullable=true attribute. The factory never
                // sets it, so it starts null.
                _SuiteName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("SuiteName");
                OnSuiteNameChanged();
            }
        }
        private global::System.String _SuiteName;
        partial void OnSuiteNameChanging(global::System.String value);
        partial void OnSuiteNameChanged();
    
        /// <summary>
        /// 集合数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 QuantityInSuite
        {
            get
            {
                return _QuantityInSuite;
            }
            set
            {
                OnQuantityInSuiteChanging(value);
                ReportPropertyChanging("QuantityInSuite");
                // QuantityInSuite is stored independently of SuiteName. A nonzero count with a
                // null suite name, or the reverse, is not prevented here.
                _QuantityInSuite = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("QuantityInSuite");
                OnQuantityInSuiteChanged();
            }
        }
        private global::System.Int32 _QuantityInSuite;
        partial void OnQuantityInSuiteChanging(global::System.Int32 value);
        partial void OnQuantityInSuiteChanged();
    
        /// <summary>
        /// グループ名
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                OnGroupNameChanging(value);
                ReportPropertyChanging("GroupName");
                // GroupName follows the same nullable-string path as SuiteName. Null passes, and
                // the field starts null after the factory.
                _GroupName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("GroupName");
                OnGroupNameChanged();
            }
        }
        private global::System.String _GroupName;
        partial void OnGroupNameChanging(global::System.String value);
        partial void OnGroupNameChanged();
    
        /// <summary>
        /// 中間積載回数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 InterimCase
        {
            get
            {
                return _InterimCase;
            }
            set
            {
                OnInterimCaseChanging(value);
                ReportPropertyChanging("InterimCase");
                // InterimCase is a required Int32 set by the factory. Any value, including zero,
                // is stored unchanged.
                _InterimCase = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InterimCase");
                OnInterimCaseChanged();
            }
        }
        private global::System.Int32 _InterimCase;
        partial void OnInterimCaseChanging(global::System.Int32 value);
        partial void OnInterimCaseChanged();
    
        /// <summary>
        /// 荷姿
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String UpcaseName
        {
            get
            {
                return _UpcaseName;
            }
            set
            {
                OnUpcaseNameChanging(value);
                ReportPropertyChanging("UpcaseName");
                // UpcaseName is nullable and absent from the factory, so it stays null until
                // assigned. The name is kept as written and is not changed to upper case here.
                _UpcaseName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("UpcaseName");
                OnUpcaseNameChanged();
            }
        }
        private global::System.String _UpcaseName;
        partial void OnUpcaseNameChanging(global::System.String value);
        partial void OnUpcaseNameChanged();
    
        /// <summary>
        /// コンテナ
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String PointedContainerName
        {
            get
            {
                return _PointedContainerName;
            }
            set
            {
                OnPointedContainerNameChanging(value);
                ReportPropertyChanging("PointedContainerName");
                // PointedContainerName is only a string. No relationship or lookup ties it to
                // another entity in this class.
                _PointedContainerName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PointedContainerName");
                OnPointedContainerNameChanged();
            }
        }
        private global::System.String _PointedContainerName;
        partial void OnPointedContainerNameChanging(global::System.String value);
        partial void OnPointedContainerNameChanged();
    
        /// <summary>
        /// 荷姿(ユニットロード)
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean PreferUnitLoad
        {
            get
            {
                return _PreferUnitLoad;
            }
            set
            {
                OnPreferUnitLoadChanging(value);
                ReportPropertyChanging("PreferUnitLoad");
                // PreferUnitLoad is one of the required Booleans passed to the factory, unlike
                // BottomOnly.
                _PreferUnitLoad = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PreferUnitLoad");
                OnPreferUnitLoadChanged();
            }
        }
        private global::System.Boolean _PreferUnitLoad;
        partial void OnPreferUnitLoadChanging(global::System.Boolean value);
        partial void OnPreferUnitLoadChanged();
    
        /// <summary>
        /// 残り品(数)処理
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 RemainderDeal
        {
            get
            {
                return _RemainderDeal;
            }
            set
            {
                OnRemainderDealChanging(value);
                ReportPropertyChanging("RemainderDeal");
                // RemainderDeal is an Int32 code stored without validation against any list of
                // allowed values.
                _RemainderDeal = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RemainderDeal");
                OnRemainderDealChanged();
            }
        }
        private global::System.Int32 _RemainderDeal;
        partial void OnRemainderDealChanging(global::System.Int32 value);
        partial void OnRemainderDealChanged();
    
        /// <summary>
        /// 形状
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Shape
        {
            get
            {
                return _Shape;
            }
            set
            {
                OnShapeChanging(value);
                ReportPropertyChanging("Shape");
                // Shape is an Int32 code. Consumers must agree on its meaning, because this setter
                // accepts any integer.
                _Shape = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Shape");
                OnShapeChanged();
            }
        }
        private global::System.Int32 _Shape;
        partial void OnShapeChanging(global::System.Int32 value);
        partial void OnShapeChanged();
    
        /// <summary>
        /// 長さ
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Length
        {
            get
            {
                return _Length;
            }
            set
            {
                OnLengthChanging(value);
                ReportPropertyChanging("Length");
                // Length, Width and Height each notify separately. Changing all three raises three
                // pairs of notifications, and a listener may see a mix of old and new dimensions
                // between them.
                _Length = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Length");
                OnLengthChanged();
            }
        }
        private global::System.Single _Length;
        partial void OnLengthChanging(global::System.Single value);
        partial void OnLengthChanged();
    
        /// <summary>
        /// 幅
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Width
        {
            get
            {
                return _Width;
            }
            set
            {
                OnWidthChanging(value);
                ReportPropertyChanging("Width");
                // Width has no relation enforced to Length; for example, Width=2.5 with Length=1.0
                // is stored as given.
                _Width = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Width");
                OnWidthChanged();
            }
        }
        private global::System.Single _Width;
        partial void OnWidthChanging(global::System.Single value);
        partial void OnWidthChanged();
    
        /// <summary>
        /// 高さ
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single Height
        {
            get
            {
                return _Height;
            }
            set
            {
                OnHeightChanging(value);
                ReportPropertyChanging("Height");
                // Height is an unchecked Single like the other dimensions.
                _Height = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Height");
                OnHeightChanged();
            }
        }
        private global::System.Single _Height;
        partial void OnHeightChanging(global::System.Single value);
        partial void OnHeightChanged();
    
        /// <summary>
        /// 重量
        /// </summary>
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
                OnWeightChanging(value);
                ReportPropertyChanging("Weight");
                // Weight is stored as given. No unit conversion or check against NetWeight takes
                // place.
                _Weight = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Weight");
                OnWeightChanged();
            }
        }
        private global::System.Single _Weight;
        partial void OnWeightChanging(global::System.Single value);
        partial void OnWeightChanged();
    
        /// <summary>
        /// 色
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Color
        {
            get
            {
                return _Color;
            }
            set
            {
                OnColorChanging(value);
                ReportPropertyChanging("Color");
                // Color is an integer value with no conversion; the class only stores and reports
                // it.
                _Color = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Color");
                OnColorChanged();
            }
        }
        private global::System.Int32 _Color;
        partial void OnColorChanging(global::System.Int32 value);
        partial void OnColorChanged();
    
        /// <summary>
        /// 荷重
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 LoadBearingLevel
        {
            get
            {
                return _LoadBearingLevel;
            }
            set
            {
                OnLoadBearingLevelChanging(value);
                ReportPropertyChanging("LoadBearingLevel");
                // LoadBearingLevel is stored as any Int32. The setter does not compare it with the
                // C0–C5 layer limits.
                _LoadBearingLevel = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LoadBearingLevel");
                OnLoadBearingLevelChanged();
            }
        }
        private global::System.Int32 _LoadBearingLevel;
        partial void OnLoadBearingLevelChanging(global::System.Int32 value);
        partial void OnLoadBearingLevelChanged();
    
        /// <summary>
        /// 荷姿(入り目)
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 InnerNumber
        {
            get
            {
                return _InnerNumber;
            }
            set
            {
                OnInnerNumberChanging(value);
                ReportPropertyChanging("InnerNumber");
                // InnerNumber is a required Int32 with no range check.
                _InnerNumber = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("InnerNumber");
                OnInnerNumberChanged();
            }
        }
        private global::System.Int32 _InnerNumber;
        partial void OnInnerNumberChanging(global::System.Int32 value);
        partial void OnInnerNumberChanged();
    
        /// <summary>
        /// C0積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C0Allow
        {
            get
            {
                return _C0Allow;
            }
            set
            {
                OnC0AllowChanging(value);
                ReportPropertyChanging("C0Allow");
                // C0Allow, C0Support, C0MaxLayer and C0MaxNoSupportRatio form the first of six
                // parallel groups. Each group member is a separate column with its own hooks, so
                // changing one never updates another.
                _C0Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C0Allow");
                OnC0AllowChanged();
            }
        }
        private global::System.Boolean _C0Allow;
        partial void OnC0AllowChanging(global::System.Boolean value);
        partial void OnC0AllowChanged();
    
        /// <summary>
        /// C0支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C0Support
        {
            get
            {
                return _C0Support;
            }
            set
            {
                OnC0SupportChanging(value);
                ReportPropertyChanging("C0Support");
                // C0Support is stored independently of C0Allow. The setter lets Support be true
                // while Allow is false.
                _C0Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C0Support");
                OnC0SupportChanged();
            }
        }
        private global::System.Boolean _C0Support;
        partial void OnC0SupportChanging(global::System.Boolean value);
        partial void OnC0SupportChanged();
    
        /// <summary>
        /// C0積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C0MaxLayer
        {
            get
            {
                return _C0MaxLayer;
            }
            set
            {
                OnC0MaxLayerChanging(value);
                ReportPropertyChanging("C0MaxLayer");
                // C0MaxLayer accepts any Int32. Zero or negative limits are stored as they are,
                // because no check exists here.
                _C0MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C0MaxLayer");
                OnC0MaxLayerChanged();
            }
        }
        private global::System.Int32 _C0MaxLayer;
        partial void OnC0MaxLayerChanging(global::System.Int32 value);
        partial void OnC0MaxLayerChanged();
    
        /// <summary>
        /// C0積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C0MaxNoSupportRatio
        {
            get
            {
                return _C0MaxNoSupportRatio;
            }
            set
            {
                OnC0MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C0MaxNoSupportRatio");
                // The ratio is a Single with no clamp, so values above 1 or below 0 are kept
                // unchanged.
                _C0MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C0MaxNoSupportRatio");
                OnC0MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C0MaxNoSupportRatio;
        partial void OnC0MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC0MaxNoSupportRatioChanged();
    
        /// <summary>
        /// C1積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C1Allow
        {
            get
            {
                return _C1Allow;
            }
            set
            {
                OnC1AllowChanging(value);
                ReportPropertyChanging("C1Allow");
                // The C1 group repeats the C0 pattern field for field: Allow, Support, MaxLayer,
                // MaxNoSupportRatio, each tracked on its own.
                _C1Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C1Allow");
                OnC1AllowChanged();
            }
        }
        private global::System.Boolean _C1Allow;
        partial void OnC1AllowChanging(global::System.Boolean value);
        partial void OnC1AllowChanged();
    
        /// <summary>
        /// C1支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C1Support
        {
            get
            {
                return _C1Support;
            }
            set
            {
                OnC1SupportChanging(value);
                ReportPropertyChanging("C1Support");
                // C1Support, like every Support flag, is stored without reference to its Allow
                // flag.
                _C1Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C1Support");
                OnC1SupportChanged();
            }
        }
        private global::System.Boolean _C1Support;
        partial void OnC1SupportChanging(global::System.Boolean value);
        partial void OnC1SupportChanged();
    
        /// <summary>
        /// C1積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C1MaxLayer
        {
            get
            {
                return _C1MaxLayer;
            }
            set
            {
                OnC1MaxLayerChanging(value);
                ReportPropertyChanging("C1MaxLayer");
                // C1MaxLayer is an unchecked Int32 like the other MaxLayer values.
                _C1MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C1MaxLayer");
                OnC1MaxLayerChanged();
            }
        }
        private global::System.Int32 _C1MaxLayer;
        partial void OnC1MaxLayerChanging(global::System.Int32 value);
        partial void OnC1MaxLayerChanged();
    
        /// <summary>
        /// C1積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C1MaxNoSupportRatio
        {
            get
            {
                return _C1MaxNoSupportRatio;
            }
            set
            {
                OnC1MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C1MaxNoSupportRatio");
                // C1MaxNoSupportRatio is stored without any range check.
                _C1MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C1MaxNoSupportRatio");
                OnC1MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C1MaxNoSupportRatio;
        partial void OnC1MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC1MaxNoSupportRatioChanged();
    
        /// <summary>
        /// C2積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C2Allow
        {
            get
            {
                return _C2Allow;
            }
            set
            {
                OnC2AllowChanging(value);
                ReportPropertyChanging("C2Allow");
                // C2Allow begins the third group. Its setter runs the same hook and notification
                // order as every other scalar here.
                _C2Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C2Allow");
                OnC2AllowChanged();
            }
        }
        private global::System.Boolean _C2Allow;
        partial void OnC2AllowChanging(global::System.Boolean value);
        partial void OnC2AllowChanged();
    
        /// <summary>
        /// C2支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C2Support
        {
            get
            {
                return _C2Support;
            }
            set
            {
                OnC2SupportChanging(value);
                ReportPropertyChanging("C2Support");
                // C2Support is tracked independently of C2Allow.
                _C2Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C2Support");
                OnC2SupportChanged();
            }
        }
        private global::System.Boolean _C2Support;
        partial void OnC2SupportChanging(global::System.Boolean value);
        partial void OnC2SupportChanged();
    
        /// <summary>
        /// C2積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C2MaxLayer
        {
            get
            {
                return _C2MaxLayer;
            }
            set
            {
                OnC2MaxLayerChanging(value);
                ReportPropertyChanging("C2MaxLayer");
                // C2MaxLayer accepts any integer, including negatives.
                _C2MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C2MaxLayer");
                OnC2MaxLayerChanged();
            }
        }
        private global::System.Int32 _C2MaxLayer;
        partial void OnC2MaxLayerChanging(global::System.Int32 value);
        partial void OnC2MaxLayerChanged();
    
        /// <summary>
        /// C2積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C2MaxNoSupportRatio
        {
            get
            {
                return _C2MaxNoSupportRatio;
            }
            set
            {
                OnC2MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C2MaxNoSupportRatio");
                // C2MaxNoSupportRatio is kept at single precision with no clamp.
                _C2MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C2MaxNoSupportRatio");
                OnC2MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C2MaxNoSupportRatio;
        partial void OnC2MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC2MaxNoSupportRatioChanged();
    
        /// <summary>
        /// C3積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C3Allow
        {
            get
            {
                return _C3Allow;
            }
            set
            {
                OnC3AllowChanging(value);
                ReportPropertyChanging("C3Allow");
                // C3Allow begins the fourth group, which follows the same four-field pattern.
                _C3Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C3Allow");
                OnC3AllowChanged();
            }
        }
        private global::System.Boolean _C3Allow;
        partial void OnC3AllowChanging(global::System.Boolean value);
        partial void OnC3AllowChanged();
    
        /// <summary>
        /// C3支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C3Support
        {
            get
            {
                return _C3Support;
            }
            set
            {
                OnC3SupportChanging(value);
                ReportPropertyChanging("C3Support");
                // C3Support is stored as given, whatever C3Allow holds.
                _C3Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C3Support");
                OnC3SupportChanged();
            }
        }
        private global::System.Boolean _C3Support;
        partial void OnC3SupportChanging(global::System.Boolean value);
        partial void OnC3SupportChanged();
    
        /// <summary>
        /// C3積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C3MaxLayer
        {
            get
            {
                return _C3MaxLayer;
            }
            set
            {
                OnC3MaxLayerChanging(value);
                ReportPropertyChanging("C3MaxLayer");
                // C3MaxLayer is an Int32 limit with no validation.
                _C3MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C3MaxLayer");
                OnC3MaxLayerChanged();
            }
        }
        private global::System.Int32 _C3MaxLayer;
        partial void OnC3MaxLayerChanging(global::System.Int32 value);
        partial void OnC3MaxLayerChanged();
    
        /// <summary>
        /// C3積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C3MaxNoSupportRatio
        {
            get
            {
                return _C3MaxNoSupportRatio;
            }
            set
            {
                OnC3MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C3MaxNoSupportRatio");
                // C3MaxNoSupportRatio is a Single with no range enforcement.
                _C3MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C3MaxNoSupportRatio");
                OnC3MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C3MaxNoSupportRatio;
        partial void OnC3MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC3MaxNoSupportRatioChanged();
    
        /// <summary>
        /// C4積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C4Allow
        {
            get
            {
                return _C4Allow;
            }
            set
            {
                OnC4AllowChanging(value);
                ReportPropertyChanging("C4Allow");
                // C4Allow begins the fifth group, which follows the same four-field pattern.
                _C4Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C4Allow");
                OnC4AllowChanged();
            }
        }
        private global::System.Boolean _C4Allow;
        partial void OnC4AllowChanging(global::System.Boolean value);
        partial void OnC4AllowChanged();
    
        /// <summary>
        /// C4支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C4Support
        {
            get
            {
                return _C4Support;
            }
            set
            {
                OnC4SupportChanging(value);
                ReportPropertyChanging("C4Support");
                // C4Support is independent of C4Allow in this class.
                _C4Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C4Support");
                OnC4SupportChanged();
            }
        }
        private global::System.Boolean _C4Support;
        partial void OnC4SupportChanging(global::System.Boolean value);
        partial void OnC4SupportChanged();
    
        /// <summary>
        /// C4積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C4MaxLayer
        {
            get
            {
                return _C4MaxLayer;
            }
            set
            {
                OnC4MaxLayerChanging(value);
                ReportPropertyChanging("C4MaxLayer");
                // C4MaxLayer is stored as any Int32.
                _C4MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C4MaxLayer");
                OnC4MaxLayerChanged();
            }
        }
        private global::System.Int32 _C4MaxLayer;
        partial void OnC4MaxLayerChanging(global::System.Int32 value);
        partial void OnC4MaxLayerChanged();
    
        /// <summary>
        /// C4積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C4MaxNoSupportRatio
        {
            get
            {
                return _C4MaxNoSupportRatio;
            }
            set
            {
                OnC4MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C4MaxNoSupportRatio");
                // C4MaxNoSupportRatio is a Single with no clamp.
                _C4MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C4MaxNoSupportRatio");
                OnC4MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C4MaxNoSupportRatio;
        partial void OnC4MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC4MaxNoSupportRatioChanged();
    
        /// <summary>
        /// C5積載可
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C5Allow
        {
            get
            {
                return _C5Allow;
            }
            set
            {
                OnC5AllowChanging(value);
                ReportPropertyChanging("C5Allow");
                // C5Allow begins the last of the six groups. After C5MaxNoSupportRatio the factory
                // sets only NetWeight and LastChanged.
                _C5Allow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C5Allow");
                OnC5AllowChanged();
            }
        }
        private global::System.Boolean _C5Allow;
        partial void OnC5AllowChanging(global::System.Boolean value);
        partial void OnC5AllowChanged();
    
        /// <summary>
        /// C5支配
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean C5Support
        {
            get
            {
                return _C5Support;
            }
            set
            {
                OnC5SupportChanging(value);
                ReportPropertyChanging("C5Support");
                // C5Support is stored independently of C5Allow.
                _C5Support = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C5Support");
                OnC5SupportChanged();
            }
        }
        private global::System.Boolean _C5Support;
        partial void OnC5SupportChanging(global::System.Boolean value);
        partial void OnC5SupportChanged();
    
        /// <summary>
        /// C5積み最大積載段数
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 C5MaxLayer
        {
            get
            {
                return _C5MaxLayer;
            }
            set
            {
                OnC5MaxLayerChanging(value);
                ReportPropertyChanging("C5MaxLayer");
                // C5MaxLayer is an unchecked Int32 like its counterparts in the other groups.
                _C5MaxLayer = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C5MaxLayer");
                OnC5MaxLayerChanged();
            }
        }
        private global::System.Int32 _C5MaxLayer;
        partial void OnC5MaxLayerChanging(global::System.Int32 value);
        partial void OnC5MaxLayerChanged();
    
        /// <summary>
        /// C5積み最大無支持梱包率
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single C5MaxNoSupportRatio
        {
            get
            {
                return _C5MaxNoSupportRatio;
            }
            set
            {
                OnC5MaxNoSupportRatioChanging(value);
                ReportPropertyChanging("C5MaxNoSupportRatio");
                // C5MaxNoSupportRatio is stored as given.
                _C5MaxNoSupportRatio = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("C5MaxNoSupportRatio");
                OnC5MaxNoSupportRatioChanged();
            }
        }
        private global::System.Single _C5MaxNoSupportRatio;
        partial void OnC5MaxNoSupportRatioChanging(global::System.Single value);
        partial void OnC5MaxNoSupportRatioChanged();
    
        /// <summary>
        /// 正味重量
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Single NetWeight
        {
            get
            {
                return _NetWeight;
            }
            set
            {
                OnNetWeightChanging(value);
                ReportPropertyChanging("NetWeight");
                // NetWeight is set separately from Weight; neither setter reads the other.
                _NetWeight = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("NetWeight");
                OnNetWeightChanged();
            }
        }
        private global::System.Single _NetWeight;
        partial void OnNetWeightChanging(global::System.Single value);
        partial void OnNetWeightChanged();
    
        /// <summary>
        /// ハンドリング条件参照先プロファイル
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Guid> TypeRef
        {
            get
            {
                // TypeRef is a Nullable<Guid>, so HasValue is false until a Guid is assigned. The
                // factory never sets it.
                return _TypeRef;
            }
            set
            {
                OnTypeRefChanging(value);
                ReportPropertyChanging("TypeRef");
                // SetValidValue passes the nullable Guid through, so assigning null is a valid way
                // to clear the reference.
                _TypeRef = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TypeRef");
                OnTypeRefChanged();
            }
        }
        private global::System.Nullable<global::System.Guid> _TypeRef;
        partial void OnTypeRefChanging(global::System.Nullable<global::System.Guid> value);
        partial void OnTypeRefChanged();
    
        /// <summary>
        /// タイムスタンプ
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Byte[] LastChanged
        {
            get
            {
                // For a byte array, GetValidValue returns a copy of the stored array. Callers can
                // modify the returned bytes without changing the entity or its tracked value; each
                // read allocates a new array.
                return StructuralObject.GetValidValue(_LastChanged);
            }
            set
            {
                OnLastChangedChanging(value);
                ReportPropertyChanging("LastChanged");
                // The byte array goes through SetValidValue with the nullable flag set to true, so
                // a null array passes this call without an exception.
                _LastChanged = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LastChanged");
                OnLastChangedChanged();
            }
        }
        /// <summary>
        /// _LastChanged holds the array owned by the entity. Outside code sees it only through the
        /// copying getter.
        /// </summary>
        private global::System.Byte[] _LastChanged;
        partial void OnLastChangedChanging(global::System.Byte[] value);
        partial void OnLastChangedChanged();

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// 配列／コンテナ情報
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_PackingGoods_Tasks", "Tasks")]
        public Task Task
        {
            get
            {
                // The getter resolves the relationship end named "Tasks" of FK_PackingGoods_Tasks
                // and returns its Value. The result can be null when no Task is related or the
                // reference has not been loaded. XmlIgnore and SoapIgnore keep XML and SOAP
                // serializers away from this property, while DataMember keeps it in the data
                // contract, where IsReference=true on the class preserves shared references.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "Tasks").Value;
            }
            // Assigning Value on the same EntityReference that TaskReference exposes changes the
            // relationship. Assigning null detaches the current Task from this good in the
            // RelationshipManager.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "Tasks").Value = value;
            }
        }
        /// <summary>
        /// 配列／コンテナ情報
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<Task> TaskReference
        {
            get
            {
                // TaskReference returns the EntityReference object itself, which gives callers
                // Load, IsLoaded and EntityKey for the Task end. Task and TaskReference go through
                // the same relationship and role names, so they always refer to the same Task.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "Tasks");
            }
            set
            {
                // A null assignment is ignored, so setting TaskReference to null leaves the
                // existing reference in place. A non-null value is handed to
                // InitializeRelatedReference, which binds a reference created outside a context,
                // for example by a serializer, to this entity's relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_PackingGoods_Tasks", "Tasks", value);
                }
            }
        }

        #endregion
    }
    
    #endregion
    
}
