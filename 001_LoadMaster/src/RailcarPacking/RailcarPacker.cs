/*
 * Packs a railcar symmetrically: half of each package quantity is packed into the region before
 * the door, those blocks are mirrored to the far end, and what is left goes into the middle.
 * PackContainer drives these three steps. BuildBlocks performs each fill with a
 * CargoLoading.VolumeLoadPlan whose block planner depends on PileMode. The context's container
 * must be a RailcarContainer, because it is cast to one.
 */
using LoadMaster.Compute.BaseType;
using System.Collections.Generic;

namespace RailcarPacking
{
    internal class RailcarPacker : ContainerPacking.IContainerPacker
    {
        private ContainerPacking.PackingContext context;

        public LoadMaster.Compute.BaseType.PackedContainer PackContainer(ContainerPacking.PackingContext c)
        {
            this.context = c;
            RailcarContainer railcar = (RailcarContainer)c.GetContainer();
            LoadMaster.Compute.BaseType.Volume available = railcar.AvailableVolume.Clone();
            LoadMaster.Compute.BaseType.Volume halfVolume = available.Clone();
            // The half volume ends half a door width short of the middle; an available ZSize of
            // 2000 with a door width of 300 gives 2000/2 − 150 = 850.
            halfVolume.ZSize = available.ZSize / 2f - railcar.DoorWidth / 2f;
            LoadMaster.Compute.BaseType.PackageList halfPackages = c.GetPackages().Clone();
            foreach (var package in halfPackages)
            {
                package.Quantity /= 2;
            }

            float weight = railcar.MaxLoad;
            // The front half also gets only half of the load limit.
            LoadMaster.Compute.BaseType.BlockList frontBlocks = this.BuildBlocks(halfPackages, halfVolume, weight / 2f, c.GetOptions());
            LoadMaster.Compute.BaseType.BlockList mirroredBlocks = this.MirrorBlocks(frontBlocks, railcar);
            LoadMaster.Compute.BaseType.PackageList remaining = c.GetPackages().Clone();
            // Front blocks count twice, so their quantities are subtracted scaled by 2 and their
            // weight is doubled.
            remaining.SubtractScaledQuantities(frontBlocks.ToPackageList(), 2);
            weight -= frontBlocks.TotalWeight * 2f;
            LoadMaster.Compute.BaseType.Volume middleVolume = available.Clone();
            // The middle starts at the deepest front block, and its depth is the available depth
            // minus twice the front blocks' Z extent; front blocks spanning 0 to 800 in a ZSize of
            // 2000 leave 2000 − 1600 = 400.
            middleVolume.ZPos = frontBlocks.MaxZOccupied;
            middleVolume.ZSize = available.ZSize -
                               (frontBlocks.MaxZOccupied -
                                frontBlocks.MinZOccupied) *
                               2f;
            LoadMaster.Compute.BaseType.BlockList middleBlocks = this.BuildBlocks(remaining, middleVolume, weight, c.GetOptions());
            LoadMaster.Compute.BaseType.BlockList allBlocks = new LoadMaster.Compute.BaseType.BlockList();
            // Null or empty block lists are skipped when building the combined list.
            if (frontBlocks != null && frontBlocks.Count > 0)
            {
                allBlocks.AddRange(frontBlocks);
            }

            if (mirroredBlocks != null && mirroredBlocks.Count > 0)
            {
                allBlocks.AddRange(mirroredBlocks);
            }

            if (middleBlocks != null && middleBlocks.Count > 0)
            {
                allBlocks.AddRange(middleBlocks);
            }

            return new PackedContainer(railcar, allBlocks);
        }

        private LoadMaster.Compute.BaseType.BlockList MirrorBlocks(LoadMaster.Compute.BaseType.BlockList blocks, LoadMaster.Compute.BaseType.RailcarContainer railcar)
        {
            LoadMaster.Compute.BaseType.BlockList mirrored = blocks.Clone();
            foreach (var block in mirrored)
            {
                // Reflects each block about ContainerLength: a block at ZPos 100 with ZSize 200 in
                // a 2000-long car moves to 2000 − 100 − 200 = 1700, so it occupies 1700 to 1900.
                block.ZPos = railcar.ContainerLength - block.ZPos - block.ZSize;
            }

            return mirrored;
        }

        private LoadMaster.Compute.BaseType.BlockList BuildBlocks(LoadMaster.Compute.BaseType.PackageList packages,
            LoadMaster.Compute.BaseType.Volume volume, float weight, LoadMaster.Compute.LoadingOption option)
        {
            BlockPlanning.IBlockPlanner planner = new LoadPlanning.Fallback.FallbackCuboidPacker();
            // PileMode 1 selects the sequential planner; any other value keeps the fallback cuboid
            // packer.
            if (option.PileMode == 1)
            {
                planner = new PalletLoading.Sequential.SequentialBlockPlanner();
            }

            // Whether partial results are accepted comes from the context, and the plan starts
            // with an empty BlockList.
            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(volume, packages, weight,
                new LoadMaster.Compute.BaseType.BlockList(),
                null, planner, this.context.GetOptions(),
                this.context.GetAcceptPartial()
            );
            return plan.ProvideBlocks();
        }
    }
}
