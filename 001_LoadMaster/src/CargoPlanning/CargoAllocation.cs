/*
 * Searches for the way to stack two or three box types on one pallet that gives the greatest total
 * box volume. A constructor stores what Duplicate returns for each given entry, along with the
 * height and weight limits and the package list. Compute then runs ComputeThree, ComputeTwo or
 * ComputeSingle, which write the chosen layer counts into the stored entries with SetCount and the
 * plan's volume into totalVolume. Callers read GetUsedEntries and GetVolume after Compute.
 * Efficiency is not derived here: it is supplied through SetEfficiency and only drives CompareTo.
 */
using CargoModels;
using CargoCollections;
namespace CargoPlanning
{
    /// <summary>
    ///     支撑多箱型混合装柜算法的辅助类，描述一个标准托盘下的一个或多个箱型的可行状态
    /// </summary>
    internal class CargoAllocation : System.IComparable
    {
        /// <summary>
        ///     指定是否为最简多箱型装柜算法，在最简多箱型装柜算法中，一种最简方案中不能出现两个相同的箱型
        /// </summary>
        private readonly bool isRestricted;
        
        /// <summary>
        ///     允许的最大高度
        /// </summary>
        private readonly float maxHeight;
        
        /// <summary>
        ///     可用的箱型集合
        /// </summary>
        private readonly LoadMaster.Compute.BaseType.PackageList packages;
        
        /// <summary>
        ///     当前方案在集合中的箱型列表
        /// </summary>
        private readonly StackEntryList entries;
        
        /// <summary>
        ///     允许的最大重量
        /// </summary>
        private readonly float maxWeight;

        /// <summary>
        ///     当前方案体积效率
        /// </summary>
        private float efficiency;
        
        /// <summary>
        ///     当前方案占用的总体积
        /// </summary>
        private float totalVolume;

        /// <summary>
        ///     空构造函数
        /// </summary>
        internal CargoAllocation()
        {
            // Only the entry list is set up here. The limits stay zero, isRestricted stays false
            // and packages stays null, so Compute on such an object finds no entries and leaves
            // every result at zero.
            entries = new CargoCollections.StackEntryList();
        }

        /// <summary>
        ///     构建一个新的计算对象，该对象由三个箱型构成
        /// </summary>
        /// <param name="maxType">最大的箱型</param>
        /// <param name="middleType">中等的箱型</param>
        /// <param name="minType">最小的箱型</param>
        /// <param name="maxWeight">允许的最大重量</param>
        /// <param name="maxHeight">允许的最大高度</param>
        /// <param name="isRestricted">指定是否为最简多箱型装柜算法，在最简多箱型装柜算法中，一种最简方案中不能出现两个相同的箱型</param>
        /// <param name="palletInformation">托盘信息集合</param>
        internal CargoAllocation(
            CargoModels.StackEntry maxType,
            CargoModels.StackEntry middleType,
            CargoModels.StackEntry minType,
            float maxWeight,
            float maxHeight,
            bool isRestricted,
            LoadMaster.Compute.BaseType.PackageList palletInformation
        )
        {
            entries = new CargoCollections.StackEntryList();
            // Entry order matters: indexes 0, 1 and 2 become l0, l1 and l2 in ComputeThree, and
            // the restricted check in Compute tests each adjacent pair in this order.
            entries.Add(maxType.Duplicate());
            entries.Add(middleType.Duplicate());
            entries.Add(minType.Duplicate());
            // totalVolume starts at zero, so calling GetVolume before Compute reports an empty
            // plan.
            SetVolume(0);
            this.maxWeight = maxWeight;
            this.maxHeight = maxHeight;
            this.isRestricted = isRestricted;
            packages = palletInformation;
        }

