/*
 * Business-object enumerations describing packing: how goods are packaged, which category of
 * container holds them, how interim cases are chosen, how a remainder is dealt with, and which
 * case type is used.
 */
namespace LoadMaster.BusinessObject
{
    public enum PackageManner
    {
        Naked,
        DesignedAuto,
        PointedPackageType,
    }

    public enum CategoryOfContainer
    {
        Carton,
        FlatPallet,
        BoxPallet,
        Container,
        Truck,
        RailCar,
        Flatform,
    }

    public enum InterimCaseMode
    {
        PackDirectly,
        AutoSelectPalletOrBox,
        PointPalletOrBox,
        PointPackageType,
    }

    public enum RemanderDealManner
    {
        NakedPack,
        PartCase,
        CasedWithOthers,
    }

    public enum CaseTypes
    {
        Carton,
        PalletCase,
        BigBox
    }
}
