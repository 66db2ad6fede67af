namespace LoadMaster.Compute.Interface
{
    /// <summary>
    /// Texts the engine puts into the names it makes.
    /// </summary>
    internal static class Message
    {
        internal static string PackMixPackName
        {
            get { return "Mixed unit ("; }
        }

        internal static string SingleLayers
        {
            get { return ")"; }
        }
    }
}
