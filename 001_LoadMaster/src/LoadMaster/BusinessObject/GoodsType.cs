/*
 * Defines an editable CSLA child object for one kind of goods: its name, size, weight, colour,
 * case data, stacking settings and six packing constraints, one per orientation index 0–5. New
 * objects start from fixed defaults, and their constraints come from a cached or system-configured
 * array of six PackConstrainDto entries. Stored objects load from a flat GoodsTypeDto whose C0…C5
 * columns become the six constraint children. Three GetData overloads copy values from
 * PackingGoods, another GoodsType or a PackedUnit, and each ends by re-running the business rules.
 * Insert, update and delete go through the DAL manager and then let the data portal save the
 * constraint children.
 */
namespace LoadMaster.BusinessObject
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Csla;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using LoadMaster.BusinessObject.Rules;
    using LoadMaster.DataAccess;
    using LoadMaster.Localization;

    /// <summary>
    /// Holds its values in CSLA managed fields registered in the static constructor. Each size or
    /// weight has a stored value plus a Display property that converts it through SmartUnit for
    /// editing.
    /// </summary>
    [Serializable]
    public class GoodsType : BusinessBase<GoodsType>
    {
        #region Overrides of BusinessBase<GoodsType>

        /// <summary>Returns a <see cref="T:System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="T:System.String"/> that represents this instance.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Uses the Guid's default hyphenated text, so two objects with the same name but
            // different IDs still print differently.
            return ID.ToString();
        }

        /// <summary>
        /// 	Allows the object to add its own business rules.
        /// </summary>
        /// <remarks>
        /// Called by the constructor, this method should be overridden in any
        /// class that implements business rules for itself.
        /// </remarks>
        /// <summary>
        /// The list the goods type belongs to, if any.
        /// </summary>
        internal GoodsTypeList ParentList
        {
            // Yields null when the object has no parent, or when its parent is some other kind of
            // collection.
            get { return Parent as GoodsTypeList; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void AddBusinessRules()
        {
            // The base call comes first so that rules built into the framework are registered
            // before the uniqueness rule.
            base.AddBusinessRules();
            // Attaches the name-uniqueness rule to NameProperty, so it runs whenever Name changes
            // through SetProperty and on each explicit CheckRules call below.
            BusinessRules.AddRule(new GoodsTypeNameMustBeUniqueInLocal(NameProperty));
        }

        #endregion

        #region Component-Designer-supported code

        #region Authorization Rules

        /// <summary>
        /// Adds the object authorization rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void AddObjectAuthorizationRules()
        {
            // CSLA looks for this static method by name and runs it once per type; only Admin and
            // PowerUser may create, edit or delete, and reading is left unrestricted here.
            BusinessRules.AddRule(typeof(GoodsType), new IsInRole(AuthorizationActions.CreateObject, RoleTypes.Admin.ToString(), RoleTypes.PowerUser.ToString()));
            BusinessRules.AddRule(typeof(GoodsType), new IsInRole(AuthorizationActions.EditObject, RoleTypes.Admin.ToString(), RoleTypes.PowerUser.ToString()));
            BusinessRules.AddRule(typeof(GoodsType), new IsInRole(AuthorizationActions.DeleteObject, RoleTypes.Admin.ToString(), RoleTypes.PowerUser.ToString()));
        }

        #endregion

        #endregion

        /// <summary>
        ///     从 <see cref="PackingGoods"/> 对象来创建一个新的 <see cref="GoodsType"/> 子对象。
        /// </summary>
        /// <param name="pg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GoodsType ExtractGoodsType(PackingGoods pg)
        {
            // CreateChild first runs the parameterless Child_Create, so the cached constraint
            // array must exist even though GetData then replaces the ID, the fields and all six
            // constraints with values from pg.
            var t = DataPortal.CreateChild<GoodsType>();
            t.GetData(pg);
            return t;
        }

        /// <summary>
        ///     创建一个新的 <see cref="GoodsType"/> 子对象。
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GoodsType NewGoodsType()
        {
            // Goes through the parameterless Child_Create, which takes its default constraints
            // from ApplicationContext.LocalContext.
            return DataPortal.CreateChild<GoodsType>();
        }

        /// <summary>
        ///     创建一个新的 <see cref="GoodsType"/> 子对象。
        /// </summary>
        /// <param name="id">子对象标识。</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GoodsType NewGoodsType(Guid id)
        {
            // The data portal matches the Guid argument to Child_Create(Guid), which reads its
            // constraints from SysConfig rather than from LocalContext.
            return DataPortal.CreateChild<GoodsType>(id);
        }

        /// <summary>
        ///     存在与否。
        /// </summary>
        /// <param name="name"></param>
        /// <param name="act"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exists(string name, Action<bool> act)
        {
            // Runs asynchronously, so the method returns before act is called; the result arrives
            // in the completion callback.
            DataPortal.BeginExecute(new GoodsTypeExistsCommand(name),
                (o, e) =>
                {
                    // When the command failed, the error is rethrown inside the callback and act
                    // is never called, so callers get no false or true for a failed check.
                    if (e.Error != null)
                    {
                        throw e.Error;
                    }
                    // On success, act receives the command's GoodsTypeExists flag.
                    act(e.Object.GoodsTypeExists);
                });
        }

        /// <summary>
        ///     是否存在重复名称。
        /// </summary>
        /// <param name="name">要检查的名称。</param>
        /// <param name="id">要检查的标识。</param>
        /// <param name="action">操作委托。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckDuplicateNamesInDatabase(string name, Guid id, Action<bool> action)
        {
            // Same asynchronous pattern as Exists, but the command also receives the ID. The
            // callback rethrows any error and otherwise hands Exist to action.
            DataPortal.BeginExecute(new CheckDuplicateGoodsTypeNameInDatabaseCommand(id, name),
                (o, e) =>
                {
                    if (e.Error != null)
                    {
                        throw e.Error;
                    }
                    action(e.Object.Exist);
                });
        }

        /// <summary>
        ///      创建一个新的 <see cref="GoodsType"/> 子对象。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Child_Create()
        {
            // Expects LocalContext to hold an array with at least six entries under the
            // PackConstrain key. A missing entry makes the cast give null, and the indexing below
            // then throws NullReferenceException; a shorter array throws IndexOutOfRangeException.
            LoadMaster.DataAccess.PackConstrainDto[] datasFromCache = (LoadMaster.DataAccess.PackConstrainDto[])ApplicationContext.LocalContext[SysConfigItemKeys.PackConstrain.ToString()];
            // Bypassing property checks lets these defaults be set without authorization or rule
            // runs for each assignment; the rules run once at the end instead.
            using (BypassPropertyChecks)
            {
                ID = Guid.NewGuid();
                // The default name is the localized Random prefix followed by the first six hex
                // digits of the ID in "N" format; for ID 3f2504e0-4f89-… the suffix is "3f2504".
                Name = LoadMaster.Localization.ApplicationStrings.Random + ID.ToString("N").Substring(0, 6);
                Length = 1;
                Width = 1;
                Height = 1;
                Weight = 1;
                BearingLevel = 10;
                BottomOnly = false;
                StackCode = string.Empty;
                InnerNumber = 1;
                NetWeight = 1;
                // Each constraint child gets its orientation index, then copies its settings from
                // the cached DTO at that same index, so index i lands in PackConstrain i.
                PackConstrain0 = DataPortal.CreateChild<PackConstrain>(0);
                PackConstrain0.GetData(datasFromCache[0]);
                PackConstrain1 = DataPortal.CreateChild<PackConstrain>(1);
                PackConstrain1.GetData(datasFromCache[1]);
                PackConstrain2 = DataPortal.CreateChild<PackConstrain>(2);
                PackConstrain2.GetData(datasFromCache[2]);
                PackConstrain3 = DataPortal.CreateChild<PackConstrain>(3);
                PackConstrain3.GetData(datasFromCache[3]);
                PackConstrain4 = DataPortal.CreateChild<PackConstrain>(4);
                PackConstrain4.GetData(datasFromCache[4]);
                PackConstrain5 = DataPortal.CreateChild<PackConstrain>(5);
                PackConstrain5.GetData(datasFromCache[5]);
            }
            // The base call runs first; CheckRules then evaluates every rule once on the fully
            // populated defaults, so any broken rule shows up right away.
            base.Child_Create();
            BusinessRules.CheckRules();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Child_Create(Guid id)
        {
            // Identical to the parameterless Child_Create except for two things: the ID comes from
            // the caller, and the six-entry constraint array is read through
            // SysConfig.GetSysConfig(...).ConfigValue instead of LocalContext.
            LoadMaster.DataAccess.PackConstrainDto[] datasFromCache = (LoadMaster.DataAccess.PackConstrainDto[])SysConfig.GetSysConfig(SysConfigItemKeys.PackConstrain.ToString()).ConfigValue;
            using (BypassPropertyChecks)
            {
                ID = id;
                Name = LoadMaster.Localization.ApplicationStrings.Random + ID.ToString("N").Substring(0, 6);
                Length = 1;
                Width = 1;
                Height = 1;
                Weight = 1;
                BearingLevel = 10;
                BottomOnly = false;
                StackCode = string.Empty;
                InnerNumber = 1;
                NetWeight = 1;
                PackConstrain0 = DataPortal.CreateChild<PackConstrain>(0);
                PackConstrain0.GetData(datasFromCache[0]);
                PackConstrain1 = DataPortal.CreateChild<PackConstrain>(1);
                PackConstrain1.GetData(datasFromCache[1]);
                PackConstrain2 = DataPortal.CreateChild<PackConstrain>(2);
                PackConstrain2.GetData(datasFromCache[2]);
                PackConstrain3 = DataPortal.CreateChild<PackConstrain>(3);
                PackConstrain3.GetData(datasFromCache[3]);
                PackConstrain4 = DataPortal.CreateChild<PackConstrain>(4);
                PackConstrain4.GetData(datasFromCache[4]);
                PackConstrain5 = DataPortal.CreateChild<PackConstrain>(5);
                PackConstrain5.GetData(datasFromCache[5]);
            }
            base.Child_Create();
            BusinessRules.CheckRules();
        }

        /// <summary>
        ///      填充由 <paramref name="data"/> 参数给出的对象数据。
        /// </summary>
        /// <param name="data"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Child_Fetch(GoodsTypeDto data)
        {
            #region Need execute

            using (BypassPropertyChecks)
            {
                ID = data.ID;
                Name = data.Name;
                Description = data.Description;
                Shape = data.Shape;
                // The DTO stores CaseType as an int; it is cast to the CaseTypes enum with no
                // range check.
                CaseType = (CaseTypes) data.CaseType;
                Length = data.Length;
                Width = data.Width;
                Height = data.Height;
                Weight = data.Weight;
                Color = data.Color;
                CaseLevel = data.CaseLevel;
                BearingLevel = data.LoadBearingLevel;
                InnerNumber = data.InnerNumber;
                NetWeight = data.NetWeight;
                BottomOnly = data.BottomOnly;
                StackCode = data.StackCode;
                // Each constraint is rebuilt from four flat columns: Allow, Support, MaxLayer and
                // MaxNoSupportRatio. Insert and Update write MaxOverhang back into
                // MaxNoSupportRatio, so the round trip keeps all four values.
                PackConstrain0 = DataPortal.FetchChild<PackConstrain>(0, data.C0Allow, data.C0Support, data.C0MaxLayer, data.C0MaxNoSupportRatio);
                PackConstrain1 = DataPortal.FetchChild<PackConstrain>(1, data.C1Allow, data.C1Support, data.C1MaxLayer, data.C1MaxNoSupportRatio);
                PackConstrain2 = DataPortal.FetchChild<PackConstrain>(2, data.C2Allow, data.C2Support, data.C2MaxLayer, data.C2MaxNoSupportRatio);
                PackConstrain3 = DataPortal.FetchChild<PackConstrain>(3, data.C3Allow, data.C3Support, data.C3MaxLayer, data.C3MaxNoSupportRatio);
                PackConstrain4 = DataPortal.FetchChild<PackConstrain>(4, data.C4Allow, data.C4Support, data.C4MaxLayer, data.C4MaxNoSupportRatio);
                PackConstrain5 = DataPortal.FetchChild<PackConstrain>(5, data.C5Allow, data.C5Support, data.C5MaxLayer, data.C5MaxNoSupportRatio);
                // LastChanged is kept as TimeStamp so Child_Update can send it back with the row.
                TimeStamp = data.LastChanged;
            }

            #endregion
        }

        /// <summary>
        ///      将当前子对象插入数据库。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Child_Insert()
        {
            // The subscribe ID is looked up from the current user's identity name before any DAL
            // work, and it is written only on insert.
            var subId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            using (var mgr = DalFactory.GetManager())
            {
                IGoodsTypeDal da = mgr.GetProvider<IGoodsTypeDal>();
                using (BypassPropertyChecks)
                {
                    // Flattens this object into one DTO, with PackConstrain0–5 spread into the
                    // C0–C5 column groups. All six constraints must be non-null here.
                    GoodsTypeDto te = new GoodsTypeDto
                    {
                        ID = ID,
                        Name = Name,
                        Description = Description,
                        Shape = Shape,
                        Length = Length,
                        Width = Width,
                        Height = Height,
                        Weight = Weight,
                        Color = Color,
                        LoadBearingLevel = BearingLevel,
                        BottomOnly = BottomOnly,
                        StackCode = StackCode,
                        CaseLevel = CaseLevel,
                        CaseType = (int)CaseType,
                        InnerNumber = InnerNumber,
                        NetWeight = NetWeight,
                        C0Allow = PackConstrain0.Allow,
                        C0Support = PackConstrain0.Support,
                        C0MaxLayer = PackConstrain0.MaxLayer,
                        C0MaxNoSupportRatio = PackConstrain0.MaxOverhang,
                        C1Allow = PackConstrain1.Allow,
                        C1Support = PackConstrain1.Support,
                        C1MaxLayer = PackConstrain1.MaxLayer,
                        C1MaxNoSupportRatio = PackConstrain1.MaxOverhang,
                        C2Allow = PackConstrain2.Allow,
                        C2Support = PackConstrain2.Support,
                        C2MaxLayer = PackConstrain2.MaxLayer,
                        C2MaxNoSupportRatio = PackConstrain2.MaxOverhang,
                        C3Allow = PackConstrain3.Allow,
                        C3Support = PackConstrain3.Support,
                        C3MaxLayer = PackConstrain3.MaxLayer,
                        C3MaxNoSupportRatio = PackConstrain3.MaxOverhang,
                        C4Allow = PackConstrain4.Allow,
                        C4Support = PackConstrain4.Support,
                        C4MaxLayer = PackConstrain4.MaxLayer,
                        C4MaxNoSupportRatio = PackConstrain4.MaxOverhang,
                        C5Allow = PackConstrain5.Allow,
                        C5Support = PackConstrain5.Support,
                        C5MaxLayer = PackConstrain5.MaxLayer,
                        C5MaxNoSupportRatio = PackConstrain5.MaxOverhang,
                        SubscribeID = subId,
                    };
                    // The insert DTO carries no LastChanged; after Insert, TimeStamp takes
                    // whatever value the DAL left in te.LastChanged.
                    da.Insert(te);
                    TimeStamp = te.LastChanged;
                }
                // Saves the PackConstrain children through the data portal while the manager is
                // still open, after the parent row has been written.
                FieldManager.UpdateChildren(this);
            }
        }

        /// <summary>
        ///      更新当前子对象。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Child_Update()
        {
            using (var mgr = DalFactory.GetManager())
            {
                IGoodsTypeDal da = mgr.GetProvider<IGoodsTypeDal>();
                using (BypassPropertyChecks)
                {
                    // Builds the same column set as Child_Insert, minus SubscribeID but plus the
                    // current TimeStamp as LastChanged, so the DAL receives the value loaded or
                    // last saved.
                    var te = new GoodsTypeDto
                    {
                        ID = ID,
                        Name = Name,
                        Description = Description,
                        Shape = Shape,
                        Length = Length,
                        Width = Width,
                        Height = Height,
                        Weight = Weight,
                        Color = Color,
                        LoadBearingLevel = BearingLevel,
                        BottomOnly = BottomOnly,
                        StackCode = StackCode,
                        CaseLevel = CaseLevel,
                        CaseType = (int)CaseType,
                        InnerNumber = InnerNumber,
                        NetWeight = NetWeight,
                        C0Allow = PackConstrain0.Allow,
                        C0Support = PackConstrain0.Support,
                        C0MaxLayer = PackConstrain0.MaxLayer,
                        C0MaxNoSupportRatio = PackConstrain0.MaxOverhang,
                        C1Allow = PackConstrain1.Allow,
                        C1Support = PackConstrain1.Support,
                        C1MaxLayer = PackConstrain1.MaxLayer,
                        C1MaxNoSupportRatio = PackConstrain1.MaxOverhang,
                        C2Allow = PackConstrain2.Allow,
                        C2Support = PackConstrain2.Support,
                        C2MaxLayer = PackConstrain2.MaxLayer,
                        C2MaxNoSupportRatio = PackConstrain2.MaxOverhang,
                        C3Allow = PackConstrain3.Allow,
                        C3Support = PackConstrain3.Support,
                        C3MaxLayer = PackConstrain3.MaxLayer,
                        C3MaxNoSupportRatio = PackConstrain3.MaxOverhang,
                        C4Allow = PackConstrain4.Allow,
                        C4Support = PackConstrain4.Support,
                        C4MaxLayer = PackConstrain4.MaxLayer,
                        C4MaxNoSupportRatio = PackConstrain4.MaxOverhang,
                        C5Allow = PackConstrain5.Allow,
                        C5Support = PackConstrain5.Support,
                        C5MaxLayer = PackConstrain5.MaxLayer,
                        C5MaxNoSupportRatio = PackConstrain5.MaxOverhang,
                        LastChanged = TimeStamp

                    };
                    // Reads the DTO's LastChanged back after Update, so the next update sends the
                    // newer value.
                    da.Update(te);
                    TimeStamp = te.LastChanged;
                }
            }
            // Children are updated here, after the manager scope has been disposed, whereas
            // Child_Insert does it inside the scope.
            FieldManager.UpdateChildren(this);
        }

        /// <summary>
        ///      删除当前子对象。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Child_DeleteSelf()
        {
            using (var mgr = DalFactory.GetManager())
            {
                // ReadProperty gets the ID without a read-authorization check, unlike the ID
                // getter used in the next two lines; both return the same Guid.
                mgr.GetProvider<IGoodsTypeDal>().Delete(ReadProperty(IDProperty));
                // Packed units stored under this goods type's ID are deleted in the same manager
                // scope as the goods type row.
                mgr.GetProvider<IPackedUnitDal>().Delete(ID);
                // Then case relations that name this ID as the upper case are removed.
                mgr.GetProvider<ICaseRelationDal>().DeleteByUpcase(ID);
            }
        }

        /// <summary>
        ///     从装箱货量数据 <see cref="PackingGoods"/> 赋值到当前类型的属性上。
        /// </summary>
        /// <param name="data"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetData(PackingGoods data)
        {
            using (BypassPropertyChecks)
            {
                // Copies the ID too, so the result takes the identity of the PackingGoods.
                // CaseLevel is not copied and keeps its previous value.
                ID = data.ID;
                Name = data.Name;
                Description = data.Description;
                Shape = data.Shape;
                CaseType = data.CaseType;
                Length = data.Length;
                Width = data.Width;
                Height = data.Height;
                Weight = data.Weight;
                Color = data.GColor;
                BearingLevel = data.BearingLevel;
                BottomOnly = data.BottomOnly;
                StackCode = data.StackCode;
                InnerNumber = data.InnerNumber;
                NetWeight = data.NetWeight;
                // Cloning gives this object its own constraint children, so later edits here do
                // not change the PackingGoods instances and the reverse.
                PackConstrain0 = data.PackConstrain0.Clone();
                PackConstrain1 = data.PackConstrain1.Clone();
                PackConstrain2 = data.PackConstrain2.Clone();
                PackConstrain3 = data.PackConstrain3.Clone();
                PackConstrain4 = data.PackConstrain4.Clone();
                PackConstrain5 = data.PackConstrain5.Clone();
            }
            // Rules are skipped during the bulk copy, so they are checked once here.
            BusinessRules.CheckRules();
        }

        /// <summary>
        ///     从另一个 <see cref="GoodsType"/> 对象赋值到当前类型的属性上。
        /// </summary>
        /// <param name="data"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetData(GoodsType data)
        {
            using (BypassPropertyChecks)
            {
                // Copies every business value except ID and TimeStamp, so the target keeps its own
                // identity and its stored change marker while taking the source's content.
                Name = data.Name;
                Description = data.Description;
                Shape = data.Shape;
                CaseType = data.CaseType;
                Length = data.Length;
                Width = data.Width;
                Height = data.Height;
                Weight = data.Weight;
                Color = data.Color;
                CaseLevel = data.CaseLevel;
                InnerNumber = data.InnerNumber;
                NetWeight = data.NetWeight;
                BearingLevel = data.BearingLevel;
                BottomOnly = data.BottomOnly;
                StackCode = data.StackCode;
                // Clones the source's constraints rather than sharing them, because one child
                // object cannot belong to two parents.
                PackConstrain0 = data.PackConstrain0.Clone();
                PackConstrain1 = data.PackConstrain1.Clone();
                PackConstrain2 = data.PackConstrain2.Clone();
                PackConstrain3 = data.PackConstrain3.Clone();
                PackConstrain4 = data.PackConstrain4.Clone();
                PackConstrain5 = data.PackConstrain5.Clone();
            }
            BusinessRules.CheckRules();
        }

        #region 静态方法

        /// <summary>
        ///     创建新的货物类型。
        /// </summary>
        /// <param name="aUnit"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GoodsType CreateNewGoodsType(PackedUnit aUnit)
        {
            // CreateChild fills defaults and constraints from LocalContext, and
            // GetData(PackedUnit) then overwrites only part of them; Name, Description, Shape,
            // CaseType, CaseLevel and BearingLevel keep their defaults. Name therefore keeps the
            // suffix of the Guid generated in Child_Create, not data.ID.
            var t = DataPortal.CreateChild<GoodsType>();
            t.GetData(aUnit);
            return t;
        }

        /// <summary>
        ///     从给定的打包单元 <paramref name="data"/> 中赋值数据。
        /// </summary>
        /// <param name="data"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetData(PackedUnit data)
        {
            using (BypassPropertyChecks)
            {
                ID = data.ID;
                // Axes are remapped from the unit's outer box: OutZ becomes Length, OutX becomes
                // Width and OutY becomes Height.
                Length = data.OutZ;
                Width = data.OutX;
                Height = data.OutY;
                // Gross weight adds the container to the goods, while NetWeight keeps the goods
                // alone; for example, GWeightKg 20 and ContainerWeight 5 give Weight 25 and
                // NetWeight 20.
                Weight = data.GWeightKg + data.ContainerWeight;
                // Requires LoadBlocks to hold at least one block; the colour is taken from the
                // first.
                Color = data.LoadBlocks[0].GColor;
                InnerNumber = data.GQuantity;
                NetWeight = data.GWeightKg;
                BottomOnly = false;
                StackCode = string.Empty;
                // For a flat pallet, constraints 2–5 are switched off, and constraints 0 and 1
                // keep whatever Allow value they already had.
                if (data.ContainerType.Type == CategoryOfContainer.FlatPallet)
                {
                    PackConstrain2.Allow = false;
                    PackConstrain3.Allow = false;
                    PackConstrain4.Allow = false;
                    PackConstrain5.Allow = false;
                }
            }
            // Rules run once after the copy because every assignment above bypassed them.
            BusinessRules.CheckRules();
        }
        #endregion

        #region 静态构造函数

        /// <summary>
        ///     静态构造函数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GoodsType()
        {
            // All PropertyInfo fields are assigned in this static constructor, so they are ready
            // before any instance reads or writes a managed field.
            TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
            IDProperty = RegisterProperty<Guid>(c => c.ID);
            NameProperty = RegisterProperty<string>(c => c.Name);
            DescriptionProperty = RegisterProperty<string>(c => c.Description);
            ShapeProperty = RegisterProperty<int>(c => c.Shape);
            // Registering Length, Width, Height, Weight and NetWeight through their Display
            // members makes each PropertyInfo take the Display name. Events and rules keyed by
            // these fields are reported under names such as DisplayLength, while the stored value
            // stays in the canonical unit.
            LengthProperty = RegisterProperty<float>(c => c.DisplayLength);
            WidthProperty = RegisterProperty<float>(c => c.DisplayWidth);
            HeightProperty = RegisterProperty<float>(c => c.DisplayHeight);
            // The third argument is the default value, so Weight, InnerNumber and NetWeight
            // default to 1 and the bearing level to 10, the same values Child_Create sets.
            WeightProperty = RegisterProperty<float>(c => c.DisplayWeight, null, 1);
            ColorProperty = RegisterProperty<int>(c => c.Color);
            CaseTypeProperty = RegisterProperty<CaseTypes>(c => c.CaseType);
            CaseLevelProperty = RegisterProperty<int>(c => c.CaseLevel);
            InnerNumberProperty = RegisterProperty<int>(c => c.InnerNumber, null, 1);
            NetWeightProperty = RegisterProperty<float>(c => c.DisplayNetWeight, null, 1);
            LoadBearingLevelProperty = RegisterProperty<int>(c => c.BearingLevel, null, 10);
            StackCodeProperty = RegisterProperty<string>(c => c.StackCode);
            // Registering as Child makes the framework treat each PackConstrain as an owned child,
            // so UpdateChildren saves it and its state counts toward this object's.
            PackConstrain0Property = RegisterProperty<PackConstrain>(c => c.PackConstrain0, RelationshipTypes.Child);
            PackConstrain1Property = RegisterProperty<PackConstrain>(c => c.PackConstrain1, RelationshipTypes.Child);
            PackConstrain2Property = RegisterProperty<PackConstrain>(c => c.PackConstrain2, RelationshipTypes.Child);
            PackConstrain3Property = RegisterProperty<PackConstrain>(c => c.PackConstrain3, RelationshipTypes.Child);
            PackConstrain4Property = RegisterProperty<PackConstrain>(c => c.PackConstrain4, RelationshipTypes.Child);
            PackConstrain5Property = RegisterProperty<PackConstrain>(c => c.PackConstrain5, RelationshipTypes.Child);
            BottomOnlyProperty = RegisterProperty<bool>(c => c.BottomOnly);
        }

        #endregion

        #region 业务类型属性

        #region 时间戳

        /// <summary>
        /// Set from the DTO's LastChanged on fetch, insert and update, and sent back on update.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty;

        /// <summary>
        ///     获取或设置 TimeStamp。
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] TimeStamp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(TimeStampProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(TimeStampProperty, value); }
        }

        #endregion

        #region ID

        /// <summary>
        /// Identity of the goods type. It is written only through the private setter below.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty;

        /// <summary>
        ///     获取 ID。
        /// </summary>
        public Guid ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(IDProperty); }
            // LoadProperty sets the value without change notification, dirty marking or rule
            // checks, which suits an identity assigned during creation or copying.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { LoadProperty(IDProperty, value); }
        }

        #endregion

        #region Name

        /// <summary>
        /// Name carries Required and a 255-character limit, and AddBusinessRules adds a uniqueness
        /// rule on top of these.
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty;

        /// <summary>
        ///     获取或设置 货物名称。
        /// </summary>
        [Required,
         StringLength(255)]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(NameProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(NameProperty, value); }
        }

        #endregion

        #region Description

        public static readonly PropertyInfo<string> DescriptionProperty;

        /// <summary>
        ///     获取或设置 备注。
        /// </summary>
        [StringLength(1000)]
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DescriptionProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(DescriptionProperty, value); }
        }

        #endregion

        #region Shape

        public static readonly PropertyInfo<int> ShapeProperty;

        /// <summary>
        ///     获取或设置 主体形状。
        /// </summary>
        public int Shape
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(ShapeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(ShapeProperty, value); }
        }

        #endregion

        #region Length

        public static readonly PropertyInfo<float> LengthProperty;

        /// <summary>
        ///     获取或设置 长度。
        /// </summary>
        public float Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(LengthProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(LengthProperty, value); }
        }

        /// <summary>
        ///     获取或设置显示的长度。
        /// </summary>
        [MustGreaterThanZero]
        public float DisplayLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the stored length in the current display unit, with the precision
                // SmartUnit picks for sizes.
                return SmartUnit.Instance.GetSizeWithFitAccuacy(Length);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Divides by the current size multiplier to store the canonical value; with a
                // multiplier of 10, entering 250 stores 25.
                Length = value / SmartUnit.Instance.CurrentSizeMultiply;
            }
        }

        #endregion

        #region Width

        public static readonly PropertyInfo<float> WidthProperty;

        /// <summary>
        ///     获取或设置 宽度。
        /// </summary>
        public float Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(WidthProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(WidthProperty, value); }
        }

        /// <summary>
        ///     获取或设置显示的宽度。
        /// </summary>
        [MustGreaterThanZero]
        public float DisplayWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same conversion as DisplayLength, applied to Width.
                return SmartUnit.Instance.GetSizeWithFitAccuacy(Width);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // With a multiplier of 10, entering 40 stores a Width of 4.
                Width = value / SmartUnit.Instance.CurrentSizeMultiply;
            }
        }

        #endregion

        #region Height

        public static readonly PropertyInfo<float> HeightProperty;

        /// <summary>
        ///     获取或设置 高度。
        /// </summary>
        public float Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(HeightProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(HeightProperty, value); }
        }

        /// <summary>
        ///     获取或设置显示高度。
        /// </summary>
        [MustGreaterThanZero]
        public float DisplayHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same conversion as DisplayLength, applied to Height.
                return SmartUnit.Instance.GetSizeWithFitAccuacy(Height);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Divides by the size multiplier, as DisplayLength does.
                Height = value / SmartUnit.Instance.CurrentSizeMultiply;
            }
        }

        #endregion

        #region Weight

        public static readonly PropertyInfo<float> WeightProperty;

        /// <summary>
        ///     获取或设置 重量。
        /// </summary>
        public float Weight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(WeightProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(WeightProperty, value); }
        }

        // ReSharper disable InconsistentNaming
        /// <summary>
        ///     获取或设置显示重量。
        /// </summary>
        [MustGreaterThanZero]
        public float DisplayWeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Weights use SmartUnit's weight accuracy, not the size accuracy.
                return SmartUnit.Instance.GetWeightWithFitAccuacy(Weight);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Divides by the weight multiplier; with a multiplier of 1000, entering 2500
                // stores 2.5.
                Weight = value / SmartUnit.Instance.CurrentWeightMultiply;
            }
        }
        // ReSharper restore InconsistentNaming

        #endregion

        #region Color

        public static readonly PropertyInfo<int> ColorProperty;

        /// <summary>
        ///     获取或设置 颜色。
        /// </summary>
        public int Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(ColorProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(ColorProperty, value); }
        }

        public System.Drawing.Color AcualColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Treats the stored int as a packed ARGB value; for example, -16777216
                // (0xFF000000) is opaque black.
                return System.Drawing.Color.FromArgb(GetProperty(ColorProperty));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes through ColorProperty, so Color and AcualColor always show the same
                // value.
                SetProperty(ColorProperty, value.ToArgb());
            }
        }

        #endregion

        #region CaseType

        public static readonly PropertyInfo<CaseTypes> CaseTypeProperty;

        /// <summary>
        ///     获取或设置 外箱类型。
        /// </summary>
        public CaseTypes CaseType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(CaseTypeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(CaseTypeProperty, value); }
        }

        #endregion

        #region CaseLevel

        public static readonly PropertyInfo<int> CaseLevelProperty;

        /// <summary>
        ///     获取或设置 外箱重量等级。
        /// </summary>
        public int CaseLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(CaseLevelProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(CaseLevelProperty, value); }
        }

        #endregion

        #region InnerNumber

        /// <summary>
        /// Defaults to 1 both in its registration and in Child_Create, and carries the
        /// greater-than-zero attribute.
        /// </summary>
        public static readonly PropertyInfo<int> InnerNumberProperty;

        /// <summary>
        ///     获取或设置 内盒数量。
        /// </summary>
        [MustGreaterThanZero]
        public int InnerNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(InnerNumberProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(InnerNumberProperty, value); }
        }

        #endregion

        #region NetWeight

        public static readonly PropertyInfo<float> NetWeightProperty;

        /// <summary>
        ///     获取或设置 净重。
        /// </summary>
        public float NetWeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(NetWeightProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(NetWeightProperty, value); }
        }

        /// <summary>
        ///     获取或设置净重。
        /// </summary>
        [MustGreaterThanZero]
        public float DisplayNetWeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Converts NetWeight with the same weight accuracy used for DisplayWeight.
                return SmartUnit.Instance.GetWeightWithFitAccuacy(NetWeight);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Divides by the weight multiplier, like DisplayWeight.
                NetWeight = value / SmartUnit.Instance.CurrentWeightMultiply;
            }
        }

        #endregion

        #region BearingLevel

        public static readonly PropertyInfo<int> LoadBearingLevelProperty;

        /// <summary>
        ///     获取或设置 外箱承压。
        /// </summary>
        [Range(0, 256)]
        public int BearingLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(LoadBearingLevelProperty); }
            // Caps stored values at 254 before saving them; setting 300 stores 254. Values below
            // 254, including negative ones, are stored unchanged and left to the Range attribute.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(LoadBearingLevelProperty, Math.Min(254, value)); }
        }

        #endregion

        #region BottomOnly
        public static readonly PropertyInfo<bool> BottomOnlyProperty;

        /// <summary>
        ///     获取或设置 仅底层。
        /// </summary>
        public bool BottomOnly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(BottomOnlyProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(BottomOnlyProperty, value); }
        }
        #endregion

        #region StackCode

        public static readonly PropertyInfo<string> StackCodeProperty;

        /// <summary>
        ///     获取或设置 摆放代码。
        /// </summary>
        public string StackCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(StackCodeProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(StackCodeProperty, value); }
        }

        #endregion

        #region PackConstrain0

        public static readonly PropertyInfo<PackConstrain> PackConstrain0Property;

        /// <summary>
        ///     获取或设置 装箱约束 - 正放。
        /// </summary>
        public PackConstrain PackConstrain0
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain0Property); }
            // The setter is private, so the six constraints are replaced only by creation, fetch
            // and the GetData copies; callers change them through the child's own properties.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain0Property, value); }
        }

        #endregion

        #region PackConstrain1

        public static readonly PropertyInfo<PackConstrain> PackConstrain1Property;

        /// <summary>
        ///     获取或设置 装箱约束 - 王冠倒放。
        /// </summary>
        public PackConstrain PackConstrain1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain1Property); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain1Property, value); }
        }

        #endregion

        #region PackConstrain2

        public static readonly PropertyInfo<PackConstrain> PackConstrain2Property;

        /// <summary>
        ///     获取或设置 装箱约束 - 横放。
        /// </summary>
        public PackConstrain PackConstrain2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain2Property); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain2Property, value); }
        }

        #endregion

        #region PackConstrain3

        public static readonly PropertyInfo<PackConstrain> PackConstrain3Property;

        /// <summary>
        ///     获取或设置 装箱约束 - L 冠正放。
        /// </summary>
        public PackConstrain PackConstrain3
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain3Property); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain3Property, value); }
        }

        #endregion

        #region PackConstrain4

        public static readonly PropertyInfo<PackConstrain> PackConstrain4Property;

        /// <summary>
        ///     获取或设置 装箱约束 - R 冠正放。
        /// </summary>
        public PackConstrain PackConstrain4
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain4Property); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain4Property, value); }
        }

        #endregion

        #region PackConstrain5

        public static readonly PropertyInfo<PackConstrain> PackConstrain5Property;

        /// <summary>
        ///     获取或设置 装箱约束 - 横放 L 冠。
        /// </summary>
        public PackConstrain PackConstrain5
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(PackConstrain5Property); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { SetProperty(PackConstrain5Property, value); }
        }

        #endregion

        /// <summary>
        ///     获取装箱约束集合。
        /// </summary>
        public PackConstrain[] PackConstrains
        {
            // Builds a new array on each call. Replacing its elements does nothing to this object,
            // but the elements are the live child instances, and index i is PackConstrain i.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new[] { PackConstrain0, PackConstrain1, PackConstrain2, PackConstrain3, PackConstrain4, PackConstrain5 }; }
        }

        #endregion
    }
}
