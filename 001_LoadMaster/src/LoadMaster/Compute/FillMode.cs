namespace LoadMaster.Compute
{
    /// <summary>
    /// How a space is filled: the fill directions of a volume plan, the layout choices of the
    /// block and pallet packers, and the package orders of PackageList.SortByMethod.
    /// </summary>
    public enum FillMode
    {
        Horizontal,
        Vertical,
        HorizontalStacked,
        VerticalStacked,
        BestFit,
        Sequence,
        Depth,
        Width,
        ByLayer,
        LengthWise,
        OPT_ORDER_VOLUME_LENGTH_DESC,
        OPT_ORDER_DENSITY_PACK_SEQ_DESC,
        OPT_ORDER_LOAD_BEARING_DESC,
        OPT_ORDER_PACK_SEQ_VOLUME_DESC,
        OPT_ORDER_PACK_FITNESS,
        OPT_ORDER_BASE_FITNESS,
        OPT_ORDER_TOTAL_VOLUME_DESC,
        OPT_ORDER_AREA_DESC
    }
}
