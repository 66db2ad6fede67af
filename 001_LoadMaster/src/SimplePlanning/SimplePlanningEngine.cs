/*
 * Runs one ungrouped planning pass with InitialLoadPlanner as the pack strategy. The constructor
 * applies the PackingOrders settings and builds an AbstractSolver. ExecutePlanning then prepares
 * packages, packs, centres pallets, optionally adjusts for floor loading and splits result blocks.
 * It returns the solver's PackedContainers wrapped in a PlanningResult.
 */
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadPlanning;
using ConfigCore;
using Reporting;
using LoadPlanning.Initial;

namespace SimplePlanning
{
    internal class SimplePlanningEngine : LoadMaster.Compute.IOptEngineer
    {
        private AbstractSolver _planningObject;

        #region Constructors

        /// <summary>
        /// Construct by package list and container list
        /// </summary>
        /// <param name="packages"></param>
        /// <param name="unitsForUse"></param>
        /// <param name="loadingOption"></param>
        public SimplePlanningEngine(PackageList packages, LoadMaster.Compute.ContainerList unitsForUse, LoadingOption loadingOption)
        {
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
            _planningObject.PreparePackage();

            IReportWriter selector = new InitialLoadPlanner();

            _planningObject.PackMethod = selector;

            // Unlike the grouped engine, this packs the whole set on one solver, calls
            // CenterPallets, and has no FillPadding or layout distribution step.
            _planningObject.Pack();
            _planningObject.CenterPallets();

            if (_planningObject.Option.PreferFloorLoad)
            {
                _planningObject.AdjustUnbalancedContainers();
            }

            // The 0.001 threshold treats a zero or near-zero MaxSectionSize as no limit, even when
            // LimitSectionSize is set.
            if (_planningObject.Option.LimitSectionSize && _planningObject.Option.MaxSectionSize > 0.001f)
            {
                _planningObject.SplitResultBlocks();
            }

            return new PlanningResult(_planningObject.PackedContainers);
        }

        #endregion
    }
}
