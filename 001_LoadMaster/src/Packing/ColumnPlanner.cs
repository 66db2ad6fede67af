/*
 * Plans a load as vertical columns. Each round takes the first package that still fits the volume
 * and weight limit, stacks one of its cuboid orientations into a base block, tries to pack other
 * packages on top, and keeps the best stack. The stack becomes a block package whose quantity is
 * the number of complete copies of its contents the list can still supply. Those copies are
 * subtracted and the round repeats. PackAll sorts and reduces quantities in the caller's list
 * through ref, so afterwards that list holds only what is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute.BaseType;

namespace Packing
{
    internal class ColumnPlanner
    {
        /// <summary>
        /// Added before float divisions and height checks so exact fits survive rounding: 2.0 / 0.5
        /// computed as 3.99999 still truncates to 4.
        /// </summary>
        private const float EPSILON = 1e-05f;
        /// <summary>
        /// The near-identical footprint threshold used by the first top-packing pass.
        /// </summary>
        private const float SECOND_CONSTRAINT = 0.999f;

        /// <summary>
        /// The options fixed at construction decide group mixing, piling, full layers only, and
        /// which top-packing pass runs first.
        /// </summary>
        private DisplayOptions.LayoutOptions options;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ColumnPlanner(DisplayOptions.LayoutOptions layoutOptions)
        {
            options = layoutOptions;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PackageList PackAll(ref PackageList packages, Volume volume, float maxWeight)
        {
            var result = new PackageList();
            // The sort order decides which package FindFirstLoadable picks, and so the base of
            // each column.
            packages.SortByPartitionAndSize();
            // The loop ends once no package qualifies as a base or no block can be built from it.
            while (true)
            {
                var first = FindFirstLoadable(packages, volume, maxWeight);
                if (first == null) break;
                var blockPackage = BuildBestBlock(first, packages, volume, maxWeight);
                if (blockPackage == null) break;
                var content = blockPackage.GetBlockList().ToPackageList();
                // The block package becomes a multiple of its contents: a stack of 3 A and 1 B,
                // with 10 A and 2 B left, gets quantity 2.
                blockPackage.Quantity = packages.CountFittingSets(content);
                result.Add(blockPackage);
                packages.SubtractScaledQuantities(content, blockPackage.Quantity);
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Package FindFirstLoadable(PackageList packages, Volume volume, float maxWeight)
        {
            foreach (var package in packages)
            {
                // Exhausted entries are skipped, and a single package heavier than the limit can
                // never start a column.
                if (package.Quantity != 0 && package.Weight <= maxWeight && volume.CanLoadInto(package, false)) return package;
            }
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Packing.Blocks.BlockListPackage BuildBestBlock(Package package, PackageList packages, Volume volume, float maxWeight)
        {
            var candidates = packages.Clone();
            // Without group mixing, top candidates come only from the base package's group.
            if (!options.MixGroups) candidates = FilterSameGroup(package, packages);

            var cuboid = FindFittingCuboid(package, volume);
            // A null result here also ends PackAll, because no orientation of the first loadable
            // package fits.
            if (cuboid == null) return null;

            // Layer count example: volume height 2.0 and cuboid height 0.5 give 4. The caps below
            // then apply: with maxWeight 30 and weight 10 the result is 3.
            var layers = (int)((volume.YSize + EPSILON) / cuboid.YSize + EPSILON);
            layers = Math.Min(layers, cuboid.MaxLayer);
            layers = Math.Min(layers, package.Quantity);
            layers = Math.Min(layers, (int)((maxWeight + EPSILON) / package.Weight + EPSILON));
            if (!options.AllowPile) layers = Math.Min(layers, 1);
            // A zero count means nothing can be placed, for example when even one layer exceeds
            // the weight limit.
            if (layers == 0) return null;
            // When FullLayersOnly is set, only the full layer count is tried; otherwise every count
            // from 1 up is tried and the best stack is kept.
            var minLayers = layers;
            if (!options.FullLayersOnly) minLayers = 1;

            var best = new BlockList();
            for (var count = minLayers; count <= layers; count++)
            {
                // Each trial base is a single column of count cuboids at the origin.
                var block = new Block(cuboid, 1, count, 1, 0f, 0f, 0f);
                var stack = BuildStack(block, candidates, volume.YSize, maxWeight);
                // best starts as an empty list, so the first trial stack is compared against
                // empty.
                if (stack.IsBetterThan(best)) best = stack;
            }

            return new Packing.Blocks.BlockListPackage(best);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PackageList FilterSameGroup(Package package, PackageList packages)
        {
            var result = new PackageList();
            foreach (var item in packages)
            {
                // Group membership is an exact Equals match on GroupName.
                if (item.GroupName.Equals(package.GroupName)) result.Add(item);
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Cuboid FindFittingCuboid(Package package, Volume volume)
        {
            // The order of CuboidsForUse sets preference, and the first orientation that fits
            // wins.
            foreach (var cuboid in package.CuboidsForUse)
            {
                if (volume.HasAtLeastSizeOf(cuboid)) return cuboid;
            }
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList BuildStack(Block baseBlock, PackageList packages, float height, float maxWeight)
        {
            var stack = new BlockList();
            var remaining = packages.Clone();
            // The base block goes in first. It is returned alone when piling is off or its cuboid
            // cannot carry load.
            stack.Add(baseBlock);

            if (!options.AllowPile || !baseBlock.CuboidType.CanSupport) return stack;

            // The base block's packages are taken out of the working copy so the top passes cannot
            // reuse them.
            remaining.SubtractQuantities(stack.ToPackageList());

            if (options.SimilarFootprintFirst)
            {
                // The first pass uses the 0.999 similarity threshold, so only packages with almost
                // identical footprints are placed. The general pass with options.RequiredOverlapRate
                // then fills what is left.
                var similarBlocks = PackOnTop(baseBlock, remaining, height, maxWeight, stack, SECOND_CONSTRAINT);
                if (similarBlocks != null && similarBlocks.Count > 0)
                {
                    stack.AddRange(similarBlocks);
                    remaining.SubtractQuantities(similarBlocks.ToPackageList());
                }
            }

            var topBlocks = PackOnTop(baseBlock, remaining, height, maxWeight, stack, options.RequiredOverlapRate);
            if (topBlocks != null && topBlocks.Count > 0)
            {
                stack.AddRange(topBlocks);
                remaining.SubtractQuantities(topBlocks.ToPackageList());
            }

            // Sorting restacks every block, so the base block need not end up at the bottom.
            SortAndStack(stack);
            return stack;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortAndStack(BlockList blocks)
        {
            foreach (var block in blocks)
            {
                // A lower key goes with a higher load-bearing level, then with greater weight.
                // Level 2 at 50 gives -200050, and level 1 at 500 gives -100500. Level outweighs
                // weight while weight stays below 100000.
                block.SortKey = -block.CuboidType.LoadBearingLevel * 100000f - block.Weight;
                // The large offset lifts keys of blocks that cannot support others above every
                // supporting block's key.
                if (!block.CuboidType.CanSupport) block.SortKey += 10000000000;
            }
            blocks.Sort();
            var yPos = 0f;
            // Y positions are assigned in sorted order from 0, each block starting at the previous
            // block's YEnd, so the column has no gaps.
            for (var i = 0; i < blocks.Count; i++)
            {
                var block = blocks[i];
                block.YPos = yPos;
                yPos = block.YEnd;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BlockList PackOnTop(Block baseBlock, PackageList packages, float height, float maxWeight, BlockList stack, float minSimilarity)
        {
            // height becomes the headroom left above every block already in the stack.
            foreach (var block in stack) height -= block.YSize;

            var candidates = SelectCandidates(packages, baseBlock.CuboidType.PackageType, stack, minSimilarity, height);

            var xSize = baseBlock.XSize;
            var zSize = baseBlock.ZSize;
            ExpandFootprint(baseBlock, candidates, minSimilarity, ref xSize, ref zSize);
            // The footprint is at least the area the stack already occupies, as well as the base
            // footprint widened by similar candidates.
            xSize = System.Math.Max(stack.MaxXOccupied - stack.MinXOccupied, xSize);
            zSize = System.Math.Max(stack.MaxZOccupied - stack.MinZOccupied, zSize);

            var space = new Volume(0, baseBlock.YEnd, 0, xSize, height, zSize, baseBlock.LoadBearingLevel);
            space.RefreshRestLayerState(stack);

            // The weight budget is the limit minus what the stack already weighs.
            return PalletPacking.BlockPacker.PackVolume(space, candidates, maxWeight - stack.TotalWeight, 4);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExpandFootprint(Block baseBlock, PackageList packages, float minRatio, ref float xSize, ref float zSize)
        {
            foreach (var package in packages)
            {
                foreach (var cuboid in package.CuboidsForUse)
                {
                    // Only cuboids with LocType up to 1 count. Per package, the first orientation
                    // whose fit ratio exceeds minRatio widens the footprint.
                    if (cuboid.LocType <= 1 && BlockFitting.BlockPacker.FitRatio(cuboid, baseBlock.XSize, baseBlock.ZSize) > minRatio)
                    {
                        xSize = System.Math.Max(xSize, cuboid.XSize);
                        zSize = System.Math.Max(zSize, cuboid.ZSize);
                        break;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private PackageList SelectCandidates(PackageList packages, Package basePackage, BlockList stack, float minSimilarity, float height)
        {
            var result = new PackageList();
            var nonSupporting = FindNonSupporting(stack);

            foreach (var package in packages)
            {
                // Packages are skipped when exhausted, when they are the base package itself, or
                // when they are taller than the headroom.
                if (package.Quantity == 0 || package.Equals(basePackage) || package.Height > height + EPSILON) continue;
                // A package whose load-bearing level is below that of a non-supporting block
                // already in the stack is excluded.
                if (nonSupporting != null && package.LoadBearingLevel < nonSupporting.CuboidType.LoadBearingLevel) continue;
                // The small offset lets a similarity exactly at the threshold pass, so 0.999
                // against 0.999 is accepted.
                if (BlockFitting.BlockPacker.MaxSimilarity(basePackage, package) + 0.000001f > minSimilarity) result.Add(package);
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Block FindNonSupporting(BlockList blocks)
        {
            foreach (var block in blocks)
            {
                // Returns the first such block in list order, or null when every block can
                // support.
                if (!block.CuboidType.CanSupport) return block;
            }
            return null;
        }
    }
}
