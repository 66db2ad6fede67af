namespace LoadMaster.Compute.Interface
{
    /// <summary>
    /// The orientations a nested unit may take: as built (LX) or turned on the floor (WY).
    /// </summary>
    internal static class OrientationType
    {
        internal const int LX = 0;
        internal const int WY = 1;
    }
}
