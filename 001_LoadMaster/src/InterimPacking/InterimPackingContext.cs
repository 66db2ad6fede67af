/*
 * Holds the extra inputs an interim-box packing run needs (the interim box list, a second loading
 * option and a Guid-keyed cache of packed containers) alongside what the base context holds.
 * CreatePackingRun passes all three, together with GetOptions(), into a
 * PalletLoadPlans.VolumeLoadPlan built over the given volume. Any packer that asks this context
 * for a run therefore gets that plan, and CreatePileHandler likewise supplies a
 * PalletPackingStrategy as the block planner.
 */
using LoadMaster.Compute.BaseType;
using System;
using System.Collections.Generic;

namespace InterimPacking
{
    internal class InterimPackingContext : ContainerPacking.PackingContext
    {
        private readonly LoadMaster.Compute.ContainerList interimBoxes;
        private readonly LoadMaster.Compute.LoadingOption loadingOption;
        private readonly Dictionary<Guid, LoadMaster.Compute.BaseType.PackedContainer> packedCache;

        /// <summary>
        /// Two LoadingOption values come in: options goes to the base class and is read back
        /// through GetOptions(), while loadingOption is kept here and returned by GetLoadingOption;
        /// the base call also passes false as its last argument.
        /// </summary>
        internal InterimPackingContext(LoadMaster.Compute.BaseType.Container c,
            LoadMaster.Compute.BaseType.PackageList e,
            Dictionary<Guid, LoadMaster.Compute.BaseType.PackedContainer> packedCache,
            LoadMaster.Compute.BaseType.Package package, LoadMaster.Compute.ContainerList interimBoxes,
            ContainerPacking.IContainerPacker packer, LoadMaster.Compute.LoadingOption options,
            LoadMaster.Compute.LoadingOption loadingOption)
            : base(c, e, package, packer, options, false)
        {
            this.interimBoxes = interimBoxes;
            this.loadingOption = loadingOption;
            this.packedCache = packedCache;
        }

        internal LoadMaster.Compute.ContainerList InterimBoxes
        {
            get { return this.interimBoxes; }
        }

        internal LoadMaster.Compute.LoadingOption GetLoadingOption()
        {
            return this.loadingOption;
        }

        internal Dictionary<Guid, LoadMaster.Compute.BaseType.PackedContainer> GetPackedCache()
        {
            return this.packedCache;
        }

        internal Reporting.IReportWriter CreateCollector()
        {
            // Each call returns a new SingleContainerPlanner as the report writer.
            return new LoadPlanning.SingleContainer.SingleContainerPlanner();
        }

        internal override BlockPlanning.IBlockPlanner CreatePileHandler()
        {
            return new PalletStrategy.PalletPackingStrategy();
        }

        internal override CargoLoading.VolumeLoadPlan CreatePackingRun(LoadMaster.Compute.BaseType.Volume c,
            LoadMaster.Compute.BaseType.PackageList e,
            float o,
            BlockPlanning.IBlockPlanner p)
        {
            // An empty BlockList and null precede the planner argument, and the volume's YSize is
            // passed as the final argument.
            return new PalletLoadPlans.VolumeLoadPlan(c, e, o, new LoadMaster.Compute.BaseType.BlockList(),
                null, p,
                GetOptions(),
                false, InterimBoxes,
                GetLoadingOption(), GetPackedCache(), c.YSize);
        }
    }
}
