/*
 * Holds one set of loading rules as a CSLA child object and converts it between three forms: the
 * LoadingOptionsDto that the data layer stores, the same DTO type read from the system-setting
 * defaults, and the LoadingOption that the planning engine reads. GetData copies a DTO into the
 * properties but leaves ID and TimeStamp alone, so creation from defaults and fetch from storage
 * both go through it. ToDtoData is its reverse and feeds Child_Insert and Child_Update, which
 * stamp the owning task's ID as TaskRef. ToLoadingOption is a one-way copy for computation; on the
 * way it divides the three rate settings by 100. ID and TimeStamp can be set only from inside the
 * class, through LoadProperty.
 */
using System;
using Csla;
using LoadMaster.Compute;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The loading rules of one stage of a task (LoadStage 0 final, 1 interim), or the defaults
    /// kept in the system settings. Rates and gaps are as the user enters them: rates in percent.
    /// </summary>
    [Serializable]
    public class LoadingControl : BusinessBase<LoadingControl>
    {
        /// <summary>
        /// Identity of the stored rules row. The constructor gives every instance a fresh Guid, and
        /// Child_Fetch replaces it with the stored one. GetData never touches it, so copying
        /// defaults into an object keeps that object's own identity. Child_DeleteSelf deletes by
        /// this value.
        /// </summary>
        public static readonly PropertyInfo<Guid> IDProperty = RegisterProperty<Guid>(c => c.ID);
        public Guid ID
        {
            get { return GetProperty(IDProperty); }
            private set { LoadProperty(IDProperty, value); }
        }

        /// <summary>
        /// LoadingTask.StageControl chooses a stage's rules by matching this value with
        /// FirstOrDefault. If two controls of one task share a stage, the earlier one in the list
        /// is used.
        /// </summary>
        public static readonly PropertyInfo<int> LoadStageProperty = RegisterProperty<int>(c => c.LoadStage);
        public int LoadStage
        {
            get { return GetProperty(LoadStageProperty); }
            set { SetProperty(LoadStageProperty, value); }
        }

        /// <summary>
        /// Held as the enum here, but stored and handed to the engine as its int value. GetData
        /// casts the stored int back without comparing it to the named members, so a number with no
        /// name passes through unchanged.
        /// </summary>
        public static readonly PropertyInfo<ContainerSelectMode> ContainerSelectModeProperty = RegisterProperty<ContainerSelectMode>(c => c.ContainerSelectMode);
        public ContainerSelectMode ContainerSelectMode
        {
            get { return GetProperty(ContainerSelectModeProperty); }
            set { SetProperty(ContainerSelectModeProperty, value); }
        }

        public static readonly PropertyInfo<PileMode> PileModeProperty = RegisterProperty<PileMode>(c => c.PileMode);
        public PileMode PileMode
        {
            get { return GetProperty(PileModeProperty); }
            set { SetProperty(PileModeProperty, value); }
        }

        /// <summary>
        /// Held as a plain int rather than as RestLayerComputeMode. ToLoadingOption casts it to
        /// LoadingOption.LayerMode, so the engine interprets the number by that enum's values.
        /// </summary>
        public static readonly PropertyInfo<int> RestLayerModeProperty = RegisterProperty<int>(c => c.RestLayerMode);
        public int RestLayerMode
        {
            get { return GetProperty(RestLayerModeProperty); }
            set { SetProperty(RestLayerModeProperty, value); }
        }

        public static readonly PropertyInfo<bool> PreferStandProperty = RegisterProperty<bool>(c => c.PreferStand);
        public bool PreferStand
        {
            get { return GetProperty(PreferStandProperty); }
            set { SetProperty(PreferStandProperty, value); }
        }

        public static readonly PropertyInfo<bool> PreferUnitLoadingProperty = RegisterProperty<bool>(c => c.PreferUnitLoading);
        public bool PreferUnitLoading
        {
            get { return GetProperty(PreferUnitLoadingProperty); }
            set { SetProperty(PreferUnitLoadingProperty, value); }
        }

        /// <summary>
        /// A percentage as the user enters it. The DTO stores it as
        /// RequiredMinVolRateForMakeUnitLoad, and ToLoadingOption gives the engine a fraction; for
        /// example, 75 becomes 0.75.
        /// </summary>
        public static readonly PropertyInfo<float> MinVolRateForUnitLoadProperty = RegisterProperty<float>(c => c.MinVolRateForUnitLoad);
        public float MinVolRateForUnitLoad
        {
            get { return GetProperty(MinVolRateForUnitLoadProperty); }
            set { SetProperty(MinVolRateForUnitLoadProperty, value); }
        }

        /// <summary>
        /// The X, Y and Z gaps are stored in the DTO as XInterlace, YInterlace and ZInterlace. They
        /// reach the engine unscaled, unlike the rate settings.
        /// </summary>
        public static readonly PropertyInfo<float> XIntersticeProperty = RegisterProperty<float>(c => c.XInterstice);
        public float XInterstice
        {
            get { return GetProperty(XIntersticeProperty); }
            set { SetProperty(XIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<float> YIntersticeProperty = RegisterProperty<float>(c => c.YInterstice);
        public float YInterstice
        {
            get { return GetProperty(YIntersticeProperty); }
            set { SetProperty(YIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<float> ZIntersticeProperty = RegisterProperty<float>(c => c.ZInterstice);
        public float ZInterstice
        {
            get { return GetProperty(ZIntersticeProperty); }
            set { SetProperty(ZIntersticeProperty, value); }
        }

        public static readonly PropertyInfo<bool> LadderPackModeProperty = RegisterProperty<bool>(c => c.LadderPackMode);
        public bool LadderPackMode
        {
            get { return GetProperty(LadderPackModeProperty); }
            set { SetProperty(LadderPackModeProperty, value); }
        }

        public static readonly PropertyInfo<float> LadderHeightProperty = RegisterProperty<float>(c => c.LadderHeight);
        public float LadderHeight
        {
            get { return GetProperty(LadderHeightProperty); }
            set { SetProperty(LadderHeightProperty, value); }
        }

        public static readonly PropertyInfo<float> LadderLengthProperty = RegisterProperty<float>(c => c.LadderLength);
        public float LadderLength
        {
            get { return GetProperty(LadderLengthProperty); }
            set { SetProperty(LadderLengthProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as AllowMixGroupsInOneContainer; the engine option is called
        /// MixGroups.
        /// </summary>
        public static readonly PropertyInfo<bool> MixDifferentGroupInOneContainerProperty = RegisterProperty<bool>(c => c.MixDifferentGroupInOneContainer);
        public bool MixDifferentGroupInOneContainer
        {
            get { return GetProperty(MixDifferentGroupInOneContainerProperty); }
            set { SetProperty(MixDifferentGroupInOneContainerProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as AllowDivideGroupToMultiContainer; the engine receives it under the
        /// same name.
        /// </summary>
        public static readonly PropertyInfo<bool> DivideGroupToMultiContainerProperty = RegisterProperty<bool>(c => c.DivideGroupToMultiContainer);
        public bool DivideGroupToMultiContainer
        {
            get { return GetProperty(DivideGroupToMultiContainerProperty); }
            set { SetProperty(DivideGroupToMultiContainerProperty, value); }
        }

        public static readonly PropertyInfo<float> CombineDepthProperty = RegisterProperty<float>(c => c.CombineDepth);
        public float CombineDepth
        {
            get { return GetProperty(CombineDepthProperty); }
            set { SetProperty(CombineDepthProperty, value); }
        }

        public static readonly PropertyInfo<bool> LimitSectionSizeProperty = RegisterProperty<bool>(c => c.LimitSectionSize);
        public bool LimitSectionSize
        {
            get { return GetProperty(LimitSectionSizeProperty); }
            set { SetProperty(LimitSectionSizeProperty, value); }
        }

        public static readonly PropertyInfo<float> MaxSectionSizeProperty = RegisterProperty<float>(c => c.MaxSectionSize);
        public float MaxSectionSize
        {
            get { return GetProperty(MaxSectionSizeProperty); }
            set { SetProperty(MaxSectionSizeProperty, value); }
        }

        /// <summary>
        /// Reaches the engine as PreferFloorLoad.
        /// </summary>
        public static readonly PropertyInfo<bool> FloorLoadingProperty = RegisterProperty<bool>(c => c.FloorLoading);
        public bool FloorLoading
        {
            get { return GetProperty(FloorLoadingProperty); }
            set { SetProperty(FloorLoadingProperty, value); }
        }

        public static readonly PropertyInfo<float> MaxSizeExtendBackwardProperty = RegisterProperty<float>(c => c.MaxSizeExtendBackward);
        public float MaxSizeExtendBackward
        {
            get { return GetProperty(MaxSizeExtendBackwardProperty); }
            set { SetProperty(MaxSizeExtendBackwardProperty, value); }
        }

        /// <summary>
        /// A percentage. The DTO stores it as RequiredMinLayerAreaRate, and ToLoadingOption divides
        /// it by 100, so an entered 60 reaches the engine as 0.6.
        /// </summary>
        public static readonly PropertyInfo<float> MinAreaRateRequiredProperty = RegisterProperty<float>(c => c.MinAreaRateRequired);
        public float MinAreaRateRequired
        {
            get { return GetProperty(MinAreaRateRequiredProperty); }
            set { SetProperty(MinAreaRateRequiredProperty, value); }
        }

        /// <summary>
        /// Passed to the engine exactly as entered, without the division by 100 that the rate
        /// settings get.
        /// </summary>
        public static readonly PropertyInfo<float> MaxDiscrepancyCanIgnoreProperty = RegisterProperty<float>(c => c.MaxDiscrepancyCanIgnore);
        public float MaxDiscrepancyCanIgnore
        {
            get { return GetProperty(MaxDiscrepancyCanIgnoreProperty); }
            set { SetProperty(MaxDiscrepancyCanIgnoreProperty, value); }
        }

        public static readonly PropertyInfo<bool> AllowPalletPileEachOtherProperty = RegisterProperty<bool>(c => c.AllowPalletPileEachOther);
        public bool AllowPalletPileEachOther
        {
            get { return GetProperty(AllowPalletPileEachOtherProperty); }
            set { SetProperty(AllowPalletPileEachOtherProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as PileSameTypePalletFirst.
        /// </summary>
        public static readonly PropertyInfo<bool> PreferPileSameTypePalletFirstProperty = RegisterProperty<bool>(c => c.PreferPileSameTypePalletFirst);
        public bool PreferPileSameTypePalletFirst
        {
            get { return GetProperty(PreferPileSameTypePalletFirstProperty); }
            set { SetProperty(PreferPileSameTypePalletFirstProperty, value); }
        }

        /// <summary>
        /// A percentage. The DTO stores it as RequiredOverlapRateForPilingPallet, and the engine
        /// receives the value divided by 100; for example, 90 becomes 0.9.
        /// </summary>
        public static readonly PropertyInfo<float> PilePalletRequiredOverlapRateProperty = RegisterProperty<float>(c => c.PilePalletRequiredOverlapRate);
        public float PilePalletRequiredOverlapRate
        {
            get { return GetProperty(PilePalletRequiredOverlapRateProperty); }
            set { SetProperty(PilePalletRequiredOverlapRateProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as RequiredMinMixPalletHeight and copied to the engine unchanged.
        /// </summary>
        public static readonly PropertyInfo<float> MinPalletHeightProperty = RegisterProperty<float>(c => c.MinPalletHeight);
        public float MinPalletHeight
        {
            get { return GetProperty(MinPalletHeightProperty); }
            set { SetProperty(MinPalletHeightProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as DefaultBearingLevelForMixPallet; the int is copied to the engine as
        /// it is.
        /// </summary>
        public static readonly PropertyInfo<int> DefaultLoadBearingLevelOfMixPalletProperty = RegisterProperty<int>(c => c.DefaultLoadBearingLevelOfMixPallet);
        public int DefaultLoadBearingLevelOfMixPallet
        {
            get { return GetProperty(DefaultLoadBearingLevelOfMixPalletProperty); }
            set { SetProperty(DefaultLoadBearingLevelOfMixPalletProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as AllowNakedGoodsDirectlyIntoContainer; the engine option is
        /// AllowGoodsDirectlyIntoContainer.
        /// </summary>
        public static readonly PropertyInfo<bool> AllowPackGoodsDirectlyToContainerProperty = RegisterProperty<bool>(c => c.AllowPackGoodsDirectlyToContainer);
        public bool AllowPackGoodsDirectlyToContainer
        {
            get { return GetProperty(AllowPackGoodsDirectlyToContainerProperty); }
            set { SetProperty(AllowPackGoodsDirectlyToContainerProperty, value); }
        }

        /// <summary>
        /// Stored in the DTO as PutNakedGoodsOnTheTopOfPallet; the engine receives it as TopFill.
        /// </summary>
        public static readonly PropertyInfo<bool> PutNakedGoodsOnTheTopOfThePalletProperty = RegisterProperty<bool>(c => c.PutNakedGoodsOnTheTopOfThePallet);
        public bool PutNakedGoodsOnTheTopOfThePallet
        {
            get { return GetProperty(PutNakedGoodsOnTheTopOfThePalletProperty); }
            set { SetProperty(PutNakedGoodsOnTheTopOfThePalletProperty, value); }
        }

        /// <summary>
        /// Reaches the engine as SideFill.
        /// </summary>
        public static readonly PropertyInfo<bool> PutNakedGoodsBetweenPalletProperty = RegisterProperty<bool>(c => c.PutNakedGoodsBetweenPallet);
        public bool PutNakedGoodsBetweenPallet
        {
            get { return GetProperty(PutNakedGoodsBetweenPalletProperty); }
            set { SetProperty(PutNakedGoodsBetweenPalletProperty, value); }
        }

        /// <summary>
        /// Keeps the DTO's spelling. The engine receives it as DividUnitSKUToFill.
        /// </summary>
        public static readonly PropertyInfo<bool> DividUnitPalletToFillProperty = RegisterProperty<bool>(c => c.DividUnitPalletToFill);
        public bool DividUnitPalletToFill
        {
            get { return GetProperty(DividUnitPalletToFillProperty); }
            set { SetProperty(DividUnitPalletToFillProperty, value); }
        }

        /// <summary>
        /// Reaches the engine as RankBased.
        /// </summary>
        public static readonly PropertyInfo<bool> BaseRankingProperty = RegisterProperty<bool>(c => c.BaseRanking);
        public bool BaseRanking
        {
            get { return GetProperty(BaseRankingProperty); }
            set { SetProperty(BaseRankingProperty, value); }
        }

        /// <summary>
        /// Read from and written to the DTO field ModelGenerat.
        /// </summary>
        public static readonly PropertyInfo<bool> ModelGenerateProperty = RegisterProperty<bool>(c => c.ModelGenerate);
        public bool ModelGenerate
        {
            get { return GetProperty(ModelGenerateProperty); }
            set { SetProperty(ModelGenerateProperty, value); }
        }

        /// <summary>
        /// Opaque bytes from the DTO's LastChanged. They are set on fetch, sent back through
        /// ToDtoData, and replaced after each insert or update by whatever the dto then holds, so
        /// the next write carries the value the data layer last returned.
        /// </summary>
        public static readonly PropertyInfo<byte[]> TimeStampProperty = RegisterProperty<byte[]>(c => c.TimeStamp);
        public byte[] TimeStamp
        {
            get { return GetProperty(TimeStampProperty); }
            private set { LoadProperty(TimeStampProperty, value); }
        }

        /// <summary>
        /// Sets the ID inside BypassPropertyChecks, so no rule or authorization check runs during
        /// construction. Instances built by DataPortal.CreateChild and DataPortal.FetchChild also
        /// start with this new Guid until something overwrites it.
        /// </summary>
        public LoadingControl()
        {
            using (BypassPropertyChecks)
            {
                ID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Builds a new stage's rules from a defaults DTO. The order matters: GetData copies the
        /// DTO's own LoadStage, so loadStage must be assigned after GetData, or it would be
        /// overwritten. The ID stays the constructor's fresh Guid because GetData skips ID.
        /// </summary>
        public static LoadingControl CreateNewLoadingControl(int loadStage, LoadingOptionsDto defaults)
        {
            LoadingControl control = DataPortal.CreateChild<LoadingControl>();
            control.GetData(defaults);
            using (control.BypassPropertyChecks)
            {
                control.LoadStage = loadStage;
            }
            return control;
        }

        /// <summary>
        /// Copies every rule from the DTO, renaming fields where the DTO uses other names and
        /// casting the mode ints to enums. Property checks are bypassed, so no rule runs for each
        /// assignment. ID and TimeStamp are left as they were; Child_Fetch sets them afterwards. A
        /// null argument throws NullReferenceException on the first read.
        /// </summary>
        public void GetData(LoadingOptionsDto data)
        {
            using (BypassPropertyChecks)
            {
                LoadStage = data.LoadStage;
                ContainerSelectMode = (ContainerSelectMode)data.ContainerSelectMode;
                PileMode = (PileMode)data.PileMode;
                RestLayerMode = data.RestLayerMode;
                PreferStand = data.PreferStand;
                PreferUnitLoading = data.PreferUnitLoad;
                MinVolRateForUnitLoad = data.RequiredMinVolRateForMakeUnitLoad;
                XInterstice = data.XInterlace;
                YInterstice = data.YInterlace;
                ZInterstice = data.ZInterlace;
                LadderPackMode = data.LadderPackMode;
                LadderHeight = data.LadderHeight;
                LadderLength = data.LadderLength;
                MixDifferentGroupInOneContainer = data.AllowMixGroupsInOneContainer;
                DivideGroupToMultiContainer = data.AllowDivideGroupToMultiContainer;
                CombineDepth = data.CombineDepth;
                LimitSectionSize = data.LimitSectionSize;
                MaxSectionSize = data.MaxSectionSize;
                FloorLoading = data.FloorLoading;
                MaxSizeExtendBackward = data.MaxSizeExtendBackward;
                MinAreaRateRequired = data.RequiredMinLayerAreaRate;
                MaxDiscrepancyCanIgnore = data.MaxDiscrepancyCanIgnore;
                AllowPalletPileEachOther = data.AllowPalletPileEachOther;
                PreferPileSameTypePalletFirst = data.PileSameTypePalletFirst;
                PilePalletRequiredOverlapRate = data.RequiredOverlapRateForPilingPallet;
                MinPalletHeight = data.RequiredMinMixPalletHeight;
                DefaultLoadBearingLevelOfMixPallet = data.DefaultBearingLevelForMixPallet;
                AllowPackGoodsDirectlyToContainer = data.AllowNakedGoodsDirectlyIntoContainer;
                PutNakedGoodsOnTheTopOfThePallet = data.PutNakedGoodsOnTheTopOfPallet;
                PutNakedGoodsBetweenPallet = data.PutNakedGoodsBetweenPallet;
                DividUnitPalletToFill = data.DividUnitPalletToFill;
                BaseRanking = data.BaseRanking;
                ModelGenerate = data.ModelGenerat;
            }
        }

        /// <summary>
        /// The reverse of GetData, plus ID and the current TimeStamp as LastChanged. TaskRef is not
        /// set here; Child_Insert and Child_Update fill it in from the parent task.
        /// </summary>
        public LoadingOptionsDto ToDtoData()
        {
            return new LoadingOptionsDto
            {
                ID = ID,
                LoadStage = LoadStage,
                ContainerSelectMode = (int)ContainerSelectMode,
                PileMode = (int)PileMode,
                RestLayerMode = RestLayerMode,
                PreferStand = PreferStand,
                PreferUnitLoad = PreferUnitLoading,
                RequiredMinVolRateForMakeUnitLoad = MinVolRateForUnitLoad,
                XInterlace = XInterstice,
                YInterlace = YInterstice,
                ZInterlace = ZInterstice,
                LadderPackMode = LadderPackMode,
                LadderHeight = LadderHeight,
                LadderLength = LadderLength,
                AllowMixGroupsInOneContainer = MixDifferentGroupInOneContainer,
                AllowDivideGroupToMultiContainer = DivideGroupToMultiContainer,
                CombineDepth = CombineDepth,
                LimitSectionSize = LimitSectionSize,
                MaxSectionSize = MaxSectionSize,
                FloorLoading = FloorLoading,
                MaxSizeExtendBackward = MaxSizeExtendBackward,
                RequiredMinLayerAreaRate = MinAreaRateRequired,
                MaxDiscrepancyCanIgnore = MaxDiscrepancyCanIgnore,
                AllowPalletPileEachOther = AllowPalletPileEachOther,
                PileSameTypePalletFirst = PreferPileSameTypePalletFirst,
                RequiredOverlapRateForPilingPallet = PilePalletRequiredOverlapRate,
                RequiredMinMixPalletHeight = MinPalletHeight,
                DefaultBearingLevelForMixPallet = DefaultLoadBearingLevelOfMixPallet,
                AllowNakedGoodsDirectlyIntoContainer = AllowPackGoodsDirectlyToContainer,
                PutNakedGoodsOnTheTopOfPallet = PutNakedGoodsOnTheTopOfThePallet,
                PutNakedGoodsBetweenPallet = PutNakedGoodsBetweenPallet,
                DividUnitPalletToFill = DividUnitPalletToFill,
                BaseRanking = BaseRanking,
                ModelGenerat = ModelGenerate,
                LastChanged = TimeStamp
            };
        }

        /// <summary>
        /// The rules as the planning engine takes them; percentages become fractions.
        /// </summary>
        public LoadingOption ToLoadingOption()
        {
            // Engine field names differ from the property names in places, for example BaseRanking
            // to RankBased and PreferUnitLoading to PreferUnit. Only MinAreaRateRequired,
            // MinVolRateForUnitLoad and PilePalletRequiredOverlapRate are scaled, so an entered 80
            // becomes 0.8f. LoadStage is not part of the result, so the caller tracks which stage
            // an option belongs to.
            return new LoadingOption
            {
                XInterstice = XInterstice,
                YInterstice = YInterstice,
                ZInterstice = ZInterstice,
                ContainerSelectMode = (int)ContainerSelectMode,
                PileMode = (int)PileMode,
                RestLayerMode = (LoadingOption.LayerMode)RestLayerMode,
                RankBased = BaseRanking,
                ModelGenerate = ModelGenerate,
                MixGroups = MixDifferentGroupInOneContainer,
                DivideGroupToMultiContainer = DivideGroupToMultiContainer,
                PreferFloorLoad = FloorLoading,
                LimitSectionSize = LimitSectionSize,
                MaxSectionSize = MaxSectionSize,
                CombineDepth = CombineDepth,
                MaxSizeExtendBackward = MaxSizeExtendBackward,
                MinAreaRateRequired = MinAreaRateRequired / 100f,
                MaxDiscrepancyCanIgnore = MaxDiscrepancyCanIgnore,
                PreferUnit = PreferUnitLoading,
                DividUnitSKUToFill = DividUnitPalletToFill,
                MinVolRateForUnitLoad = MinVolRateForUnitLoad / 100f,
                MinPalletHeight = MinPalletHeight,
                DefaultLoadBearingLevelOfMixPallet = DefaultLoadBearingLevelOfMixPallet,
                AllowPalletPileEachOther = AllowPalletPileEachOther,
                PreferPileSameTypePalletFirst = PreferPileSameTypePalletFirst,
                PilePalletRequiredOverlapRate = PilePalletRequiredOverlapRate / 100f,
                AllowGoodsDirectlyIntoContainer = AllowPackGoodsDirectlyToContainer,
                TopFill = PutNakedGoodsOnTheTopOfThePallet,
                SideFill = PutNakedGoodsBetweenPallet
            };
        }

        /// <summary>
        /// Reached through DataPortal.FetchChild with one stored row. GetData runs first, then the
        /// stored ID replaces the constructor's Guid and TimeStamp is taken from LastChanged, so
        /// later updates and deletes address the same row.
        /// </summary>
        private void Child_Fetch(LoadingOptionsDto data)
        {
            GetData(data);
            using (BypassPropertyChecks)
            {
                ID = data.ID;
                TimeStamp = data.LastChanged;
            }
        }

        /// <summary>
        /// Reached when the parent task's FieldManager.UpdateChildren passes the task. TaskRef ties
        /// the new row to that task's ID. TimeStamp is read back from the dto after Insert, so any
        /// LastChanged value the provider writes into it becomes current.
        /// </summary>
        private void Child_Insert(LoadingTask task)
        {
            LoadingOptionsDto dto = ToDtoData();
            dto.TaskRef = task.ID;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadingOptionsDal>().Insert(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Works like Child_Insert but calls Update. The dto carries the ID and the TimeStamp kept
        /// since the fetch or the last save.
        /// </summary>
        private void Child_Update(LoadingTask task)
        {
            LoadingOptionsDto dto = ToDtoData();
            dto.TaskRef = task.ID;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadingOptionsDal>().Update(dto);
            }
            TimeStamp = dto.LastChanged;
        }

        /// <summary>
        /// Removes the stored row by this object's ID alone.
        /// </summary>
        private void Child_DeleteSelf(LoadingTask task)
        {
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                dalManager.GetProvider<ILoadingOptionsDal>().Delete(ID);
            }
        }
    }
}
