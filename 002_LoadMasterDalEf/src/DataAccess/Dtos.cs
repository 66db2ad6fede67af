/*
 * Defines plain data carriers for each record the data-access interfaces read or write; they hold
 * only properties, with no behaviour or checks. Goods, containers, packed units and blocks of a
 * task carry the size and rule fields of the catalogue types under their own spellings, so a field
 * added to one type must also be added to its counterpart. Most records carry a LastChanged byte
 * stamp, which ByteArrayExtensions.Matches compares byte by byte, with two nulls equal and one
 * null different. Ids are Guids, except SysConfigDto's int ID and UserDto's string ID.
 */
using System;

namespace LoadMaster.DataAccess
{
    /// <summary>
    /// A relation row holds only the two case ids, with no id or stamp of its own, so
    /// ICaseRelationDal removes rows through UpcaseRef instead.
    /// </summary>
    public class CaseRelationDto
    {
        public Guid UpcaseRef { get; set; }
        public Guid UndercaseRef { get; set; }
    }

    public class ContainerTypeDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Type { get; set; }
        public float OutX { get; set; }
        public float OutY { get; set; }
        public float OutZ { get; set; }
        public float Weight { get; set; }
        /// <summary>
        /// Maxload is spelled MaxLoad in PackingContainerDto and PackedUnitDto, and mapping code
        /// must use each spelling as it stands.
        /// </summary>
        public float Maxload { get; set; }
        public float InnerX { get; set; }
        public float InnerY { get; set; }
        public float InnerZ { get; set; }
        /// <summary>
        /// ExtendX and ExtendZ reappear as ExtendSizeX and ExtendSizeZ in PackingContainerDto and
        /// PackedUnitDto. CuboidX to CuboidZ reappear as CornerCuboidXSize to CornerCuboidZSize in
        /// the first of those types and as CornerX to CornerZ in the second.
        /// </summary>
        public float ExtendX { get; set; }
        public float ExtendZ { get; set; }
        public float MaxPackHeight { get; set; }
        public float CuboidX { get; set; }
        public float CuboidY { get; set; }
        public float CuboidZ { get; set; }
        public float DoorX { get; set; }
        public float DoorY { get; set; }
        public int ForkliftWays { get; set; }
        /// <summary>
        /// HathY and HathZ are plain floats here but nullable in PackingContainerDto, so a copy
        /// from that type has to decide what a null becomes.
        /// </summary>
        public float HathY { get; set; }
        public float HathZ { get; set; }
        /// <summary>
        /// The Guid the fetch, Exists and count calls of IContainerTypeDal filter on.
        /// </summary>
        public Guid SubscribeID { get; set; }
        /// <summary>
        /// Two stamps are taken as the same version only when Matches finds every byte equal; a
        /// null stamp matches only another null.
        /// </summary>
        public byte[] LastChanged { get; set; }
    }

    public class GoodsTypeDto
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Shape { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Weight { get; set; }
        public int Color { get; set; }
        /// <summary>
        /// Called BearingLevel in PackingGoodsDto.
        /// </summary>
        public int LoadBearingLevel { get; set; }
        public bool BottomOnly { get; set; }
        public string StackCode { get; set; }
        public int CaseLevel { get; set; }
        public int CaseType { get; set; }
        public int InnerNumber { get; set; }
        public float NetWeight { get; set; }
        /// <summary>
        /// The C0 to C5 groups repeat the same four fields in the same order. PackingGoodsDto
        /// repeats all 24, so a new per-group field goes into both types, six times in each.
        /// </summary>
        public bool C0Allow { get; set; }
        public bool C0Support { get; set; }
        public int C0MaxLayer { get; set; }
        public float C0MaxNoSupportRatio { get; set; }
        public bool C1Allow { get; set; }
        public bool C1Support { get; set; }
        public int C1MaxLayer { get; set; }
        public float C1MaxNoSupportRatio { get; set; }
        public bool C2Allow { get; set; }
        public bool C2Support { get; set; }
        public int C2MaxLayer { get; set; }
        public float C2MaxNoSupportRatio { get; set; }
        public bool C3Allow { get; set; }
        public bool C3Support { get; set; }
        public int C3MaxLayer { get; set; }
        public float C3MaxNoSupportRatio { get; set; }
        public bool C4Allow { get; set; }
        public bool C4Support { get; set; }
        public int C4MaxLayer { get; set; }
        public float C4MaxNoSupportRatio { get; set; }
        public bool C5Allow { get; set; }
        public bool C5Support { get; set; }
        public int C5MaxLayer { get; set; }
        public float C5MaxNoSupportRatio { get; set; }
        /// <summary>
        /// Scopes the type to one subscription, the Guid that IGoodsTypeDal's list, Exists and
        /// count calls take.
        /// </summary>
        public Guid SubscribeID { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class LoadBlockDto
    {
        public Guid BoxRef { get; set; }
        public Guid ID { get; set; }
        public int BlockNo { get; set; }
        public int LocType { get; set; }
        /// <summary>
        /// GShape is the block's only nullable int, so a block row may leave its shape empty.
        /// </summary>
        public int? GShape { get; set; }
        public float XPos { get; set; }
        public float YPos { get; set; }
        public float ZPos { get; set; }
        public int XNum { get; set; }
        public int YNum { get; set; }
        public int ZNum { get; set; }
        public float XInterstice { get; set; }
        public float YInterstice { get; set; }
        public float ZInterstice { get; set; }
        public Guid PackingGoodsID { get; set; }
        /// <summary>
        /// PackingGoodsID is required while NestPackedUnitRef is nullable, so each block names its
        /// goods but may carry no nested unit reference.
        /// </summary>
        public Guid? NestPackedUnitRef { get; set; }
        public bool IsSimple { get; set; }
        /// <summary>
        /// The goods name, description, unit sizes, weight and colour sit on the block row itself,
        /// besides the PackingGoodsID reference.
        /// </summary>
        public string GoodsTypeName { get; set; }
        public string GoodsTypeDescription { get; set; }
        public float UnitX { get; set; }
        public float UnitY { get; set; }
        public float UnitZ { get; set; }
        public float UnitWeight { get; set; }
        public int Color { get; set; }
        public byte[] LastChanged { get; set; }
    }

    /// <summary>
    /// The loading rules of one stage of a task; also stored as JSON in the system settings.
    /// </summary>
    [Serializable]
    public class LoadingOptionsDto
    {
        /// <summary>
        /// ILoadingOptionsDal.FetchList takes only this TaskRef and returns a sequence, so one task
        /// may hold several option records, each with its own LoadStage.
        /// </summary>
        public Guid TaskRef { get; set; }
        public Guid ID { get; set; }
        public int LoadStage { get; set; }
        /// <summary>
        /// ContainerSelectMode, PileMode and RestLayerMode are stored as plain ints, so their
        /// numbers must keep matching the lists or enums they are read back into.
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
        public float LadderHeight { get; set; }
        public float LadderLength { get; set; }
        public bool AllowMixGroupsInOneContainer { get; set; }
        public bool AllowDivideGroupToMultiContainer { get; set; }
        public float CombineDepth { get; set; }
        public bool LimitSectionSize { get; set; }
        public float MaxSectionSize { get; set; }
        public bool FloorLoading { get; set; }
        public float MaxSizeExtendBackward { get; set; }
        public float RequiredMinLayerAreaRate { get; set; }
        public float MaxDiscrepancyCanIgnore { get; set; }
        public bool AllowPalletPileEachOther { get; set; }
        public bool PileSameTypePalletFirst { get; set; }
        public float RequiredOverlapRateForPilingPallet { get; set; }
        public float RequiredMinMixPalletHeight { get; set; }
        public int DefaultBearingLevelForMixPallet { get; set; }
        public bool AllowNakedGoodsDirectlyIntoContainer { get; set; }
        public bool PutNakedGoodsOnTheTopOfPallet { get; set; }
        public bool PutNakedGoodsBetweenPallet { get; set; }
        public bool DividUnitPalletToFill { get; set; }
        public bool BaseRanking { get; set; }
        public bool ModelGenerat { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class LoadingTaskDto
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public DateTime ShippingDate { get; set; }
        public int Type { get; set; }
        public string CreateBy { get; set; }
        public DateTime CreateTime { get; set; }
        public bool HasPaid { get; set; }
        /// <summary>
        /// The Guid that ILoadingTaskDal's list, name and count calls filter on.
        /// </summary>
        public Guid SubscribeID { get; set; }
        public byte[] LastChanged { get; set; }
    }

    /// <summary>
    /// The stacking rule of one orientation; also stored as JSON in the system settings.
    /// </summary>
    [Serializable]
    public class PackConstrainDto
    {
        /// <summary>
        /// Here the names are SupportOthers and Maxlayer, while the SysConfigForm grid binds
        /// Support and MaxLayer on PackConstrain, so mapping must convert between the two
        /// spellings.
        /// </summary>
        public int LocType { get; set; }
        public bool Allow { get; set; }
        public bool SupportOthers { get; set; }
        public int Maxlayer { get; set; }
        public float MaxOverhang { get; set; }
    }

    public class PackedUnitDto
    {
        /// <summary>
        /// TaskRef and PcID are nullable here, while PackingContainerDto's TaskRef is required.
        /// </summary>
        public Guid? TaskRef { get; set; }
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int LoadStage { get; set; }
        public int Quantity { get; set; }
        public int SequenceNumber { get; set; }
        /// <summary>
        /// The unit's own OutX to OutZ are kept apart from the ContainerOutX to ContainerOutZ
        /// fields of the container it was packed in.
        /// </summary>
        public float OutX { get; set; }
        public float OutY { get; set; }
        public float OutZ { get; set; }
        public string ContainerName { get; set; }
        public int Category { get; set; }
        public float ContainerOutX { get; set; }
        public float ContainerOutY { get; set; }
        public float ContainerOutZ { get; set; }
        public float ContainerWeight { get; set; }
        public float MaxLoad { get; set; }
        public float InnerX { get; set; }
        public float InnerY { get; set; }
        public float InnerZ { get; set; }
        public float ExtendSizeZ { get; set; }
        public float ExtendSizeX { get; set; }
        public float MaxPackHeight { get; set; }
        public int ForkliftWays { get; set; }
        public float CornerX { get; set; }
        public float CornerY { get; set; }
        public float CornerZ { get; set; }
        public float DoorX { get; set; }
        public float DoorY { get; set; }
        public float HathZ { get; set; }
        public float HathY { get; set; }
        public Guid? PcID { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class PackingContainerDto
    {
        public Guid TaskRef { get; set; }
        public Guid ID { get; set; }
        public string ContainerName { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
        public float XSave { get; set; }
        public float YSave { get; set; }
        public float ZSave { get; set; }
        public float Cost { get; set; }
        /// <summary>
        /// IPackingContainerDal.Fetch with a stage filters on this field.
        /// </summary>
        public int LoadStage { get; set; }
        public int Category { get; set; }
        public float OutX { get; set; }
        public float OutY { get; set; }
        public float OutZ { get; set; }
        public float Weight { get; set; }
        public float MaxLoad { get; set; }
        public float InnerX { get; set; }
        public float InnerY { get; set; }
        public float InnerZ { get; set; }
        public float ExtendSizeZ { get; set; }
        public float ExtendSizeX { get; set; }
        public float MaxPackHeight { get; set; }
        public int ForkliftWays { get; set; }
        public float CornerCuboidXSize { get; set; }
        public float CornerCuboidYSize { get; set; }
        public float CornerCuboidZSize { get; set; }
        public float DoorX { get; set; }
        public float DoorY { get; set; }
        /// <summary>
        /// The only nullable sizes among the container records.
        /// </summary>
        public float? HathZ { get; set; }
        public float? HathY { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class PackingGoodsDto
    {
        public Guid TaskRef { get; set; }
        public Guid ID { get; set; }
        /// <summary>
        /// TypeRef is nullable, so a goods row may exist without a GoodsTypeDto, and its sizes and
        /// rules sit on the row itself.
        /// </summary>
        public Guid? TypeRef { get; set; }
        public string GoodsName { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
        public int Sequence { get; set; }
        public float Cost { get; set; }
        public int Priority { get; set; }
        public string SuiteName { get; set; }
        public int QuantityInSuite { get; set; }
        public string GroupName { get; set; }
        public int InterimCase { get; set; }
        public string UpcaseName { get; set; }
        public string PointedContainerName { get; set; }
        public bool PreferUnitLoad { get; set; }
        public int RemainderDeal { get; set; }
        public int Shape { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Weight { get; set; }
        public int Color { get; set; }
        /// <summary>
        /// LoadBearingLevel in GoodsTypeDto.
        /// </summary>
        public int BearingLevel { get; set; }
        public bool BottomOnly { get; set; }
        public string StackCode { get; set; }
        public int CaseLevel { get; set; }
        public int CaseType { get; set; }
        public int InnerNumber { get; set; }
        public float NetWeight { get; set; }
        /// <summary>
        /// The same 24 group fields as GoodsTypeDto, in the same order.
        /// </summary>
        public bool C0Allow { get; set; }
        public bool C0Support { get; set; }
        public int C0MaxLayer { get; set; }
        public float C0MaxNoSupportRatio { get; set; }
        public bool C1Allow { get; set; }
        public bool C1Support { get; set; }
        public int C1MaxLayer { get; set; }
        public float C1MaxNoSupportRatio { get; set; }
        public bool C2Allow { get; set; }
        public bool C2Support { get; set; }
        public int C2MaxLayer { get; set; }
        public float C2MaxNoSupportRatio { get; set; }
        public bool C3Allow { get; set; }
        public bool C3Support { get; set; }
        public int C3MaxLayer { get; set; }
        public float C3MaxNoSupportRatio { get; set; }
        public bool C4Allow { get; set; }
        public bool C4Support { get; set; }
        public int C4MaxLayer { get; set; }
        public float C4MaxNoSupportRatio { get; set; }
        public bool C5Allow { get; set; }
        public bool C5Support { get; set; }
        public int C5MaxLayer { get; set; }
        public float C5MaxNoSupportRatio { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class RegisterDto
    {
        /// <summary>
        /// Carries no id or stamp, since it is only handed to IRegisterDal.RegisterUser.
        /// </summary>
        public string Email { get; set; }
        public string Password { get; set; }
        public string CompanyName { get; set; }
        public string Contact { get; set; }
    }

    public class SysConfigDto
    {
        /// <summary>
        /// ISysConfigDal deletes by this int ID but fetches by ConfigKey.
        /// </summary>
        public int ID { get; set; }
        public string ConfigKey { get; set; }
        /// <summary>
        /// Each setting value is held as text, next to a DataType string.
        /// </summary>
        public string ConfigVal { get; set; }
        public string DataType { get; set; }
        public string Description { get; set; }
        public byte[] LastChanged { get; set; }
    }

    public class UserDto
    {
        /// <summary>
        /// The id is a string here, and Roles matches the roles array that IUserDal.Add takes.
        /// </summary>
        public string ID { get; set; }
        public string Username { get; set; }
        public string[] Roles { get; set; }
        public Guid SubscribeID { get; set; }
    }

    public class UserProfileDto
    {
        /// <summary>
        /// IUserProfileDal finds profiles by this name, which is spelled UserName here but Username
        /// in UserDto.
        /// </summary>
        public string UserName { get; set; }
        public int SizeUnitIndex { get; set; }
        public int WeightUnitIndex { get; set; }
        public string Culture { get; set; }
        public string Theme { get; set; }
    }
}
