/*
 * Fills free cuboid volumes of a load space with blocks of packages while keeping a shared weight
 * budget. Each packing loop asks VolumePlanner.FindPlacementVolume for a volume, builds blocks
 * with PackingHeuristics or BlockPacker, and then updates the shared state: it lowers package
 * quantities, appends to placedBlocks, reduces the remaining weight and replaces the used volume
 * with its free leftovers through SplitFreeVolume. PackRecursive tries several alternative first
 * blocks on cloned state, up to three levels deep, and keeps the one with the largest total
 * volume. PackBySequence packs pack-sequence orders from highest to lowest, and PackBeneathBlocks
 * lifts blocks that are already placed so packages can go under them.
 */
using System;
using LoadMaster.Compute.BaseType;
namespace VolumeFilling {
  internal class LoadPlanner {
    /// <summary>
    /// Keeps placing the current package until its quantity runs out, its weight no longer fits, no
    /// volume is found or no block can be built, then moves to the next package. The returned list
    /// holds only this call's blocks, while placedBlocks, volumes, packages and remainingWeight are
    /// updated for the caller.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackPackages(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref float remainingWeight, bool fillGaps, int searchDepth, bool tryBeneathBlocks) {
      LoadMaster.Compute.BaseType.BlockList blocks = null;
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      foreach (LoadMaster.Compute.BaseType.Package package in packages) {
        // The 0.0001 tolerance lets a package through when rounding makes the budget a hair short:
        // for weight 10.0 and remaining 9.99995, the test 10.0 > 10.00005 is false, so the package
        // is tried.
        if (package.Quantity > 0 && ! (package.Weight > remainingWeight + 0.0001f)) {
          while (true) {
            // Reset on every pass so that a list from the previous pass can never be read as this
            // pass's result.
            blocks = null;
            // Checked again on every pass because quantity and remaining weight both shrink inside
            // the loop.
            if (package.Quantity <= 0 || package.Weight > remainingWeight + 0.0001f) {
              break;
            }
            // Runs before each search because placedBlocks has grown since the last pass.
            volumes.RefreshRestLayers(placedBlocks);
            LoadMaster.Compute.BaseType.Volume volume = VolumePlanning.VolumePlanner.FindPlacementVolume(volumes, placedBlocks, package, true);
            if (volume == null) {
              break;
            }
            // If the heuristic block list comes back empty, a single largest block is tried
            // instead; only when both fail does the loop stop for this package.
            blocks = BlockSlicing.PackingHeuristics.GetRealBlockList(volume, package, remainingWeight, searchDepth);
            if (blocks == null || blocks.Count == 0) {
              blocks = BlockSlicing.PackingHeuristics.PickLargestSingleBlock(volume, package, remainingWeight);
            }
            if (blocks == null || blocks.Count == 0) {
              break;
            }
            package.Quantity -= blocks.TotalNumber;
            // packed collects this call's output, and placedBlocks is the running list that later
            // volume searches and stacking checks read.
            packed.AddRange(blocks);
            placedBlocks.AddRange(blocks);
            remainingWeight = remainingWeight - blocks.TotalWeight;
            // The volume just used gives way to its free leftovers, and overlaps across the whole
            // list are resolved on every pass, whereas PackVolumes does this once per package.
            VolumePlanning.VolumePlanner.SplitFreeVolume(volumes, blocks, volume);
            volumes.SplitOverlaps();
          }
        }
      }
      // TotalNumber above zero means some quantity is still unplaced after the main loop, which is
      // the only case where placing beneath existing blocks is attempted.
      if (tryBeneathBlocks && packages.TotalNumber > 0) {
        LoadMaster.Compute.BaseType.BlockList beneath = PackBeneathBlocks(ref volumes, ref packages, ref placedBlocks, ref remainingWeight);
        if (beneath != null && beneath.Count > 0) {
          packed.AddRange(beneath);
        }
      }
      return packed;
    }

