/*
 * Loads a container volume slice by slice along Z. Each pass packs the packages still available
 * into the space left and records the result as a section. The next pass then starts at the
 * deepest Z that the packed blocks reach. After the main loop, the last sections can be unpacked
 * and repacked. Unpacking returns their packages to the pending list and gives their length and
 * weight back to the remaining volume and the weight budget, which are passed by ref. A repack
 * result is kept only when it places more volume or leaves less volume unpacked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute.BaseType;
using BlockSlicing;
using ContainerPacking;
using VolumeFilling;
using LoadMaster.Compute;

class ContainerLoader {
    /// <summary>
    /// Returns the sections in the order they were placed along Z. maxWeight is a value parameter,
    /// so lowering it as blocks are placed changes only this call's budget. skipOffset stays 0
    /// unless the loop skips past a pre-occupied region; it then holds the new start Z.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static SectionList LoadVolume(Volume volume, PackageList packages, float maxWeight, BlockList fixedBlocks, FillMode fillMode, bool strictMode, bool optimizeTail, out float skipOffset) {
        SectionList sections = new SectionList();
        skipOffset = 0f;
        bool allFit = false;
        // Both tests are strict, so totals exactly equal to capacity or weight leave allFit false.
        // allFit is used only to decide whether OptimizeSections runs.
        if (packages.TotalVolume < volume.Capacity && packages.TotalWeight < maxWeight) {
            allFit = true;
        }
        Volume remaining = volume.Clone();
        PackageList pending = packages.Clone();
        pending.SortByMethod(fillMode, volume, maxWeight);
        // Each pass either appends a section and moves remaining forward, skips a pre-occupied
        // region, or stops.
        for (;;) {
            PackageList available = pending.GetAvailablePackages();
            if (available.TotalNumber <= 0) {
                break;
            }
            VolumeList freeSpaces = null;
            BlockList blocks = new BlockList();
            VolumeList occupied = PackingContext.GetOverlappingPreOccupiedVolumes(remaining);
            if (occupied.Count > 0) {
                Volume shifted = remaining.Clone();
                // The shift is the distance from the current start to the end of the first
                // overlapping pre-occupied volume. For example, ZPos 0 and ZEnd 120 give a shift
                // of 120, so packing is tried from 120.
                var shift = occupied[0].ZEnd - shifted.ZPos;
                shifted.ZPos += shift;
                blocks = PackingHeuristics.PackGreedyByWeight(available, shifted, maxWeight, fixedBlocks, true, strictMode, out freeSpaces);
                // The blocks and free spaces are moved back by the same shift, and the result is
                // then checked against the occupied volumes.
                blocks.ShiftBlocks(0.0f, 0.0f, -shift);
                freeSpaces.Translate(0.0f, 0.0f, -shift);
                if (occupied.OverlapsBlocks(blocks)) {
                    // When the shifted result overlaps a pre-occupied region, packing is retried
                    // in the unshifted remaining volume with a different heuristic.
                    blocks = PackingHeuristics.PackBestOfLastPackages(available, remaining, maxWeight, fixedBlocks, out freeSpaces);
                    if (blocks == null || blocks.TotalNumber == 0) {
                        // If the retry also places nothing, the start moves forward by the
                        // occupied region's ZSize and the length shrinks by the same amount. For
                        // example, ZPos 0 and ZSize 1200 with a 120-long region give ZPos 120 and
                        // ZSize 1080.
                        remaining.ZPos += occupied[0].ZSize;
                        remaining.ZSize -= occupied[0].ZSize;
                        skipOffset = remaining.ZPos;
                        continue;
                    }
                }
            } else {
                blocks = PackingHeuristics.PackGreedyByWeight(available, remaining, maxWeight, fixedBlocks, true, strictMode, out freeSpaces);
            }
            // No blocks placed means nothing more fits, so the loop ends with packages possibly
            // still pending.
            if (blocks == null || blocks.TotalNumber <= 0) {
                break;
            }
            pending.SubtractQuantities(blocks.ToPackageList());
            maxWeight -= blocks.TotalWeight;
            // The section is given a copy of remaining taken before it is advanced, so it records
            // where the slice started.
            Section section = new Section(blocks, remaining.Clone(), freeSpaces, SectionDir.Z);
            sections.Add(section);
            // ZSize must be reduced before ZPos is moved, because the reduction uses the old ZPos.
            // For example, ZPos 0, ZSize 1200 and MaxZOccupied 300 give ZPos 300 and ZSize 900.
            remaining.ZSize -= blocks.MaxZOccupied - remaining.ZPos;
            remaining.ZPos = blocks.MaxZOccupied;
        }
        if (sections.Count > 0 && pending.TotalNumber > 0) {
            // A depth of 2 makes RepackTailSections try only the last section.
            RepackTailSections(ref sections, ref pending, ref maxWeight, ref remaining, fixedBlocks, 2);
        }
        // The non-short-circuit & still gives the plain AND of all four conditions.
        if ((optimizeTail && pending.TotalNumber > 0) & allFit && sections.Count > 0) {
            OptimizeSections(ref sections, ref pending, ref remaining, ref maxWeight, fixedBlocks);
        }
        return sections;
    }
    /// <summary>
    /// Tries to repack the last depth-1 sections together with the pending packages and keeps the
    /// best result. The loop condition index &gt; Count - depth allows depth-1 iterations; with
    /// depth 2 it runs once.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void RepackTailSections(ref SectionList sections, ref PackageList pending, ref float weightLeft, ref Volume remaining, BlockList fixedBlocks, int depth) {
        SectionList tail = new SectionList();
        BlockList bestBlocks = new BlockList();
        VolumeList bestSpaces = new VolumeList();
        int bestIndex = -1;
        // Starting from zero gain means the sections are replaced only when the repack places
        // strictly more volume than the sections it removes.
        float bestGain = 0.0f;
        for (int index = sections.Count - 1; index >= 0 && index > sections.Count - depth; index--) {
            tail.Add(sections[index]);
            PackageList candidates = pending.Clone();
            foreach (Section tailSection in tail) {
                candidates.AddQuantities(tailSection.InnerBlocks.ToPackageList());
            }
            Volume volume = remaining.Clone();
            // The trial volume reaches back over the whole tail, so it starts where the first tail
            // section started.
            volume.ZSize = remaining.ZSize + tail.TotalLength;
            volume.ZPos = remaining.ZPos - tail.TotalLength;
            float weight = weightLeft + tail.TotalWeight;
            VolumeList spaces = new VolumeList();
            // The packing gets the pending packages plus every package from the tail, and the
            // weight left plus the tail's weight.
            BlockList blocks = PackingHeuristics.PackAlongYAxis(candidates, volume, weight, fixedBlocks, true, out spaces);
            float gain = blocks.TotalVolume - tail.TotalVolume;
            if (gain > bestGain) {
                bestIndex = index;
                bestBlocks = blocks;
                bestGain = gain;
                bestSpaces = spaces;
            }
        }
        if (bestIndex >= 0) {
            int i = sections.Count - 1;
            // Removes sections from the last one down to bestIndex. Each removal returns that
            // section's weight, packages and length to the shared state before the merged section
            // takes them again.
            do {
                weightLeft += sections[i].Weight;
                pending.AddQuantities(sections[i].InnerBlocks.ToPackageList());
                remaining.ZPos -= sections[i].Length;
                remaining.ZSize += sections[i].Length;
                sections.RemoveAt(i);
                i--;
            } while (i >= bestIndex);
            Section merged = new Section(bestBlocks, remaining, bestSpaces, SectionDir.Z);
            sections.Add(merged);
            weightLeft -= merged.Weight;
            pending.SubtractQuantities(merged.InnerBlocks.ToPackageList());
            remaining.ZPos += merged.Length;
            remaining.ZSize -= merged.Length;
        }
    }
    /// <summary>
    /// Repacks the sections of the last order group and leaves sections that begin before a
    /// pre-occupied region as they are. Trials remove the last 1 to 4 sorted sections and rebuild
    /// them. The trial that leaves the least package volume pending is kept.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void OptimizeSections(ref SectionList sections, ref PackageList pending, ref Volume remaining, ref float weightLeft, BlockList fixedBlocks) {
        SectionList lastGroup = TakeLastOrderGroup(ref sections);
        SectionList preOccupied = TakePreOccupiedSections(ref lastGroup);
        if (lastGroup.Count > 0) {
            lastGroup.SortByCompactness();
            // The best state starts as the unchanged state, so a trial replaces it only when it
            // leaves strictly less pending volume.
            SectionList bestSections = lastGroup;
            PackageList bestPending = pending;
            Volume bestRemaining = remaining;
            float bestWeight = weightLeft;
            for (int count = 1; count <= Math.Min(4, lastGroup.Count); count++) {
                PackageList candidates = pending.Clone();
                SectionList trial = lastGroup.Clone();
                float trialWeight = weightLeft;
                Volume trialVolume = remaining.Clone();
                int trialCount = trial.Count;
                // Removes the last count sections of the trial and gives their packages, length
                // and weight back to the trial state.
                for (int i = trialCount - 1; i >= trialCount - count; i--) {
                    candidates.AddQuantities(trial[i].InnerBlocks.ToPackageList());
                    trialVolume.ZSize += trial[i].Length;
                    trialVolume.ZPos -= trial[i].Length;
                    trialWeight += trial[i].Weight;
                    trial.RemoveAt(i);
                }
                SectionList rebuilt = BuildSections(ref trialWeight, ref candidates, ref trialVolume, fixedBlocks, true);
                if (candidates.TotalNumber > 0) {
                    // The planner runs only when the greedy rebuild leaves packages unplaced.
                    RepackWithPlanner(ref rebuilt, ref trialWeight, ref candidates, ref trialVolume, fixedBlocks);
                }
                if (rebuilt != null && rebuilt.Count > 0) {
                    trial.AddRange(rebuilt);
                }
                if (candidates.TotalVolume < bestPending.TotalVolume) {
                    bestSections = trial;
                    bestPending = candidates;
                    bestWeight = trialWeight;
                    bestRemaining = trialVolume;
                }
                // When every package is placed, no larger trial can do better, so the search
                // stops.
                if (candidates.TotalNumber == 0) {
                    break;
                }
            }
            lastGroup = bestSections;
            pending = bestPending;
            weightLeft = bestWeight;
            remaining = bestRemaining;
        }
        if (preOccupied != null && preOccupied.Count > 0) {
            // Inserting at index 0 in reverse order puts the pre-occupied sections back ahead of
            // the group in their original order.
            for (int i = preOccupied.Count - 1; i >= 0; i--) {
                lastGroup.Insert(0, preOccupied[i]);
            }
        }
        if (lastGroup != null && lastGroup.Count > 0) {
            sections.AddRange(lastGroup);
        }
    }
    /// <summary>
    /// Takes the trailing sections whose MaxOrder equals the last section's MinOrder and keeps
    /// their order by inserting each one at the front. If the last section's MaxOrder differs from
    /// its own MinOrder, the group is empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static SectionList TakeLastOrderGroup(ref SectionList sections) {
        if (sections.Count == 0) {
            return new SectionList();
        }
        SectionList group = new SectionList();
        int order = sections[sections.Count - 1].MinOrder;
        for (int i = sections.Count - 1; i >= 0; i--) {
            Section section = sections[i];
            if (section.MaxOrder != order) {
                break;
            }
            group.Insert(0, section);
        }
        // Sections are removed after the backward scan so that the list is not changed while it is
        // being indexed.
        foreach (Section item in group) {
            sections.Remove(item);
        }
        return group;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static SectionList TakePreOccupiedSections(ref SectionList sections) {
        SectionList result = new SectionList();
        if (PackingContext.GetPreOccupiedVolumes().GetTotalCapacity() > 0.0f) {
            foreach (Section section in sections) {
                if (section.Resident.ZPos < PackingContext.GetPreOccupiedVolumes()[0].ZEnd) {
                    result.Add(section);
                }
            }
        }
        // Removal runs in a separate loop because changing sections inside the foreach over it
        // would break the enumeration.
        foreach (Section item in result) {
            sections.Remove(item);
        }
        return result;
    }
    /// <summary>
    /// Grows a tail backward from the last section and, for each tail size, tries the load planner
    /// on the tail's packages plus the pending ones. The result that leaves the least package
    /// volume unplaced replaces that tail.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static void RepackWithPlanner(ref SectionList sections, ref float weightLeft, ref PackageList pending, ref Volume remaining, BlockList fixedBlocks) {
        sections.SortByCompactness();
        SectionList tail = new SectionList();
        BlockList bestBlocks = new BlockList();
        VolumeList bestSpaces = new VolumeList();
        int bestIndex = 0;
        // Starting at the current pending volume means a trial is kept only when it leaves less
        // volume unplaced than doing nothing.
        float bestLeftover = pending.TotalVolume;
        for (int index = sections.Count - 1; index >= 0; index--) {
            tail.Add(sections[index]);
            PackageList candidates = pending.Clone();
            foreach (Section tailSection in tail) {
                candidates.AddQuantities(tailSection.InnerBlocks.ToPackageList());
            }
            Volume volume = remaining.Clone();
            volume.ZSize = remaining.ZSize + tail.TotalLength;
            volume.ZPos -= tail.TotalLength;
            float weight = weightLeft + tail.TotalWeight;
            // The planner runs only when the volume can take every candidate and all candidates
            // share one order value.
            if (volume.CanLoadAll(candidates) && candidates.MaxOrder <= candidates.MinOrder) {
                VolumeList spaces = new VolumeList();
                // candidates is passed by ref and then read as the leftover, so the comparison
                // below measures what the planner did not place.
                var blocks = LoadPlanner.PackIntoVolume(volume, ref candidates, weight, out spaces, fixedBlocks);
                if (candidates.TotalVolume < bestLeftover) {
                    bestBlocks = blocks;
                    bestSpaces = spaces;
                    bestIndex = index;
                    // When nothing is left, this tail is final and the search stops. bestLeftover
                    // is not updated because it is not read again.
                    if (candidates.TotalNumber <= 0) {
                        break;
                    }
                    bestLeftover = candidates.TotalVolume;
                }
            }
        }
        // bestBlocks is non-empty only after a kept trial has set bestIndex, so the default index
        // of 0 is not used to remove sections.
        if (bestBlocks.Count > 0) {
            int i = sections.Count - 1;
            do {
                weightLeft += sections[i].Weight;
                pending.AddQuantities(sections[i].InnerBlocks.ToPackageList());
                remaining.ZSize += sections[i].Length;
                remaining.ZPos -= sections[i].Length;
                sections.RemoveAt(i);
                i--;
            } while (i >= bestIndex);
            Section merged = new Section(bestBlocks, remaining, bestSpaces, SectionDir.Z);
            sections.Add(merged);
            weightLeft -= merged.Weight;
            pending.SubtractQuantities(merged.InnerBlocks.ToPackageList());
            remaining.ZPos += merged.Length;
            remaining.ZSize -= merged.Length;
        }
    }
    /// <summary>
    /// Builds sections greedily in the same way as LoadVolume's loop, with the strict flag always
    /// on. The ref weight, pending list and volume are changed in place for the caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static SectionList BuildSections(ref float weightLeft, ref PackageList pending, ref Volume remaining, BlockList fixedBlocks, bool rotate) {
        SectionList sections = new SectionList();
        for (;;) {
            PackageList available = pending.GetAvailablePackages();
            if (available.TotalNumber <= 0) {
                break;
            }
            BlockList blocks = new BlockList();
            VolumeList occupied = PackingContext.GetOverlappingPreOccupiedVolumes(remaining);
            VolumeList spaces = null;
            if (occupied.Count > 0) {
                Volume trialVolume = remaining.Clone();
                // Here the shift is the occupied volume's absolute ZEnd, and packing runs in an
                // unshifted clone before the blocks are moved back by that amount.
                var shift = occupied[0].ZEnd;
                blocks = PackingHeuristics.PackGreedyByWeight(available, trialVolume, weightLeft, fixedBlocks, true, true, out spaces);
                blocks.ShiftBlocks(0.0f, 0.0f, -shift);
                spaces.Translate(0.0f, 0.0f, -shift);
                if (occupied.OverlapsBlocks(blocks)) {
                    // When the moved blocks overlap a pre-occupied region, this packing in the
                    // plain remaining volume replaces them. Unlike LoadVolume, this loop has no
                    // skip step.
                    blocks = PackingHeuristics.PackGreedyByWeight(available, remaining, weightLeft, fixedBlocks, true, true, out spaces);
                }
            } else {
                blocks = PackingHeuristics.PackGreedyByWeight(available, remaining, weightLeft, fixedBlocks, true, true, out spaces);
            }
            if (blocks == null || blocks.TotalNumber <= 0) {
                break;
            }
            pending.SubtractQuantities(blocks.ToPackageList());
            weightLeft -= blocks.TotalWeight;
            Section section = new Section(blocks, remaining.Clone(), spaces, SectionDir.Z);
            sections.Add(section);
            // As in LoadVolume, ZSize is reduced using the old ZPos before the start moves to
            // MaxZOccupied.
            remaining.ZSize -= blocks.MaxZOccupied - remaining.ZPos;
            remaining.ZPos = blocks.MaxZOccupied;
        }
        return sections;
    }
}
