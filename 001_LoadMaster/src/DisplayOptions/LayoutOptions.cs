namespace DisplayOptions
{
    /// <summary>
    /// Switches for building stacked columns (ColumnPlanner), filled from the loading options.
    /// </summary>
    internal struct LayoutOptions
    {
        internal bool AllowPile;
        internal bool FullLayersOnly;
        internal bool SimilarFootprintFirst;
        internal float RequiredOverlapRate;
        internal bool ShowDimensions;
        internal bool ShowWeights;
        internal bool ShowMarkers;
        internal bool ShowGrid;
        internal bool MixGroups;
    }
}
