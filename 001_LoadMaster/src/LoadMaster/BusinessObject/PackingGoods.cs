using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Serialization;
using Csla.Serialization.Mobile;
using LoadMaster.DataAccess;
using LoadMaster.Localization;
using LoadMaster.BusinessObject.Rules;


namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// PackwingGoods (editable child object).<br/>
    /// 编辑类的包装货物信息，可以用于界面编辑。<br/>
    /// 当PackingGoods从某个任务或者种类中创建时，全局ID创建为新的全局ID，不与旧的ID共享。<br />这样，相似度算法就无法给予此类货物ID相似度分析。
    /// 新建的包装货物具有未知的类型参考ID，需要按照参考查找赋值它。
    /// </summary>
    /// <remarks>
    /// This class is an editable child object.<br/>
    /// It holds six <see cref="PackConstrain"/> child objects, one for each orientation.
    /// </remarks>
    [Serializable]
    public class PackingGoods : BusinessBase<PackingGoods>
    {
        #region Business Methods


        /// <summary>
        /// Maintains metadata about <see cref="TimeStamp"/> property.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(p => p.TimeStamp);
        /// <summary>
        /// Gets or sets the time stamp value.
        /// </summary>
        /// <value>The time stamp.</value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            set { SetProperty(TimeStampProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ID"/> property.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(p => p.ID);
        /// <summary>
        /// Gets the ID value.
        /// </summary>
        /// <value>The ID.</value>
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Name"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(p => p.Name);
        /// <summary>
        /// Gets or sets the Name value.
        /// 具有合法的长度，使用了非空约束。
        /// </summary>
        /// <value>The Name.</value>
        [StringLength(255), Required]
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Description"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(p => p.Description);
        /// <summary>
        /// Gets or sets the Description value.
        /// </summary>
        /// <value>The Description.</value>
        [StringLength(1000)]
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Shape"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> ShapeProperty = RegisterProperty<int>(p => p.Shape, "", 0);
        /// <summary>
        /// Gets or sets the Shape value.
        /// 存储使用的Shape图标，关联到ShapIndex.
        /// 具有图标的每个ShapeIndex，使用了系统内置ID作为索引。
        /// </summary>
        /// <value>The shape.</value>
        public int Shape
        {
            get { return GetProperty(ShapeProperty); }
            set { SetProperty(ShapeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="CaseType"/> property.
        /// </summary>
        public static readonly PropertyInfo<CaseTypes> CaseTypeProperty = RegisterProperty<CaseTypes>(p => p.CaseType, "", CaseTypes.Carton);
        /// <summary>
        /// Gets or sets the CaseType value.
        /// </summary>
        /// <value>The real type.</value>
        public CaseTypes CaseType
        {
            get { return GetProperty(CaseTypeProperty); }
            set { SetProperty(CaseTypeProperty, value); }
        }


        /// <summary>
        /// Maintains metadata about <see cref="Length"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> LengthProperty = RegisterProperty<float>(p => p.DisplayLength);

        /// <summary>
        /// Gets or sets the Length value.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The length.</value>
        public float Length
        {
            get { return GetProperty(LengthProperty); }
            set { SetProperty(LengthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the length value for display.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The display length.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public float DisplayLength
        {
            // The display getter rounds the stored size through SmartUnit, and the setter divides
            // by the current size multiplier. With a multiplier of 10, typing 250 stores 25;
            // reading back gives 25 scaled to display units. The property is registered against
            // DisplayLength, so rules and change notices for LengthProperty carry that name.
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(Length); }
            // Dividing by CurrentSizeMultiply assumes it is non-zero; a zero multiplier would
            // store infinity or NaN.
            set { Length = value / SmartUnit.Instance.CurrentSizeMultiply; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Width"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> WidthProperty = RegisterProperty<float>(p => p.DisplayWidth);

        /// <summary>
        /// Gets or sets the Width value.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The width.</value>
        public float Width
        {
            get { return GetProperty(WidthProperty); }
            set { SetProperty(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width value for display.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The display width.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public float DisplayWidth
        {
            // Same conversion as DisplayLength: the stored Width is in base units and only this
            // wrapper applies the current display multiplier.
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(Width); }
            set { Width = value / SmartUnit.Instance.CurrentSizeMultiply; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Height"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> HeightProperty = RegisterProperty<float>(p => p.DisplayHeight);

        /// <summary>
        /// Gets or sets the Height value.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The height.</value>
        public float Height
        {
            get { return GetProperty(HeightProperty); }
            set { SetProperty(HeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height value for display.
        /// 使用0作为保留的最小包装单位
        /// </summary>
        /// <value>The display height.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public float DisplayHeight
        {
            // Same conversion as DisplayLength: the stored Height is in base units and only this
            // wrapper applies the current display multiplier.
            get { return SmartUnit.Instance.GetSizeWithFitAccuacy(Height); }
            set { Height = value / SmartUnit.Instance.CurrentSizeMultiply; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Weight"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> WeightProperty = RegisterProperty<float>(p => p.DisplayWeight);

        /// <summary>
        /// Gets or sets the Weight value.
        /// 使用0作为保留的最小重量单位
        /// </summary>
        /// <value>The Weight.</value>
        public float Weight
        {
            get { return GetProperty(WeightProperty); }
            set { SetProperty(WeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the weight value for display.
        /// 使用0作为保留的最小重量单位
        /// </summary>
        /// <value>The display weight.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public float DisplayWeight
        {
            // Weight uses the weight multiplier, not the size one. With a weight multiplier of
            // 1000, typing 5 stores 0.005.
            get { return SmartUnit.Instance.GetWeightWithFitAccuacy(Weight); }
            set { Weight = value / SmartUnit.Instance.CurrentWeightMultiply; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="GColor"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> ColorProperty = RegisterProperty<int>(p => p.GColor);
        /// <summary>
        /// Gets or sets the Color value.
        /// 编辑状态下使用raw数据，不使用Smart Color。
        /// </summary>
        /// <value>The color.</value>
        public int GColor
        {
            get
            {
                return GetProperty(ColorProperty);
            }
            set
            {
                SetProperty(ColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the acual color.
        /// </summary>
        /// <value>The acual color.</value>
        public Color AcualColor
        {
            // The stored int is a packed ARGB value; FromArgb and ToArgb round-trip it, so an
            // alpha of zero makes the colour fully transparent.
            get { return System.Drawing.Color.FromArgb(GetProperty(ColorProperty)); }
            set { SetProperty(ColorProperty, value.ToArgb()); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="InnerNumber"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> InnerNumberProperty = RegisterProperty<int>(p => p.InnerNumber, "", 1);
        /// <summary>
        /// Gets or sets the InnerNumber value.
        /// </summary>
        /// <value>The inner number.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public int InnerNumber
        {
            get { return GetProperty(InnerNumberProperty); }
            set { SetProperty(InnerNumberProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="NetWeight"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> NetWeightProperty = RegisterProperty<float>(p => p.DisplayNetWeight, string.Empty, 0.0f);

        /// <summary>
        /// Gets or sets the net weight value.
        /// 使用0作为保留的最小重量单位
        /// </summary>
        /// <value>The net weight.</value>
        public float NetWeight
        {
            get { return GetProperty(NetWeightProperty); }
            set { SetProperty(NetWeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the net weight value for display.
        /// 使用0作为保留的最小重量单位
        /// </summary>
        /// <value>The display net weight.</value>
        [System.ComponentModel.DataAnnotations.Range(0, Double.MaxValue, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "NonnegativeRequired")]
        public float DisplayNetWeight
        {
            // NetWeight converts like Weight, but its display rule allows zero, while
            // DisplayWeight must be greater than zero.
            get { return SmartUnit.Instance.GetWeightWithFitAccuacy(NetWeight); }
            set { NetWeight = value / SmartUnit.Instance.CurrentWeightMultiply; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="BearingLevel"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> LoadBearingLevelProperty = RegisterProperty<int>(p => p.BearingLevel, "", 10);
        /// <summary>
        /// Gets the LoadBearingLevel value.
        /// 会强制转换为不大于254。
        /// </summary>
        /// <value>The load bearing level.</value>
        [System.ComponentModel.DataAnnotations.Range(0, 255)]
        public int BearingLevel
        {
            get { return GetProperty(LoadBearingLevelProperty); }
            // Values above 254 are cut to 254 before storing, so the Range(0, 255) check can never
            // see 255. Negative values pass through unchanged and are left to the Range rule.
            set { SetProperty(LoadBearingLevelProperty, Math.Min(254, value)); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="BottomOnly"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> BottomOnlyProperty = RegisterProperty<bool>(p => p.BottomOnly, string.Empty, false);
        /// <summary>
        /// Gets the BottomOnly value.
        /// 是平铺放置的低专用货物。
        /// </summary>
        /// <value>The bottom only.</value>
        public bool BottomOnly
        {
            get { return GetProperty(BottomOnlyProperty); }
            set { SetProperty(BottomOnlyProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="StackCode"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> StackCodeProperty = RegisterProperty<string>(p => p.StackCode);
        /// <summary>
        /// Gets the StackCode value.
        /// 完全匹配的相同堆栈码可以堆栈。
        /// </summary>
        /// <value>The stack code.</value>
        public string StackCode
        {
            get { return GetProperty(StackCodeProperty); }
            set { SetProperty(StackCodeProperty, value); }
        }


        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain0"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain0Property = RegisterProperty<PackConstrain>(p => p.PackConstrain0, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain0 value.
        /// </summary>
        /// <value>The pack constrain0.</value>
        public PackConstrain PackConstrain0
        {
            get { return GetProperty(PackConstrain0Property); }
            private set { SetProperty(PackConstrain0Property, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain1"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain1Property = RegisterProperty<PackConstrain>(p => p.PackConstrain1, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain1 value.
        /// </summary>
        /// <value>The pack constrain1.</value>
        public PackConstrain PackConstrain1
        {
            get { return GetProperty(PackConstrain1Property); }
            private set { SetProperty(PackConstrain1Property, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain2"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain2Property = RegisterProperty<PackConstrain>(p => p.PackConstrain2, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain2 value.
        /// </summary>
        /// <value>The pack constrain2.</value>
        public PackConstrain PackConstrain2
        {
            get { return GetProperty(PackConstrain2Property); }
            private set { SetProperty(PackConstrain2Property, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain3"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain3Property = RegisterProperty<PackConstrain>(p => p.PackConstrain3, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain3 value.
        /// </summary>
        /// <value>The pack constrain3.</value>
        public PackConstrain PackConstrain3
        {
            get { return GetProperty(PackConstrain3Property); }
            private set { SetProperty(PackConstrain3Property, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain4"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain4Property = RegisterProperty<PackConstrain>(p => p.PackConstrain4, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain4 value.
        /// </summary>
        /// <value>The pack constrain4.</value>
        public PackConstrain PackConstrain4
        {
            get { return GetProperty(PackConstrain4Property); }
            private set { SetProperty(PackConstrain4Property, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PackConstrain5"/> property.
        /// </summary>
        public static readonly PropertyInfo<PackConstrain> PackConstrain5Property = RegisterProperty<PackConstrain>(p => p.PackConstrain5, RelationshipTypes.Child);
        /// <summary>
        /// Gets the PackConstrain5 value.
        /// </summary>
        /// <value>The pack constrain5.</value>
        public PackConstrain PackConstrain5
        {
            get { return GetProperty(PackConstrain5Property); }
            private set { SetProperty(PackConstrain5Property, value); }
        }

        /// <summary>
        /// Gets the pack constrains.
        /// </summary>
        /// <value>The pack constrains.</value>
        public PackConstrain[] PackConstrains
        {
            // A new array is built on every read, so writing into it does not replace the child
            // objects.
            get { return new PackConstrain[] { PackConstrain0, PackConstrain1, PackConstrain2, PackConstrain3, PackConstrain4, PackConstrain5 }; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="TypeRef"/> property.
        /// </summary>
        public static readonly PropertyInfo<Guid> TypeRefProperty = RegisterProperty<Guid>(p => p.TypeRef);
        /// <summary>
        /// Gets or sets the TypeRefare value.
        /// 在相似度分析中，通过深拷贝创建的实例中对应的类型参考将带有实施深拷贝出来的ID 类型标识符。这时保存需要浅拷贝类型。
        /// </summary>
        /// <value>The type ref.</value>
        public Guid TypeRef
        {
            get { return GetProperty(TypeRefProperty); }
            set { SetProperty(TypeRefProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Quantity"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> QuantityProperty = RegisterProperty<int>(p => p.Quantity, string.Empty, 100);
        /// <summary>
        /// Gets or sets the quantity value.
        /// </summary>
        /// <value>The quantity.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public int Quantity
        {
            get { return GetProperty(QuantityProperty); }
            set { SetProperty(QuantityProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Sequence"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> PackOrderProperty = RegisterProperty<int>(p => p.Sequence);

        /// <summary>
        /// Gets or sets the sequence value.
        /// </summary>
        /// <value>The pack order.</value>
        public int Sequence
        {
            get { return GetProperty(PackOrderProperty); }
            set { SetProperty(PackOrderProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Cost"/> property.
        /// </summary>
        public static readonly PropertyInfo<float> CostProperty = RegisterProperty<float>(p => p.Cost);
        /// <summary>
        /// Gets the Cost value.
        /// </summary>
        /// <value>The cost.</value>
        public float Cost
        {
            get { return GetProperty(CostProperty);}
            set { SetProperty(CostProperty, value); }
        }
        /// <summary>
        /// Maintains metadata about <see cref="Priority"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> PriorityProperty = RegisterProperty<int>(p => p.Priority);
        /// <summary>
        /// Gets the Priority value.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
        {
            get { return GetProperty(PriorityProperty); }
            set { SetProperty(PriorityProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="QuantityInSuite"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> QuantityInSuiteProperty = RegisterProperty<int>(p => p.QuantityInSuite, string.Empty, 1);
        /// <summary>
        /// Gets or sets the QuantityInSuite value.
        /// </summary>
        /// <value>The quantity in suite.</value>
        [LoadMaster.BusinessObject.Rules.MustGreaterThanZero]
        public int QuantityInSuite
        {
            get { return GetProperty(QuantityInSuiteProperty); }
            set { SetProperty(QuantityInSuiteProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="SuiteName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> SuiteNameProperty = RegisterProperty<string>(p => p.SuiteName);
        /// <summary>
        /// Gets the SuiteName value.
        /// </summary>
        /// <value>The name of the suite.</value>
        public string SuiteName
        {
            get { return GetProperty(SuiteNameProperty);}
            set { SetProperty(SuiteNameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="GroupName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> GroupNameProperty = RegisterProperty<string>(p => p.GroupName);
        /// <summary>
        /// Gets the GroupName value.
        /// </summary>
        /// <value>The name of the group.</value>
        public string GroupName
        {
            get { return GetProperty(GroupNameProperty); }
            set { SetProperty(GroupNameProperty, value); }
        }


        /// <summary>Gets the upcase define.
        /// </summary>
        /// <value>The upcase define.</value>
        public string UpcaseDefine
        {
            get
            {
                // Only the three listed interim modes get a fixed localized text; any other mode
                // falls back to UpcaseName. For PointPalletOrBox the container name is appended
                // directly, so a null name adds nothing.
                if (CaseInterim == InterimCaseMode.PackDirectly)
                    return ApplicationStrings.InterimCaseMode_PackDirectly;
                else if (CaseInterim == InterimCaseMode.AutoSelectPalletOrBox)
                    return ApplicationStrings.InterimCaseMode_AutoUsePalletOrBox;
                else if (CaseInterim == InterimCaseMode.PointPalletOrBox)
                    return ApplicationStrings.InterimCaseMode_PointPalletOrBox + this.PointedContainerName;
                else
                    return UpcaseName;
            }
        }

        /// <summary>
        /// Maintains metadata about <see cref="CaseInterim"/> property.
        /// </summary>
        public static readonly PropertyInfo<InterimCaseMode> CaseInterimProperty = RegisterProperty<InterimCaseMode>(p => p.CaseInterim);
        /// <summary>
        /// Gets the CaseInterim value.
        /// </summary>
        /// <value>The interim case mode.</value>
        public InterimCaseMode CaseInterim
        {
            get { return GetProperty(CaseInterimProperty); }
            set { SetProperty(CaseInterimProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="PointedContainerName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> PointedContainerNameProperty = RegisterProperty<string>(p => p.PointedContainerName);
        /// <summary>
        /// Gets the PointedContainerName value.
        /// </summary>
        /// <value>The name of the pointed container.</value>
        public string PointedContainerName
        {
            get { return GetProperty(PointedContainerNameProperty); }
            set { SetProperty(PointedContainerNameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="UpcaseName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> UpcaseNameProperty = RegisterProperty<string>(p => p.UpcaseName);
        /// <summary>
        /// Gets the UpcaseName value.
        /// </summary>
        /// <value>The name of the upcase.</value>
        public string UpcaseName
        {
            get { return GetProperty(UpcaseNameProperty); }
            set { SetProperty(UpcaseNameProperty, value); }
        }       

        /// <summary>
        /// Maintains metadata about <see cref="PreferUnitLoad"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> PreferUnitLoadProperty = RegisterProperty<bool>(p => p.PreferUnitLoad);
        /// <summary>
        /// Gets the PreferUnitLoad value.
        /// </summary>
        /// <value><c>true</c> if [prefer unit load]; otherwise, <c>false</c>.</value>
        public bool PreferUnitLoad
        {
            get { return GetProperty(PreferUnitLoadProperty); }
            set { SetProperty(PreferUnitLoadProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="RemainderDeal"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> RemainderDealProperty = RegisterProperty<int>(p => p.RemainderDeal);

        /// <summary>
        /// Gets the RemainderDeal value.
        /// </summary>
        /// <value>The remainder deal.</value>
        public RemanderDealManner RemainderDeal
        {
            // RemainderDeal is stored as int and converted on each get and set, so the DTO and the
            // property share the same integer code.
            get { return GetPropertyConvert<int, RemanderDealManner>(RemainderDealProperty); }
            set { SetPropertyConvert<int, RemanderDealManner>(RemainderDealProperty, value); }
        }


        /// <summary>
        /// Gets the package volume.
        /// </summary>
        /// <value>The package volume.</value>
        public float UnitVolume
        {
            // Volume is in stored base units, not display units, because it reads the raw backing
            // fields. For 2 x 3 x 4 it gives 24.
            get { return ReadProperty<float>(PackingGoods.LengthProperty) *
                ReadProperty<float>(PackingGoods.WidthProperty) *
                ReadProperty<float>(PackingGoods.HeightProperty); }
        }

        /// <summary>
        /// Gets the total volume.
        /// </summary>
        /// <value>The total volume.</value>
        public float TotalVolume
        {
            // TotalVolume multiplies by the raw quantity. A quantity of 100 with a unit volume of
            // 24 gives 2400.
            get { return UnitVolume * ReadProperty<int>(PackingGoods.QuantityProperty); }
        }


        /// <summary>
        /// Gets the total weight.
        /// </summary>
        /// <value>The total weight.</value>
        public float TotalWeight
        {
            // Unlike TotalVolume, this uses the display weight, so the total is in display units.
            // A display weight of 5 with a quantity of 100 gives 500.
            get { return DisplayWeight * Quantity; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The string form is the ID, so two lines with the same name still show distinct
            // texts.
            return this.ID.ToString();
        }

        #endregion



        #region Factory Methods

        /// <summary>
        /// Adds the object authorization rules.
        /// </summary>
        public static void AddObjectAuthorizationRules()
        {
        }

        /// <summary>
        /// Creates a PackwingGoods object from the given goods type.
        /// </summary>
        /// <returns>A reference to the created <see cref="PackingGoods"/> object.</returns>
        public static PackingGoods CreateNewPackingGoods(GoodsType gt)
        {
            // Child_Create runs first, filling default constraints from the system configuration;
            // GetData then overwrites them from the goods type.
            var obj = DataPortal.CreateChild<PackingGoods>();
            // Quantity is not copied from the type, so the new line keeps the default of 1.
            obj.GetData(gt);

            return obj;
        }

        /// <summary>
        /// Creates a PackwingGoods object.
        /// </summary>
        /// <returns>A reference to the created <see cref="PackingGoods"/> object.</returns>
        public static PackingGoods CreateNewPackingGoods()
        {
            return DataPortal.CreateChild<PackingGoods>();
        }

        /// <summary>
        /// Creates new empty object.
        /// </summary>
        /// <returns></returns>
        public static PackingGoods CreateNewEmptyObj()
        {
            // The private constructor builds the six constraints with
            // PackConstrain.CreateNewEmptyObj instead of reading the system configuration, so this
            // path works without configuration.
            return new PackingGoods();
        }

        /// <summary>
        /// Creates a new <see cref="PackingGoods"/> object, by
        /// automatically assigning it a new unique id.
        /// </summary>
        private PackingGoods()
        {
            // Bypassing checks lets the defaults be set without running rules or raising change
            // notices for each field.
            using (BypassPropertyChecks)
            {
                
                // Each new line gets a fresh ID that is not shared with any source.
                this.ID = Guid.NewGuid();
                this.Quantity = 1;
                this.Length = 1f;
                this.Width = 1f;
                this.Height = 1f;
                this.Weight = 1f;
                this.BottomOnly = false;
                this.BearingLevel = 10;
                this.InnerNumber = 1;
                this.NetWeight = 1f;
                this.CaseType = CaseTypes.Carton;
                this.StackCode = string.Empty;
                // TypeRef starts as a new random Guid, so a fresh line refers to no known goods
                // type until GetData(GoodsType) or a fetch assigns one.
                this.TypeRef = Guid.NewGuid();
                this.PackConstrain0 = PackConstrain.CreateNewEmptyObj(0);
                this.PackConstrain1 = PackConstrain.CreateNewEmptyObj(1);
                this.PackConstrain2 = PackConstrain.CreateNewEmptyObj(2);
                this.PackConstrain3 = PackConstrain.CreateNewEmptyObj(3);
                this.PackConstrain4 = PackConstrain.CreateNewEmptyObj(4);
                this.PackConstrain5 = PackConstrain.CreateNewEmptyObj(5);
            }

            // Marking as child means the object is saved through its parent task, not on its own.
            MarkAsChild();
        }

        /// <summary>
        /// Creates a <see cref="PackingGoods"/> object with the given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>A reference to the created <see cref="PackingGoods"/> object.</returns>
        public static PackingGoods CreateNewPackingGoods(Guid id)
        {
            return DataPortal.CreateChild<PackingGoods>(id);
        }

        /// <summary>
        /// Initializes a new child object with a new unique id
        /// and the default pack constrains from the system configuration.
        /// </summary>
        protected override void Child_Create()
        {
            // The configuration must hold at least six PackConstrainDto entries, one per
            // orientation index 0 to 5. A shorter array throws IndexOutOfRangeException, and a
            // wrong value type makes the cast throw.
            var configs = (PackConstrainDto[])SysConfig.GetSysConfig(SysConfigItemKeys.DefaultPackConstrain.ToString()).ConfigValue;
            using (BypassPropertyChecks)
            {

                this.ID = Guid.NewGuid();
                this.Quantity = 1;
                this.Length = 1f;
                this.Width = 1f;
                this.Height = 1f;
                this.Weight = 1f;
                this.BottomOnly = false;
                this.BearingLevel = 10;
                this.InnerNumber = 1;
                this.NetWeight = 1f;
                this.CaseType = CaseTypes.Carton;
                this.StackCode = string.Empty;
                this.TypeRef = Guid.NewGuid();
                // The index passed to CreateChild is the orientation slot; it must match the
                // property number and the config entry used next.
                this.PackConstrain0 = DataPortal.CreateChild<PackConstrain>(0);
                this.PackConstrain0.GetData(configs[0]);
                this.PackConstrain1 = DataPortal.CreateChild<PackConstrain>(1);
                this.PackConstrain1.GetData(configs[1]);
                this.PackConstrain2 = DataPortal.CreateChild<PackConstrain>(2);
                this.PackConstrain2.GetData(configs[2]);
                this.PackConstrain3 = DataPortal.CreateChild<PackConstrain>(3);
                this.PackConstrain3.GetData(configs[3]);
                this.PackConstrain4 = DataPortal.CreateChild<PackConstrain>(4);
                this.PackConstrain4.GetData(configs[4]);
                this.PackConstrain5 = DataPortal.CreateChild<PackConstrain>(5);
                this.PackConstrain5.GetData(configs[5]);
            }
            // The base call runs last, so the rules check sees all defaults and constraints
            // already set.
            base.Child_Create();
        }

        /// <summary>
        /// Initializes a new child object with the given id.
        /// </summary>
        /// <param name="id">The id parameter.</param>
        private void Child_Create(Guid id)
        {
            // The ID is set after Child_Create because Child_Create always assigns a new Guid,
            // which would otherwise overwrite the given id.
            Child_Create();
            // This assignment runs outside BypassPropertyChecks, but ID uses LoadProperty, which
            // does not run rules.
            this.ID = id;
        }

        #endregion

        #region 获得、使用和更新数据
        /// <summary>
        /// Converts this object to a data transfer object.
        /// </summary>
        /// <returns>The data transfer object.</returns>
        internal PackingGoodsDto ToDtoData()
        {
            return new PackingGoodsDto()
            {
                ID = this.ID,
                GoodsName = this.Name,
                Description = this.Description,
                Quantity = this.Quantity,
                Sequence = this.Sequence,

                BottomOnly = this.BottomOnly,
                Cost = this.Cost,
                Priority = this.Priority,
                SuiteName = this.SuiteName,
                QuantityInSuite = this.QuantityInSuite,
                GroupName = this.GroupName,
                InterimCase = (int)this.CaseInterim,
                UpcaseName = this.UpcaseName,
                PreferUnitLoad = this.PreferUnitLoad,
                RemainderDeal = (int)this.RemainderDeal,
                PointedContainerName = this.PointedContainerName,
                TypeRef = this.TypeRef,

                // goods config
                Shape = this.Shape,
                Length = this.Length,
                Width = this.Width,
                Height = this.Height,
                Weight = this.Weight,
                Color = this.GColor,
                BearingLevel = this.BearingLevel,
                InnerNumber = this.InnerNumber,
                NetWeight = this.NetWeight,
                CaseType = (int)this.CaseType,
                StackCode = this.StackCode,

                C0Allow = this.PackConstrain0.Allow,
                C0Support = this.PackConstrain0.Support,
                C0MaxLayer = this.PackConstrain0.MaxLayer,
                C0MaxNoSupportRatio = this.PackConstrain0.MaxOverhang,

                C1Allow = this.PackConstrain1.Allow,
                C1Support = this.PackConstrain1.Support,
                C1MaxLayer = this.PackConstrain1.MaxLayer,
                C1MaxNoSupportRatio = this.PackConstrain1.MaxOverhang,

                C2Allow = this.PackConstrain2.Allow,
                C2Support = this.PackConstrain2.Support,
                C2MaxLayer = this.PackConstrain2.MaxLayer,
                C2MaxNoSupportRatio = this.PackConstrain2.MaxOverhang,

                C3Allow = this.PackConstrain3.Allow,
                C3Support = this.PackConstrain3.Support,
                C3MaxLayer = this.PackConstrain3.MaxLayer,
                C3MaxNoSupportRatio = this.PackConstrain3.MaxOverhang,

                C4Allow = this.PackConstrain4.Allow,
                C4Support = this.PackConstrain4.Support,
                C4MaxLayer = this.PackConstrain4.MaxLayer,
                C4MaxNoSupportRatio = this.PackConstrain4.MaxOverhang,

                C5Allow = this.PackConstrain5.Allow,
                C5Support = this.PackConstrain5.Support,
                C5MaxLayer = this.PackConstrain5.MaxLayer,
                C5MaxNoSupportRatio = this.PackConstrain5.MaxOverhang,
            };
        }

        /// <summary>
        /// 使用Dto数据设置本对象的数据，并检查业务规则。
        /// </summary>
        /// <param name="data">The data.</param>
        internal void GetData(PackingGoodsDto data)
        {
            // GetData loads from a DTO like Child_Fetch but does not copy LastChanged, so
            // TimeStamp keeps its old value; the next Child_Update sends that stamp.
            using (BypassPropertyChecks)
            {
                this.ID = data.ID;
                this.Name = data.GoodsName;
                this.Description = data.Description;
                this.Quantity = data.Quantity;
                this.Sequence = data.Sequence;

                this.BottomOnly = data.BottomOnly;
                this.Priority = data.Priority;
                this.Cost = data.Cost;
                this.SuiteName = data.SuiteName;
                this.QuantityInSuite = data.QuantityInSuite;
                this.GroupName = data.GroupName;
                this.CaseInterim = (InterimCaseMode)data.InterimCase;
                this.UpcaseName = data.UpcaseName;
                this.RemainderDeal = (RemanderDealManner)data.RemainderDeal;
                this.PointedContainerName = data.PointedContainerName;
                this.PreferUnitLoad = data.PreferUnitLoad;
                // A DTO without a type reference gives Guid.Empty, not a new Guid.
                this.TypeRef = data.TypeRef.GetValueOrDefault();
                // The 254 cap in the BearingLevel setter still applies here, so a stored 255 loads
                // as 254.
                this.BearingLevel = data.BearingLevel;

                this.Shape = data.Shape;
                this.Length = data.Length;
                this.Width = data.Width;
                this.Height = data.Height;
                this.Weight = data.Weight;
                this.GColor = data.Color;
                this.InnerNumber = data.InnerNumber;
                this.NetWeight = data.NetWeight;

                this.CaseType = (CaseTypes)data.CaseType;
                this.StackCode = data.StackCode;
                // The constraints are replaced by newly fetched children, not updated in place, so
                // any existing references to the old objects no longer belong to this line.
                this.PackConstrain0 = DataPortal.FetchChild<PackConstrain>(0, data.C0Allow, data.C0Support, data.C0MaxLayer, data.C0MaxNoSupportRatio);
                this.PackConstrain1 = DataPortal.FetchChild<PackConstrain>(1, data.C1Allow, data.C1Support, data.C1MaxLayer, data.C1MaxNoSupportRatio);
                this.PackConstrain2 = DataPortal.FetchChild<PackConstrain>(2, data.C2Allow, data.C2Support, data.C2MaxLayer, data.C2MaxNoSupportRatio);
                this.PackConstrain3 = DataPortal.FetchChild<PackConstrain>(3, data.C3Allow, data.C3Support, data.C3MaxLayer, data.C3MaxNoSupportRatio);
                this.PackConstrain4 = DataPortal.FetchChild<PackConstrain>(4, data.C4Allow, data.C4Support, data.C4MaxLayer, data.C4MaxNoSupportRatio);
                this.PackConstrain5 = DataPortal.FetchChild<PackConstrain>(5, data.C5Allow, data.C5Support, data.C5MaxLayer, data.C5MaxNoSupportRatio);

                // Rules are checked once at the end, after all fields are loaded, so cross-field
                // rules see a complete object.
                BusinessRules.CheckRules();
            }
        }

        /// <summary>
        /// 使用Dto数据，设置Dto为DependencyObject数据。
        /// </summary>
        /// <param name="data">The data.</param>
        private void Child_Fetch(PackingGoodsDto data)
        {
            // Fetch copies every field from the DTO, including the timestamp, and does not run
            // rules.
            using (BypassPropertyChecks)
            {
                this.ID = data.ID;
                this.Name = data.GoodsName;
                this.Description = data.Description;
                this.Quantity = data.Quantity;
                this.Sequence = data.Sequence;

                this.BottomOnly = data.BottomOnly;
                this.Priority = data.Priority;
                this.Cost = data.Cost;
                this.SuiteName = data.SuiteName;
                this.QuantityInSuite = data.QuantityInSuite;
                this.GroupName = data.GroupName;
                this.CaseInterim = (InterimCaseMode)data.InterimCase;
                this.UpcaseName = data.UpcaseName;
                this.RemainderDeal = (RemanderDealManner)data.RemainderDeal;
                this.PointedContainerName = data.PointedContainerName;
                this.PreferUnitLoad = data.PreferUnitLoad;
                this.TypeRef = data.TypeRef.GetValueOrDefault();
                this.BearingLevel = data.BearingLevel;

                this.Shape = data.Shape;
                this.Length = data.Length;
                this.Width = data.Width;
                this.Height = data.Height;
                this.Weight = data.Weight;
                this.GColor = data.Color;
                this.InnerNumber = data.InnerNumber;
                this.NetWeight = data.NetWeight;

                this.CaseType = (CaseTypes)data.CaseType;
                this.StackCode = data.StackCode;
                this.PackConstrain0 = DataPortal.FetchChild<PackConstrain>(0, data.C0Allow, data.C0Support, data.C0MaxLayer, data.C0MaxNoSupportRatio);
                this.PackConstrain1 = DataPortal.FetchChild<PackConstrain>(1, data.C1Allow, data.C1Support, data.C1MaxLayer, data.C1MaxNoSupportRatio);
                this.PackConstrain2 = DataPortal.FetchChild<PackConstrain>(2, data.C2Allow, data.C2Support, data.C2MaxLayer, data.C2MaxNoSupportRatio);
                this.PackConstrain3 = DataPortal.FetchChild<PackConstrain>(3, data.C3Allow, data.C3Support, data.C3MaxLayer, data.C3MaxNoSupportRatio);
                this.PackConstrain4 = DataPortal.FetchChild<PackConstrain>(4, data.C4Allow, data.C4Support, data.C4MaxLayer, data.C4MaxNoSupportRatio);
                this.PackConstrain5 = DataPortal.FetchChild<PackConstrain>(5, data.C5Allow, data.C5Support, data.C5MaxLayer, data.C5MaxNoSupportRatio);
                // The stored timestamp is kept so the next update sends it back in LastChanged.
                this.TimeStamp = data.LastChanged;
            }

        }

        /// <summary>
        /// Inserts the specified task.
        /// </summary>
        /// <param name="task">The task.</param>
        private void Child_Insert(LoadingTask task)
        {
            // Both overloads store the owning task's ID as TaskRef on the saved row.
            Child_Insert(task.ID);
        }

        /// <summary>
        /// Inserts using the specified task's id.
        /// </summary>
        /// <param name="taskRef">The task's id.</param>
        private void Child_Insert(Guid taskRef)
        {
            using (var ctx = DalFactory.GetManager())
            {
                var dal = ctx.GetProvider<IPackingGoodsDal>();
                using (BypassPropertyChecks)
                {
                    var dto = new PackingGoodsDto()
                    {
                        TaskRef = taskRef,
                        ID = this.ID,
                        GoodsName = this.Name,
                        Description = this.Description,
                        Quantity = this.Quantity,
                        Sequence = this.Sequence,

                        BottomOnly = this.BottomOnly,
                        Cost = this.Cost,
                        Priority = this.Priority,
                        SuiteName = this.SuiteName,
                        QuantityInSuite = this.QuantityInSuite,
                        GroupName = this.GroupName,
                        InterimCase = (int)this.CaseInterim,
                        UpcaseName = this.UpcaseName,
                        PreferUnitLoad = this.PreferUnitLoad,
                        RemainderDeal = (int)this.RemainderDeal,
                        PointedContainerName = this.PointedContainerName,
                        TypeRef = this.TypeRef,

                        // goods config
                        Shape = this.Shape,
                        Length = this.Length,
                        Width = this.Width,
                        Height = this.Height,
                        Weight = this.Weight,
                        Color = this.GColor,
                        BearingLevel = this.BearingLevel,
                        InnerNumber = this.InnerNumber,
                        NetWeight = this.NetWeight,
                        StackCode = this.StackCode,
                        CaseType = (int)this.CaseType,

                        C0Allow = this.PackConstrain0.Allow,
                        C0Support = this.PackConstrain0.Support,
                        C0MaxLayer = this.PackConstrain0.MaxLayer,
                        C0MaxNoSupportRatio = this.PackConstrain0.MaxOverhang,

                        C1Allow = this.PackConstrain1.Allow,
                        C1Support = this.PackConstrain1.Support,
                        C1MaxLayer = this.PackConstrain1.MaxLayer,
                        C1MaxNoSupportRatio = this.PackConstrain1.MaxOverhang,

                        C2Allow = this.PackConstrain2.Allow,
                        C2Support = this.PackConstrain2.Support,
                        C2MaxLayer = this.PackConstrain2.MaxLayer,
                        C2MaxNoSupportRatio = this.PackConstrain2.MaxOverhang,

                        C3Allow = this.PackConstrain3.Allow,
                        C3Support = this.PackConstrain3.Support,
                        C3MaxLayer = this.PackConstrain3.MaxLayer,
                        C3MaxNoSupportRatio = this.PackConstrain3.MaxOverhang,

                        C4Allow = this.PackConstrain4.Allow,
                        C4Support = this.PackConstrain4.Support,
                        C4MaxLayer = this.PackConstrain4.MaxLayer,
                        C4MaxNoSupportRatio = this.PackConstrain4.MaxOverhang,

                        C5Allow = this.PackConstrain5.Allow,
                        C5Support = this.PackConstrain5.Support,
                        C5MaxLayer = this.PackConstrain5.MaxLayer,
                        C5MaxNoSupportRatio = this.PackConstrain5.MaxOverhang,
                    };
                    // Insert fills LastChanged on the DTO, and that value becomes the new
                    // timestamp.
                    dal.Insert(dto);
                    // The timestamp is read back after the insert so a later update sends the
                    // current value.
                    this.TimeStamp = dto.LastChanged;
                }
                // 调用这个方法启用带有新的子对象信息的更新操作。
                FieldManager.UpdateChildren(this);
            }
        }

        /// <summary>
        /// Updates in the database as a child object.
        /// </summary>
        /// <param name="task">The task.</param>
        private void Child_Update(LoadingTask task)
        {
            // Both overloads store the owning task's ID as TaskRef on the saved row.
            Child_Update(task.ID);
        }

        /// <summary>
        /// Updates in the database as a child object.
        /// </summary>
        /// <param name="taskRef">The task's id.</param>
        private void Child_Update(Guid taskRef)
        {
            using (var ctx = DalFactory.GetManager())
            {
                var dal = ctx.GetProvider<IPackingGoodsDal>();
                using (BypassPropertyChecks)
                {
                    var dto = new PackingGoodsDto()
                    {
                        TaskRef = taskRef,
                        ID = this.ID,
                        GoodsName = this.Name,
                        Description = this.Description,
                        Quantity = this.Quantity,
                        Sequence = this.Sequence,

                        BottomOnly = this.BottomOnly,
                        Cost = this.Cost,
                        Priority = this.Priority,
                        SuiteName = this.SuiteName,
                        QuantityInSuite = this.QuantityInSuite,
                        GroupName = this.GroupName,
                        InterimCase = (int)this.CaseInterim,
                        UpcaseName = this.UpcaseName,
                        PreferUnitLoad = this.PreferUnitLoad,
                        RemainderDeal = (int)this.RemainderDeal,
                        PointedContainerName = this.PointedContainerName,
                        TypeRef = this.TypeRef,

                        // goods config
                        Shape = this.Shape,
                        Length = this.Length,
                        Width = this.Width,
                        Height = this.Height,
                        Weight = this.Weight,
                        Color = this.GColor,
                        BearingLevel = this.BearingLevel,
                        InnerNumber = this.InnerNumber,
                        NetWeight = this.NetWeight,
                        CaseType = (int)this.CaseType,
                        StackCode = this.StackCode,
                        C0Allow = this.PackConstrain0.Allow,
                        C0Support = this.PackConstrain0.Support,
                        C0MaxLayer = this.PackConstrain0.MaxLayer,
                        C0MaxNoSupportRatio = this.PackConstrain0.MaxOverhang,

                        C1Allow = this.PackConstrain1.Allow,
                        C1Support = this.PackConstrain1.Support,
                        C1MaxLayer = this.PackConstrain1.MaxLayer,
                        C1MaxNoSupportRatio = this.PackConstrain1.MaxOverhang,

                        C2Allow = this.PackConstrain2.Allow,
                        C2Support = this.PackConstrain2.Support,
                        C2MaxLayer = this.PackConstrain2.MaxLayer,
                        C2MaxNoSupportRatio = this.PackConstrain2.MaxOverhang,

                        C3Allow = this.PackConstrain3.Allow,
                        C3Support = this.PackConstrain3.Support,
                        C3MaxLayer = this.PackConstrain3.MaxLayer,
                        C3MaxNoSupportRatio = this.PackConstrain3.MaxOverhang,

                        C4Allow = this.PackConstrain4.Allow,
                        C4Support = this.PackConstrain4.Support,
                        C4MaxLayer = this.PackConstrain4.MaxLayer,
                        C4MaxNoSupportRatio = this.PackConstrain4.MaxOverhang,

                        C5Allow = this.PackConstrain5.Allow,
                        C5Support = this.PackConstrain5.Support,
                        C5MaxLayer = this.PackConstrain5.MaxLayer,
                        C5MaxNoSupportRatio = this.PackConstrain5.MaxOverhang,
                        LastChanged = TimeStamp,
                    };
                    // The old TimeStamp goes out in LastChanged and the DAL writes a fresh one
                    // back into the DTO.
                    dal.Update(dto);
                    // Without reading back the new stamp, the next update would send an outdated
                    // one.
                    this.TimeStamp = dto.LastChanged;
                }
                // 调用这个方法启用带有新的子对象信息的更新操作。
                FieldManager.UpdateChildren(this);
            }
        }

        /// <summary>
        /// Deletes the DependencyObject from database.
        /// </summary>
        /// <param name="task">The task.</param>
        private void Child_DeleteSelf(LoadingTask task)
        {
            using (var ctx = DalFactory.GetManager())
            {
                // Only the ID is used for the delete; the task argument is not read.
                ctx.GetProvider<IPackingGoodsDal>().Delete(ReadProperty<Guid>(PackingGoods.IDProperty));
            }
        }

        /// <summary>
        /// Restores the delete.
        /// </summary>
        internal void RestoreDelete()
        {
            // Restores a line marked for deletion while it is still held by its parent list.
            this.UnDelete();
        }
        #endregion

        /// <summary>
        /// Gets the data.
        /// 获得参考ID及相关的参数。
        /// 关联到另外一个类型
        /// </summary>
        /// <param name="gt">The gt.</param>
        public void GetData(GoodsType gt)
        {
            using (BypassPropertyChecks)
            {
                // Copies settings from the goods type but not quantity, ID, sequence or timestamp;
                // the line keeps its own identity.
                this.Name = gt.Name;
                this.Description = gt.Description;
                this.Shape = gt.Shape;
                this.Length = gt.Length;
                this.Width = gt.Width;
                this.Height = gt.Height;
                this.Weight = gt.Weight;
                this.GColor = gt.Color;
                this.BearingLevel = gt.BearingLevel;
                this.BottomOnly = gt.BottomOnly;
                this.StackCode = gt.StackCode;

                // Constraint values are set on the existing children, so those children must
                // already exist, as after Child_Create or the constructor.
                this.PackConstrain0.Allow = gt.PackConstrain0.Allow;
                this.PackConstrain0.Support = gt.PackConstrain0.Support;
                this.PackConstrain0.MaxLayer = gt.PackConstrain0.MaxLayer;
                this.PackConstrain0.MaxOverhang = gt.PackConstrain0.MaxOverhang;

                this.PackConstrain1.Allow = gt.PackConstrain1.Allow;
                this.PackConstrain1.Support = gt.PackConstrain1.Support;
                this.PackConstrain1.MaxLayer = gt.PackConstrain1.MaxLayer;
                this.PackConstrain1.MaxOverhang = gt.PackConstrain1.MaxOverhang;

                // 限制方向约束组2。
                this.PackConstrain2.Allow = gt.PackConstrain2.Allow;
                this.PackConstrain2.Support = gt.PackConstrain2.Support;
                this.PackConstrain2.MaxLayer = gt.PackConstrain2.MaxLayer;
                this.PackConstrain2.MaxOverhang = gt.PackConstrain2.MaxOverhang;

                this.PackConstrain3.Allow = gt.PackConstrain3.Allow;
                this.PackConstrain3.Support = gt.PackConstrain3.Support;
                this.PackConstrain3.MaxLayer = gt.PackConstrain3.MaxLayer;
                this.PackConstrain3.MaxOverhang = gt.PackConstrain3.MaxOverhang;

                this.PackConstrain4.Allow = gt.PackConstrain4.Allow;
                this.PackConstrain4.Support = gt.PackConstrain4.Support;
                this.PackConstrain4.MaxLayer = gt.PackConstrain4.MaxLayer;
                this.PackConstrain4.MaxOverhang = gt.PackConstrain4.MaxOverhang;

                this.PackConstrain5.Allow = gt.PackConstrain5.Allow;
                this.PackConstrain5.Support = gt.PackConstrain5.Support;
                this.PackConstrain5.MaxLayer = gt.PackConstrain5.MaxLayer;
                this.PackConstrain5.MaxOverhang = gt.PackConstrain5.MaxOverhang;

                this.InnerNumber = gt.InnerNumber;
                this.NetWeight = gt.NetWeight;
                // TypeRef points to the source goods type, while ID stays this line's own.
                this.TypeRef = gt.ID;
                // 数量，- 这个类仅用于配置打包品的特性，而没有数量。

                BusinessRules.CheckRules();
            }
        }

        #region Overrides


        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
        }

        /// <summary>
        /// Overrides the on child changed.
        /// </summary>
        /// <param name="e">The <see cref="Csla.Core.ChildChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Only constraint children trigger the checks; other child changes are ignored here.
            if(e.ChildObject is PackConstrain)
            {
                // All six constraint properties are re-checked, because one orientation's change
                // can affect rules on the others.
                BusinessRules.CheckRules(PackConstrain0Property);
                BusinessRules.CheckRules(PackConstrain1Property);
                BusinessRules.CheckRules(PackConstrain2Property);
                BusinessRules.CheckRules(PackConstrain3Property);
                BusinessRules.CheckRules(PackConstrain4Property);
                BusinessRules.CheckRules(PackConstrain5Property);

                // Raised so bindings to the PackConstrains array refresh, since the array has no
                // property of its own.
                OnPropertyChanged("PackConstrains");
            }
        }
        #endregion
    }
}
