using LoadMaster.Compute.BaseType;

namespace LoadMaster.Compute
{
    /// <summary>
    /// The loading rules of one stage of a plan, as the engines read them.
    /// </summary>
    public class LoadingOption
    {
        /// <summary>
        /// How the rest layers of a package are keyed: by the package itself (NoPriority) or,
        /// for any other value, by its stack code.
        /// </summary>
        public enum LayerMode
        {
            NoPriority
        }

        // Gaps added to every package on each axis.
        public float XInterstice { get; set; }
        public float YInterstice { get; set; }
        public float ZInterstice { get; set; }

        // Container choice: 0 limited number (sequential), 1 only one type, 2 all types, 3 only some.
        public int ContainerSelectMode { get; set; }
        public int PileMode { get; set; }
        public LayerMode RestLayerMode { get; set; }
        public bool RankBased { get; set; }
        public bool ModelGenerate { get; set; }
        public GroupRule GroupRule { get; set; }

        public bool MixGroups { get; set; }
        public bool DivideGroupToMultiContainer { get; set; }
        public bool PreferFloorLoad { get; set; }
        public bool LimitSectionSize { get; set; }
        public float MaxSectionSize { get; set; }
        public float CombineDepth { get; set; }
        public float MaxSizeExtendBackward { get; set; }
        public float MinAreaRateRequired { get; set; }
        public float MaxDiscrepancyCanIgnore { get; set; }

        // Unit loads and mixed pallets.
        public bool PreferUnit { get; set; }
        public bool PreferPackUnitSKU { get; set; }
        public bool DividUnitSKUToFill { get; set; }
        public float MinVolRateForUnitLoad { get; set; }
        public float MinPalletHeight { get; set; }
        public int DefaultLoadBearingLevelOfMixPallet { get; set; }
        public float HeightRestForForkman { get; set; }

        // Pallets and naked goods in the container.
        public bool AllowPalletPileEachOther { get; set; }
        public bool PreferPileSameTypePalletFirst { get; set; }
        public float PilePalletRequiredOverlapRate { get; set; }
        public bool AllowGoodsDirectlyIntoContainer { get; set; }
        public bool AllowNakedCrossOnPallet { get; set; }
        public bool AllowPointedContainerPackagesToPackDirectly { get; set; }
        public bool TopFill { get; set; }
        public bool SideFill { get; set; }

        public LoadingOption Clone()
        {
            return (LoadingOption)MemberwiseClone();
        }
    }
}
