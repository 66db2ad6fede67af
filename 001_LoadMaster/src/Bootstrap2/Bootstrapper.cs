namespace Bootstrap2
{
    /// <summary>
    /// Part of the code's hidden-string machinery, kept so that its callers compile. It prepares
    /// nothing and decodes nothing.
    /// </summary>
    internal static class Bootstrapper
    {
        internal static void Initialize()
        {
        }
    }
}