        /// <summary>
        ///     构建一个新的计算对象，该对象由二个箱型构成
        /// </summary>
        /// <param name="maxType">大的箱型</param>
        /// <param name="minType">小的箱型</param>
        /// <param name="maxWeight">允许的最大重量</param>
        /// <param name="maxHeight">允许的最大高度</param>
        /// <param name="isRestricted">指定是否为最简多箱型装柜算法，在最简多箱型装柜算法中，一种最简方案中不能出现两个相同的箱型</param>
        /// <param name="palletInformation">托盘信息集合</param>
        internal CargoAllocation(
            CargoModels.StackEntry maxType,
            CargoModels.StackEntry minType,
            float maxWeight,
            float maxHeight,
            bool isRestricted,
            LoadMaster.Compute.BaseType.PackageList palletInformation
        )
        {
            entries = new CargoCollections.StackEntryList();
            entries.Add(maxType.Duplicate());
            entries.Add(minType.Duplicate());
            SetVolume(0);
            this.maxWeight = maxWeight;
            this.maxHeight = maxHeight;
            this.isRestricted = isRestricted;
            packages = palletInformation;
        }

        /// <summary>
        ///     获得当前方案体积效率
        /// </summary>
        internal float GetEfficiency()
        {
            return efficiency;
        }

        /// <summary>
        ///     设置当前方案体积效率
        /// </summary>
        /// <param name="efficiency">体积效率</param>
        internal void SetEfficiency(float efficiency)
        {
            this.efficiency = efficiency;
        }

        /// <summary>
        ///     获取当前方案中数量大于零的箱型
        /// </summary>
        internal StackEntryList GetUsedEntries()
        {
            CargoCollections.StackEntryList tmp = new StackEntryList();
            foreach (StackEntry single in entries)
            {
                // Entries are dropped unless a compute method gave them a positive count, so only
                // the levels actually used appear in the result.
                if (single.GetCount() > 0)
                    tmp.Add(single);
            }

            return tmp;
        }

        /// <summary>
        ///     获取当前方案占用的总空间
        /// </summary>
        internal float GetVolume()
        {
            return totalVolume;
        }

        /// <summary>
        ///     设置当前方案占用的总空间
        /// </summary>
        private void SetVolume(float layerSize)
        {
            totalVolume = layerSize;
        }

        /// <summary>
        ///     与另外的执行计划进行比较，通过当前计划的体积效率来实现，当两个计划的效率相同时，返回0
        /// 当自己的效率比另一个计划高时返回1，当自己的效率比另一个计划低时返回-1
        /// </summary>
        /// <param name="other">另一个执行计划</param>
        int System.IComparable.CompareTo(object other)
        {
            // Throws InvalidCastException if other is not a CargoAllocation; a null passes the
            // cast and then fails inside the typed CompareTo.
            return CompareTo((CargoAllocation) other);
        }

        /// <summary>
        ///     与另外的执行计划进行比较，通过当前计划的体积效率来实现，当两个计划的效率相同时，返回0
        /// 当自己的效率比另一个计划高时返回1，当自己的效率比另一个计划低时返回-1
        /// </summary>
        /// <param name="other">另一个执行计划</param>
        public int CompareTo(CargoAllocation other)
        {
            // Differences within 0.0001 count as equal. For example, efficiencies 0.85 and 0.84995
            // compare as 0, while 0.85 and 0.8498 give 1, so float noise does not order plans that
            // are effectively the same.
            float tmp = GetEfficiency() - other.GetEfficiency();
            if (tmp > 0.0001f)
                return 1;
            if (tmp < -0.0001f)
                return -1;
            return 0;
        }

        /// <summary>
        ///     计算当前方案，这里计算的前提是箱型集合已经按层积率从大到小降序排列
        /// 箱型可以依次叠放时按三个或两个箱型组合计算，否则只取单一箱型叠放
        /// </summary>
        internal void Compute()
        {
            // tmp records whether the entry sequence may be combined. Without restriction it stays
            // true, so the combined search always runs.
            bool tmp = true;
            if (isRestricted)
            {
                // Walks adjacent pairs from the end, calling CanStackOn with the earlier entry
                // first. The first failing pair stops the scan and sends Compute to ComputeSingle.
                for (int index = entries.Count - 1; index > 0; index--)
                {
                    if (!CargoRules.StackLayer.CanStackOn(entries[index - 1].Type, entries[index].Type))
                    {
                        tmp = false;
                        break;
                    }
                }
            }
            if (tmp)
            {
                // After ComputeThree the count is still 3, so the two-entry branch is skipped and
                // control falls out of the method. When the list holds neither two nor three
                // entries, nothing is computed.
                if (entries.Count == 3)
                    ComputeThree();
                if (entries.Count == 2)
                {
                    ComputeTwo();
                    return;
                }
            }
            else
                ComputeSingle();
        }

