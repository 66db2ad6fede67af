namespace ConfigCore
{
    /// <summary>
    ///     这是通用包件优化配装箱信息提取的类配置文件，对于不同的需求，可产生不同的配装箱文本提取结果
    /// </summary>
    internal static class PackingOrders
    {
        #region Data header and tail constants

        /// <summary>
        ///     一个空的id，这里和CSharp的null一样，会进行特殊处理，用来表示多个对象id不统一时的情况
        /// </summary>
        internal static int EmptyId = 0;

        /// <summary>
        ///     默认id，当id不能确定的时候就用这个
        /// </summary>
        internal static int DefaultId = 1;

        /// <summary>
        ///     三个箱型的顺序为大，中，小
        /// </summary>
        internal static int[] OrderLargeMiddleSmall = new[] {0, 1, 2};

        /// <summary>
        ///     三个箱型的顺序为大，小，中
        /// </summary>
        internal static int[] OrderLargeSmallMiddle = new[] {0, 2, 1};

        /// <summary>
        ///     三个箱型的顺序为小，中，大
        /// </summary>
        internal static int[] OrderSmallMiddleLarge = new[] {2, 1, 0};

        #endregion Data header and tail constants

        #region User Variables

        /// <summary>
        /// These settings are static and shared by every caller in the process. Changing one
        /// affects all later computations.
        /// </summary>
        private static int importClearFlag;

        /// <summary>
        ///     统计配装方案时进行的重複PLTid
        /// </summary>
        private static int duplicatePalletId;

        /// <summary>
        ///     指定是否考虑箱子的具体特征去匹配托盘，这个参数相当重要，需要非常了解可能导致的影响才可修改
        /// 因为修改这个参数，将会显著影响算法的运行结果和运行时间
        /// </summary>
        private static bool matchBoxFeatures;

        /// <summary>
        ///     指定是否考虑不同型号使用同一个托盘的情况
        /// </summary>
        private static bool allowSharedPallet;

        #endregion User Variables

        /// <summary>
        /// Getters and setters read and write the shared static fields directly, with no validation
        /// or locking.
        /// </summary>
        internal static int GetImportClearFlag()
        {
            return importClearFlag;
        }

        internal static void SetImportClearFlag(int value)
        {
            importClearFlag = value;
        }

        internal static int GetDuplicatePalletId()
        {
            return duplicatePalletId;
        }

        internal static void SetDuplicatePalletId(int value)
        {
            duplicatePalletId = value;
        }

        internal static bool GetMatchBoxFeatures()
        {
            return matchBoxFeatures;
        }

        internal static void SetMatchBoxFeatures(bool value)
        {
            matchBoxFeatures = value;
        }

        internal static bool GetAllowSharedPallet()
        {
            return allowSharedPallet;
        }

        internal static void SetAllowSharedPallet(bool value)
        {
            allowSharedPallet = value;
        }

        /// <summary>
        /// Next sequence number handed to a new package, shared by the process.
        /// </summary>
        internal static int SequenceCounter;

        private static bool rankBased;

        private static bool modelGenerate;

        internal static void SetRankBased(bool value)
        {
            rankBased = value;
        }

        internal static void SetModelGenerate(bool value)
        {
            modelGenerate = value;
        }

        /// <summary>
        /// 0 fills horizontally first, 1 (rank based) vertically first, 2 (model generation) in
        /// stacks.
        /// </summary>
        internal static int GetPackingOrder()
        {
            return modelGenerate ? 2 : rankBased ? 1 : 0;
        }

        /// <summary>
        /// 0 reshapes a block cut to quantity into slabs, rows and a column; 1 (model generation)
        /// takes whole items by count.
        /// </summary>
        internal static int GetSplitMode()
        {
            return modelGenerate ? 1 : 0;
        }
    }
}
