/*
 * Packs order items layer by layer, placing them either straight into containers or first into
 * interim boxes. A separate layer option is kept next to the base option, and the constructor
 * forces its CombineDepth to 2. PrepareLayers applies the layer option's interstices, rebuilds
 * each package's cuboids and assigns layer keys. For pointed-case packages it also pre-packs a
 * unit model. FindBestFit adds candidate groups one at a time and keeps the last packing that fits
 * them all. RecordPackedContainer takes the packed quantities off the order, the container stock
 * and the interim box stock, and remembers the last package placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute.BaseType;
using ContainerPacking;
using LoadMaster.Compute;
using InterimPacking;
using MixPallets;
using LoadPlanning;
using Reporting;

namespace App.Loading.Layered
{
    class LayeredPacker : AbstractSolver
    {
        /// <summary>
        /// Shared with the interim packing contexts created by CreatePackingOperation.
        /// </summary>
        private readonly Dictionary<Guid, PackedContainer> packedGoods;

        /// <summary>
        /// Searched by name in PrepareLayers to find the container a pointed-case package requires.
        /// </summary>
        private readonly ContainerList pointedContainers;

        /// <summary>
        /// Stock of interim boxes. Their quantities fall as nested boxes are recorded.
        /// </summary>
        private readonly ContainerList interimBoxes;

        /// <summary>
        /// Kept apart from the base option given to the base class; GetLoadingOption returns this
        /// one.
        /// </summary>
        private readonly LoadingOption layerOption;

        public LayeredPacker(PackageList packages, ContainerList interimBoxes, ContainerList containers, Dictionary<Guid, PackedContainer> packedGoods, IReportWriter reportWriter, IContainerPacker hostPlanner, LoadingOption baseOption, LoadingOption layerOption, ContainerList pointedContainers) : base(packages, containers, reportWriter, hostPlanner, baseOption)
        {
            this.interimBoxes = interimBoxes;
            this.layerOption = layerOption;
            // Changes the caller's layer option object itself, not a copy.
            this.GetLoadingOption().CombineDepth = 2f;
            this.packedGoods = packedGoods;
            this.pointedContainers = pointedContainers;
        }

        protected override PackingContext CreatePackingOperation(Container container, PackageList packages, Package package, IContainerPacker packer, LoadingOption option, bool flag)
        {
            // The context receives both the option parameter and the layer option.
            return new InterimPackingContext(container, packages, this.GetPackedGoods(), package, this.InterimBoxes, packer, option, this.GetLoadingOption());
        }

        internal void PrepareLayers()
        {
            foreach (Package package in base.OrderItems)
            {
                package.XInterstice = this.GetLoadingOption().XInterstice;
                package.ZInterstice = this.GetLoadingOption().ZInterstice;
                package.YInterstice = this.GetLoadingOption().YInterstice;
                package.RebuildCuboids();
                // Without priority, a package's layer key is simply its sequence number.
                if (this.GetLoadingOption().RestLayerMode == LoadingOption.LayerMode.NoPriority)
                {
                    base.OrderItems.ForEach(delegate (Package r)
                    {
                        r.LayerKey = r.SequnceNo;
                    });
                }
                else
                {
                    // Collects the distinct non-empty stack codes in first-seen order.
                    List<string> stackCodes = (from r in base.OrderItems
                                               where !string.IsNullOrEmpty(r.StackCode)
                                               select r.StackCode).Distinct().ToList();
                    base.OrderItems.ForEach(delegate (Package r)
                    {
                        if (string.IsNullOrEmpty(r.StackCode))
                        {
                            // Packages without a stack code are placed after every stack-code
                            // index, provided sequence numbers are not negative. For example, with
                            // 3 stack codes, sequence 5 gives key 35, while coded packages get 0
                            // to 2.
                            r.LayerKey = stackCodes.Count * 10 + r.SequnceNo;
                        }
                        else
                        {
                            r.LayerKey = stackCodes.IndexOf(r.StackCode);
                        }
                    });
                }
                // Takes the first pointed container whose name matches. With no match,
                // PointedUnitModel is left as it was.
                if (package.CaseManner == EncaseManner.PointedCaseContainer)
                {
                    package.PrePointedContainer = this.pointedContainers.FirstOrDefault((Container c) => c.ContainerName == package.PointedContainerName);
                    if (package.PrePointedContainer != null)
                    {
                        package.PointedUnitModel = PackingContext.PackSingleProduct(package, package.PrePointedContainer, this.GetLoadingOption());
                    }
                }
            }
        }

        public ContainerList InterimBoxes
        {
            get
            {
                return this.interimBoxes;
            }
        }

        public LoadingOption GetLoadingOption()
        {
            return this.layerOption;
        }

        public Dictionary<Guid, PackedContainer> GetPackedGoods()
        {
            return this.packedGoods;
        }

        public ContainerList GetPointedContainers()
        {
            return this.pointedContainers;
        }

        /// <summary>
        /// Reads and replaces the base class's CurrentPacker.
        /// </summary>
        public IContainerPacker GetHostPlanner()
        {
            return this.CurrentPacker;
        }

        public void SetHostPlanner(IContainerPacker planner)
        {
            this.CurrentPacker = planner;
        }

        internal override void RecordPackedContainer(PackedContainer packedContainer, bool repeat)
        {
            // Expanded to individual packages so that nested boxes count by their contents.
            PackageList packedPackages = packedContainer.Blocks.ExpandPackages();
            this.Results.Add(packedContainer.Clone());
            // After the order is reduced, exactly one available container must have the packed
            // container's ID, since Single throws otherwise. Its stock drops by one.
            this.OrderItems.SubtractQuantities(packedPackages);
            (from container in this.AvailableContainers
             where container.ID.Equals(packedContainer.Container.ID)
             select container).Single().Quantity -= 1;
            foreach (Block block in packedContainer.Blocks)
            {
                NestedContainerPackage nestedPackage = block.CuboidType.PackageType as NestedContainerPackage;
                // Each nested-box block takes its CuboidNum off the matching interim box. Blocks
                // with no matching box change nothing.
                if (nestedPackage != null && this.InterimBoxes.Count > 0)
                {
                    Container interimBox = (from box in this.InterimBoxes
                                            where box.ID.Equals(nestedPackage.Container.ID)
                                            select box).FirstOrDefault();
                    if (interimBox != null)
                    {
                        interimBox.Quantity -= block.CuboidNum;
                    }
                }
            }
            // Needs at least one block. If the last block is a nested box, LastPackage becomes the
            // last package inside that box.
            Package package = packedContainer.Blocks[packedContainer.Blocks.Count - 1].CuboidType.PackageType;
            if (package is NestedContainerPackage)
            {
                BlockList blockList = ((NestedContainerPackage)package).Blocks;
                this.LastPackage = blockList[blockList.Count - 1].CuboidType.PackageType;
                return;
            }
            this.LastPackage = packedContainer.Blocks[packedContainer.Blocks.Count - 1].CuboidType.PackageType;
        }

        /// <summary>
        /// Adds the expanded contents of every packed container into one list.
        /// </summary>
        internal override PackageList FlattenPackages(PackedContainerList packedList)
        {
            PackageList packageList = new PackageList();
            foreach (PackedContainer packedContainer in packedList)
            {
                packageList.AddQuantities(packedContainer.Blocks.ExpandPackages());
            }
            return packageList;
        }

        /// <summary>
        /// Groups are added to the candidate list one by one, and each time the whole list is
        /// sorted and packed. If everything fits, the index is recorded and that packing is kept.
        /// If the first group fails, the result is null. Any later group that fails is taken out
        /// again and remembered.
        /// </summary>
        protected override PackedContainer FindBestFit(Container container, List<PackageList> groups, ref List<int> fittedIndexes)
        {
            PackageList packageList = null;
            PackedContainer packedContainer = null;
            PackageList candidates = new PackageList();
            for (int i = 0; i < groups.Count; i++)
            {
                PackageList group = groups[i];
                candidates.AddQuantities(group);
                candidates.SortBySequenceAndSize();
                PackedContainer packed = this.PackPackages(container, candidates);
                // A fit means every candidate package appears in the expanded packing.
                if (packed.Blocks.ExpandPackages().TotalNumber == candidates.TotalNumber)
                {
                    fittedIndexes.Add(i);
                    packedContainer = packed;
                }
                else
                {
                    if (i == 0)
                    {
                        return null;
                    }
                    // The search stops when the failing group's MinOrder is lower than that of the
                    // group rejected before it. For example, with group 1 rejected at MinOrder 5,
                    // a failing group 3 with MinOrder 2 ends the loop.
                    if (packageList != null && packageList.MinOrder > group.MinOrder)
                    {
                        break;
                    }
                    packageList = group;
                    candidates.SubtractQuantities(group);
                }
            }
            return packedContainer;
        }

        protected override PackedContainer ReviewPacking(List<PackageList> groups, List<int> fittedIndexes, PackedContainer packedContainer)
        {
            // Returns the packing from FindBestFit unchanged.
            return packedContainer;
        }
    }
}