        /// <summary>
        ///     从集合中选择单一箱型直接叠放，直到不能叠放，取占用体积最大的箱型
        /// </summary>
        private void ComputeSingle()
        {
            // Starts from the first entry with zero layers, so if no entry yields a positive
            // volume, that entry gets count 0 and the plan volume stays 0.
            StackEntry best = entries[0];
            int bestLayerCount = 0;
            float bestVolume = 0;
            foreach (StackEntry single in entries)
            {
                // The 0.0001 tolerances absorb float rounding. With maxHeight 1.2 and a height of
                // 0.4, (1.2 + 0.0001) / 0.4 is about 3.00025, which truncates to 3 layers instead
                // of the 2 that a result of 2.9999 would give.
                int newLayerCount = (int) ((maxHeight + 0.0001f)/single.Type.GetHeight() + 0.0001f);
                newLayerCount = System.Math.Min(newLayerCount, (int) ((maxWeight + 0.0001f)/single.Type.Weight + 0.0001f));
                // Also limits the layers to how many whole layers the package quantity covers. For
                // example, a quantity of 50 with a block total of 12 allows 50 / 12 = 4 layers by
                // integer division. The lookup expects the entry's package to be present in
                // packages.
                newLayerCount = System.Math.Min(newLayerCount, packages[packages.IndexOf(single.Type.GetPackage())].Quantity/single.Type.GetBlocks().TotalNumber);
                if (isRestricted)
                {
                    newLayerCount = System.Math.Min(newLayerCount, single.Type.GetMaxLayer());
                }
                // A later entry replaces the current best only if it beats it by more than 0.0001,
                // so on ties the earlier entry in the list is kept.
                if (single.Type.GetVolume()*newLayerCount > bestVolume + 0.0001f)
                {
                    bestVolume = single.Type.GetVolume()*newLayerCount;
                    bestLayerCount = newLayerCount;
                    best = single;
                }
            }
            best.SetCount(bestLayerCount);
            SetVolume(bestVolume);
        }

