namespace DisplayOptions
{
    /// <summary>
    /// Switches and scale for drawing the loading layout.
    /// </summary>
    internal struct LayoutOptions
    {
        internal bool ShowLabels;
        internal bool ShowBorders;
        internal bool AllowRotation;
        internal float Scale;
        internal bool ShowDimensions;
        internal bool ShowWeights;
        internal bool ShowMarkers;
        internal bool ShowGrid;
        internal bool MixGroups;
    }
}
