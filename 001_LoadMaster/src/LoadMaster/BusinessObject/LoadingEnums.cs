namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// Kinds of loading task. The value is the planning engine the task is computed with
    /// (OptEngineFactory's optType); the kinds with an interim stage are 1, 4, 7 and 10.
    /// </summary>
    public enum TaskType
    {
        OrderLoading = 0,
        TwoStepLoading = 1,
        MaxLoading = 2,
        PalletLoading = 3,
        AutoPartitionLoading = 4,
        PlatformLoading = 5,
        SuperTwoStepLoading = 7,
        TwoIndependenceStageLoading = 10
    }

    /// <summary>
    /// How goods may be piled on each other.
    /// </summary>
    public enum PileMode
    {
        FreeCombine,
        SameGoodsType,
        SameFlatDimension,
        Pyramid,
        Normal
    }

    /// <summary>
    /// How the layers left for a package are counted: per type, or by the same maximum for
    /// every type of a stack.
    /// </summary>
    public enum RestLayerComputeMode
    {
        PerType,
        SameMaxLayerPerType
    }
}