        /// <summary>
        ///     计算由三个箱型组成的方案，这里计算的前提是箱型集合已经按层积率从大到小降序排列
        /// 直接叠放，寻找三个箱型的层数组合使得总体积最大
        /// </summary>
        private void ComputeThree()
        {
            StackEntry l0 = entries[0];
            StackEntry l1 = entries[1];
            StackEntry l2 = entries[2];
            float maxVolume = 0;
            int maxCount0 = 0;
            int maxCount1 = 0;
            int maxCount2 = 0;
            // 首层最大能堆放的高度，优化搜索范围
            int maxPile0 = (int) ((maxHeight + 0.0001f)/l0.Type.GetHeight() + 0.0001f);
            int maxPile1 = (int) ((maxHeight + 0.0001f)/l1.Type.GetHeight() + 0.0001f);
            int maxPile2 = (int) ((maxHeight + 0.0001f)/l2.Type.GetHeight() + 0.0001f);
            // 不超过托盘信息中可用的数量
            maxPile0 = System.Math.Min(maxPile0, packages[packages.IndexOf(l0.Type.GetPackage())].Quantity/l0.Type.GetGoodsNumber());
            maxPile1 = System.Math.Min(maxPile1, packages[packages.IndexOf(l1.Type.GetPackage())].Quantity/l1.Type.GetGoodsNumber());
            maxPile2 = System.Math.Min(maxPile2, packages[packages.IndexOf(l2.Type.GetPackage())].Quantity/l2.Type.GetGoodsNumber());
            // In restricted mode, each level is further capped by its type's own maximum layer
            // count.
            if (isRestricted)
            {
                maxPile0 = System.Math.Min(maxPile0, l0.Type.GetMaxLayer());
                maxPile1 = System.Math.Min(maxPile1, l1.Type.GetMaxLayer());
                maxPile2 = System.Math.Min(maxPile2, l2.Type.GetMaxLayer());
            }
            // The three nested loops count down from each cap to 1, so every candidate uses at
            // least one layer of each type. The exhaustive search makes up to maxPile0 × maxPile1
            // × maxPile2 checks.
            for (int count0 = maxPile0;count0 > 0; --count0)
            {
                for (int count1 = maxPile1; count1 > 0; --count1)
                {
                    // Skips the whole count2 loop when the first two levels already exceed the
                    // height limit, since the third level only adds height.
                    if (count0*l0.Type.GetHeight() + count1*l1.Type.GetHeight() > maxHeight + 0.0001f)
                        continue;
                    for (int count2 = maxPile2; count2 > 0; --count2)
                    {
                        if (count0* l0.Type.Weight + count1* l1.Type.Weight + count2* l2.Type.Weight > maxWeight + 0.0001f)
                            continue;
                        if (count0* l0.Type.GetHeight() + count1* l1.Type.GetHeight() + count2* l2.Type.GetHeight() > maxHeight + 0.0001f)
                            continue;
                        // When two levels share a package, their combined goods must fit that
                        // package's quantity. In restricted mode, their combined layers must also
                        // stay within the lower-indexed level's maximum layer count. For example,
                        // a quantity of 100 with 20 goods per layer at both levels rejects count0
                        // = 3 with count2 = 3, since 120 > 100.
                        if (l0.Type.GetPackage().Equals(l2.Type.GetPackage())
                            && ( count0* l0.Type.GetGoodsNumber() + count2* l2.Type.GetGoodsNumber() > packages[packages.IndexOf(l0.Type.GetPackage())].Quantity
                                 || (isRestricted && count0 + count2 > l0.Type.GetMaxLayer()))) continue;
                        if (l2.Type.GetPackage().Equals(l1.Type.GetPackage())
                            && ( count2* l2.Type.GetGoodsNumber() + count1* l1.Type.GetGoodsNumber() > packages[packages.IndexOf(l1.Type.GetPackage())].Quantity
                                 || (isRestricted && count1 + count2 > l1.Type.GetMaxLayer()))) continue;
                        if (l0.Type.GetPackage().Equals(l1.Type.GetPackage())
                            && ( count0* l0.Type.GetGoodsNumber() + count1* l1.Type.GetGoodsNumber() > packages[packages.IndexOf(l0.Type.GetPackage())].Quantity
                                 || (isRestricted && count0 + count1 > l0.Type.GetMaxLayer()))) continue;
                        // When all three levels share one package, the total goods across all
                        // levels are checked against that single quantity. In restricted mode, the
                        // sum of all layers is limited by l0's maximum, and count1 plus count2 by
                        // l1's.
                        if (l0.Type.GetPackage().Equals(l2.Type.GetPackage()) && l2.Type.GetPackage().Equals(l1.Type.GetPackage())
                            && ( count0* l0.Type.GetGoodsNumber() + count2* l2.Type.GetGoodsNumber() + count1* l1.Type.GetGoodsNumber()
                                 > packages[packages.IndexOf(l0.Type.GetPackage())].Quantity
                                  || (isRestricted && (count0 + count1 + count2 > l0.Type.GetMaxLayer()
                                      || count1 + count2 > l1.Type.GetMaxLayer())))) continue;
                        float curVolume = count0*l0.Type.GetVolume() + count1*l1.Type.GetVolume() + count2*l2.Type.GetVolume();
                        // Only a strictly larger volume replaces the best. Because every loop
                        // counts down, ties keep the combination with the higher count0, then
                        // count1, then count2.
                        if (curVolume <= maxVolume) continue;
                        // 更新最大计算
                        maxVolume = curVolume;
                        maxCount0 = count0;
                        maxCount1 = count1;
                        maxCount2 = count2;
                    }
                }
            }
            // If no combination passes every check, all three counts and the volume end at zero.
            l0.SetCount(maxCount0);
            l1.SetCount(maxCount1);
            l2.SetCount(maxCount2);
            SetVolume(maxVolume);
        }

