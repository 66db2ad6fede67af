/*
 * Extends the packing context with three caller-supplied tables keyed by Guid, holding packed
 * containers, package lists and block lists. The constructor passes the packing inputs to the base
 * context and keeps references to the tables as given. The getters return those same instances, so
 * entries added by the caller or by code holding this context are visible to both.
 */
using System.Collections.Generic;
using LoadMaster.Compute.BaseType;
using ContainerPacking;

namespace LoadCaching
{
    internal class PackageLoadContext : ContainerPacking.PackingContext
    {
        private readonly Dictionary<System.Guid, PackedContainer> packedContainers;

        private readonly Dictionary<System.Guid, PackageList> packageLists;

        private readonly Dictionary<System.Guid, BlockList> blockLists;

        /// <summary>
        /// The last argument to the base constructor is fixed to false for every instance of this
        /// context.
        /// </summary>
        public PackageLoadContext(
            Container container,
            PackageList packageList,
            Packing.Collections.PackableItemList itemList,
            LoadMaster.Compute.BaseType.Package package,
            IContainerPacker packer,
            Dictionary<System.Guid, PackedContainer> packedContainers,
            Dictionary<System.Guid, PackageList> packageLists,
            Dictionary<System.Guid, BlockList> blockLists,
            LoadMaster.Compute.LoadingOption loadingOption) : base(container, packageList, package, packer, loadingOption, false)
        {
            this.packedContainers = packedContainers;
            this.packageLists = packageLists;
            this.blockLists = blockLists;
        }

        public Dictionary<System.Guid, PackedContainer> GetPackedContainers()
        { return packedContainers; }

        public Dictionary<System.Guid, PackageList> GetPackageLists()
        { return packageLists; }

        public Dictionary<System.Guid, BlockList> GetBlockLists()
        { return blockLists; }
    }
}
