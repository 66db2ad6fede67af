/*
 * Fills a cargo volume with packages using several strategies and picks between their results. The
 * strategies are stacking a predefined layer, pairing two packages in one layer, building
 * horizontal layers scored by how much of the floor their top face covers, a breadth-limited
 * recursive search, and bisection on the volume height to pack the same goods lower. Trial
 * packings run on Clone() results of the volume, package list and placed blocks, and are compared
 * by top-face coverage, packed volume or IsBetterThan. The actual placement is delegated to
 * LoadPlanner, VolumePlanner, PackingHeuristics and VolumeLoadPlan, while this class chooses
 * candidates, bounds and winners. ApplyBlock and PackLayers then advance a volume's floor to the
 * top of the accepted blocks.
 */
namespace CargoPacking
{
    using LoadMaster.Compute;
    using LoadMaster.Compute.BaseType;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SectionPacking;

    internal class CargoPacker
    {
        /// <summary>
        /// Commits an accepted block list to the running state. It deducts the blocks' weight and
        /// package counts, then moves the volume's floor to the blocks' top while keeping its YEnd.
        /// For example, YEnd 100 and a top of 40 give YPos 40 and YSize 60. The new load-bearing
        /// level is the weakest level among the blocks.
        /// </summary>
        internal static void ApplyBlock(ref Volume volume, ref PackageList packages, ref float remainingWeight, BlockList blocks)
        {
            remainingWeight -= blocks.TotalWeight;
            packages.SubtractQuantities(blocks.ToPackageList());
            volume.YSize = volume.YEnd - blocks.MaxYOccupied;
            volume.YPos = blocks.MaxYOccupied;
            volume.LoadBearingLevel = blocks.GetMinLoadBearingLevel();
            // A single block that cannot support load marks the whole volume consumed, so
            // PackSinglePackage returns null for it and nothing is stacked above.
            if (blocks.Any(r => !r.CuboidType.CanSupport))
            {
                volume.SetConsumed(true);
            }
        }

        /// <summary>
        /// Packs one package type with its quantity set to int.MaxValue, so the layered packer is
        /// limited only by space, weight and layers and not by stock. The free volumes it produces
        /// are discarded.
        /// </summary>
        internal static BlockList PackSinglePackage(Volume volume, Package package, float weightLimit, TypeCollections.StackLayerList layers, LoadingOption option)
        {
            if (volume.IsConsumed())
            {
                return null;
            }
            PackageList packages = new PackageList();
            Package unlimited = package.Clone();
            unlimited.Quantity = int.MaxValue;
            packages.Add(unlimited);
            VolumeList volumes = new VolumeList();
            return PackWithCandidates(volume, packages, weightLimit, layers, out volumes, option);
        }

        /// <summary>
        /// Merges every candidate block list from CollectCandidateBlocks into one list, keeping
        /// their order.
        /// </summary>
        internal static BlockList PackWithCandidates(Volume volume, PackageList packages, float weightLimit, TypeCollections.StackLayerList layers, out VolumeList volumes, LoadingOption option)
        {
            return FlattenBlocks(CollectCandidateBlocks(packages, volume, weightLimit, layers, out volumes, option));
        }