        /// <summary>
        ///     计算由两个箱型组成的方案，这里计算的前提是箱型集合已经按层积率从大到小降序排列
        /// 直接叠放，在最大箱型顶上寻找最佳的次大箱型数目，使得总体积较大
        /// </summary>
        private void ComputeTwo()
        {
            StackEntry l0 = entries[0];
            StackEntry l1 = entries[1];
            int maxPile0 = (int)((maxHeight + 0.0001f) / l0.Type.GetHeight() + 0.0001f);
            int maxPile1 = (int)((maxHeight + 0.0001f) / l1.Type.GetHeight() + 0.0001f);
            maxPile0 = System.Math.Min(maxPile0, packages[packages.IndexOf(l0.Type.GetPackage())].Quantity / l0.Type.GetGoodsNumber());
            maxPile1 = System.Math.Min(maxPile1, packages[packages.IndexOf(l1.Type.GetPackage())].Quantity / l1.Type.GetGoodsNumber());
            if (isRestricted)
            {
                maxPile0 = System.Math.Min(maxPile0, l0.Type.GetMaxLayer());
                maxPile1 = System.Math.Min(maxPile1, l1.Type.GetMaxLayer());
            }
            float maxVolume = 0;
            int maxCount0 = 0;
            int maxCount1 = 0;
            // Here sharing is decided by comparing the packages' LayerKey values rather than the
            // packages themselves. Only when they match are the combined quantity and restricted
            // layer limits applied.
            bool equalType = l0.Type.GetPackage().LayerKey.Equals(l1.Type.GetPackage().LayerKey);
            // Unlike ComputeThree, these loops reach 0, so plans made of only one of the two
            // types, or of neither, are also considered.
            for (int count0 = maxPile0; count0 >= 0; count0--)
            {
                for (int count1 = maxPile1; count1 >= 0; count1--)
                {
                    if (count0 * l0.Type.GetHeight() + count1 * l1.Type.GetHeight() > maxHeight + 0.0001f) continue;
                    if (count0 * l0.Type.Weight + count1 * l1.Type.Weight > maxWeight + 0.0001f) continue;
                    if (equalType
                        && ( count0 * l0.Type.GetGoodsNumber() + count1 * l1.Type.GetGoodsNumber() > packages[packages.IndexOf(l0.Type.GetPackage())].Quantity
                            || ( isRestricted &&
                                count0 + count1 >
                                l0.Type.GetMaxLayer()))) continue;
                    float curVolume = count0*l0.Type.GetVolume() + count1*l1.Type.GetVolume();
                    // For a fixed count0, count1 descends, so when box volumes are positive the
                    // first count1 that passes the checks gives the largest volume for that
                    // count0. The loop breaks there whether or not that volume beats the best so
                    // far.
                    if (curVolume <= maxVolume) break;
                    // 更新最大计算
                    maxVolume = curVolume;
                    maxCount0 = count0;
                    maxCount1 = count1;
                    // Example: maxHeight 2.0 with heights 0.5 and 0.3, and enough weight and
                    // stock. For count0 = 3, count1 = 2 fails the height check (1.5 + 0.6 = 2.1),
                    // count1 = 1 passes (1.5 + 0.3 = 1.8), and the inner loop stops there.
                    break;
                }
            }
            // The counts written back are those of the best pair found, and either may be zero;
            // GetUsedEntries then leaves out a zero-count type.
            l0.SetCount(maxCount0);
            l1.SetCount(maxCount1);
            SetVolume(maxVolume);
        }
    }
}
