namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Load-bearing levels that mark a volume's kind.
    /// </summary>
    internal static class VolumeType
    {
        /// <summary>
        /// The level of a whole free space that rests on the floor, as the containers build theirs;
        /// only such a space takes bottom-only goods.
        /// </summary>
        internal const int FloorLevel = 256;
    }
}
