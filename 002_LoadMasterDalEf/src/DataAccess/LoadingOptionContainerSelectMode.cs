namespace LoadMaster.DataAccess
{
    /// <summary>
    /// Explicit numbers, so stored values keep their meaning if members are reordered.
    /// </summary>
    public enum LoadingOptionContainerSelectMode
    {
        LimitNumber = 0,
        OnlyOne = 1,
        All = 2,
        OnlySome = 3
    }
}
