/*
 * Loads packages one at a time into a single volume, starting from the plan's selected package if
 * the cloned list contains it, and stores the package to continue with back on the plan. Each pass
 * tries a single-package pack, a stacked candidate, a pairing with other packages, and finally a
 * compact pack. A successful stacked or pairing result repeats the loop, while the compact pack
 * always ends it. The loop also stops when the volume is consumed, when no package can be
 * selected, or when a single-package pack leaves quantity behind.
 */
#pragma warning disable CS1591

namespace PalletLoading.Sequential
{
    using BlockPlanning;
    using LoadMaster.Compute.BaseType;
    using CargoLoading;
    using CargoPacking;
    using DimensionMapping;
    using ConfigCore;

    internal class SequentialBlockPlanner : IBlockPlanner
    {
        VolumeLoadPlan plan;

        /// <summary>
        /// Calculate
        /// </summary>
        /// <returns>BlockList</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(VolumeLoadPlan loadPlan)
        {
            var Volume = loadPlan.GetVolume().Clone();
            var pList = loadPlan.GetPackages().Clone();
            float loadWeight = loadPlan.GetClearance();

            BlockList bList = new BlockList(); //最终方案
            this.plan = loadPlan;
            pList.SortByLoadLevelAndDimention();
            DimensionMap dimensionMap = DimensionMap.BuildDimensionMap(pList, Volume, loadWeight, PackingOrders.OrderLargeMiddleSmall);

            //计算第一个选择的packages
            Package selectPackage = loadPlan.GetPackage();
            if (pList.Contains(selectPackage))
            {
                // Switches to the clone's own entry, so quantity changes from ApplyBlock are seen
                // on the selected package.
                selectPackage = pList[pList.IndexOf(selectPackage)];
            }
            else
            {
                selectPackage = null;
            }

            while (true)
            {
                if (Volume.IsConsumed())
                {
                    break;
                }

                // selectPackage is updated through ref; a null result ends planning.
                SelectPackage(pList, Volume, loadWeight, ref selectPackage);
                if (selectPackage == null)
                {
                    break;
                }

                var bList2 = CargoPacker.PackSinglePackage(Volume, selectPackage, loadWeight, dimensionMap[selectPackage],
                    plan.GetLoadingOption());
                // The result is accepted only if it does not exceed the remaining quantity.
                if (bList2 != null && bList2.Count > 0 && bList2.TotalNumber <= selectPackage.Quantity)
                {
                    bList.AddRange(bList2);
                    CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList2);
                    // A partial placement stops the loop with the package still selected, so
                    // SetPackage records it.
                    if (selectPackage.Quantity != 0)
                    {
                        break;
                    }

                    continue;
                }

                var bList3 = CargoPacker.PackStackedCandidate(Volume, selectPackage, loadWeight,
                    dimensionMap[selectPackage], plan.GetLoadingOption());
                if (bList3 != null && bList3.Count > 0)
                {
                    bList.AddRange(bList3);
                    CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList3);
                    // The loop repeats with the same package, and SelectPackage replaces it once
                    // its quantity reaches zero.
                    continue;
                }


                var bList5 = CargoPacker.FindBestPairing(Volume, selectPackage, pList, loadWeight, bList.Clone(),
                    plan.GetLoadingOption());
                if (bList5 != null && bList5.Count > 0)
                {
                    bList.AddRange(bList5);
                    CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList5);
                    // Loading continues with the package of the last paired block.
                    selectPackage = pList[
                        pList.IndexOf(bList5[bList5.Count - 1].CuboidType.PackageType)];
                    continue;
                }

                var bList6 = CargoPacker.PackCompactly(Volume, selectPackage, pList, loadWeight, bList.Clone(), 5);
                if (bList6 == null || bList6.Count <= 0)
                {
                    break;
                }

                bList.AddRange(bList6);
                CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList6);
                selectPackage = pList[pList.IndexOf(bList6[bList6.Count - 1].CuboidType.PackageType)];
                // At most one compact pass runs before the loop ends.
                break;
            }

            // Records the package to resume with; it is null when none could be selected.
            loadPlan.SetPackage(selectPackage);
            return bList;
        }

        //选择货物
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Package SelectPackage(PackageList pList, Volume cargoVolume, float loadWeight, ref Package selectPackage)
        {
            // Keeps the current package while it has quantity; otherwise it looks up a fitting,
            // lighter package for the remaining weight.
            if (selectPackage == null || selectPackage.Quantity == 0)
            {
                selectPackage = pList.FindLighterFittingPackage(cargoVolume, loadWeight);
            }

            // A package that cannot go into the volume is dropped, which ends the caller's loop.
            if (selectPackage != null && !cargoVolume.CanLoadInto(selectPackage, true))
            {
                selectPackage = null;
            }

            return selectPackage;
        }
    }
}
