/*
 * Packs a load sequence by sequence, filling the whole volume with the highest sequence first and
 * then fitting each lower sequence into the space that remains. PlanBlocks copies the plan's
 * volume and packages. PackBySequence runs PackHighestSequence on the top sequence, which applies
 * up to three packing stages in turn and collects the free volumes each one leaves. Those free
 * volumes and the placed blocks are then handed to greedy packing for the remaining sequences in
 * descending order.
 */
namespace LoadPlanning.Fallback
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using VolumeFilling;
    using DimensionMapping;
    using LoadMaster.Compute.BaseType;
    using CargoLoading;
    using CargoRules;
    using CargoPacking;
    using ConfigCore;
    using TypeCollections;

    internal class FallbackCuboidPacker : BlockPlanning.IBlockPlanner
    {
        /// <summary>
        /// Set by PlanBlocks and read for the loading option in every packing stage, so PlanBlocks
        /// must run first.
        /// </summary>
        private VolumeLoadPlan plan;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BlockList PlanBlocks(VolumeLoadPlan loadPlan)
        {
            this.plan = loadPlan;
            Volume volume = loadPlan.GetVolume().Clone();
            PackageList packages = loadPlan.GetPackages().Clone();
            float remainingWeight = loadPlan.GetClearance();
            return this.PackBySequence(volume, packages, remainingWeight);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackBySequence(Volume volume, PackageList packages, float remainingWeight)
        {
            // Empty packages are dropped from a working copy, while the sequence bounds are read
            // from the unfiltered packages.
            PackageList list = packages.Clone();
            Volume design = volume.Clone();
            list.RemoveEmpty();
            int varTable = packages.MaxOrder;
            int minOrder = packages.MinOrder;
            PackageList list2 = list.GetPackagesBySequence(varTable);
            VolumeList freeVolume;
            BlockList list4 = this.PackHighestSequence(ref design, ref list2, ref remainingWeight, out freeVolume);
            // Lower sequences run from MaxOrder - 1 down to MinOrder; e.g. orders 1 to 3 visit 2
            // and then 1. freeVolume and remainingWeight pass by ref, so space and weight used by
            // one sequence are gone for the next.
            for (int i = varTable - 1; i >= minOrder; i--)
            {
                PackageList left = list.GetPackagesBySequence(i);
                if (left.TotalNumber != 0)
                {
                    // Greedy packing gets a copy of the blocks placed so far as its occupied set,
                    // and only the new blocks it returns are appended.
                    BlockList occupied = list4.Clone();
                    BlockList list1 = LoadPlanner.PackVolumesGreedily(ref freeVolume, ref left, ref occupied, ref remainingWeight);
                    if ((list1 != null) && (list1.Count > 0))
                    {
                        list4.AddRange(list1);
                    }
                }
            }
            return list4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private BlockList PackHighestSequence(ref Volume volume, ref PackageList packages, ref float remainingWeight, out VolumeList remainingVolumes)
        {
            BlockList list = new BlockList();
            remainingVolumes = new VolumeList();
            // The dimension map, built in large-small-middle order, feeds the candidate stage
            // through its supporting layers.
            DimensionMap dimensionMap = DimensionMap.BuildDimensionMap(packages, volume, remainingWeight, PackingOrders.OrderLargeSmallMiddle);
            StackLayerList layers = this.CollectSupportingLayers(dimensionMap, packages);
            VolumeList freeVolume = new VolumeList();
            BlockList list3 = CargoPacker.PackWithCandidates(volume, packages, remainingWeight, layers, out freeVolume, this.plan.GetLoadingOption());
            freeVolume.RemoveEmpty();
            if ((list3 != null) && (list3.Count > 0))
            {
                // After every stage ApplyBlock deducts the new blocks from volume, packages and
                // weight, and the layer state is refreshed from all blocks so far, so each stage
                // starts from what the earlier stages left.
                CargoPacker.ApplyBlock(ref volume, ref packages, ref remainingWeight, list3);
                list.AddRange(list3);
                volume.RefreshRestLayerState(list);
            }
            if ((freeVolume != null) && (freeVolume.Count > 0))
            {
                remainingVolumes.AddRange(freeVolume);
            }
            // Layer packing runs only when some quantity remains after the candidate stage.
            if (packages.TotalNumber > 0)
            {
                BlockList list4 = CargoPacker.PackLayers(packages, volume, remainingWeight, list.Clone(), 0f, out freeVolume, this.plan.GetLoadingOption());
                if ((list4 != null) && (list4.Count > 0))
                {
                    CargoPacker.ApplyBlock(ref volume, ref packages, ref remainingWeight, list4);
                    list.AddRange(list4);
                    volume.RefreshRestLayerState(list);
                    if ((freeVolume != null) && (freeVolume.Count > 0))
                    {
                        freeVolume.RemoveEmpty();
                        remainingVolumes.AddRange(freeVolume);
                    }
                }
            }
            // With nothing left to load or no space left, the remaining volume is recorded as free
            // without a refinement attempt.
            if ((packages.TotalNumber == 0) || volume.IsConsumed())
            {
                remainingVolumes.Add(volume.Clone());
            }
            else
            {


                BlockList list6 = CargoPacker.PackWithRefinement(volume, packages, remainingWeight, list.Clone(), out freeVolume, this.plan.GetLoadingOption());
                freeVolume.RemoveEmpty();
                if ((list6 != null) && (list6.Count > 0))
                {
                    CargoPacker.ApplyBlock(ref volume, ref packages, ref remainingWeight, list6);
                    list.AddRange(list6);
                    volume.RefreshRestLayerState(list);
                    if ((freeVolume != null) && (freeVolume.Count > 0))
                    {
                        remainingVolumes.AddRange(freeVolume);
                    }
                }
                else
                {
                    // When refinement places nothing, the volume is added to remainingVolumes, so it
                    // is handed on to lower sequences.
                    remainingVolumes.Add(volume.Clone());
                }
            }
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private StackLayerList CollectSupportingLayers(DimensionMap dimensionMap, PackageList packages)
        {
            StackLayerList layers = new StackLayerList();
            foreach (Package pkg in packages)
            {
                // Packages with no quantity or no entry in the map add no layers.
                if ((pkg.Quantity > 0) && dimensionMap.ContainsKey(pkg))
                {
                    foreach (StackLayer layer in dimensionMap[pkg])
                    {
                        // A layer is kept only if it has blocks and the cuboid type of its first
                        // block can support load; later blocks in the layer are not checked.
                        if ((layer.GetBlocks().Count > 0) && layer.GetBlocks()[0].CuboidType.CanSupport)
                        {
                            layers.Add(layer);
                        }
                    }
                }
            }
            return layers;
        }
    }
}
