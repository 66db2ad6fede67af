namespace LoadMaster.DalEf
{
    #region 实体

    /// <summary>
    /// 没有可使用 XML 文档注释模板的文档
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="LoadMaster.BusinessDataModel", Name="LoadOption")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class LoadOption : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region 工厂方法
    
        /// <summary>
        /// 创建新的 LoadOption 对象。
        /// </summary>
        /// <param name="id">最初使用参数 ID 的 ID 属性值。</param>
        /// <param name="taskRef">最初使用参数 TaskRef 的 TaskRef 属性值。</param>
        /// <param name="loadStage">最初使用参数 LoadStage 的 LoadStage 属性值。</param>
        /// <param name="containerSelectMode">最初使用参数 ContainerSelectMode 的 ContainerSelectMode 属性值。</param>
        /// <param name="pileMode">最初使用参数 PileMode 的 PileMode 属性值。</param>
        /// <param name="restLayerMode">最初使用参数 RestLayerMode 的 RestLayerMode 属性值。</param>
        /// <param name="preferStand">最初使用参数 PreferStand 的 PreferStand 属性值。</param>
        /// <param name="preferUnitLoad">最初使用参数 PreferUnitLoad 的 PreferUnitLoad 属性值。</param>
        /// <param name="requiredMinVolRateForMakeUnitLoad">最初使用参数 RequiredMinVolRateForMakeUnitLoad 的 RequiredMinVolRateForMakeUnitLoad 属性值。</param>
        /// <param name="xInterlace">最初使用参数 XInterlace 的 XInterlace 属性值。</param>
        /// <param name="zInterlace">最初使用参数 ZInterlace 的 ZInterlace 属性值。</param>
        /// <param name="allowDivideGroupToMultiContainer">最初使用参数 AllowDivideGroupToMultiContainer 的 AllowDivideGroupToMultiContainer 属性值。</param>
        /// <param name="combineDepth">最初使用参数 CombineDepth 的 CombineDepth 属性值。</param>
        /// <param name="floorLoading">最初使用参数 FloorLoading 的 FloorLoading 属性值。</param>
        /// <param name="limitSectionSize">最初使用参数 LimitSectionSize 的 LimitSectionSize 属性值。</param>
        /// <param name="maxSectionSize">最初使用参数 MaxSectionSize 的 MaxSectionSize 属性值。</param>
        /// <param name="maxSizeExtendBackward">最初使用参数 MaxSizeExtendBackward 的 MaxSizeExtendBackward 属性值。</param>
        /// <param name="requiredMinLayerAreaRate">最初使用参数 RequiredMinLayerAreaRate 的 RequiredMinLayerAreaRate 属性值。</param>
        /// <param name="requiredOverlapRateForPilingPallet">最初使用参数 RequiredOverlapRateForPilingPallet 的 RequiredOverlapRateForPilingPallet 属性值。</param>
        /// <param name="maxDiscrepancyCanIgnore">最初使用参数 MaxDiscrepancyCanIgnore 的 MaxDiscrepancyCanIgnore 属性值。</param>
        /// <param name="requiredMinMixPalletHeight">最初使用参数 RequiredMinMixPalletHeight 的 RequiredMinMixPalletHeight 属性值。</param>
        /// <param name="allowPalletPileEachOther">最初使用参数 AllowPalletPileEachOther 的 AllowPalletPileEachOther 属性值。</param>
        /// <param name="pileSameTypePalletFirst">最初使用参数 PileSameTypePalletFirst 的 PileSameTypePalletFirst 属性值。</param>
        /// <param name="defaultBearingLevelForMixPallet">最初使用参数 DefaultBearingLevelForMixPallet 的 DefaultBearingLevelForMixPallet 属性值。</param>
        /// <param name="allowNakedGoodsDirectlyIntoContainer">最初使用参数 AllowNakedGoodsDirectlyIntoContainer 的 AllowNakedGoodsDirectlyIntoContainer 属性值。</param>
        /// <param name="putNakedGoodsOnTheTopOfPallet">最初使用参数 PutNakedGoodsOnTheTopOfPallet 的 PutNakedGoodsOnTheTopOfPallet 属性值。</param>
        /// <param name="putNakedGoodsBetweenPallet">最初使用参数 PutNakedGoodsBetweenPallet 的 PutNakedGoodsBetweenPallet 属性值。</param>
        /// <param name="dividUnitPalletToFill">最初使用参数 DividUnitPalletToFill 的 DividUnitPalletToFill 属性值。</param>
        /// <param name="lastChanged">最初使用参数 LastChanged 的 LastChanged 属性值。</param>
        public static LoadOption CreateLoadOption(global::System.Guid id, global::System.Guid taskRef, int loadStage, int containerSelectMode, int pileMode, int restLayerMode, bool preferStand, bool preferUnitLoad, float requiredMinVolRateForMakeUnitLoad, float xInterlace, float zInterlace, bool allowDivideGroupToMultiContainer, float combineDepth, bool floorLoading, bool limitSectionSize, float maxSectionSize, float maxSizeExtendBackward, float requiredMinLayerAreaRate, float requiredOverlapRateForPilingPallet, float maxDiscrepancyCanIgnore, float requiredMinMixPalletHeight, bool allowPalletPileEachOther, bool pileSameTypePalletFirst, int defaultBearingLevelForMixPallet, bool allowNakedGoodsDirectlyIntoContainer, bool putNakedGoodsOnTheTopOfPallet, bool putNakedGoodsBetweenPallet, bool dividUnitPalletToFill, byte[] lastChanged)
        {
            LoadOption loadOption = new LoadOption();
            loadOption.ID = id;
            loadOption.TaskRef = taskRef;
            loadOption.LoadStage = loadStage;
            loadOption.ContainerSelectMode = containerSelectMode;
            loadOption.PileMode = pileMode;
            loadOption.RestLayerMode = restLayerMode;
            loadOption.PreferStand = preferStand;
            loadOption.PreferUnitLoad = preferUnitLoad;
            loadOption.RequiredMinVolRateForMakeUnitLoad = requiredMinVolRateForMakeUnitLoad;
            loadOption.XInterlace = xInterlace;
            loadOption.ZInterlace = zInterlace;
            loadOption.AllowDivideGroupToMultiContainer = allowDivideGroupToMultiContainer;
            loadOption.CombineDepth = combineDepth;
            loadOption.FloorLoading = floorLoading;
            loadOption.LimitSectionSize = limitSectionSize;
            loadOption.MaxSectionSize = maxSectionSize;
            loadOption.MaxSizeExtendBackward = maxSizeExtendBackward;
            loadOption.RequiredMinLayerAreaRate = requiredMinLayerAreaRate;
            loadOption.RequiredOverlapRateForPilingPallet = requiredOverlapRateForPilingPallet;
            loadOption.MaxDiscrepancyCanIgnore = maxDiscrepancyCanIgnore;
            loadOption.RequiredMinMixPalletHeight = requiredMinMixPalletHeight;
            loadOption.AllowPalletPileEachOther = allowPalletPileEachOther;
            loadOption.PileSameTypePalletFirst = pileSameTypePalletFirst;
            loadOption.DefaultBearingLevelForMixPallet = defaultBearingLevelForMixPallet;
            loadOption.AllowNakedGoodsDirectlyIntoContainer = allowNakedGoodsDirectlyIntoContainer;
            loadOption.PutNakedGoodsOnTheTopOfPallet = putNakedGoodsOnTheTopOfPallet;
            loadOption.PutNakedGoodsBetweenPallet = putNakedGoodsBetweenPallet;
            loadOption.DividUnitPalletToFill = dividUnitPalletToFill;
            loadOption.LastChanged = lastChanged;
            return loadOption;
        }
        #endregion
        #region 基元属性
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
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
                    ReportPropertyChanging("ID");
                    _ID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                    OnIDChanged();
                }
            }
        }
        private global::System.Guid _ID;
        partial void OnIDChanging(global::System.Guid value);
        partial void OnIDChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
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
                OnTaskRefChanging(value);
                ReportPropertyChanging("TaskRef");
                _TaskRef = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TaskRef");
                OnTaskRefChanged();
            }
        }
        private global::System.Guid _TaskRef;
        partial void OnTaskRefChanging(global::System.Guid value);
        partial void OnTaskRefChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int LoadStage
        {
            get
            {
                return _LoadStage;
            }
            set
            {
                OnLoadStageChanging(value);
                ReportPropertyChanging("LoadStage");
                _LoadStage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LoadStage");
                OnLoadStageChanged();
            }
        }
        private int _LoadStage;
        partial void OnLoadStageChanging(int value);
        partial void OnLoadStageChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ContainerSelectMode
        {
            get
            {
                return _ContainerSelectMode;
            }
            set
            {
                OnContainerSelectModeChanging(value);
                ReportPropertyChanging("ContainerSelectMode");
                _ContainerSelectMode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ContainerSelectMode");
                OnContainerSelectModeChanged();
            }
        }
        private int _ContainerSelectMode;
        partial void OnContainerSelectModeChanging(int value);
        partial void OnContainerSelectModeChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PileMode
        {
            get
            {
                return _PileMode;
            }
            set
            {
                OnPileModeChanging(value);
                ReportPropertyChanging("PileMode");
                _PileMode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PileMode");
                OnPileModeChanged();
            }
        }
        private int _PileMode;
        partial void OnPileModeChanging(int value);
        partial void OnPileModeChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RestLayerMode
        {
            get
            {
                return _RestLayerMode;
            }
            set
            {
                OnRestLayerModeChanging(value);
                ReportPropertyChanging("RestLayerMode");
                _RestLayerMode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RestLayerMode");
                OnRestLayerModeChanged();
            }
        }
        private int _RestLayerMode;
        partial void OnRestLayerModeChanging(int value);
        partial void OnRestLayerModeChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PreferStand
        {
            get
            {
                return _PreferStand;
            }
            set
            {
                OnPreferStandChanging(value);
                ReportPropertyChanging("PreferStand");
                _PreferStand = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PreferStand");
                OnPreferStandChanged();
            }
        }
        private bool _PreferStand;
        partial void OnPreferStandChanging(bool value);
        partial void OnPreferStandChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PreferUnitLoad
        {
            get
            {
                return _PreferUnitLoad;
            }
            set
            {
                OnPreferUnitLoadChanging(value);
                ReportPropertyChanging("PreferUnitLoad");
                _PreferUnitLoad = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PreferUnitLoad");
                OnPreferUnitLoadChanged();
            }
        }
        private bool _PreferUnitLoad;
        partial void OnPreferUnitLoadChanging(bool value);
        partial void OnPreferUnitLoadChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float RequiredMinVolRateForMakeUnitLoad
        {
            get
            {
                return _RequiredMinVolRateForMakeUnitLoad;
            }
            set
            {
                OnRequiredMinVolRateForMakeUnitLoadChanging(value);
                ReportPropertyChanging("RequiredMinVolRateForMakeUnitLoad");
                _RequiredMinVolRateForMakeUnitLoad = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredMinVolRateForMakeUnitLoad");
                OnRequiredMinVolRateForMakeUnitLoadChanged();
            }
        }
        private float _RequiredMinVolRateForMakeUnitLoad;
        partial void OnRequiredMinVolRateForMakeUnitLoadChanging(float value);
        partial void OnRequiredMinVolRateForMakeUnitLoadChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float XInterlace
        {
            get
            {
                return _XInterlace;
            }
            set
            {
                OnXInterlaceChanging(value);
                ReportPropertyChanging("XInterlace");
                _XInterlace = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("XInterlace");
                OnXInterlaceChanged();
            }
        }
        private float _XInterlace;
        partial void OnXInterlaceChanging(float value);
        partial void OnXInterlaceChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float ZInterlace
        {
            get
            {
                return _ZInterlace;
            }
            set
            {
                OnZInterlaceChanging(value);
                ReportPropertyChanging("ZInterlace");
                _ZInterlace = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ZInterlace");
                OnZInterlaceChanged();
            }
        }
        private float _ZInterlace;
        partial void OnZInterlaceChanging(float value);
        partial void OnZInterlaceChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowMixGroupInOneContainer
        {
            get
            {
                return _AllowMixGroupInOneContainer;
            }
            set
            {
                OnAllowMixGroupInOneContainerChanging(value);
                ReportPropertyChanging("AllowMixGroupInOneContainer");
                _AllowMixGroupInOneContainer = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowMixGroupInOneContainer");
                OnAllowMixGroupInOneContainerChanged();
            }
        }
        private bool _AllowMixGroupInOneContainer = true;
        partial void OnAllowMixGroupInOneContainerChanging(bool value);
        partial void OnAllowMixGroupInOneContainerChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowDivideGroupToMultiContainer
        {
            get
            {
                return _AllowDivideGroupToMultiContainer;
            }
            set
            {
                OnAllowDivideGroupToMultiContainerChanging(value);
                ReportPropertyChanging("AllowDivideGroupToMultiContainer");
                _AllowDivideGroupToMultiContainer = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowDivideGroupToMultiContainer");
                OnAllowDivideGroupToMultiContainerChanged();
            }
        }
        private bool _AllowDivideGroupToMultiContainer;
        partial void OnAllowDivideGroupToMultiContainerChanging(bool value);
        partial void OnAllowDivideGroupToMultiContainerChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float CombineDepth
        {
            get
            {
                return _CombineDepth;
            }
            set
            {
                OnCombineDepthChanging(value);
                ReportPropertyChanging("CombineDepth");
                _CombineDepth = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CombineDepth");
                OnCombineDepthChanged();
            }
        }
        private float _CombineDepth;
        partial void OnCombineDepthChanging(float value);
        partial void OnCombineDepthChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool FloorLoading
        {
            get
            {
                return _FloorLoading;
            }
            set
            {
                OnFloorLoadingChanging(value);
                ReportPropertyChanging("FloorLoading");
                _FloorLoading = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("FloorLoading");
                OnFloorLoadingChanged();
            }
        }
        private bool _FloorLoading;
        partial void OnFloorLoadingChanging(bool value);
        partial void OnFloorLoadingChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool LimitSectionSize
        {
            get
            {
                return _LimitSectionSize;
            }
            set
            {
                OnLimitSectionSizeChanging(value);
                ReportPropertyChanging("LimitSectionSize");
                _LimitSectionSize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LimitSectionSize");
                OnLimitSectionSizeChanged();
            }
        }
        private bool _LimitSectionSize;
        partial void OnLimitSectionSizeChanging(bool value);
        partial void OnLimitSectionSizeChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float MaxSectionSize
        {
            get
            {
                return _MaxSectionSize;
            }
            set
            {
                OnMaxSectionSizeChanging(value);
                ReportPropertyChanging("MaxSectionSize");
                _MaxSectionSize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MaxSectionSize");
                OnMaxSectionSizeChanged();
            }
        }
        private float _MaxSectionSize;
        partial void OnMaxSectionSizeChanging(float value);
        partial void OnMaxSectionSizeChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float MaxSizeExtendBackward
        {
            get
            {
                return _MaxSizeExtendBackward;
            }
            set
            {
                OnMaxSizeExtendBackwardChanging(value);
                ReportPropertyChanging("MaxSizeExtendBackward");
                _MaxSizeExtendBackward = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MaxSizeExtendBackward");
                OnMaxSizeExtendBackwardChanged();
            }
        }
        private float _MaxSizeExtendBackward;
        partial void OnMaxSizeExtendBackwardChanging(float value);
        partial void OnMaxSizeExtendBackwardChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float RequiredMinLayerAreaRate
        {
            get
            {
                return _RequiredMinLayerAreaRate;
            }
            set
            {
                OnRequiredMinLayerAreaRateChanging(value);
                ReportPropertyChanging("RequiredMinLayerAreaRate");
                _RequiredMinLayerAreaRate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredMinLayerAreaRate");
                OnRequiredMinLayerAreaRateChanged();
            }
        }
        private float _RequiredMinLayerAreaRate;
        partial void OnRequiredMinLayerAreaRateChanging(float value);
        partial void OnRequiredMinLayerAreaRateChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float RequiredOverlapRateForPilingPallet
        {
            get
            {
                return _RequiredOverlapRateForPilingPallet;
            }
            set
            {
                OnRequiredOverlapRateForPilingPalletChanging(value);
                ReportPropertyChanging("RequiredOverlapRateForPilingPallet");
                _RequiredOverlapRateForPilingPallet = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredOverlapRateForPilingPallet");
                OnRequiredOverlapRateForPilingPalletChanged();
            }
        }
        private float _RequiredOverlapRateForPilingPallet;
        partial void OnRequiredOverlapRateForPilingPalletChanging(float value);
        partial void OnRequiredOverlapRateForPilingPalletChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float MaxDiscrepancyCanIgnore
        {
            get
            {
                return _MaxDiscrepancyCanIgnore;
            }
            set
            {
                OnMaxDiscrepancyCanIgnoreChanging(value);
                ReportPropertyChanging("MaxDiscrepancyCanIgnore");
                _MaxDiscrepancyCanIgnore = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MaxDiscrepancyCanIgnore");
                OnMaxDiscrepancyCanIgnoreChanged();
            }
        }
        private float _MaxDiscrepancyCanIgnore;
        partial void OnMaxDiscrepancyCanIgnoreChanging(float value);
        partial void OnMaxDiscrepancyCanIgnoreChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public float RequiredMinMixPalletHeight
        {
            get
            {
                return _RequiredMinMixPalletHeight;
            }
            set
            {
                OnRequiredMinMixPalletHeightChanging(value);
                ReportPropertyChanging("RequiredMinMixPalletHeight");
                _RequiredMinMixPalletHeight = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("RequiredMinMixPalletHeight");
                OnRequiredMinMixPalletHeightChanged();
            }
        }
        private float _RequiredMinMixPalletHeight;
        partial void OnRequiredMinMixPalletHeightChanging(float value);
        partial void OnRequiredMinMixPalletHeightChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowPalletPileEachOther
        {
            get
            {
                return _AllowPalletPileEachOther;
            }
            set
            {
                OnAllowPalletPileEachOtherChanging(value);
                ReportPropertyChanging("AllowPalletPileEachOther");
                _AllowPalletPileEachOther = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowPalletPileEachOther");
                OnAllowPalletPileEachOtherChanged();
            }
        }
        private bool _AllowPalletPileEachOther;
        partial void OnAllowPalletPileEachOtherChanging(bool value);
        partial void OnAllowPalletPileEachOtherChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PileSameTypePalletFirst
        {
            get
            {
                return _PileSameTypePalletFirst;
            }
            set
            {
                OnPileSameTypePalletFirstChanging(value);
                ReportPropertyChanging("PileSameTypePalletFirst");
                _PileSameTypePalletFirst = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PileSameTypePalletFirst");
                OnPileSameTypePalletFirstChanged();
            }
        }
        private bool _PileSameTypePalletFirst;
        partial void OnPileSameTypePalletFirstChanging(bool value);
        partial void OnPileSameTypePalletFirstChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultBearingLevelForMixPallet
        {
            get
            {
                return _DefaultBearingLevelForMixPallet;
            }
            set
            {
                OnDefaultBearingLevelForMixPalletChanging(value);
                ReportPropertyChanging("DefaultBearingLevelForMixPallet");
                _DefaultBearingLevelForMixPallet = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DefaultBearingLevelForMixPallet");
                OnDefaultBearingLevelForMixPalletChanged();
            }
        }
        private int _DefaultBearingLevelForMixPallet;
        partial void OnDefaultBearingLevelForMixPalletChanging(int value);
        partial void OnDefaultBearingLevelForMixPalletChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowNakedGoodsDirectlyIntoContainer
        {
            get
            {
                return _AllowNakedGoodsDirectlyIntoContainer;
            }
            set
            {
                OnAllowNakedGoodsDirectlyIntoContainerChanging(value);
                ReportPropertyChanging("AllowNakedGoodsDirectlyIntoContainer");
                _AllowNakedGoodsDirectlyIntoContainer = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AllowNakedGoodsDirectlyIntoContainer");
                OnAllowNakedGoodsDirectlyIntoContainerChanged();
            }
        }
        private bool _AllowNakedGoodsDirectlyIntoContainer;
        partial void OnAllowNakedGoodsDirectlyIntoContainerChanging(bool value);
        partial void OnAllowNakedGoodsDirectlyIntoContainerChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PutNakedGoodsOnTheTopOfPallet
        {
            get
            {
                return _PutNakedGoodsOnTheTopOfPallet;
            }
            set
            {
                OnPutNakedGoodsOnTheTopOfPalletChanging(value);
                ReportPropertyChanging("PutNakedGoodsOnTheTopOfPallet");
                _PutNakedGoodsOnTheTopOfPallet = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PutNakedGoodsOnTheTopOfPallet");
                OnPutNakedGoodsOnTheTopOfPalletChanged();
            }
        }
        private bool _PutNakedGoodsOnTheTopOfPallet;
        partial void OnPutNakedGoodsOnTheTopOfPalletChanging(bool value);
        partial void OnPutNakedGoodsOnTheTopOfPalletChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PutNakedGoodsBetweenPallet
        {
            get
            {
                return _PutNakedGoodsBetweenPallet;
            }
            set
            {
                OnPutNakedGoodsBetweenPalletChanging(value);
                ReportPropertyChanging("PutNakedGoodsBetweenPallet");
                _PutNakedGoodsBetweenPallet = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PutNakedGoodsBetweenPallet");
                OnPutNakedGoodsBetweenPalletChanged();
            }
        }
        private bool _PutNakedGoodsBetweenPallet;
        partial void OnPutNakedGoodsBetweenPalletChanging(bool value);
        partial void OnPutNakedGoodsBetweenPalletChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool DividUnitPalletToFill
        {
            get
            {
                return _DividUnitPalletToFill;
            }
            set
            {
                OnDividUnitPalletToFillChanging(value);
                ReportPropertyChanging("DividUnitPalletToFill");
                _DividUnitPalletToFill = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DividUnitPalletToFill");
                OnDividUnitPalletToFillChanged();
            }
        }
        private bool _DividUnitPalletToFill;
        partial void OnDividUnitPalletToFillChanging(bool value);
        partial void OnDividUnitPalletToFillChanged();
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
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
                ReportPropertyChanging("LastChanged");
                _LastChanged = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LastChanged");
                OnLastChangedChanged();
            }
        }
        private byte[] _LastChanged;
        partial void OnLastChangedChanging(byte[] value);
        partial void OnLastChangedChanged();
        #endregion
        #region 导航属性
    
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("LoadMaster.BusinessDataModel", "FK_LoadOptions_Tasks", "Tasks")]
        public Task Task
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "Tasks").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "Tasks").Value = value;
            }
        }
        /// <summary>
        /// 没有可使用 XML 文档注释模板的文档
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<Task> TaskReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "Tasks");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<Task>("LoadMaster.BusinessDataModel.FK_LoadOptions_Tasks", "Tasks", value);
                }
            }
        }
        #endregion
    }
    #endregion
}
