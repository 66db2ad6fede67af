/*
 * Fills a container by running its usable volumes one after another through block planners,
 * collecting the blocks and the sub-volumes that each plan reports. PackContainer stores the
 * context in a field, copies the package and volume lists and starts a weight budget at the
 * container's maximum load. PackVolumes walks the volumes, and after each one that received blocks
 * it lowers the remaining weight and package quantities. PackVolume picks planners from the
 * context type and the pile mode, then keeps the candidate with the largest packed volume.
 * PackVolume reads the context field, so PackContainer must run first.
 */
using LoadMaster.Compute.BaseType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SequentialPacking
{
    /// <summary>
    /// Packs each usable volume in order, with packages and weight carried over, so later volumes
    /// only get what earlier ones left.
    /// </summary>
    internal class ContainerPacker : ContainerPacking.IContainerPacker
    {
        /// <summary>
        /// Set by PackContainer on each call and read by PackVolume to choose planners and to fetch
        /// the container, options and interim data.
        /// </summary>
        private ContainerPacking.PackingContext context;

        /// <summary>
        /// The result pairs the context's own container with every block and sub-volume gathered
        /// across all usable volumes.
        /// </summary>
        public LoadMaster.Compute.BaseType.PackedContainer PackContainer(ContainerPacking.PackingContext c)
        {
            // Assigned before any packing because PackVolume reads this field instead of taking
            // the context as a parameter.
            this.context = c;
            // Zero-quantity packages are dropped up front so the planners never see empty entries.
            LoadMaster.Compute.BaseType.PackageList packages =
                new LoadMaster.Compute.BaseType.PackageList(c.GetPackages().Clone().Where(x => x.Quantity > 0).ToList());
            LoadMaster.Compute.BaseType.VolumeList usableVolumes = c.GetUsableVolumes().Clone();
            float weight = c.GetContainer().MaxLoad;
            LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
            LoadMaster.Compute.BaseType.VolumeList volumes = new LoadMaster.Compute.BaseType.VolumeList();
            // Returns the blocks in volume order and, through the out parameter, the matching
            // sub-volumes; packages and weight are reduced in place as volumes are filled.
            blocks = this.PackVolumes(ref packages, usableVolumes, ref weight, out volumes);
            return new LoadMaster.Compute.BaseType.PackedContainer(c.GetContainer(), blocks, volumes);
        }

        /// <summary>
        /// Each volume sees only the packages and weight left by earlier ones. For example, with
        /// MaxLoad 1000 and first-volume blocks weighing 300, the second volume is planned with
        /// 700.
        /// </summary>
        private LoadMaster.Compute.BaseType.BlockList PackVolumes(ref LoadMaster.Compute.BaseType.PackageList packages,
            LoadMaster.Compute.BaseType.VolumeList usableVolumes,
            ref float weight, out LoadMaster.Compute.BaseType.VolumeList volumes)
        {
            LoadMaster.Compute.BaseType.BlockList result = new LoadMaster.Compute.BaseType.BlockList();
            volumes = new LoadMaster.Compute.BaseType.VolumeList();
            // A volume that yields no blocks leaves weight, packages and both outputs untouched,
            // so the next volume gets the same budget.
            foreach (LoadMaster.Compute.BaseType.Volume volume in usableVolumes)
            {
                LoadMaster.Compute.BaseType.VolumeList packedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
                LoadMaster.Compute.BaseType.BlockList packedBlocks = this.PackVolume(packages, volume, weight, out packedVolumes);
                if (packedBlocks != null && packedBlocks.Count > 0)
                {
                    result.AddRange(packedBlocks);
                    volumes.AddRange(packedVolumes);
                    // Weight and quantities are reduced only when a volume actually received
                    // blocks.
                    weight -= packedBlocks.TotalWeight;
                    // Quantities come from the placed blocks through ToPackageList, so the next
                    // volume is planned against what these blocks left.
                    packages.SubtractQuantities(packedBlocks.ToPackageList());
                }
            }

            return result;
        }

        /// <summary>
        /// Picks a planner by context type and pile mode. Every candidate must beat the current
        /// best by more than the tolerance, so an empty candidate never replaces the result.
        /// </summary>
        private LoadMaster.Compute.BaseType.BlockList PackVolume(LoadMaster.Compute.BaseType.PackageList packages,
            LoadMaster.Compute.BaseType.Volume volume,
            float weight, out LoadMaster.Compute.BaseType.VolumeList volumes)
        {
            // If no candidate passes the comparisons below, both empty lists are returned and
            // PackVolumes skips this volume.
            volumes = new LoadMaster.Compute.BaseType.VolumeList();
            LoadMaster.Compute.BaseType.BlockList result = new LoadMaster.Compute.BaseType.BlockList();
            LoadMaster.Compute.BaseType.BlockList candidate = new LoadMaster.Compute.BaseType.BlockList();
            BlockPlanning.IBlockPlanner planner = null;
            CargoLoading.VolumeLoadPlan plan = null;
            // The interim context is checked before pile mode, so interim packing always uses the
            // pallet strategy whatever the pile mode is.
            if (this.context is InterimPacking.InterimPackingContext)
            {
                InterimPacking.InterimPackingContext interimContext =
                    this.context as InterimPacking.InterimPackingContext;
                // Unlike the other branches, this plan also receives the interim boxes, loading
                // option, packed cache and a stacking height, and it gets false where the others
                // pass GetAcceptPartial.
                planner = new PalletStrategy.PalletPackingStrategy();
                // Use the height of the container for stacking
                float height = this.context.GetContainer().HeightForUse;
                // With HeightForUse 2400, InnerY 2500 and a first pre-occupied volume of YSize
                // 300, the stacking height becomes min(2400, 2200) = 2200.
                if (this.context.GetContainer().PreOccupiedVolumes.Count > 0)
                {
                    // The first pre-occupied volume's height is taken off the inner height; only
                    // that first entry is considered.
                    height = Math.Min(height, this.context.GetContainer().InnerY - this.context.GetContainer().PreOccupiedVolumes[0].YSize);
                }

                plan = new PalletLoadPlans.VolumeLoadPlan(volume, packages, weight, new LoadMaster.Compute.BaseType.BlockList(),
                    null, planner,
                    this.context.GetOptions(),
                    false,
                    interimContext.InterimBoxes, interimContext.GetLoadingOption(),
                    interimContext.GetPackedCache(),
                    height);
                candidate = plan.ProvideBlocks();
                // The 0.00001 margin stops float noise from counting as a gain. Because result is
                // still empty here, the candidate is kept once its packed volume exceeds that
                // margin.
                if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                {
                    result = candidate;
                    volumes = plan.GetVolumes();
                }
            }
            else if (this.context.GetOptions().PileMode == 1)
            {
                // Pile mode 1 runs only this planner.
                planner = new SectionPlanning.LoadPlanner();
                plan = new CargoLoading.VolumeLoadPlan(volume,
                    packages, weight, new LoadMaster.Compute.BaseType.BlockList(), null, planner,
                    this.context.GetOptions(),
                    this.context.GetAcceptPartial());
                candidate = plan.ProvideBlocks();
                if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                {
                    result = candidate;
                    volumes = plan.GetVolumes();
                }
            }
            else if (this.context.GetOptions().PileMode == 0)
            {
                // Pile mode 0 tries the section packer first and may then try up to two more
                // planners. Each later candidate must beat the best by the margin, so ties keep
                // the earlier result.
                planner = new SectionPacking.SectionPacker();
                plan = new CargoLoading.VolumeLoadPlan(volume,
                    packages, weight, new LoadMaster.Compute.BaseType.BlockList(), null, planner,
                    this.context.GetOptions(),
                    this.context.GetAcceptPartial());
                candidate = plan.ProvideBlocks();

                if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                {
                    result = candidate;
                    volumes = plan.GetVolumes();
                }

                // Different strategy
                if (result.TotalNumber < packages.TotalNumber && packages.Count < 6 && packages.MaxOrder == packages.MinOrder &&
                    packages.MaxCountByVolume(volume.Capacity) < 100)
                {
                    // Reached when items are still unplaced and the list is small and uniform:
                    // fewer than 6 entries, one shared order value, and MaxCountByVolume for this
                    // capacity under 100. The plan is built from the same packages and weight
                    // arguments that the section packer got.
                    planner = new LoadPlanning.CuboidPacker();
                    plan = new CargoLoading.VolumeLoadPlan(
                        volume,
                        packages,
                        weight, new LoadMaster.Compute.BaseType.BlockList(), null, planner,
                        this.context.GetOptions(),
                        this.context.GetAcceptPartial());
                    candidate = plan.ProvideBlocks();
                    if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                    {
                        result = candidate;
                        volumes = plan.GetVolumes();
                    }

                    // The single-volume packer is tried only when everything would fit by volume
                    // but some items are still unplaced.
                    if (packages.TotalVolume < volume.Capacity && result.TotalNumber < packages.TotalNumber)
                    {
                        // For example, packages with a total volume of 8 in a volume of capacity
                        // 10, with some items unplaced, reach this packer; at a total of 10 or
                        // more it is skipped.
                        planner = new SinglePacking.SingleVolumePacker();
                        plan = new CargoLoading.VolumeLoadPlan(
                            volume,
                            packages,
                            weight, new LoadMaster.Compute.BaseType.BlockList(), null, planner,
                            this.context.GetOptions(),
                            this.context.GetAcceptPartial());

                        candidate = plan.ProvideBlocks();

                        if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                        {
                            result = candidate;
                            volumes = plan.GetVolumes();
                        }
                    }
                }
            }
            else
            {
                // Any pile mode other than 0 or 1 falls through to the layered planner.
                planner = new PalletLoading.Heuristics.LayeredLoadPlanner();

                plan = new CargoLoading.VolumeLoadPlan(volume,
                    packages, weight, new LoadMaster.Compute.BaseType.BlockList(), null, planner,
                    this.context.GetOptions(),
                    this.context.GetAcceptPartial());
                candidate = plan.ProvideBlocks();
                if (candidate.TotalVolume > result.TotalVolume + 0.00001f)
                {
                    result = candidate;
                    volumes = plan.GetVolumes();
                }
            }

            // volumes was set by the same plan that produced result, so the two stay matched for
            // PackVolumes.
            return result;
        }
    }
}
