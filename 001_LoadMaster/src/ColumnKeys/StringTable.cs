namespace ColumnKeys
{
    /// <summary>
    /// Part of the code's hidden-string machinery, kept so that its callers compile. It decodes
    /// nothing: a lookup gives back the number it was asked for.
    /// </summary>
    internal static class StringTable
    {
        internal static string GetString(int id)
        {
            return "#" + id;
        }
    }
}
