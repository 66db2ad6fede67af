namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// Load-bearing levels that mark a volume's kind.
    /// </summary>
    internal static class VolumeType
    {
        /// <summary>
        /// The level given to a whole free space, as the containers build theirs.
        /// </summary>
        internal const int FixedOffsetEnvelope256 = 256;
    }
}