        /// <summary>
        /// Tries to build a column of one predefined stack layer and then fill around it with the
        /// same package. The first layer in list order is taken if it fits the height within
        /// 0.0001, needs no more goods than are available, weighs strictly less than the limit and
        /// is fully supportable. The method returns null if no layer qualifies, if its footprint
        /// covers too little of the floor, or if the count works out to zero.
        /// </summary>
        internal static BlockList PackStackedCandidate(Volume volume, Package package, float weightLimit, TypeCollections.StackLayerList layers, LoadingOption option)
        {
            Volume stackVolume = volume.Clone();
            stackVolume.DimMapper = ConfigCore.PackingOrders.OrderLargeSmallMiddle;
            CargoRules.StackLayer chosen = null;
            foreach (CargoRules.StackLayer layer in layers)
            {
                if (layer.GetHeight() < volume.YSize + 0.0001f && layer.GetGoodsNumber() <= package.Quantity && layer.Weight < weightLimit && layer.IsAllSupportable())
                {
                    chosen = layer;
                    break;
                }
            }
            if (chosen == null)
            {
                return null;
            }
            if (chosen.GetArea() / (volume.XSize * volume.ZSize) < option.MinAreaRateRequired)
            {
                return null;
            }
            CargoModels.StackEntry entry = new CargoModels.StackEntry(chosen);
            // The count is capped both by stock and by how many layer heights fit into Dim3. For
            // example, 50 goods at 12 per layer allow 4 layers, while Dim3 1.0 with a layer height
            // of 0.3 allows 3, so 3 layers are built.
            entry.SetCount(package.Quantity / chosen.GetGoodsNumber());
            entry.SetCount(Math.Min(entry.GetCount(), (int)((volume.Dim3 / chosen.GetHeight()) + 0.0001f)));
            if (entry.GetCount() > 0)
            {
                BlockList stacked = new CargoCollections.StackEntryList { entry }.BuildBlocks(stackVolume);
                stacked.SetLoadLevel(4);
                // Shrinks the stack volume to the stack's actual top, so the free volumes split
                // out around the stack do not extend above it.
                stackVolume.YSize = stacked.MaxYOccupied - stackVolume.YPos;
                VolumeList freeVolumes = new VolumeList();
                freeVolumes.Add(stackVolume);
                VolumePlanning.VolumePlanner.SplitFreeVolume(freeVolumes, stacked, stackVolume);
                BlockList placedBlocks = stacked.Clone();
                PackageList rest = new PackageList();
                Package restPackage = package.Clone();
                restPackage.Quantity = package.Quantity - stacked.TotalNumber;
                rest.Add(restPackage);
                // The goods left after the stack are packed into the split free volumes, with the
                // stacked blocks treated as already placed. Any of them that fit are appended to
                // the stack's result.
                BlockList topBlocks = VolumeFilling.LoadPlanner.PackPackages(ref freeVolumes, ref rest, ref placedBlocks, ref weightLimit, false, 7, true);
                if (topBlocks != null && topBlocks.Count > 0)
                {
                    stacked.AddRange(topBlocks);
                }
                return stacked;
            }
            return null;
        }

