using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LoadMaster.DalEf
{
    /// <summary>
    /// Entity for the loading rules of one stage of a task.
    /// </summary>
    public class LoadOption
    {
        public Guid TaskRef { get; set; }
        /// <summary>
        /// ID is the key by Entity Framework's naming convention.
        /// </summary>
        public Guid ID { get; set; }
        public int LoadStage { get; set; }
        /// <summary>
        /// Kept as a plain int; nothing here limits it to defined values.
        /// </summary>
        public int ContainerSelectMode { get; set; }
        public int PileMode { get; set; }
        public int RestLayerMode { get; set; }
        public bool PreferStand { get; set; }
        public bool PreferUnitLoad { get; set; }
        public float RequiredMinVolRateForMakeUnitLoad { get; set; }
        public float XInterlace { get; set; }
        public float YInterlace { get; set; }
        public float ZInterlace { get; set; }
        public bool LadderPackMode { get; set; }
        public float LadderLength { get; set; }
        public float LadderHeight { get; set; }
        public bool AllowMixGroupInOneContainer { get; set; }
        public bool AllowDivideGroupToMultiContainer { get; set; }
        public float CombineDepth { get; set; }
        public bool FloorLoading { get; set; }
        public bool LimitSectionSize { get; set; }
        public float MaxSectionSize { get; set; }
        public float MaxSizeExtendBackward { get; set; }
        public float RequiredMinLayerAreaRate { get; set; }
        public float RequiredOverlapRateForPilingPallet { get; set; }
        public float MaxDiscrepancyCanIgnore { get; set; }
        public float RequiredMinMixPalletHeight { get; set; }
        public bool AllowPalletPileEachOther { get; set; }
        public bool PileSameTypePalletFirst { get; set; }
        public int DefaultBearingLevelForMixPallet { get; set; }
        public bool AllowNakedGoodsDirectlyIntoContainer { get; set; }
        public bool PutNakedGoodsOnTheTopOfPallet { get; set; }
        public bool PutNakedGoodsBetweenPallet { get; set; }
        public bool DividUnitPalletToFill { get; set; }
        public bool BaseRanking { get; set; }
        public bool ModelGenerate { get; set; }

        /// <summary>
        /// Row version that SQL Server sets on each write. Entity Framework sends it with every
        /// update and delete, and these fail with DbUpdateConcurrencyException when the row changed
        /// after it was read. Never set it by hand.
        /// </summary>
        [Timestamp, Column(TypeName = "timestamp"), MaxLength(8)]
        public byte[] LastChanged { get; set; }

        public virtual Task Task { get; set; }
    }
}
