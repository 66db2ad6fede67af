/*
 * Runs a planning pass that can pack each package group separately. The constructor applies the
 * PackingOrders settings and builds a base AbstractSolver. ExecutePlanning prepares that solver's
 * packages and picks a pack strategy from ContainerSelectMode. It builds a PackingLayoutPlanner
 * whose comparer depends on PileMode, then hands either each group or the whole set to
 * downBankPlanning. Each such call builds a fresh solver that shares the base solver's containers,
 * strategy and options. The containers it returns are appended to the base solver's
 * PackedContainers, which the PlanningResult wraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadPlanning;
using ConfigCore;
using Reporting;
using PlanRefinement;
using App.Loading.Plans;
using LoadPlanning.Improvement;
using LoadPlanning.SingleContainer;
using PackingPlan;

namespace GroupedPlanning
{
    /// <summary>
    /// optimisation engine;
    /// default to separate for different group;
    /// </summary>
    internal class GroupedPlanningEngine : IOptEngineer
    {
        private AbstractSolver _planningObject;

        #region Constructors

        /// <summary>
        /// Construct by package list and container list
        /// </summary>
        /// <param name="packages"></param>
        /// <param name="unitsForUse"></param>
        /// <param name="loadingOption"></param>
        public GroupedPlanningEngine(PackageList packages, ContainerList unitsForUse, LoadingOption loadingOption)
        {
            // Both are static calls on PackingOrders and are made before the solver is
            // constructed.
            PackingOrders.SetRankBased(loadingOption.RankBased);
            PackingOrders.SetModelGenerate(loadingOption.ModelGenerate);
            _planningObject = new AbstractSolver(packages, unitsForUse, null, null, loadingOption);
        }

        #endregion

        #region implement interface

        /// <summary>
        /// all package planning, all container 
        /// </summary>
        /// <returns></returns>
        public PlanningResult ExecutePlanning()
        {
            // Runs before any of the base solver's Packages, Containers or RestSourceItems are
            // read below.
            _planningObject.PreparePackage();

            // ContainerLoadPlanner is the fallback when ContainerSelectMode matches none of the
            // four cases; OnlyOne maps to the same type.
            IReportWriter selector = new ContainerLoadPlanner();

            switch (_planningObject.Option.ContainerSelectMode)
            {
                case (int)LoadMaster.DataAccess.LoadingOptionContainerSelectMode.LimitNumber:
                    selector = new SequentialPlanner();
                    break;
                case (int)LoadMaster.DataAccess.LoadingOptionContainerSelectMode.OnlyOne:
                    selector = new ContainerLoadPlanner();
                    break;
                case (int)LoadMaster.DataAccess.LoadingOptionContainerSelectMode.All:
                    selector = new ImprovementPlanner();
                    break;
                case (int)LoadMaster.DataAccess.LoadingOptionContainerSelectMode.OnlySome:
                    selector = new SingleContainerPlanner();
                    break;
            }

            // Stored on the base solver so every per-group solver built in downBankPlanning
            // receives this same strategy instance.
            _planningObject.PackMethod = selector;

            PackingLayoutPlanner cb;

            // PileMode 1 orders by CompareByNameAndFit and any other value uses CompareFitRotated;
            // both planners also receive the containers' MaxPackHeight.
            if (_planningObject.Option.PileMode == 1)
            {
                cb = new PackingLayoutPlanner(
                    _planningObject.Packages,
                    PackingLayoutPlanner.CompareByNameAndFit,
                    _planningObject.Containers.MaxPackHeight);
            }
            else
            {
                cb = new PackingLayoutPlanner(
                  _planningObject.Packages,
                  PackingLayoutPlanner.CompareFitRotated,
                  _planningObject.Containers.MaxPackHeight);
            }

            // pcl is the base solver's own PackedContainers list, so each AddRange below grows the
            // list that ends up in the returned PlanningResult.
            PackedContainerList pcl = _planningObject.PackedContainers;
            // breakdown packages by group and compute;

            PackageList lefted = cb.UniquePackages();
            // For example, group names A, B, A give two distinct names, and unless MixGroups is
            // set, A and B are planned separately in that order; with one distinct name,
            // everything is planned in a single call.
            List<string> groupNames = lefted.Select(g => g.GroupName).Distinct().ToList();

            if (!_planningObject.Option.MixGroups && groupNames.Count > 1)
            {
                foreach (string group in groupNames)
                {
                    string currentGroupName = group;
                    List<Package> pkgList = lefted.Where(c => c.GroupName == currentGroupName).ToList();
                    PackedContainerList newList;
                    newList = downBankPlanning(cb, currentGroupName, pkgList);

                    // Null or empty results are skipped, so only non-empty lists are appended.
                    if (newList != null && newList.Count > 0)
                    {
                        pcl.AddRange(newList);
                    }
                }
            }
            else
            {
                PackedContainerList newList;
                // A null group name makes downBankPlanning keep every RestSourceItems entry.
                newList = downBankPlanning(cb, null, cb.UniquePackages());

                if (newList != null && newList.Count > 0)
                {
                    pcl.AddRange(newList);
                }
            }

            return new PlanningResult(pcl);
        }

        /// <summary>
        /// Plans the given packages on a fresh planning object. A null groupName means no group
        /// filter, so the full set from RestSourceItems is passed on; otherwise only entries whose
        /// GroupName equals groupName are kept.
        /// </summary>
        private PackedContainerList downBankPlanning(PackingLayoutPlanner cb, string groupName, List<Package> packages)
        {
            // The given packages are wrapped in a new PackageList, while the containers,
            // PackMethod and Option come from the base solver.
            AbstractSolver planning = new AbstractSolver(new PackageList(packages), _planningObject.Containers,
                 _planningObject.PackMethod,
                 null,
                 _planningObject.Option);
            if (groupName != null)
            {
                // Uses string Equals on each item's GroupName, so the match is exact and
                // case-sensitive.
                planning.RestSourceItems = new PackageList(_planningObject.RestSourceItems.Where(t => t.GroupName.Equals(groupName)));
            }
            else
            {
                planning.RestSourceItems = _planningObject.RestSourceItems;
            }
            // The steps run in this order: Pack, then FillPadding, then the optional floor-load
            // adjustment and section split.
            planning.Pack();
            planning.FillPadding();
            if (planning.Option.PreferFloorLoad)
            {
                planning.AdjustUnbalancedContainers();
            }
            // Splitting needs both the flag and a MaxSectionSize above 0.001, so a size of 0 skips
            // it even when LimitSectionSize is true.
            if (planning.Option.LimitSectionSize && planning.Option.MaxSectionSize > 0.001f)
            {
                planning.SplitResultBlocks();
            }
            if (planning.PackedContainers != null && planning.PackedContainers.Count > 0)
            {
                // DistributeIntoContainers is only called for a non-empty result, while the same
                // list is returned either way, possibly null or empty.
                cb.DistributeIntoContainers(planning.PackedContainers);
            }
            return planning.PackedContainers;
        }

        #endregion
    }
}
