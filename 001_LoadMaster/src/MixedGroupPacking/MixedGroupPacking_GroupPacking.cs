/*
 * Two IContainerPacker implementations turn a PackingContext into a PackedContainer.
 * MixedGroupPacker picks the packages and runs one VolumeLoadPlan over the container's available
 * volume, cut to its usable height and limited by its maximum load. GroupRulePacker walks a group
 * tree built from the packages and the group rule: leaf groups pack their packages, while inner
 * groups select child groups that fit and pack them. On an incomplete result it restores the saved
 * space and load, expands the group and retries. Volumes and remaining load are passed by ref, so
 * each step consumes space and weight for the next.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using ContainerPacking;
using BlockPlanning;
using GroupCollections;


namespace MixedGroupPacking
{
    internal class MixedGroupPacker : IContainerPacker
    {
        /// <summary>
        /// Set from the context at the start of each PackContainer call and read by PackPackages
        /// when it builds the plan.
        /// </summary>
        private LoadingOption options;
        public LoadMaster.Compute.BaseType.PackedContainer PackContainer(PackingContext context)
        {
            options = context.GetOptions();
            LoadMaster.Compute.BaseType.PackageList allPackages = context.GetPackages().Clone();
            allPackages.GetGroupNames();

            LoadMaster.Compute.BaseType.PackageList selected = null;
            // All packages are packed together only when MixGroups is set or a single group
            // exists. Otherwise only the first non-empty group is passed on, and the other groups
            // get no blocks in this container.
            if (context.GetOptions().MixGroups || allPackages.GetGroupNames().Count == 1)
            {
                selected = allPackages;
            }
            else { selected = allPackages.GetFirstNonEmptyGroup(); }
            LoadMaster.Compute.BaseType.BlockList blocks = PackPackages(context, selected);

            return new LoadMaster.Compute.BaseType.PackedContainer(context.GetContainer(), blocks);
        }

        private LoadMaster.Compute.BaseType.BlockList PackPackages(PackingContext context, LoadMaster.Compute.BaseType.PackageList packageList)
        {
            LoadMaster.Compute.BaseType.Volume volume = context.GetContainer().AvailableVolume.Clone();
            // The height is replaced by HeightForUse so the plan works within the container's
            // usable height rather than the full height of the available volume.
            volume.YSize = context.GetContainer().HeightForUse;
            
            float maxLoad = context.GetContainer().MaxLoad;

            IBlockPlanner planner = null;
            // PileMode 1 uses SequentialBlockPlanner, and any other value uses
            // FallbackCuboidPacker.
            if (context.GetOptions().PileMode == 1)
            { planner = new PalletLoading.Sequential.SequentialBlockPlanner(); }
            else { planner = new LoadPlanning.Fallback.FallbackCuboidPacker(); }

            // The plan starts from an empty block list and receives the context's single package,
            // which is null when called through PackSingleProduct.
            CargoLoading.VolumeLoadPlan plan = new CargoLoading.VolumeLoadPlan(volume, packageList, maxLoad, new LoadMaster.Compute.BaseType.BlockList(), context.GetPackage(), planner, options, false);
            return plan.ProvideBlocks();
        }
    }
}

namespace GroupPacking
{
    internal partial class GroupRulePacker : IContainerPacker
    {
        private List<LoadMaster.Compute.BaseType.GroupRule> groupRules;

        public LoadMaster.Compute.BaseType.PackedContainer PackContainer(PackingContext context)
        {
            LoadMaster.Compute.BaseType.Container target = context.GetContainer();
            LoadMaster.Compute.BaseType.VolumeList extraVolumes = new LoadMaster.Compute.BaseType.VolumeList();

            LoadMaster.Compute.BaseType.VolumeList volumes = GetContainerVolumes(context.GetContainer());
            float remainingLoad = target.MaxLoad;

            EnvelopeSearchResult rootGroup = new EnvelopeSearchResult(context.GetPackages(), context.GetOptions().GroupRule);
            LoadMaster.Compute.BaseType.BlockList blocks = PackGroup(ref volumes, ref remainingLoad, rootGroup);
            // A run that yields no blocks returns null rather than an empty PackedContainer.
            if (blocks != null && blocks.Count > 0) { return new LoadMaster.Compute.BaseType.PackedContainer(target, blocks, extraVolumes); }
            return null;
        }

        private LoadMaster.Compute.BaseType.BlockList PackGroup(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref float remainingLoad, EnvelopeSearchResult group)
        {
            LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
            // A group with no children is a leaf and packs its own packages. Otherwise its
            // children are packed as groups.
            if (group.GetChildGroups().Count == 0)
            {
                blocks = PackPackages(ref volumes, ref remainingLoad, group.GetPackages());
            }
            else
            {
                blocks = PackChildGroups(ref volumes, ref remainingLoad, ref group);
            }
            return blocks;
        }

        private LoadMaster.Compute.BaseType.BlockList PackChildGroups(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref float remainingLoad, ref EnvelopeSearchResult group)
        {
            LoadMaster.Compute.BaseType.BlockList blocks = new LoadMaster.Compute.BaseType.BlockList();
            PackageGroupList current = new PackageGroupList();
            while (true)
            {
                EnvelopeSearchResult expanded = group.Expand();
                // Space and load are saved before each attempt so that a failed attempt can be
                // undone. The expanded group, taken before packing, replaces the group after a
                // failure. The loop ends when selection yields no groups or when every selected
                // group is fully packed.
                LoadMaster.Compute.BaseType.VolumeList savedVolumes = volumes.Clone();
                float savedLoad = remainingLoad;
                PackageGroupList candidates = SelectGroups(volumes, remainingLoad, group.GetChildGroups(), current);
                if (candidates == null || candidates.Count == 0) { break; }
                current = candidates;
                LoadMaster.Compute.BaseType.BlockList packed = PackGroups(ref volumes, ref remainingLoad, candidates, group.GetRule());

                if (AreAllPacked(candidates, packed))
                {
                    blocks.AddRange(packed);
                    RecordPacked(group, blocks);
                    break;
                }
                volumes = savedVolumes;
                group = expanded;
                remainingLoad = savedLoad;
            }

            // When the rule allows stacking, stackable groups are tried afterwards against the
            // space and load the loop left behind, and the best result is appended.
            if (group.GetRule().GetStackable() == true)
            {
                PackageGroupList stackable = GetStackableGroups(group);
                LoadMaster.Compute.BaseType.BlockList stacked = PackBestGroup(ref volumes, ref remainingLoad, stackable);
                if (stacked != null && stacked.Count > 0) { blocks.AddRange(stacked); }
            }
            return blocks;
        }

        private LoadMaster.Compute.BaseType.BlockList PackGroups(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref float remainingLoad, PackageGroupList groups, LoadMaster.Compute.BaseType.GroupRule rule)
        {
            groups.Refresh();
            groups.GetPackageLists();
            return null;
        }

        private LoadMaster.Compute.BaseType.BlockList PackBestGroup(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref float remainingLoad, PackageGroupList groups)
        {
            LoadMaster.Compute.BaseType.BlockList best = new LoadMaster.Compute.BaseType.BlockList();
            foreach (EnvelopeSearchResult candidate in groups)
            {
                // Each candidate is packed against a Clone of the volumes and a local copy of the
                // load, so the trials do not consume each other's space. The volumes and
                // remainingLoad parameters are not reassigned here.
                LoadMaster.Compute.BaseType.VolumeList trialVolumes = volumes.Clone();
                float trialLoad = remainingLoad;
                LoadMaster.Compute.BaseType.BlockList trial = PackGroup(ref trialVolumes, ref trialLoad, candidate);
                if (trial.IsBetterThan(best) == true) { best = trial; }
            }
            return best;
        }

        private PackageGroupList SelectGroups(LoadMaster.Compute.BaseType.VolumeList volumes, float remainingLoad, PackageGroupList childGroups, PackageGroupList current)
        {
            // The first pass builds a fresh selection. Later passes, when the current list is not
            // empty, swap out its first group.
            if (current.Count == 0) { return SelectInitialGroups(volumes, remainingLoad, childGroups); }
            return ReplaceFirstGroup(volumes, remainingLoad, childGroups, current);
        }

        private PackageGroupList ReplaceFirstGroup(LoadMaster.Compute.BaseType.VolumeList volumes, float remainingLoad, PackageGroupList childGroups, PackageGroupList current)
        {
            EnvelopeSearchResult first = current.GetFirstGroup();
            EnvelopeSearchResult next = FindNextGroup(childGroups, first);
            // The same list is changed in place: the first group is replaced by the result of
            // FindNextGroup, or dropped when there is none. For example, [A, B] with no next
            // groups shrinks to [B], then to [], and the empty list ends the loop in
            // PackChildGroups.
            if (next == null) { current.Remove(first); return current; }
            current.Remove(first);
            current.Add(next);
            return current;
        }

        private PackageGroupList SelectInitialGroups(LoadMaster.Compute.BaseType.VolumeList volumes, float maxLoad, List<EnvelopeSearchResult> groups)
        {
            // Sorting reorders the child group list that was passed in.
            groups.Sort(EnvelopeSearchResult.GetSortComparer());

            // Groups are added greedily while the total volume stays below 95% of the total
            // capacity and the total weight stays below the load. With capacity 60 the limit is
            // 57, so sorted groups of volume 30, 30 and 20 take the first 30 and skip the second,
            // because 60 is not below 57. The 20 is still taken, for a total of 50.
            float volumeLimit = volumes.GetTotalCapacity() * 0.95f;
            PackageGroupList selected = new PackageGroupList();
            float totalVolume = 0; float totalWeight = 0;
            for (int i = 0; i < groups.Count; i++)
            {
                LoadMaster.Compute.BaseType.PackageList groupPackages = groups[i].GetPackages();
                if (totalVolume + groupPackages.TotalVolume < volumeLimit && totalWeight + groupPackages.TotalWeight < maxLoad)
                {
                    selected.Add(groups[i]);
                    totalVolume += groupPackages.TotalVolume;
                    totalWeight += groupPackages.TotalWeight;
                }
            }
            return selected;
        }
    }
}