        /// <summary>
        /// Tries each partner package with the lead package in one layer and returns the pairing
        /// with the greatest top coverage. It returns an empty list when no pairing produces
        /// blocks. The lead gets PackSequence 1 and the partner 0, which fixes their order for
        /// PackBySequence. Layer height is limited to twice the lead's MaxDimention.
        /// </summary>
        internal static BlockList FindBestPairing(Volume volume, Package package, PackageList packages, float weightLimit, BlockList placed, LoadingOption option)
        {
            float bestCoverage = 0;
            BlockList best = new BlockList();
            foreach (Package partner in GetPairingCandidates(package, packages))
            {
                if (partner.Equals(package) || partner.Quantity <= 0) continue;
                PackageList pair = new PackageList();
                Package first = package.Clone();
                first.PackSequence = 1;
                Package second = partner.Clone();
                second.PackSequence = 0;
                pair.Add(first);
                pair.Add(second);
                Volume trial = volume.Clone();
                VolumeList trialVolumes = new VolumeList();
                BlockList blocks = FindBestLayer(pair, trial, weightLimit, placed, 0, package.MaxDimention * 2, out trialVolumes, option);
                if (blocks != null && blocks.Count > 0)
                {
                    float coverage = CalculateCoverage(blocks, volume, option.MaxDiscrepancyCanIgnore);
                    if (coverage > bestCoverage)
                    {
                        bestCoverage = coverage;
                        best = blocks;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Searches candidate layer heights from tallest to shortest. For each one it packs the
        /// loadable packages by sequence into a volume cut to that height and keeps the supportable
        /// result with the best top coverage. A later, shorter height replaces the current best
        /// only if it beats it by more than 0.0001, so near ties keep the taller layer.
        /// </summary>
        private static BlockList FindBestLayer(PackageList packages, Volume volume, float weightLimit, BlockList placed, float minHeight, float maxHeight, out VolumeList volumes, LoadingOption option)
        {
            volumes = new VolumeList();
            BlockList final = new BlockList();
            float bestCoverage = 0;
            List<float> l = GetCandidateHeights(packages, volume);
            for (int i = l.Count - 1; i >= 0; i--)
            {
                if (l[i] < minHeight || l[i] > maxHeight) continue;
                Volume c = volume.Clone();
                c.YSize = l[i];
                VolumeList cs = new VolumeList();
                cs.Add(c);
                PackageList inList = FilterLoadable(packages, c);
                // Skips heights where even packing all loadable goods could not reach the minimum
                // fill rate of the cut volume.
                if (inList.TotalVolume / c.Capacity < option.MinAreaRateRequired) continue;

                float remainingWeight = weightLimit;
                BlockList blockList1 = placed.Clone();
                BlockList blockList2 = VolumeFilling.LoadPlanner
                    .PackBySequence(ref cs, ref inList, ref blockList1, ref remainingWeight);
                float nSurface =
                    CalculateCoverage(blockList2, volume, option.MaxDiscrepancyCanIgnore);
                if (nSurface > bestCoverage + 0.0001f)
                {
                    if (blockList2.AllCanSupport())
                    {
                        // found a best combination
                        bestCoverage = nSurface;
                        final = blockList2;
                        volumes = cs;
                    }
                }
            }
            // The best layer must beat MinAreaRateRequired strictly. Otherwise the out volumes are
            // cleared and null is returned, which ends the loop in PackLayers.
            if (bestCoverage > option.MinAreaRateRequired)
            {
                volumes.TrimToYLimit(final.MaxYOccupied);
                return final;
            }
            else
            {
                volumes.Clear();
                return null;
            }
        }

        /// <summary>
        /// Returns clones of the packages that still have stock and fit the volume. Only a quantity
        /// of exactly zero is treated as empty here.
        /// </summary>
        private static PackageList FilterLoadable(PackageList packages, Volume volume)
        {
            PackageList loadable = new PackageList();

            foreach (Package package in packages)
            {
                if (package.Quantity != 0 && volume.CanLoadInto(package, true))
                    loadable.Add(package.Clone());
            }
            return loadable;
        }

        /// <summary>
        /// Top-face coverage is the summed X×Z footprint of blocks whose top lies within tolerance
        /// of the highest top, divided by the floor area. For example, with a top of 1.2 and
        /// tolerance 0.05, a block ending at 1.16 counts but one ending at 1.1 does not. Footprints
        /// of 2 and 1 on a 4×2 floor give 3/8 = 0.375.
        /// </summary>
        internal static float CalculateCoverage(BlockList blocks, Volume volume, float tolerance)
        {
            float area = 0f;
            float top = blocks.MaxYOccupied;
            foreach (Block block in blocks)
            {
                if (block.YEnd < top - tolerance) continue;
                area += block.XSize * block.ZSize;
            }
            return area / (volume.XSize * volume.ZSize);
        }

        /// <summary>
        /// Builds a sorted list of candidate layer heights from every package that has stock and
        /// fits the volume. The candidates are each whole multiple of the package's length, width
        /// and height that still fits YSize.
        /// </summary>
        private static List<float> GetCandidateHeights(PackageList packages, Volume c)
        {
            List<float> heights = new List<float>();
            float estimated = packages.TotalVolume / (c.XSize * c.ZSize) * 1.2f;
            estimated = Math.Min(c.YSize, estimated);
            foreach (Package p in packages)
            {
                if (p.Quantity <= 0 || !c.CanLoadInto(p, true)) continue;

                // Candidate layer heights: whole multiples of each package dimension that fit the volume.
                int lengthCount = (int)(c.YSize / p.Length + 0.0001f);
                for (int j = 1; j <= lengthCount; j++)
                {
                    // Duplicates are detected by exact float equality, so two products that differ
                    // only by rounding are both kept.
                    if (!heights.Contains(p.Length * j))
                        heights.Add(p.Length * j);
                }

                int widthCount = (int)(c.YSize / p.Width + 0.0001f);
                for (int j = 1; j <= widthCount; j++)
                {
                    if (!heights.Contains(p.Width * j))
                        heights.Add(p.Width * j);
                }

                int heightCount = (int)(c.YSize / p.Height+ 0.0001f);
                for (int j = 1; j <= heightCount; j++)
                {
                    if (!heights.Contains(p.Height * j))
                        heights.Add(p.Height * j);
                }
            }
            heights.Sort();
            return heights;
        }

        /// <summary>
        /// Partners come from the lead's own PackSequence, excluding the lead itself. Only when
        /// that group has no other package are partners taken from the sequence one below.
        /// </summary>
        private static PackageList GetPairingCandidates(Package package, PackageList packages)
        {
            PackageList sameSequence = packages.GetPackagesBySequence(package.PackSequence);
            sameSequence.Remove(package);
            if (sameSequence.Count > 0) return sameSequence;
            return packages.GetPackagesBySequence(package.PackSequence - 1);
        }

        /// <summary>
        /// Packs the lead and the rest at full height, then uses bisection on YSize to find the
        /// lowest height that still holds every item packed in the first pass. The lower bound is
        /// the height that item volume would fill if solid. Bisection stops when the bounds are
        /// within 0.01 or after 10 attempts.
        /// </summary>
        internal static BlockList PackCompactly(Volume volume, Package lead, PackageList packages, float weightLimit, BlockList placed, int breadth)
        {
            BlockList best = new BlockList();
            VolumeList trialVolumes = new VolumeList();
            BlockList placedCopy = placed.Clone();
            VolumeList volumes = new VolumeList();
            best = PackWithLead(volume, lead, packages, placedCopy, weightLimit, ref volumes, breadth);
            if (best.Count > 0)
            {
                PackageList packed = best.ToPackageList();

                // As an example, a packed volume of 4 on a 2×2 floor gives a lower bound of 1.
                // With YSize 3, the first trial height is 2.
                float standardY = packed.TotalVolume / (volume.ZSize * volume.XSize);
                float maxY = volume.YSize;
                int attempts = 0;

                Volume trial = volume.Clone();

                while (maxY - standardY > 0.01f && attempts < 10)
                {
                    attempts++;
                    trial.YSize = (standardY + maxY) / 2;
                    trialVolumes = new VolumeList();
                    placedCopy = placed.Clone();
                    BlockList blocks = PackWithLead(trial, lead, packed, placedCopy, weightLimit, ref trialVolumes, breadth);
                    // On success the upper bound drops to the real top of the trial packing
                    // relative to YPos, which can be lower than the trial height. On failure the
                    // lower bound rises to the trial height.
                    if (blocks.TotalNumber == packed.TotalNumber)
                    {
                        best = blocks;
                        maxY = blocks.MaxYOccupied - trial.YPos;
                    }
                    else
                    {
                        standardY = trial.YEnd - trial.YPos;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Packs the lead package first, then the remaining packages recursively into whatever free
        /// space is left. If the lead does not fit completely, only its blocks are returned and the
        /// rest are not tried. If the lead places nothing, the rest are still packed into the
        /// untouched volume.
        /// </summary>
        private static BlockList PackWithLead(Volume volume, Package lead, PackageList packages, BlockList placed, float weightLimit, ref VolumeList volumes, int breadth)
        {
            BlockList result = new BlockList();
            VolumeList freeVolumes = new VolumeList();
            freeVolumes.Add(volume.Clone());
            // Volumes is pointed at the working free-volume list and updated again after the lead
            // is packed, because PackPackages takes that list by ref and can replace it.
            volumes = freeVolumes;
            PackageList rest = packages.Clone();
            if (lead != null)
            {
                rest.Remove(lead);
                PackageList leadList = new PackageList();
                leadList.Add(lead.Clone());
                BlockList leadBlocks = VolumeFilling.LoadPlanner.PackPackages(ref freeVolumes, ref leadList, ref placed, ref weightLimit, true, 7, false);
                if (leadBlocks != null && leadBlocks.Count > 0)
                {
                    result.AddRange(leadBlocks);
                    volumes = freeVolumes;
                    if (leadList.TotalNumber > 0)
                    {
                        return leadBlocks;
                    }
                }
            }

            BlockList restBlocks = PackRecursively(freeVolumes, rest, weightLimit, placed, ref volumes, breadth, 0);

            if (restBlocks != null && restBlocks.Count > 0)
                result.AddRange(restBlocks);

            return result;
        }

        /// <summary>
        /// Packs packages one at a time in list order, sharing the placed blocks, free volumes and
        /// remaining weight across the iterations. A package that fits fully lets the loop go on.
        /// One that fits only partly ends the loop. One that places nothing has its free volumes
        /// restored from the backup before the next package is tried.
        /// </summary>
        internal static BlockList PackPackagesSequentially(VolumeList volumes, PackageList packages, float weightLimit, BlockList placed, ref VolumeList resultVolumes)
        {
            BlockList result = new BlockList();
            resultVolumes = volumes.Clone();
            BlockList blockList = placed.Clone();
            for (int index = 0; index < packages.Count; index++)
            {
                Package package = packages[index].Clone();
                if (package.Quantity > 0)
                {
                    PackageList single = new PackageList();
                    single.Add(package);

                    VolumeList backup = resultVolumes.Clone();
                    BlockList blocks = VolumeFilling.LoadPlanner.PackPackages(ref resultVolumes, ref single, ref blockList, ref weightLimit, false, 7, false);
                    if (blocks != null && blocks.Count > 0)
                    {
                        result.AddRange(blocks);
                        if (single.TotalNumber <= 0) continue;
                        break;
                    }
                    else
                    {
                        resultVolumes = backup;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Searches depth-first over which package type to pack next. At each level it tries up to
        /// breadth types, packs each one alone and, if it fits fully, recurses on the rest. It
        /// keeps the branch with the largest total packed volume, and the first branch wins ties.
        /// From depth 4 on it switches to plain sequential packing.
        /// </summary>
        internal static BlockList PackRecursively(VolumeList volumes, PackageList packages, float weightLimit, BlockList placed, ref VolumeList resultVolumes, int breadth, int depth)
        {
            if(depth >= 4) {
                return PackPackagesSequentially(volumes, packages, weightLimit, placed, ref resultVolumes);
            }
            depth++;

            BlockList best = new BlockList();
            VolumeList bestVolumes = new VolumeList();
            BlockList blockList1 = placed.Clone();

            float bestVolume = 0;
            int tried = 0;

            // RemoveEmpty acts on the caller's list, so empty packages are dropped from it as
            // well.
            packages.RemoveEmpty();
            for (int i = 0; i < packages.Count; i++)
            {
                BlockList current = new BlockList();
                PackageList remaining = packages.Clone();
                VolumeList trialVolumes = volumes.Clone();
                BlockList blockList2 = placed.Clone();
                float remainingWeight = weightLimit;
                VolumeList nextVolumes = volumes.Clone();
                Package package = remaining[i];
                // A package with no usable free volume is skipped before tried is incremented, so
                // it does not count toward breadth.
                if (VolumePlanning.VolumePlanner.FindFirstUsableVolume(trialVolumes, package, blockList2, true) == null) continue;

                PackageList single = new PackageList();
                single.Add(package);
                BlockList blocks = VolumeFilling.LoadPlanner.PackPackages(ref trialVolumes, ref single, ref blockList2, ref remainingWeight, false, 7, false);
                current.AddRange(blocks);
                if (single.TotalNumber == 0)
                {
                    remaining.Remove(package);
                    BlockList deeper = PackRecursively(trialVolumes, remaining, remainingWeight, blockList2, ref nextVolumes, breadth, depth);
                    if (deeper != null && deeper.Count > 0)
                    {
                        current.AddRange(deeper);
                    }
                }
                else
                {
                    // A partly packed package ends this branch, and its free volumes become the
                    // branch's result volumes.
                    nextVolumes = trialVolumes;
                }
                if (current.TotalVolume > bestVolume)
                {
                    bestVolume = current.TotalVolume;
                    best = current;
                    bestVolumes = nextVolumes;
                    blockList1 = blockList2;
                }
                tried++;
                // Since tried is incremented before the comparison, a breadth of zero or less
                // never matches, and every package is tried.
                if (tried == breadth)
                {
                    break;
                }
            }
            resultVolumes = bestVolumes;
            placed = blockList1;
            return best;
        }

        /// <summary>
        /// Keeps the stack layers that fit the height within 0.0001 and cover at least the minimum
        /// floor fraction. Each kept layer gets a quantity from its package in the list, and it is
        /// passed to PackLayeredVolumes only if its sequence is then positive.
        /// </summary>
        internal static List<BlockList> CollectCandidateBlocks(PackageList packages, Volume volume, float weightLimit, TypeCollections.StackLayerList layers, out VolumeList volumes, LoadingOption option)
        {
            TypeCollections.StackLayerList usable = new TypeCollections.StackLayerList();
            foreach (CargoRules.StackLayer layer in layers)
            {
                if (layer.GetHeight() <= volume.YSize + 0.0001f && layer.GetArea() / (volume.XSize * volume.ZSize) >= option.MinAreaRateRequired)
                {
                    PalletPacking.BlockPacker.AssignQuantity(layer, packages[packages.IndexOf(layer.GetPackage())]);
                    if (layer.GetSequence() > 0)
                        usable.Add(layer);
                }
            }
            return BlockSlicing.PackingHeuristics.PackLayeredVolumes(packages, volume, weightLimit, usable, out volumes);
        }

        internal static BlockList FlattenBlocks(List<BlockList> blockLists)
        {
            BlockList result = new BlockList();
            foreach (BlockList blocks in blockLists)
            {
                result.AddRange(blocks);
            }
            return result;
        }

        /// <summary>
        /// Builds layers bottom-up with FindBestLayer, using no upper height limit, until no layer
        /// qualifies. After each layer the remaining stock and weight are reduced and the floor is
        /// moved to the layer's top, as in ApplyBlock. The free volumes from each layer are
        /// collected. A layer that cannot fully support load marks the volume consumed and stops
        /// the loop.
        /// </summary>
        internal static BlockList PackLayers(PackageList packages, Volume volume, float weightLimit, BlockList placed, float minHeight, out VolumeList volumes, LoadingOption option)
        {
            volumes = new VolumeList();
            BlockList result = new BlockList();
            PackageList rest = packages.Clone();
            Volume current = volume.Clone();
            float remainingWeight = weightLimit;
            BlockList placedCopy = placed.Clone();
            VolumeList cs;
            BlockList layer;
            while ((layer = FindBestLayer(rest, current, remainingWeight, placedCopy, minHeight, float.MaxValue, out cs, option)) != null && layer.Count > 0)
            {
                rest.SubtractQuantities(layer.ToPackageList());
                result.AddRange(layer);
                if (cs != null && cs.Count > 0)
                {
                    volumes.AddRange(cs);
                }
                remainingWeight -= layer.TotalWeight;
                current.YSize = current.YEnd - layer.MaxYOccupied;
                current.YPos = layer.MaxYOccupied;
                current.LoadBearingLevel = layer.GetMinLoadBearingLevel();
                if (!layer.AllCanSupport())
                {
                    current.SetConsumed(true);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the better of two planning strategies, then tries to bring the chosen plan down to
        /// a lower top.
        /// </summary>
        internal static BlockList PackWithRefinement(Volume volume, PackageList packages, float weightLimit, BlockList placed, out VolumeList volumes, LoadingOption option)
        {
            volumes = new VolumeList();
            BlockList blocks = SelectBestPlan(volume, packages, weightLimit, placed, ref volumes, option);
            RefineHeight(volume, weightLimit, placed, ref blocks, ref volumes, option);

            return blocks;
        }

        /// <summary>
        /// Bisects on the absolute top Y between the solid-fill height of the packed goods and the
        /// plan's current top. A trial succeeds only if PlanBlocks places every packed item. The
        /// loop stops when the gap is at most 10% of the plan's vertical extent or after 8
        /// attempts.
        /// </summary>
        private static void RefineHeight(Volume volume, float weightLimit, BlockList placed, ref BlockList blocks, ref VolumeList volumes, LoadingOption option)
        {
            PackageList packed = blocks.ToPackageList();
            VolumeList bestVolumes = null;
            BlockList bestBlocks = null;
            // For example, with YPos 0, a 2×2 floor, a packed volume of 4 and blocks spanning 0 to
            // 3, lowY is 1, highY is 3, the stop gap is 0.3 and the first trial top is 2.
            float lowY = packed.TotalVolume / (volume.XSize * volume.ZSize) + volume.YPos;
            float highY = blocks.MaxYOccupied;
            int attempts = 0;
            while (highY - lowY > (blocks.MaxYOccupied - blocks.MinYOccupied) * 0.1f && attempts < 0x08)
            {
                attempts++;
                Volume trial = volume.Clone();
                trial.YSize = (lowY + highY) / 2 - volume.YPos;
                VolumeList trialVolumes = new VolumeList();
                BlockList trialBlocks = PlanBlocks(trial, packed, placed, weightLimit, out trialVolumes, option);
                PackageList left = packed.Clone();
                left.SubtractQuantities(trialBlocks.ToPackageList());
                if (left.TotalNumber <= 0)
                {
                    bestBlocks = trialBlocks;
                    bestVolumes = trialVolumes;
                    highY = trialBlocks.MaxYOccupied;

                }
                else
                {
                    lowY = trial.YEnd;
                }
            }
            // When a lower plan was found, its free volumes are trimmed to its top and emptied
            // entries are removed. A fresh volume from the new top to the original YEnd is added,
            // and SplitOverlaps resolves any overlap between it and the others.
            if (bestBlocks != null && bestBlocks.Count > 0)
            {
                bestVolumes.TrimToYLimit(bestBlocks.MaxYOccupied);
                bestVolumes.RemoveEmpty();
                volumes = bestVolumes;
                Volume top = volume.Clone();
                top.YPos = bestBlocks.MaxYOccupied;
                top.YSize = volume.YEnd - top.YPos;
                volumes.Add(top);
                volumes.SplitOverlaps();
                blocks = bestBlocks;
            }
        }

        /// <summary>
        /// Compares the section planner from PlanBlocks with LoadPlanner.PackSingleVolume using
        /// IsBetterThan, first against null. The result volumes are replaced only when a candidate
        /// wins.
        /// </summary>
        private static BlockList SelectBestPlan(Volume volume, PackageList packages, float weightLimit, BlockList placed, ref VolumeList volumes, LoadingOption option)
        {
            BlockList bestBlockList = null;
            VolumeList candidateVolumes = new VolumeList();
            BlockList candidate = new BlockList();
            candidate = PlanBlocks(volume, packages, placed, weightLimit, out candidateVolumes, option);
            if (candidate.IsBetterThan(bestBlockList))
            {
                bestBlockList = candidate;
                volumes = candidateVolumes;
            }
            PackageList packs = packages.Clone();
            BlockList placedCopy = placed.Clone();
            float remainingWeight = weightLimit;
            candidateVolumes = new VolumeList();
            candidate = VolumeFilling.LoadPlanner.PackSingleVolume(volume.Clone(), ref packs, ref placedCopy, ref remainingWeight, ref candidateVolumes);
            if (candidate.IsBetterThan(bestBlockList))
            {
                bestBlockList = candidate;
                volumes = candidateVolumes;
            }
            return bestBlockList;
        }

        /// <summary>
        /// Runs a VolumeLoadPlan with a SectionPacker, filling by depth first and then by width.
        /// RefreshRestLayerState updates the volume passed in, not a copy. The plan's volumes are
        /// returned only when it produced blocks, and an empty list otherwise.
        /// </summary>
        private static BlockList PlanBlocks(Volume volume, PackageList packages, BlockList placed, float weightLimit, out VolumeList volumes, LoadingOption option)
        {
            volume.RefreshRestLayerState(placed);
            volumes = new VolumeList();
            BlockPlanning.IBlockPlanner planner = new SectionPacker();
            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(volume, packages, weightLimit, placed, null, planner, option, false);
            plan.SetPrimaryDirection(FillMode.Depth);
            plan.SetSecondaryDirection(FillMode.Width);
            BlockList blocks = plan.ProvideBlocks();
            if (blocks != null && blocks.Count > 0)
            {
                volumes = plan.GetVolumes();
            }
            return blocks;
        }
    }
}
