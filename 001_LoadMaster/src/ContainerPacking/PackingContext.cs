/*
 * Holds the inputs for one container packing run: the target container, the package list, an
 * optional single package, the packer, the loading options and a partial-acceptance flag. The
 * constructor stores the container's pre-occupied volumes in a static field, so the most recently
 * built context sets what every static overlap check sees. It then fills the usable volumes from
 * the container's shape. Factory methods pick a packer by container category and a block planner
 * by pile mode, and PackSingleProduct wires these together to pack one product into one container.
 */
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using SequentialPacking;
using CargoLoading;
using SectionPacking;


namespace ContainerPacking
{
    internal class PackingContext
    {
        protected LoadMaster.Compute.BaseType.Container container;
        protected bool acceptPartial;

        protected IContainerPacker packer;
        protected LoadingOption options;
        protected  LoadMaster.Compute.BaseType.Package package;

        protected LoadMaster.Compute.BaseType.PackageList packages;
        /// <summary>
        /// Filled once by InitUsableVolumes in the constructor: one entry for a box container, up
        /// to two for a high-low platform, and none for any other container type.
        /// </summary>
        private LoadMaster.Compute.BaseType.VolumeList usableVolumes;
        internal PackingContext(Container targetContainer, PackageList packageList, Package singlePackage, IContainerPacker containerPacker, LoadingOption loadingOption, bool allowPartial)
        {
            packages = packageList;
            container = targetContainer;
            packer = containerPacker;
            package = singlePackage;

            options = loadingOption;
            acceptPartial = allowPartial;

            // The setter is static, so this call replaces the pre-occupied volumes for all
            // contexts, including ones built earlier.
            SetPreOccupiedVolumes(targetContainer.PreOccupiedVolumes);

            InitUsableVolumes();
        }

        internal LoadMaster.Compute.LoadingOption GetOptions() { return options; }
        internal LoadMaster.Compute.BaseType.PackageList GetPackages() { return packages; }
        internal bool GetAcceptPartial() { return acceptPartial; }
        internal void SetAcceptPartial(bool value) { acceptPartial = value; }
        internal LoadMaster.Compute.BaseType.Container GetContainer() { return container; }

        internal LoadMaster.Compute.BaseType.Package GetPackage() { return package; }

        internal LoadMaster.Compute.BaseType.VolumeList GetUsableVolumes() { return usableVolumes; }
        private void SetUsableVolumes(LoadMaster.Compute.BaseType.VolumeList volumes) { usableVolumes = volumes; }
        /// <summary>
        /// 预放置货物占用的体积
        /// </summary>
        private static LoadMaster.Compute.BaseType.VolumeList preOccupiedVolumes;
        internal static LoadMaster.Compute.BaseType.VolumeList GetPreOccupiedVolumes() { return preOccupiedVolumes; }
        internal static void SetPreOccupiedVolumes(LoadMaster.Compute.BaseType.VolumeList volumes) { preOccupiedVolumes = volumes; }

        /// <summary>
        /// 返回与指定体积有交集的预放置体积
        /// </summary>
        internal static LoadMaster.Compute.BaseType.VolumeList GetOverlappingPreOccupiedVolumes(LoadMaster.Compute.BaseType.Volume volume)
        {
            LoadMaster.Compute.BaseType.VolumeList result = new LoadMaster.Compute.BaseType.VolumeList();
            // Each overlapping entry is added as a Clone, and the result is empty when nothing
            // overlaps.
            foreach (LoadMaster.Compute.BaseType.Volume occupied in GetPreOccupiedVolumes()) { if (volume.OverlapsVolume(occupied) == true) { result.Add(occupied.Clone()); } }
            return result;
        }
        /// <summary>
        /// 判断指定的定位块是否与预放置货物有交集
        /// </summary>
        internal static bool HasBlockOverlap(LoadMaster.Compute.BaseType.BlockList blocks)
        {
            // Returns at the first block that overlaps any pre-occupied volume. An empty block
            // list or an empty pre-occupied list gives false.
            foreach (LoadMaster.Compute.BaseType.Solid occupied in GetPreOccupiedVolumes()) { foreach (LoadMaster.Compute.BaseType.Block block in blocks) { if (block.OverlapsVolume(occupied) == true) { return true; } } }
            return false;
        }
        /// <summary>
        /// 判断指定的体积与预放置货物有交集
        /// </summary>
        internal static bool VolumeOverlapsPreOccupied(LoadMaster.Compute.BaseType.Volume volume)
        {
            foreach (LoadMaster.Compute.BaseType.Solid occupied in GetPreOccupiedVolumes()) { if (volume.OverlapsVolume(occupied) == true) { return true; } }
            return false;
        }


