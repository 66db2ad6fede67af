namespace LoadMaster.Compute.Util
{
    /// <summary>
    /// The six ways a package can stand, stored as LocType 0 to 5.
    /// </summary>
    public enum PackageLocation
    {
        Original,
        Height,
        Width,
        Depth,
        HeightWidth,
        HeightWidthDepth
    }
}
