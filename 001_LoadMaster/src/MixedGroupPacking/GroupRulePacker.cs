using GroupCollections;


namespace GroupPacking
{
    internal partial class GroupRulePacker
    {
        /// <summary>
        /// Copies the container's placeable spaces (one for a box, front and back for a high-low
        /// platform), so packing never changes the container's own volumes.
        /// </summary>
        private LoadMaster.Compute.BaseType.VolumeList GetContainerVolumes(LoadMaster.Compute.BaseType.Container container)
        {
            LoadMaster.Compute.BaseType.VolumeList volumes = new LoadMaster.Compute.BaseType.VolumeList();
            foreach (LoadMaster.Compute.BaseType.Volume volume in container.GetInitialVolumes())
            {
                volumes.Add(volume.Clone());
            }
            return volumes;
        }

        /// <summary>
        /// Packs one leaf group's packages, highest sequence first, into the free volumes. The
        /// volumes and the remaining load are used up through ref; the group's own packages keep
        /// their quantities, which RecordPacked takes off later.
        /// </summary>
        private LoadMaster.Compute.BaseType.BlockList PackPackages(ref LoadMaster.Compute.BaseType.VolumeList volumes, ref float remainingLoad, LoadMaster.Compute.BaseType.PackageList packages)
        {
            LoadMaster.Compute.BaseType.PackageList toPack = packages.Clone();
            LoadMaster.Compute.BaseType.BlockList placed = new LoadMaster.Compute.BaseType.BlockList();
            return VolumeFilling.LoadPlanner.PackBySequence(ref volumes, ref toPack, ref placed, ref remainingLoad);
        }

        /// <summary>
        /// True when the blocks hold the full quantity of every package in the groups.
        /// </summary>
        private bool AreAllPacked(PackageGroupList groups, LoadMaster.Compute.BaseType.BlockList packed)
        {
            LoadMaster.Compute.BaseType.PackageList rest = new LoadMaster.Compute.BaseType.PackageList();
            foreach (LoadMaster.Compute.BaseType.PackageList packages in groups.GetPackageLists())
            {
                // Copies are merged, so the subtraction below leaves the groups' packages alone.
                rest.AddQuantities(packages.Clone());
            }
            rest.SubtractQuantities(packed.ToPackageList());
            return rest.GetAvailablePackages().Count == 0;
        }

        /// <summary>
        /// Takes the packed quantities off the group's packages. The child groups hold the same
        /// package objects, so they see the new quantities as well.
        /// </summary>
        private void RecordPacked(EnvelopeSearchResult group, LoadMaster.Compute.BaseType.BlockList blocks)
        {
            group.GetPackages().SubtractQuantities(blocks.ToPackageList());
        }

        /// <summary>
        /// Returns the group's child groups that still have quantity left, as candidates to stack
        /// into the remaining space.
        /// </summary>
        private PackageGroupList GetStackableGroups(EnvelopeSearchResult group)
        {
            PackageGroupList stackable = new PackageGroupList();
            stackable.AddRange(group.GetChildGroups());
            stackable.Refresh();
            return stackable;
        }

        /// <summary>
        /// Returns the group that follows the given one in the child groups, or null when it is
        /// the last. A group not in the list gives the first child group.
        /// </summary>
        private EnvelopeSearchResult FindNextGroup(PackageGroupList childGroups, EnvelopeSearchResult group)
        {
            int next = childGroups.IndexOf(group) + 1;
            if (next < childGroups.Count) { return childGroups[next]; }
            return null;
        }
    }
}