        private void InitUsableVolumes()
        {
            SetUsableVolumes(new LoadMaster.Compute.BaseType.VolumeList());
            // A box container contributes its whole AvailableVolume. A platform contributes its
            // front and back parts, each only when it is not null.
            if (container is LoadMaster.Compute.BaseType.BoxContainer)
            {
                GetUsableVolumes().Add(container.AvailableVolume.Clone());
            }
            else if (container is LoadMaster.Compute.BaseType.HighLowPlatformContainer)
            {
                LoadMaster.Compute.BaseType.HighLowPlatformContainer platform = container as LoadMaster.Compute.BaseType.HighLowPlatformContainer;
                if (platform.FrontVolume != null) { GetUsableVolumes().Add(platform.FrontVolume.Clone()); }
                if (platform.BackVolume != null) { GetUsableVolumes().Add(platform.BackVolume.Clone()); }
            }
        }

        /// <summary>
        /// 将级联的箱子拆解出来放到列表中
        /// </summary>
        internal LoadMaster.Compute.BaseType.PackageList SplitUpCasePackages(LoadMaster.Compute.BaseType.PackageList packageList)
        {
            LoadMaster.Compute.BaseType.PackageList result = new LoadMaster.Compute.BaseType.PackageList();
            foreach (LoadMaster.Compute.BaseType.Package item in packageList)
            {
                // Packages without an UpCase are skipped and do not appear in the result, which
                // holds only upcases.
                if (item.UpCase != null)
                {
                    LoadMaster.Compute.BaseType.Package upCase = item.UpCase.Clone();
                    // Integer division gives the number of full upcases, and the next line leaves
                    // the remainder on the item, which changes the input list. For example,
                    // Quantity 25 with InnerQuantity 6 gives 4 upcases and leaves 25 - 4*6 = 1
                    // loose package.
                    upCase.Quantity = item.Quantity / upCase.InnerQuantity;
                    result.Add(upCase);
                    item.Quantity -= upCase.Quantity * upCase.InnerQuantity;
                }
            }
            return result;
        }

        internal static IContainerPacker CreatePacker(LoadMaster.Compute.BaseType.Container target)
        {
            IContainerPacker result = null;
            // Category 1 uses MixedGroupPacker, and every other category uses the sequential
            // ContainerPacker.
            if (target.Category == 1)
            {
                result = new MixedGroupPacking.MixedGroupPacker();
            }
            else
            {
                result = new SequentialPacking.ContainerPacker();
            }
            return result;
        }

        internal static LoadMaster.Compute.BaseType.PackedContainer PackSingleProduct(LoadMaster.Compute.BaseType.Package product, LoadMaster.Compute.BaseType.Container target, LoadMaster.Compute.LoadingOption loadingOption)
        {
            IContainerPacker containerPacker = CreatePacker(target);
            LoadMaster.Compute.BaseType.Package single = product.Clone();
            // Setting the quantity to int.MaxValue means the requested count does not cap how many
            // of the product the packer may place.
            single.Quantity = int.MaxValue;
            LoadMaster.Compute.BaseType.PackageList packageList = new LoadMaster.Compute.BaseType.PackageList();
            packageList.Add(single);
            // The context has no single package and does not accept partial results. Building it
            // also resets the shared pre-occupied volumes to the target's.
            PackingContext context = new PackingContext(target, packageList, null, containerPacker, loadingOption, false);
            return containerPacker.PackContainer(context);
        }

        internal virtual BlockPlanning.IBlockPlanner CreatePileHandler()
        {
            BlockPlanning.IBlockPlanner planner = new SectionPacker();
            // PileMode 1 selects LoadPlanner, 2 selects LayeredLoadPlanner, and any other value
            // keeps the SectionPacker default. The method is virtual, so subclasses can change the
            // choice.
            if (GetOptions().PileMode == 1) { planner = new SectionPlanning.LoadPlanner(); }
            if (GetOptions().PileMode == 2) { planner = new PalletLoading.Heuristics.LayeredLoadPlanner(); }
            return planner;
        }
        internal virtual VolumeLoadPlan CreatePackingRun(LoadMaster.Compute.BaseType.Volume volume, LoadMaster.Compute.BaseType.PackageList packageList, float maxLoad, BlockPlanning.IBlockPlanner planner)
        {
            // Starts the plan with an empty block list and no single package, using this context's
            // options.
            return new VolumeLoadPlan(volume, packageList, maxLoad, new LoadMaster.Compute.BaseType.BlockList(), null, planner, GetOptions(), false);
        }
    }
}