    /// <summary>
    /// For each package with quantity left, asks for volumes with the last flag false and keeps
    /// only those whose placed blocks lie wholly inside the volume's footprint; it then tries
    /// InsertBelowBlocks. A volume that gives nothing is taken out of the list for the rest of this
    /// package's loop and put back afterwards. The loop ends when the quantity reaches zero or no
    /// volume is left.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.BlockList PackBeneathBlocks(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref float remainingWeight) {
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      volumes.RefreshRestLayers(placedBlocks);
      foreach (LoadMaster.Compute.BaseType.Package package in packages) {
        if (package.Quantity > 0 && ! (package.Weight > remainingWeight + 0.0001f)) {
          // Holds the volumes set aside for this package only; they return to volumes once the
          // package's loop ends.
          LoadMaster.Compute.BaseType.VolumeList skippedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
          while (true) {
            if (package.Quantity <= 0) {
              break;
            }
            volumes.RefreshRestLayers(placedBlocks);
            LoadMaster.Compute.BaseType.Volume volume = VolumePlanning.VolumePlanner.FindPlacementVolume(volumes, placedBlocks, package, false);
            if (volume == null) {
              break;
            }
            LoadMaster.Compute.BaseType.BlockList blocksAbove = GetBlocksWithinFootprint(volume, placedBlocks);
            if (blocksAbove != null && blocksAbove.Count > 0) {
              // A foreach iteration variable cannot be passed by ref in C#, so the reference is
              // copied into a local first.
              LoadMaster.Compute.BaseType.Package current = package;
              LoadMaster.Compute.BaseType.BlockList blocks = InsertBelowBlocks(ref volumes, ref placedBlocks, ref volume, ref remainingWeight, ref blocksAbove, ref current);
              if (blocks != null && blocks.Count > 0) {
                packed.AddRange(blocks);
              } else {
                // Without taking the volume out, the next search could return the same volume and
                // the loop would not move on.
                skippedVolumes.Add(volume);
                volumes.Remove(volume);
              }
            } else {
              skippedVolumes.Add(volume);
              volumes.Remove(volume);
            }
          }
          // Puts the set-aside volumes back so that later packages and the caller still see them.
          if (skippedVolumes.Count > 0) {
            volumes.AddRange(skippedVolumes);
          }
        }
      }
      return packed;
    }

    /// <summary>
    /// Builds a stack of the package on the floor under blocksAbove and moves those blocks up by
    /// the stack's height. It refuses, returning an empty list, when the package's load-bearing
    /// level is below that of the blocks above, when no supporting orientation exists, or when
    /// CanStackOn fails. After SelectSupportingCuboids, every exit calls RebuildCuboids so the
    /// package's usable cuboids are restored.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.BlockList InsertBelowBlocks(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref LoadMaster.Compute.BaseType.Volume volume, ref float remainingWeight, ref LoadMaster.Compute.BaseType.BlockList blocksAbove, ref LoadMaster.Compute.BaseType.Package package) {
      LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
      // For example, blocks above with level 3 and a package with level 2 end the attempt here.
      if (package.LoadBearingLevel < blocksAbove.GetMaxLoadBearingLevel()) {
        return blocks;
      }
      package.SelectSupportingCuboids();
      // SelectSupportingCuboids narrows CuboidsForUse. When nothing is left, the cuboids are
      // rebuilt before returning so that later callers don't see the narrowed set.
      if (package.CuboidsForUse.Count <= 0) {
        package.RebuildCuboids();
        return blocks;
      }
      LoadMaster.Compute.BaseType.PackageList packageList = new LoadMaster.Compute.BaseType.PackageList();
      packageList.Add(package);
      // The floor copy keeps the footprint and height of the found volume but starts at Y 0 with
      // floor load bearing, so the packer fills from the ground up.
      LoadMaster.Compute.BaseType.Volume groundVolume = volume.Clone();
      groundVolume.YPos = 0f;
      groundVolume.LoadBearingLevel = LoadMaster.Compute.BaseType.VolumeType.FloorLevel;
      // Passes 4 where the other calls in this class pass 7.
      blocks = PalletPacking.BlockPacker.PackVolume(groundVolume, packageList, remainingWeight, 4);
      if (blocks.Count > 0) {
        if (! LoadMaster.Compute.BaseType.BlockList.CanStackOn(blocks, blocksAbove)) {
          package.RebuildCuboids();
          return new LoadMaster.Compute.BaseType.BlockList();
        }
        // Moves every block above up by the new stack's top; for a stack reaching 1.2 from the
        // floor, each of them rises by 1.2.
        blocksAbove.ShiftBlocks(0f, blocks.MaxYOccupied, 0f);
        // The space left above the lifted blocks runs from their new top to the original volume's
        // top: with YEnd 3.0 and lifted blocks ending at 2.6, the volume starts at 2.6 with YSize
        // 0.4.
        LoadMaster.Compute.BaseType.Volume upperVolume = volume.Clone();
        upperVolume.YPos = blocksAbove.MaxYOccupied;
        upperVolume.YSize = volume.YEnd - upperVolume.YPos;
        volumes.Add(upperVolume);
        // A floor slab as high as the inserted stack is split around the new blocks, and its
        // leftovers join the main volume list.
        LoadMaster.Compute.BaseType.Volume filledVolume = groundVolume.Clone();
        filledVolume.YSize = blocks.MaxYOccupied;
        LoadMaster.Compute.BaseType.VolumeList filledVolumes = new LoadMaster.Compute.BaseType.VolumeList();
        filledVolumes.Add(filledVolume);
        VolumePlanning.VolumePlanner.SplitFreeVolume(filledVolumes, blocks, filledVolume);
        volumes.AddRange(filledVolumes);
        // The found volume is marked consumed rather than removed from the list.
        volume.SetConsumed(true);
        remainingWeight = remainingWeight - blocks.TotalWeight;
        package.Quantity -= blocks.TotalNumber;
        placedBlocks.AddRange(blocks);
      }
      package.RebuildCuboids();
      return blocks;
    }

    /// <summary>
    /// Collects placed blocks whose X/Z overlap with the volume is more than 0.0001 on both axes,
    /// whatever their height. If any such block reaches outside the footprint by more than the
    /// tolerance, the result is emptied, so blocks are lifted only when all the overlapping blocks
    /// fit inside it.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.BlockList GetBlocksWithinFootprint(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.BlockList blocks) {
      LoadMaster.Compute.BaseType.BlockList result = new LoadMaster.Compute.BaseType.BlockList();
      foreach (LoadMaster.Compute.BaseType.Block block in blocks) {
        // Overlap is the lesser end minus the greater start: a block at X 0..2 and a volume at X
        // 1..3 give min(2,3) - max(1,0) = 1, and a negative value means no overlap.
        float overlapX = System.Math.Min(block.XEnd, volume.XEnd) - System.Math.Max(volume.XPos, block.XPos);
        float overlapZ = System.Math.Min(block.ZEnd, volume.ZEnd) - System.Math.Max(volume.ZPos, block.ZPos);
        if (overlapX > 0.0001f && overlapZ > 0.0001f) {
          // A single block sticking out on any side makes the whole set unusable, so an empty list
          // is returned at once instead of a partial set.
          if (block.ZPos < volume.ZPos - 0.0001f || block.ZEnd > volume.ZEnd + 0.0001f || block.XPos < volume.XPos - 0.0001f || block.XEnd > volume.XEnd + 0.0001f) {
            result.Clear();
            return result;
          }
          result.Add(block);
        }
      }
      return result;
    }

    /// <summary>
    /// Same greedy loop as PackPackages, but without the beneath step and with SplitOverlaps run
    /// once after each package instead of every pass. The budget starts from weightLimit by value
    /// and is never handed back, so callers subtract the returned TotalWeight themselves. Package
    /// quantities and placedBlocks are updated in place.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackVolumes(ref LoadMaster.Compute.BaseType.VolumeList volumes, LoadMaster.Compute.BaseType.PackageList packages, LoadMaster.Compute.BaseType.BlockList placedBlocks, float weightLimit, bool fillGaps, int searchDepth) {
      float remainingWeight = weightLimit;
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      foreach (LoadMaster.Compute.BaseType.Package package in packages) {
        if (package.Quantity > 0 && ! (package.Weight > remainingWeight + 0.0001f)) {
          while (true) {
            LoadMaster.Compute.BaseType.BlockList blocks = null;
            if (package.Quantity <= 0 || package.Weight > remainingWeight + 0.0001f) {
              break;
            }
            volumes.RefreshRestLayers(placedBlocks);
            // A null volume ends this package only; the foreach goes on to the next package.
            LoadMaster.Compute.BaseType.Volume volume = VolumePlanning.VolumePlanner.FindPlacementVolume(volumes, placedBlocks, package, true);
            if (volume == null) {
              break;
            }
            // searchDepth is passed straight through to the heuristic.
            blocks = BlockSlicing.PackingHeuristics.GetRealBlockList(volume, package, remainingWeight, searchDepth);
            if (blocks == null || blocks.Count == 0) {
              blocks = BlockSlicing.PackingHeuristics.PickLargestSingleBlock(volume, package, remainingWeight);
            }
            if (blocks == null || blocks.Count <= 0) {
              break;
            }
            package.Quantity -= blocks.TotalNumber;
            packed.AddRange(blocks);
            placedBlocks.AddRange(blocks);
            remainingWeight -= blocks.TotalWeight;
            VolumePlanning.VolumePlanner.SplitFreeVolume(volumes, blocks, volume);
          }
          // Runs after the package's loop has ended, including when it ended through a break.
          volumes.SplitOverlaps();
        }
      }
      return packed;
    }

    /// <summary>
    /// Lists packages that may be put beneath the given block. The block's cuboid type must not be
    /// bottom-only. A candidate must be load-bearing at least as much as the block's package, must
    /// be a different package, must have a pack sequence no lower than it, and every one of its
    /// usable cuboids must report CanSupport. A package with no usable cuboids passes the last
    /// test, because the flag starts true.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.PackageList GetSupportingPackages(LoadMaster.Compute.BaseType.Block block, LoadMaster.Compute.BaseType.PackageList packages) {
      LoadMaster.Compute.BaseType.PackageList result = new LoadMaster.Compute.BaseType.PackageList();
      if (block.CuboidType.BottomOnly) {
        return result;
      }
      foreach (LoadMaster.Compute.BaseType.Package package in packages) {
        // For a block whose package has level 2 and sequence 1, a package with level 3 and
        // sequence 1 qualifies, while one with sequence 0 does not.
        if (package.LoadBearingLevel >= block.CuboidType.PackageType.LoadBearingLevel && ! package.Equals(block.CuboidType.PackageType) && package.PackSequence >= block.CuboidType.PackageType.PackSequence) {
          bool canSupport = true;
          foreach (LoadMaster.Compute.BaseType.Cuboid cuboid in package.CuboidsForUse) {
            if (!cuboid.CanSupport) {
              canSupport = false;
              break;
            }
          }
          if (canSupport) {
            result.Add(package);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Packs one volume with the recursive search. The caller's packages become the filtered
    /// available list, with the placed quantities subtracted, and restVolumes receives the volume
    /// list the search leaves behind.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackIntoVolume(LoadMaster.Compute.BaseType.Volume volume, ref LoadMaster.Compute.BaseType.PackageList packages, float weightLimit, out LoadMaster.Compute.BaseType.VolumeList restVolumes, LoadMaster.Compute.BaseType.BlockList placedBlocks) {
      // An out parameter has to be assigned on every path; the list is replaced after the search.
      restVolumes = new LoadMaster.Compute.BaseType.VolumeList();
      packages.SortBySequenceAndSize();
      LoadMaster.Compute.BaseType.VolumeList volumes = new LoadMaster.Compute.BaseType.VolumeList();
      volumes.Add(volume);
      packages = packages.GetAvailablePackages();
      // The search is given a clone because its greedy passes lower quantities; the real list is
      // reduced once, from the returned blocks.
      LoadMaster.Compute.BaseType.BlockList blocks = PackRecursive(ref volumes, packages.Clone(), placedBlocks, weightLimit, 0);
      restVolumes = volumes;
      packages.SubtractQuantities(blocks.ToPackageList());
      return blocks;
    }

    /// <summary>
    /// Takes the first loadable package and the volume SelectLargestVolume picks. It first tries a
    /// trimmed unlimited-quantity block list, then an X-first and a Z-first block for each cuboid
    /// that fits the volume. Each try runs on cloned volumes, blocks and packages and recurses one
    /// level deeper on what is left. The combination with the greatest TotalVolume wins, and its
    /// volume list replaces the caller's. If no try places anything, bestVolumes stays null and
    /// volumes is set to null.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackRecursive(ref LoadMaster.Compute.BaseType.VolumeList volumes, LoadMaster.Compute.BaseType.PackageList packages, LoadMaster.Compute.BaseType.BlockList placedBlocks, float remainingWeight, int depth) {
      // Depth 3, a single package, no loadable package or no volume all fall back to the greedy
      // PackVolumes with search depth 7. A try made at depth 2 therefore recurses into depth 3 and
      // is filled greedily.
      if (depth >= 3 || packages.Count <= 1) {
        return PackVolumes(ref volumes, packages, placedBlocks, remainingWeight, true, 7);
      }
      volumes.RefreshRestLayers(placedBlocks);
      LoadMaster.Compute.BaseType.Package package = GetFirstLoadablePackage(packages, remainingWeight);
      if (package == null) {
        return PackVolumes(ref volumes, packages, placedBlocks, remainingWeight, true, 7);
      }
      // SelectLargestVolume also reorders volumes and splits their overlaps, so the clones below
      // are taken from that updated list.
      LoadMaster.Compute.BaseType.Volume volume = SelectLargestVolume(volumes, placedBlocks, package);
      if (volume == null) {
        return PackVolumes(ref volumes, packages, placedBlocks, remainingWeight, true, 7);
      }
      LoadMaster.Compute.BaseType.BlockList best = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.BlockList candidate = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.BlockList followUp = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.BlockList block = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.BlockList placedCopy = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.VolumeList bestVolumes = null;
      LoadMaster.Compute.BaseType.Volume usedVolume = null;
      LoadMaster.Compute.BaseType.Volume restVolume = null;
      LoadMaster.Compute.BaseType.VolumeList volumesCopy = volumes.Clone();
      LoadMaster.Compute.BaseType.VolumeList usedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
      LoadMaster.Compute.BaseType.PackageList restPackages = null;
      LoadMaster.Compute.BaseType.BlockList unlimited = BlockSlicing.PackingHeuristics.LoadWithUnlimitedQuantity(volume, package, remainingWeight, 7);
      // This try is made only when the unlimited fill cannot hold the whole quantity or uses fewer
      // than 4 blocks. For quantity 50, a fill of 40 items qualifies; a fill of 60 items in 6
      // blocks does not, while 60 items in 3 blocks does.
      if (unlimited.TotalNumber < package.Quantity || unlimited.Count < 4) {
        unlimited = BlockSlicing.PackingHeuristics.TrimToQuantity(package, unlimited);
        LoadMaster.Compute.BaseType.BlockList trimmed = unlimited;
        placedCopy = placedBlocks.Clone();
        candidate = new LoadMaster.Compute.BaseType.BlockList();
        candidate.AddRange(trimmed);
        volumesCopy = volumes.Clone();
        usedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
        usedVolume = volume.Clone();
        // Cuts the volume across X at the blocks' far end: a volume at X 0..10 with blocks
        // reaching 4 gives a used part of XSize 4 and a rest starting at 4 with XSize 6.
        usedVolume.XSize = trimmed.MaxXOccupied - volume.XPos;
        restVolume = volume.Clone();
        restVolume.XPos = trimmed.MaxXOccupied;
        restVolume.XSize = volume.XEnd - restVolume.XPos;
        usedVolumes.Add(usedVolume);
        // In the copy, the original volume gives way to the rest part and to the leftovers of the
        // used part that SplitFreeVolume produces.
        volumesCopy.Remove(volume);
        volumesCopy.Add(restVolume);
        VolumePlanning.VolumePlanner.SplitFreeVolume(usedVolumes, trimmed, usedVolume);
        volumesCopy.AddRange(usedVolumes);
        placedCopy.AddRange(trimmed);
        // Packages that drop to zero quantity after the subtraction are filtered out before
        // recursing, so the deeper level starts from the next package.
        restPackages = packages.Clone();
        restPackages.SubtractQuantities(trimmed.ToPackageList());
        restPackages = restPackages.GetAvailablePackages();
        followUp = PackRecursive(ref volumesCopy, restPackages, placedCopy, remainingWeight - trimmed.TotalWeight, depth + 1);
        if (followUp.Count > 0) {
          candidate.AddRange(followUp);
        }
        // A strict comparison keeps the earlier try when two tries reach the same total volume.
        if (candidate.TotalVolume > best.TotalVolume) {
          best = candidate;
          bestVolumes = volumesCopy;
        }
      }
      // Only cuboids for which HasAtLeastSizeOf reports that the volume is large enough are tried.
      // Each one yields two tries that differ only in which horizontal count is fixed first.
      foreach (LoadMaster.Compute.BaseType.Cuboid cuboid in package.CuboidsForUse) {
        if (volume.HasAtLeastSizeOf(cuboid)) {
          candidate = new LoadMaster.Compute.BaseType.BlockList();
          placedCopy = placedBlocks.Clone();
          block = BuildBlockXFirst(volume, package, cuboid, remainingWeight);
          if (block != null && block.Count > 0) {
            candidate.AddRange(block);
            placedCopy.AddRange(block);
            volumesCopy = volumes.Clone();
            usedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
            usedVolume = volume.Clone();
            usedVolume.XSize = block.MaxXOccupied - volume.XPos;
            restVolume = volume.Clone();
            restVolume.XPos = block.MaxXOccupied;
            restVolume.XSize = volume.XEnd - restVolume.XPos;
            volumesCopy.Remove(volume);
            usedVolumes.Add(usedVolume);
            volumesCopy.Add(restVolume);
            VolumePlanning.VolumePlanner.SplitFreeVolume(usedVolumes, block, usedVolume);
            volumesCopy.AddRange(usedVolumes);
            restPackages = packages.Clone();
            restPackages.SubtractQuantities(block.ToPackageList());
            restPackages = restPackages.GetAvailablePackages();
            followUp = PackRecursive(ref volumesCopy, restPackages, placedCopy, remainingWeight - block.TotalWeight, depth + 1);
            if (followUp.Count > 0) {
              candidate.AddRange(followUp);
            }
            if (candidate.TotalVolume > best.TotalVolume) {
              best = candidate;
              bestVolumes = volumesCopy;
            }
          }
          // The candidate and placed-block copy are started fresh so the Z-first try is not mixed
          // with the X-first one.
          candidate = new LoadMaster.Compute.BaseType.BlockList();
          placedCopy = placedBlocks.Clone();
          block = BuildBlockZFirst(volume, package, cuboid, remainingWeight);
          if (block != null && block.Count > 0) {
            candidate.AddRange(block);
            placedCopy.AddRange(block);
            volumesCopy = volumes.Clone();
            usedVolumes = new LoadMaster.Compute.BaseType.VolumeList();
            usedVolume = volume.Clone();
            usedVolume.XSize = block.MaxXOccupied - volume.XPos;
            restVolume = volume.Clone();
            restVolume.XPos = block.MaxXOccupied;
            restVolume.XSize = volume.XEnd - restVolume.XPos;
            volumesCopy.Remove(volume);
            usedVolumes.Add(usedVolume);
            volumesCopy.Add(restVolume);
            VolumePlanning.VolumePlanner.SplitFreeVolume(usedVolumes, block, usedVolume);
            volumesCopy.AddRange(usedVolumes);
            restPackages = packages.Clone();
            restPackages.SubtractQuantities(block.ToPackageList());
            restPackages = restPackages.GetAvailablePackages();
            followUp = PackRecursive(ref volumesCopy, restPackages, placedCopy, remainingWeight - block.TotalWeight, depth + 1);
            if (followUp.Count > 0) {
              candidate.AddRange(followUp);
            }
            if (candidate.TotalVolume > best.TotalVolume) {
              best = candidate;
              bestVolumes = volumesCopy;
            }
          }
        }
      }
      // Whatever list belongs to the winning try, or null, becomes the caller's volumes.
      volumes = bestVolumes;
      return best;
    }

    /// <summary>
    /// Returns the first package in list order that still has quantity and whose unit weight fits
    /// the budget within 0.0001, or null; the order comes from the caller's sorting.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.Package GetFirstLoadablePackage(LoadMaster.Compute.BaseType.PackageList packages, float remainingWeight) {
      foreach (LoadMaster.Compute.BaseType.Package package in packages) {
        if (package.Quantity > 0 && ! (package.Weight > remainingWeight + 0.0001f)) {
          return package;
        }
      }
      return null;
    }

    /// <summary>
    /// Calls FindPlacementVolume over and over, taking each volume it finds out of the list so the
    /// next call can find another, until none is left. The entry that comes first after
    /// SortByCapacity is chosen. The others go back and have their overlaps split, and the chosen
    /// one is appended afterwards, so that split does not touch it. When nothing is found, volumes
    /// is left as it was.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.Volume SelectLargestVolume(LoadMaster.Compute.BaseType.VolumeList volumes, LoadMaster.Compute.BaseType.BlockList placedBlocks, LoadMaster.Compute.BaseType.Package package) {
      LoadMaster.Compute.BaseType.VolumeList candidates = new LoadMaster.Compute.BaseType.VolumeList();
      while (true) {
        LoadMaster.Compute.BaseType.Volume candidate = VolumePlanning.VolumePlanner.FindPlacementVolume(volumes, placedBlocks, package, true);
        if (candidate == null) {
          break;
        }
        candidates.Add(candidate);
        volumes.Remove(candidate);
      }
      if (candidates.Count > 0) {
        candidates.SortByCapacity();
        LoadMaster.Compute.BaseType.Volume largest = candidates[0];
        candidates.Remove(largest);
        volumes.AddRange(candidates);
        volumes.SplitOverlaps();
        volumes.Add(largest);
        return largest;
      }
      return null;
    }

    /// <summary>
    /// Sizes one block at the volume's origin by choosing layers first, then rows along Z, then
    /// columns along X, each capped by space and by maxCount. For example, a volume 10 by 2 by 3
    /// (X, Y, Z), a unit cuboid, quantity 20, an ample weight budget and high layer limits give 2
    /// layers, min(3, 20/2) = 3 rows and min(10, 20/6) = 3 columns. The fourth column is refused
    /// because 4*2*3 = 24 exceeds 20, so the block holds 18 items.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.BlockList BuildBlockZFirst(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.Package package, LoadMaster.Compute.BaseType.Cuboid cuboid, float remainingWeight) {
      // maxCount is the smaller of the quantity left and how many units the weight budget carries:
      // a budget of 95 and unit weight 10 give at most 9.
      int maxCount = System.Math.Min(package.Quantity, (int)((remainingWeight + 0.0001f) / package.Weight));
      int layers = (int)((volume.YSize + 0.0001f) / cuboid.YSize);
      layers = System.Math.Min(cuboid.MaxLayer, layers);
      // Layers are also capped by the cuboid's MaxLayer and by the volume's own limit for this
      // cuboid.
      layers = System.Math.Min(layers, volume.GetLayerLimit(cuboid));
      layers = System.Math.Min(maxCount, layers);
      // Layers and rows are forced to at least 1, so the block always has one item in each
      // direction.
      if (layers <= 0) {
        layers = 1;
      }
      int rows = (int)((volume.ZSize + 0.0001f) / cuboid.ZSize);
      rows = System.Math.Min(rows, maxCount / layers);
      if (rows <= 0) {
        rows = 1;
      }
      int columns = (int)((volume.XSize + 0.0001f) / cuboid.XSize);
      columns = System.Math.Min(columns, maxCount / (layers * rows));
      // One more column is added only when it would still be strictly shorter than the volume and
      // the extra items stay within maxCount.
      if ((columns + 1) * cuboid.XSize < volume.XSize && (columns + 1) * layers * rows <= maxCount) {
        columns++;
      }
      LoadMaster.Compute.BaseType.Block block = new LoadMaster.Compute.BaseType.Block(cuboid, columns, layers, rows, volume.XPos, volume.YPos, volume.ZPos);
      LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
      blocks.Add(block);
      // The single block is handed to SplitBlocksToQuantity with the package, and the resulting
      // blocks get support level 1.
      LoadMaster.Compute.BaseType.BlockList result = BlockSlicing.PackingHeuristics.SplitBlocksToQuantity(package, blocks);
      result.SetSupportLevel(1);
      return result;
    }

    /// <summary>
    /// Mirror of BuildBlockZFirst in which columns along X are fixed before rows along Z, and the
    /// optional extra unit is a row.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static LoadMaster.Compute.BaseType.BlockList BuildBlockXFirst(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.Package package, LoadMaster.Compute.BaseType.Cuboid cuboid, float remainingWeight) {
      int maxCount = System.Math.Min(package.Quantity, (int)((remainingWeight + 0.0001f) / package.Weight));
      int layers = (int)((volume.YSize + 0.0001f) / cuboid.YSize);
      layers = System.Math.Min(cuboid.MaxLayer, layers);
      layers = System.Math.Min(layers, volume.GetLayerLimit(cuboid));
      layers = System.Math.Min(maxCount, layers);
      if (layers <= 0) {
        layers = 1;
      }
      int columns = (int)((volume.XSize + 0.0001f) / cuboid.XSize);
      columns = System.Math.Min(columns, maxCount / layers);
      if (columns <= 0) {
        columns = 1;
      }
      int rows = (int)((volume.ZSize + 0.0001f) / cuboid.ZSize);
      rows = System.Math.Min(rows, maxCount / (layers * columns));
      // One more row is allowed only when it would still be strictly shorter than the volume's Z
      // size and the added items stay within maxCount.
      if ((rows + 1) * cuboid.ZSize < volume.ZSize && (rows + 1) * columns * layers <= maxCount) {
        rows++;
      }
      LoadMaster.Compute.BaseType.Block block = new LoadMaster.Compute.BaseType.Block(cuboid, columns, layers, rows, volume.XPos, volume.YPos, volume.ZPos);
      LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
      blocks.Add(block);
      LoadMaster.Compute.BaseType.BlockList result = BlockSlicing.PackingHeuristics.SplitBlocksToQuantity(package, blocks);
      result.SetSupportLevel(1);
      return result;
    }

    /// <summary>
    /// Runs through pack-sequence orders from MaxOrder down to MinOrder. For each order that has
    /// packages, the usable volumes are taken out of the main list, packed greedily and put back in
    /// their updated form. After the first order whose packages are not all placed, the loop stops,
    /// so lower orders are never packed ahead of an unfinished higher order; with orders 3, 2 and
    /// 1, items left over in order 3 mean orders 2 and 1 are not tried.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackBySequence(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref float remainingWeight) {
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      int maxOrder = packages.MaxOrder;
      for (int minOrder = packages.MinOrder, order = maxOrder; order >= minOrder; order--) {
        LoadMaster.Compute.BaseType.PackageList sequencePackages = packages.GetPackagesBySequence(order);
        if (sequencePackages.Count > 0) {
          LoadMaster.Compute.BaseType.VolumeList usableVolumes = GetUsableVolumes(volumes, sequencePackages, placedBlocks);
          if (usableVolumes.Count > 0) {
            // The usable volumes come out first because PackVolumesGreedily replaces them with its
            // leftover list, which is added back after the call.
            volumes.RemoveVolumes(usableVolumes);
            LoadMaster.Compute.BaseType.BlockList blocks = PackVolumesGreedily(ref usableVolumes, ref sequencePackages, ref placedBlocks, ref remainingWeight);
            volumes.AddRange(usableVolumes);
            if (blocks != null && blocks.TotalNumber > 0) {
              packed.AddRange(blocks);
            }
          }
          // The stop also happens when no usable volume was found, since the quantities of that
          // order are then still unplaced.
          if (sequencePackages.TotalNumber > 0) {
            break;
          }
        }
      }
      return packed;
    }

    /// <summary>
    /// Sorts the volumes with SortByZYX and handles them one at a time. For each volume, two trials
    /// run on cloned packages, blocks and weight: PackSingleVolume, and PackVolumes on that volume
    /// alone. IsBetterThan picks the winner, which is then applied to the real state. A closing
    /// PackVolumes pass over every leftover volume places what remains, and the leftover list
    /// replaces volumes.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackVolumesGreedily(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref float remainingWeight) {
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      LoadMaster.Compute.BaseType.VolumeList resultVolumes = new LoadMaster.Compute.BaseType.VolumeList();
      volumes.SortByZYX();
      LoadMaster.Compute.BaseType.BlockList rest;
      // Each volume is tried against the state the earlier volumes in this loop have already
      // updated.
      foreach (LoadMaster.Compute.BaseType.Volume volume in volumes) {
        LoadMaster.Compute.BaseType.BlockList best = new LoadMaster.Compute.BaseType.BlockList();
        LoadMaster.Compute.BaseType.VolumeList bestVolumes = new LoadMaster.Compute.BaseType.VolumeList();
        LoadMaster.Compute.BaseType.PackageList packagesCopy = packages.Clone();
        LoadMaster.Compute.BaseType.BlockList blocksCopy = placedBlocks.Clone();
        float weightCopy = remainingWeight;
        LoadMaster.Compute.BaseType.VolumeList trialVolumes = new LoadMaster.Compute.BaseType.VolumeList();
        // The trial works on a clone of the volume so that a losing trial leaves the original
        // untouched.
        LoadMaster.Compute.BaseType.BlockList trial = PackSingleVolume(volume.Clone(), ref packagesCopy, ref blocksCopy, ref weightCopy, ref trialVolumes);
        if (trial.IsBetterThan(best)) {
          best = trial;
          bestVolumes = trialVolumes;
        }
        packagesCopy = packages.Clone();
        blocksCopy = placedBlocks.Clone();
        weightCopy = remainingWeight;
        trialVolumes = new LoadMaster.Compute.BaseType.VolumeList();
        trialVolumes.Add(volume.Clone());
        // Sorted only on the copy, so the real package list keeps its order for the other trial.
        packagesCopy.SortBySequenceAndSize();
        trial = PackVolumes(ref trialVolumes, packagesCopy, blocksCopy, weightCopy, true, 7);
        weightCopy -= trial.TotalWeight;
        if (trial.IsBetterThan(best)) {
          best = trial;
          bestVolumes = trialVolumes;
        }
        // The winner's quantities, blocks and weight are applied, and its leftover volumes take
        // the place of this volume in the result.
        if (best != null && best.TotalNumber > 0) {
          packed.AddRange(best);
          packages.SubtractQuantities(best.ToPackageList());
          placedBlocks.AddRange(best);
          remainingWeight = remainingWeight - best.TotalWeight;
          resultVolumes.AddRange(bestVolumes);
          volume.SetConsumed(true);
        } else {
          // A volume that received nothing is passed on as it was.
          resultVolumes.Add(volume);
        }
      }
      volumes = resultVolumes;
      // PackVolumes itself lowers package quantities and appends to placedBlocks, so only the
      // weight has to be adjusted here.
      rest = PackVolumes(ref volumes, packages, placedBlocks, remainingWeight, true, 7);
      if (rest != null && rest.Count > 0) {
        packed.AddRange(rest);
        remainingWeight = remainingWeight - rest.TotalWeight;
      }
      return packed;
    }

    /// <summary>
    /// BlockPacker fills the volume with all packages at depth 7. Its blocks are applied to
    /// packages, weight and placedBlocks, and the volume is split into free leftovers. The packages
    /// are then sorted and PackVolumes fills those leftovers. restVolumes ends as the list left
    /// after that pass, and the weight is reduced by both stages.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.BlockList PackSingleVolume(LoadMaster.Compute.BaseType.Volume volume, ref LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.BlockList placedBlocks, ref float remainingWeight, ref LoadMaster.Compute.BaseType.VolumeList restVolumes) {
      LoadMaster.Compute.BaseType.BlockList packed = new LoadMaster.Compute.BaseType.BlockList();
      restVolumes = new LoadMaster.Compute.BaseType.VolumeList();
      LoadMaster.Compute.BaseType.BlockList blocks = PalletPacking.BlockPacker.PackVolume(volume, packages, remainingWeight, 7);
      if (blocks != null && blocks.TotalNumber > 0) {
        packages.SubtractQuantities(blocks.ToPackageList());
        remainingWeight = remainingWeight - blocks.TotalWeight;
        placedBlocks.AddRange(blocks);
        packed.AddRange(blocks);
        // The volume is put in the list first because SplitFreeVolume works on a list that holds
        // the volume being split.
        restVolumes.Add(volume);
        VolumePlanning.VolumePlanner.SplitFreeVolume(restVolumes, blocks, volume);
      } else {
        restVolumes.Add(volume);
      }
      // The sort happens after BlockPacker's stage, so it affects only the order in which the
      // greedy pass tries packages.
      packages.SortBySequenceAndSize();
      LoadMaster.Compute.BaseType.BlockList rest = PackVolumes(ref restVolumes, packages, placedBlocks, remainingWeight, true, 7);
      // PackVolumes does not hand back the budget, so the weight of its blocks is subtracted here.
      remainingWeight = remainingWeight - rest.TotalWeight;
      if (rest != null && rest.TotalNumber > 0) {
        packed.AddRange(rest);
      }
      return packed;
    }

    /// <summary>
    /// Keeps volumes that are not consumed, have a capacity of at least 1e-06 and overlap no placed
    /// block; the order of the input is kept.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static LoadMaster.Compute.BaseType.VolumeList GetUsableVolumes(LoadMaster.Compute.BaseType.VolumeList volumes, LoadMaster.Compute.BaseType.PackageList packages, LoadMaster.Compute.BaseType.BlockList placedBlocks) {
      LoadMaster.Compute.BaseType.VolumeList result = new LoadMaster.Compute.BaseType.VolumeList();
      foreach (LoadMaster.Compute.BaseType.Volume volume in volumes) {
        // The capacity floor drops degenerate slivers that splitting can leave behind.
        if (!volume.IsConsumed() && ! (volume.Capacity < 1e-06f) && !OverlapsAnyBlock(volume, placedBlocks)) {
          result.Add(volume);
        }
      }
      return result;
    }

    /// <summary>
    /// Returns true at the first placed block that overlaps the volume and false for an empty list.
    /// Faces that only touch do not count: a block at Z 0..1 and a volume at Z 1..2 give 0 + 1 &lt;
    /// 1 + 0.0001, so that block is skipped.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool OverlapsAnyBlock(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.BlockList blocks) {
      bool overlaps = false;
      foreach (LoadMaster.Compute.BaseType.Block block in blocks) {
        // Treats the volume as hit only when the block overlaps it in X, Y and Z within a 0.0001
        // tolerance. A block lying wholly in front of
        // the volume in Z is not counted, so volumes behind placed blocks stay usable.
        if (! (block.ZPos > volume.ZPos + volume.ZSize - 0.0001f) && ! (block.ZPos + block.ZSize < volume.ZPos + 0.0001f) && ! (block.XPos > volume.XPos + volume.XSize - 0.0001f) && ! (block.XPos + block.XSize < volume.XPos + 0.0001f) && ! (block.YPos > volume.YPos + volume.YSize - 0.0001f) && ! (block.YPos + block.YSize < volume.YPos + 0.0001f)) {
          overlaps = true;
          break;
        }
      }
      return overlaps;
    }
  }
}
