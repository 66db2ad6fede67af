namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// A rest-layer mode with its caption, for choice lists.
    /// </summary>
    public class RestLayerComputeModeNameValuePair
    {
        public RestLayerComputeModeNameValuePair(string name, RestLayerComputeMode mode)
        {
            Name = name;
            Mode = mode;
        }

        public string Name { get; set; }

        public RestLayerComputeMode Mode { get; set; }
    }
}
