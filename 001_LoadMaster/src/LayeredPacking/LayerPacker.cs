/*
 * Packs a container from two ends: a front volume and a back volume taken from the container are
 * filled in turn, each fill being a load plan created by the PackingContext. The resulting front
 * and back blocks and leftover volumes are merged into one PackedContainer. PackContainer stores
 * the context in a field before anything else, because both helpers read options, pile handlers
 * and load plans through it. PackWithBackwardExtension tries several settings for how far the
 * front fill may reach into the back volume and keeps the one that placed the most block volume.
 * PackStep performs one front-then-back round and hands its changes to volumes, package counts and
 * remaining weight back through ref parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LayeredPacking
{
    internal class LayerPacker : ContainerPacking.IContainerPacker
    {
        /// <summary>
        /// Set on each PackContainer call and read by the helpers, so the packer always works with
        /// the last context it was given.
        /// </summary>
        private ContainerPacking.PackingContext context;

        public LoadMaster.Compute.BaseType.PackedContainer PackContainer(ContainerPacking.PackingContext c)
        {
            this.context = c;
            LoadMaster.Compute.BaseType.Container container = c.GetContainer();
            LoadMaster.Compute.BaseType.PackageList packages = c.GetPackages().Clone();
            LoadMaster.Compute.BaseType.BlockList blocks = null;
            LoadMaster.Compute.BaseType.VolumeList volumes = new LoadMaster.Compute.BaseType.VolumeList();
            // volumes is passed by ref because PackWithBackwardExtension replaces it with a new
            // list of the volumes left open.
            blocks = this.PackFrontAndBack(container, packages, ref volumes);
            return new LoadMaster.Compute.BaseType.PackedContainer(container, blocks, volumes);
        }

        private LoadMaster.Compute.BaseType.BlockList PackWithBackwardExtension(LoadMaster.Compute.BaseType.Container container, LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.VolumeList volumes, float[] margins)
        {
            LoadMaster.Compute.BaseType.BlockList result = new LoadMaster.Compute.BaseType.BlockList();
            volumes = new LoadMaster.Compute.BaseType.VolumeList();
            LoadMaster.Compute.BaseType.PackageList remaining = null;
            LoadMaster.Compute.BaseType.Volume frontVolume = null;
            LoadMaster.Compute.BaseType.Volume backVolume = null;
            LoadMaster.Compute.BaseType.VolumeList frontVolumes = null;
            LoadMaster.Compute.BaseType.VolumeList backVolumes = null;
            LoadMaster.Compute.BaseType.BlockList frontBlocks = null;
            LoadMaster.Compute.BaseType.BlockList backBlocks = null;
            float weight = container.MaxLoad;

            // Each factor multiplies packages.MinMinDimention() to give how far the front volume
            // may be extended into the back one; 0 means no extension, and the factors are tried
            // in the listed order.
            float[] extensionFactors = { 0.0f, 0.85f, 0.35f };
            LoadMaster.Compute.BaseType.BlockList bestFrontBlocks = new LoadMaster.Compute.BaseType.BlockList();
            LoadMaster.Compute.BaseType.BlockList bestBackBlocks = new LoadMaster.Compute.BaseType.BlockList();
            LoadMaster.Compute.BaseType.VolumeList bestFrontVolumes = new LoadMaster.Compute.BaseType.VolumeList();
            LoadMaster.Compute.BaseType.VolumeList bestBackVolumes = new LoadMaster.Compute.BaseType.VolumeList();
            float bestVolume = 0.0f;
            for (int i = 0; i < extensionFactors.Length; i++)
            {
                // When MaxSizeExtendBackward is effectively zero, only the 0.0 factor is tried,
                // since PackStep caps every extension to that option anyway.
                if (this.context.GetOptions().MaxSizeExtendBackward < 0.00001f)
                {
                    if (extensionFactors[i] > 0.00001f)
                    {
                        continue;
                    }
                }

                // Every attempt starts from clones of the packages and of the container's front
                // and back volumes, fresh block and volume lists, and the weight reset to MaxLoad.
                volumes = new LoadMaster.Compute.BaseType.VolumeList();
                remaining = packages.Clone();
                frontVolume = container.FrontVolume.Clone();
                // The front volume is packed at YPos 0; its best blocks and volumes are moved to
                // the container's front YPos after the search.
                frontVolume.YPos = 0;
                backVolume = container.BackVolume.Clone();

                frontVolumes = new LoadMaster.Compute.BaseType.VolumeList();
                backVolumes = new LoadMaster.Compute.BaseType.VolumeList();
                frontBlocks = new LoadMaster.Compute.BaseType.BlockList();
                backBlocks = new LoadMaster.Compute.BaseType.BlockList();
                weight = container.MaxLoad;
                // Runs one PackStep per margin; with PackFrontAndBack's single margin of 0 it runs
                // once, and it stops early when nothing is left or neither volume can take any
                // remaining package.
                for (int j = 0; j < margins.Length; j++)
                {
                    this.PackStep(ref frontVolume, ref backVolume, ref remaining, ref frontBlocks, ref backBlocks,
                        ref frontVolumes, ref backVolumes, ref weight, margins[j],
                        extensionFactors[i]);
                    if (remaining.TotalNumber <= 0 || !(frontVolume.CanLoadAny(remaining) || backVolume.CanLoadAny(remaining)))
                    {
                        break;
                    }
                }

                // An attempt replaces the best only if its total block volume is larger by more
                // than a tiny tolerance, so ties keep the earlier factor.
                if ((frontBlocks.TotalVolume + backBlocks.TotalVolume) > (bestVolume + 0.000001f))
                {
                    bestFrontBlocks = frontBlocks;
                    bestBackBlocks = backBlocks;
                    bestFrontVolumes = frontVolumes;
                    bestBackVolumes = backVolumes;
                    bestVolume = frontBlocks.TotalVolume + backBlocks.TotalVolume;
                }

                // Once an attempt has packed every package, the remaining factors are not tried.
                if (remaining.TotalNumber == 0)
                {
                    break;
                }
            }

            // Moves front results from the YPos 0 used while packing to the front volume's real Y
            // position in the container.
            bestFrontBlocks.ForEach(b => { b.YPos += container.FrontVolume.YPos; });
            bestFrontVolumes.ForEach(b => { b.YPos += container.FrontVolume.YPos; });
            if (bestFrontBlocks.Count > 0)
            {
                result.AddRange(bestFrontBlocks);
                volumes.AddRange(bestFrontVolumes);
            }
            else
            {
                // With no front blocks, the front volume as left by the last attempt is reported
                // as free space instead.
                volumes.Add(frontVolume);
            }

            if (bestBackBlocks.Count > 0)
            {
                result.AddRange(bestBackBlocks);
                volumes.AddRange(bestBackVolumes);
            }
            else
            {
                // Same rule for the back: with no back blocks, the back volume from the last
                // attempt is reported as free space.
                volumes.Add(backVolume);
            }

            return result;
        }

        /// <summary>
        /// One round of front-then-back packing: the two volumes shrink to their unused parts, new
        /// blocks and plan volumes are appended, placed quantities are subtracted from packages,
        /// and weight is reduced, all through ref parameters.
        /// </summary>
        private void PackStep(ref LoadMaster.Compute.BaseType.Volume frontVolume, ref LoadMaster.Compute.BaseType.Volume backVolume,
            ref LoadMaster.Compute.BaseType.PackageList packages,
            ref LoadMaster.Compute.BaseType.BlockList frontBlocks,
            ref LoadMaster.Compute.BaseType.BlockList backBlocks,
            ref LoadMaster.Compute.BaseType.VolumeList frontVolumes,
            ref LoadMaster.Compute.BaseType.VolumeList backVolumes,
            ref float weight,
            float margin,
            float extensionFactor
        )
        {
            BlockPlanning.IBlockPlanner pileHandler = this.context.CreatePileHandler();
            LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
            // The extension is MinMinDimention() times the factor, capped by MaxSizeExtendBackward
            // and by the back volume's depth; for example, 400 × 0.35 = 140, a cap of 100 and a
            // back depth of 500 give 100.
            float extension = packages.MinMinDimention() * extensionFactor;
            extension = Math.Min(extension, this.context.GetOptions().MaxSizeExtendBackward);
            // frontSize keeps the unextended depth so the front volume's nominal end, ZPos +
            // frontSize, can be found after the plan runs.
            float frontSize = frontVolume.ZSize;
            extension = Math.Min(extension, backVolume.ZSize);
            // The front is skipped once its volume has no capacity left, but the back volume is
            // still packed in this step.
            if (frontVolume.Capacity > 0.000001f)
            {
                frontVolume.ZSize += extension;
                CargoLoading.VolumeLoadPlan frontPlan = this.context.CreatePackingRun(frontVolume, packages, weight, pileHandler);
                frontPlan.SetMargin(margin);
                blocks = frontPlan.ProvideBlocks();
                if (blocks != null && blocks.Count > 0)
                {
                    frontBlocks.AddRange(blocks);
                    // Subtracts the total weight of all accumulated front blocks, not only the
                    // ones just placed.
                    weight -= frontBlocks.TotalWeight;
                    frontVolumes.AddRange(frontPlan.GetVolumes());
                    packages.SubtractQuantities(blocks.ToPackageList());
                }

                // overlap is how far front blocks reach past the front's nominal end into the
                // extension; with ZPos 0, frontSize 1000 and blocks reaching 1080, the back volume
                // starts 80 later, is 80 shorter, and its earlier blocks and volumes move 80 along
                // Z.
                float overlap = frontBlocks.MaxZOccupied - (frontVolume.ZPos + frontSize);
                if (overlap > 0.00001f)
                {
                    backVolume.ZPos += overlap;
                    backVolume.ZSize -= overlap;
                    backBlocks.ShiftBlocks(0f, 0f, overlap);
                    backVolumes.Translate(0f, 0f, overlap);
                    // The front blocks now run into the back region, so no front space is left.
                    frontVolume.ZSize = 0;
                }
                else
                {
                    // Otherwise the front volume shrinks to the gap between the deepest front
                    // block and its nominal end.
                    frontVolume.ZSize = frontVolume.ZPos + frontSize - frontBlocks.MaxZOccupied;
                    frontVolume.ZPos = frontBlocks.MaxZOccupied;
                }
            }

            // The back plan sees the package counts and weight already reduced by this step's
            // front placements.
            CargoLoading.VolumeLoadPlan backPlan = this.context.CreatePackingRun(backVolume, packages, weight, pileHandler);
            backPlan.SetMargin(margin);
            blocks = backPlan.ProvideBlocks();
            if (blocks != null && blocks.Count > 0)
            {
                backBlocks.AddRange(blocks);
                weight -= backBlocks.TotalWeight;
                backVolumes.AddRange(backPlan.GetVolumes());
                packages.SubtractQuantities(blocks.ToPackageList());
                // The back volume keeps only the part from the deepest back block to its ZEnd.
                backVolume.ZSize = backVolume.ZEnd - backBlocks.MaxZOccupied;
                backVolume.ZPos = backBlocks.MaxZOccupied;
            }
        }

        private LoadMaster.Compute.BaseType.BlockList PackFrontAndBack(LoadMaster.Compute.BaseType.Container container,
            LoadMaster.Compute.BaseType.PackageList packages, ref LoadMaster.Compute.BaseType.VolumeList volumes)
        {
            // A single margin of 0 makes the margin loop run once per extension factor.
            return this.PackWithBackwardExtension(container, packages.Clone(), ref volumes, new float[] { 0.0f });
        }
    }
}
