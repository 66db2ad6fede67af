/*
 * Builds a list of placed blocks for one volume by greedily loading one package at a time.
 * PlanBlocks works on clones of the plan's volume and package list. For each selected package it
 * tries three placements in turn: a single-package pack, a stacked candidate, and then
 * FindBestBlockLayout. Each accepted result goes through CargoPacker.ApplyBlock, which receives
 * the volume, the package list and the weight by ref. FindBestBlockLayout tries grid counts for
 * each usable cuboid, lays each grid out with BuildBlockLayout, fills the space around it through
 * PackRemainingSpace and keeps the layout with the best coverage. A final PackCompactly pass runs
 * when the loop breaks.
 */
#pragma warning disable CS1591

namespace PalletLoading.Greedy
{
    using BlockPlanning;
    using System;
    using LoadMaster.Compute.BaseType;
    using CargoLoading;
    using CargoPacking;
    using VolumePlanning;
    using DimensionMapping;
    using ConfigCore;

    internal class GreedyBlockPlanner : IBlockPlanner
    {
        /// <summary>
        /// Set at the start of each PlanBlocks call; the private helpers read loading options from
        /// it, so they depend on PlanBlocks having run first.
        /// </summary>
        VolumeLoadPlan plan;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(VolumeLoadPlan loadPlan)
        {
            this.plan = loadPlan;
            // Local clones that ApplyBlock updates in place as blocks are accepted.
            var Volume = loadPlan.GetVolume().Clone();
            var pList = loadPlan.GetPackages().Clone();
            // Serves as the weight capacity: FindBestBlockLayout divides it by a package's weight
            // to cap how many units it places.
            float loadWeight = loadPlan.GetClearance();

            BlockList bList = new BlockList(); //最终方案

            // The list is sorted before the dimension map is built, and the map is later looked up
            // by the selected package.
            pList.SortByLoadLevelAndDimention();
            DimensionMap dimensionMap = DimensionMap.BuildDimensionMap(pList, Volume, loadWeight, PackingOrders.OrderLargeMiddleSmall);
            Package selectPackage = null; //当前选择的装载Package
            PackageList notLoadedList = new PackageList();
            // Declared outside the loop so that, after the loop breaks, it shows whether the last
            // pass placed anything.
            BlockList loadedList;
            while (true)
            {
                // Reset on each pass, so it holds only the blocks accepted in the current pass.
                loadedList = new BlockList(); //当前选择的装载
                if (pList.TotalNumber == 0)
                {
                    // When no quantity is left, the method returns here and the final compact pass
                    // is skipped.
                    return bList;
                }

                pList.RemoveEmpty();
                // The current package is kept while it still has quantity; otherwise the list is
                // re-sorted and its first entry is taken.
                if (selectPackage == null || selectPackage.Quantity == 0)
                {
                    pList.SortByLoadLevelAndDimention();
                    selectPackage = pList[0];
                }

                // A package that cannot go into the volume leaves pList for good, so it is never
                // retried; clearing the selection makes the next pass pick again.
                if (!Volume.CanLoadInto(selectPackage, true))
                {
                    notLoadedList.Add(selectPackage);
                    pList.Remove(selectPackage);
                    selectPackage = null;
                    continue;
                }

                // First attempt: place only this package. The result is accepted only if it holds
                // at least one unit and no more than the remaining quantity.
                var bList2 = CargoPacker.PackSinglePackage(Volume, selectPackage, loadWeight, dimensionMap[selectPackage],
                    plan.GetLoadingOption());
                if (bList2 != null && bList2.TotalNumber > 0 && bList2.TotalNumber <= selectPackage.Quantity)
                {
                    bList.AddRange(bList2);
                    loadedList.AddRange(bList2);
                    CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList2);
                    // When part of the package is still unplaced, loading carries on with the same
                    // package in the next pass.
                    if (selectPackage.Quantity > 0 || selectPackage.Quantity != 0)
                    {
                        continue;
                    }

                    // The package is fully placed, so the next pass sorts the list and picks
                    // again.
                    selectPackage = null; //下一个货物
                }
                else
                {
                    // Fallback when the single-package pack fails. If the stacked candidate uses
                    // up the package, the loop restarts; otherwise control falls through to
                    // FindBestBlockLayout in the same pass, against the updated volume.
                    bList2 = CargoPacker.PackStackedCandidate(Volume, selectPackage, loadWeight,
                        dimensionMap[selectPackage], plan.GetLoadingOption());
                    if (bList2 != null && bList2.Count > 0)
                    {
                        bList.AddRange(bList2);
                        loadedList.AddRange(bList2);
                        CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList2);
                        if (selectPackage.Quantity == 0)
                        {
                            selectPackage = null;
                            continue;
                        }
                    }

                    // Receives a clone of everything placed so far, which PackRemainingSpace uses
                    // as context for the free space.
                    var bList3 = FindBestBlockLayout(Volume, selectPackage, pList, loadWeight, bList.Clone());
                    if (bList3 != null && bList3.Count > 0)
                    {
                        bList.AddRange(bList3);
                        loadedList.AddRange(bList3);
                        CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList3);
                        // The layout also fills space with other packages, so loading continues
                        // with the package of the last block, which may differ from selectPackage.
                        selectPackage = pList[pList.IndexOf(bList3[bList3.Count - 1].CuboidType.PackageType)];
                    }
                    else
                    {
                        // The loop ends only when no layout beats the minimum coverage; this
                        // pass's stacked blocks, if any, stay in bList.
                        break;
                    }
                }
            }

            // If the last pass placed nothing, the compact pass receives no selected package.
            if (loadedList.Count == 0)
            {
                selectPackage = null;
            }

            var bList5 = CargoPacker.PackCompactly(Volume, selectPackage, pList, loadWeight, bList.Clone(), 5);
            if (bList5 != null && bList5.Count > 0)
            {
                bList.AddRange(bList5);
                CargoPacker.ApplyBlock(ref Volume, ref pList, ref loadWeight, bList5);
                selectPackage = pList[pList.IndexOf(bList5[bList5.Count - 1].CuboidType.PackageType)];
            }

            return bList;
        }

        /// <summary>
        /// 最大矩形布局横放
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList FindBestBlockLayout(Volume cargoVolume, Package selectPackage, PackageList packageList,
            float loadWeight,
            BlockList nBlockList)
        {
            // Holds the best layout found so far, and vol holds its coverage. Both change only
            // when a candidate improves the coverage by more than the epsilon.
            BlockList bList = null; //最好的排列方式   
            float vol = 0.0f;
            // Caps the count by quantity and by weight. For example, loadWeight 100 and Weight 30
            // give (int)3.33 = 3; with Quantity 5, pMax is 3. The epsilon keeps exact multiples
            // such as 90/30 from truncating to 2 through float rounding.
            var pMax = Math.Min(selectPackage.Quantity, (int)(loadWeight / selectPackage.Weight + 0.00001f));
            foreach (var c in selectPackage.CuboidsForUse)
            {
                // Orientations that do not fit the volume, or that cannot carry load, are skipped.
                if (!cargoVolume.HasAtLeastSizeOf(c) || !c.CanSupport)
                {
                    continue;
                }

                //枚举当前整行可以装的箱子数量
                int cY = ((int)((cargoVolume.YSize + 0.00001f) / c.YSize));
                // Counts how many cuboids fit along each axis, using the same epsilon against
                // truncation.
                int cX = ((int)((cargoVolume.XSize + 0.00001f) / c.XSize));
                int cZ = ((int)((cargoVolume.ZSize + 0.00001f) / c.ZSize));
                // XNum counts cuboids stacked along Y (it multiplies c.YSize). It runs from the
                // largest count down.
                for (var XNum = Math.Min(cY, selectPackage.Quantity);
                     XNum > 0;
                     XNum--)
                {
                    // Collects the other packages that fit the stack height within the allowed
                    // discrepancy. For example, c.YSize 40 and XNum 3 give a height of 120. If no
                    // other package fits, this count is skipped.
                    var packList = packageList.GetPackagesFittingHeight(
                        c.YSize * XNum,
                        plan.GetLoadingOption().MaxDiscrepancyCanIgnore
                    );
                    packList.Remove(selectPackage);
                    if (packList.Count == 0)
                    {
                        continue;
                    }

                    // YNum counts cuboids along X and is limited by what pMax allows for the
                    // chosen XNum.
                    for (var YNum = Math.Min(cX, (int)(pMax / XNum));
                         YNum > 0;
                         YNum--)
                    {
                        // ZNum is the number of full layers in depth. For example, pMax 10, XNum 2
                        // and YNum 2 give ZNum 2, covering 8 units.
                        var ZNum = (int)(pMax / (YNum * XNum)); //循环压上去，纵向可容纳的数量
                        // Leftover units are placed beyond the full layers in depth. So at ZNum ==
                        // cZ with leftovers (8 < 10), or at ZNum > cZ, they would run past the
                        // volume.
                        if (ZNum > cZ || (ZNum == cZ && YNum * XNum * ZNum < pMax))
                        {
                            continue; //纵向装载数量大于长方体数量，或者数量相等 但是体积没有长方体的大
                        }

                        //进行相关计算
                        var cuBlockList = BuildBlockLayout(c, pMax, YNum, XNum);
                        //整体上跟着底下走
                        cuBlockList.ShiftBlocks(0, cargoVolume.YPos - cuBlockList.MinYOccupied, 0);

                        //计算剩余空间布局能力
                        var resultBlockList = PackRemainingSpace(cargoVolume, packList, loadWeight, cuBlockList, nBlockList);

                        //空间利用率计算保存
                        var lv = CargoPacker.CalculateCoverage(resultBlockList, cargoVolume,
                            plan.GetLoadingOption().MaxDiscrepancyCanIgnore);
                        // Candidates are enumerated from larger counts downward, and a tie does
                        // not replace the earlier, larger arrangement.
                        if (lv <= vol + 0.00001f)
                        {
                            continue;
                        }

                        vol = lv;
                        bList = resultBlockList;
                    }
                }
            }

            // When no candidate was scored, vol stays 0, so this threshold also rejects the empty
            // case.
            if (vol <= plan.GetLoadingOption().MinAreaRateRequired)
            {
                return null;
            }

            return bList;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList PackRemainingSpace(Volume cargoVolume, PackageList packageList, float loadWeight,
            BlockList blockList,
            BlockList nBlockList)
        {
            // The result starts with the layout's own blocks; whatever the recursive fill places
            // is appended after them.
            BlockList bList = new BlockList();
            bList.AddRange(blockList);
            //生成剩余空间的体积
            Volume restVolume = cargoVolume.Clone();
            // Limits the free space to the layout's Y extent, so the fill stays inside the layer
            // the layout occupies.
            restVolume
                    .YSize =
                blockList
                    .MaxYOccupied -
                blockList
                    .MinYOccupied;
            // Brings the cloned volume's layer state up to date with the blocks already placed.
            restVolume.RefreshRestLayerState(nBlockList);
            VolumeList vList = new VolumeList();
            vList.Add(restVolume); //剩余空间
            // Removes the layout's blocks from the volume list, leaving only the free sub-volumes
            // for the recursive fill.
            VolumePlanner.ApplyBlocksToVolumes(ref vList, blockList);


            packageList.SortByLoadLevelAndDimention();
            // Lowers only the local weight budget by the layout's weight; the caller's value is
            // unchanged because a float is passed by value.
            loadWeight -= blockList.TotalWeight;
            // The recursive fill sees both the blocks placed earlier and the new layout.
            var tempBlockList = nBlockList.Clone();
            tempBlockList.AddRange(blockList);

            // 算法来计算剩余空间
            VolumeList vlist_2 = new VolumeList();
            var bList2 = CargoPacker.PackRecursively(vList, packageList, loadWeight, tempBlockList, ref vlist_2, 3, 0);
            if (bList2 != null && bList2.Count > 0)
            {
                bList.AddRange(bList2);
            }

            return bList;
        }

        //1行N列的排布矩阵 选择最大切分
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList BuildBlockLayout(Cuboid c, int packageNum, int YNum, int XNum)
        {
            // Splits packageNum units into up to three blocks: a full YNum by XNum grid repeated
            // ZNum times in depth, then rows of XNum units after it in depth, then a last partial
            // row beside those rows.
            BlockList bList = new BlockList(); //方案
            // Example: packageNum 11, YNum 2, XNum 3 gives ZNum 11/6 = 1. The leftover is then
            // laid out in rows of 3, and any remainder becomes a one-row block.
            if (packageNum >= YNum * XNum)
            {
                //1个竖着放，剩下按照横向放

                int ZNum = packageNum / (YNum * XNum);
                Block block = new Block(c, YNum, XNum, ZNum, 0f, 0f, 0f); //首个货物
                block.SetDepthIndex(0);
                bList.Add(block);
                packageNum -= block.CuboidNum;
                // The leftover rows start at block.ZEnd, directly behind the grid.
                if (packageNum >= XNum)
                {
                    int YNum2 = packageNum / XNum;
                    var block2 = new Block(c, YNum2, XNum, 1, 0, 0, block.ZEnd);
                    packageNum -= block2.CuboidNum;
                    bList.Add(block2);
                    if (packageNum > 0)
                    {
                        // The remainder sits at the end of the rows in X, at the same depth as
                        // those rows.
                        var block3 = new Block(c, 1, packageNum, 1, block2.XEnd, 0, block2.ZPos);
                        bList.Add(block3);
                        packageNum -= block3.CuboidNum;
                    }
                }
                else
                {
                    if (packageNum > 0)
                    {
                        var block2 = new Block(c, 1, packageNum, 1, 0, 0, block.ZEnd);
                        bList.Add(block2);
                        packageNum -= block2.CuboidNum;
                    }
                }
            }
            else if (packageNum >= XNum)
            {
                //横着摆放
                int YNum2 = (packageNum / XNum);
                // With too few units for one grid layer, the units form rows of XNum starting at
                // the origin.
                var block2 = new Block(c, YNum2, XNum, 1, 0f, 0f, 0f);
                packageNum -= block2.CuboidNum;
                bList.Add(block2);
                if (packageNum > 0)
                {
                    var block3 = new Block(c, 1, packageNum, 1, block2.XEnd, 0, block2.ZPos);
                    bList.Add(block3);
                    packageNum -= block3.CuboidNum;
                }
            }
            else
            {
                // With fewer units than one row, a single partial row is placed.
                if (packageNum > 0)
                {
                    //竖着摆放

                    var block2 = new Block(c, 1, packageNum, 1, 0f, 0f, 0f);
                    bList.Add(block2);
                    packageNum -= block2.CuboidNum;
                }
            }

            return bList;
        }
    }
}
