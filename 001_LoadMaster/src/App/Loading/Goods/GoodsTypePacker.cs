/*
 * Packs goods whose contents were already packed into containers, given as packed containers keyed
 * by Guid. The constructor turns each packed container into a block list that starts with a base
 * block the size of the container itself, with the original contents shifted along Y to sit on it.
 * It also builds package lists keyed by each package's UpCase GoodsTypeID. PackIntoContainer
 * passes these lookups to the current packer through a PackageLoadContext. RecordPackedContainer
 * maps the packed items back to order-level packages and subtracts them from the remaining order
 * items once per recorded copy.
 */
using System;
using System.Collections.Generic;
using ContainerPacking;
using Packing.Collections;
using LoadMaster.Compute.BaseType;
using LoadMaster.Compute;
using LoadCaching;
using LoadPlanning;
using Reporting;

namespace App.Loading.Goods
{
    class GoodsTypePacker : AbstractSolver
    {
        /// <summary>
        /// Keyed by packed-container Guid; each list has the base block at index 0. It is built
        /// once in the constructor and reused by every packing call.
        /// </summary>
        private readonly Dictionary<Guid, BlockList> containerBlocks;

        /// <summary>
        /// Keyed by UpCase GoodsTypeID; packages whose UpCase has no packed container get no entry.
        /// </summary>
        private readonly Dictionary<Guid, PackageList> upCasePackages;

        /// <summary>
        /// Kept as the same dictionary the caller passed in, and handed on unchanged to every load
        /// context.
        /// </summary>
        private readonly Dictionary<Guid, PackedContainer> packedGoods;

        public GoodsTypePacker(PackageList packages, ContainerList containers, Dictionary<Guid, PackedContainer> packedGoods, IReportWriter reportWriter, IContainerPacker hostPlanner, LoadingOption option) : base(packages, containers, reportWriter, hostPlanner, option)
        {
            this.packedGoods = packedGoods;
            // Both lookups depend only on packedGoods, so they are computed once here rather than
            // on every PackIntoContainer call.
            this.upCasePackages = this.BuildUpCasePackages(packages, this.packedGoods);
            this.containerBlocks = this.BuildContainerBlocks(this.packedGoods);
        }

        private Dictionary<Guid, BlockList> BuildContainerBlocks(Dictionary<Guid, PackedContainer> source)
        {
            Dictionary<Guid, BlockList> dictionary = new Dictionary<Guid, BlockList>();
            foreach (Guid key in source.Keys)
            {
                PackedContainer packedContainer = source[key];
                BlockList value = this.BuildBlocksWithBase(packedContainer);
                dictionary.Add(key, value);
            }
            return dictionary;
        }

        private Dictionary<Guid, PackageList> BuildUpCasePackages(PackageList packages, Dictionary<Guid, PackedContainer> source)
        {
            Dictionary<Guid, PackageList> dictionary = new Dictionary<Guid, PackageList>();
            foreach (Package package in packages)
            {
                // Packages without an UpCase, or whose UpCase goods type has no packed container,
                // are skipped.
                if (package.UpCase != null && source.ContainsKey(package.UpCase.GoodsTypeID))
                {
                    PackedContainer upCaseContainer = source[package.UpCase.GoodsTypeID];
                    PackageList value = this.BuildBlocksWithBase(upCaseContainer).ToPackageList();
                    // When several packages share an UpCase goods type, the first one's list is
                    // kept.
                    if (!dictionary.ContainsKey(package.UpCase.GoodsTypeID))
                    {
                        dictionary.Add(package.UpCase.GoodsTypeID, value);
                    }
                }
            }
            return dictionary;
        }

        private BlockList BuildBlocksWithBase(PackedContainer packedContainer)
        {
            // Takes the base block's load-bearing level from the first packed package, so the
            // packed container needs at least one package.
            Block block = this.CreateBaseBlock(packedContainer.Container, packedContainer.ID, packedContainer.Blocks.ToPackageList()[0].LoadBearingLevel);
            BlockList blockList = packedContainer.Blocks.Clone();
            // Every packed block moves along Y by the base block's YSize so it does not overlap
            // the base, which then goes in at index 0.
            blockList.ShiftBlocks(0f, block.YSize, 0f);
            blockList.Insert(0, block);
            return blockList;
        }

        private Block CreateBaseBlock(Container container, Guid id, int loadBearingLevel)
        {
            // Six constraints with identical settings; afterwards only indexes 0 and 1 have Allow
            // switched on.
            PackConstrain[] array = new PackConstrain[6];
            for (int i = 0; i < 6; i++)
            {
                array[i] = new PackConstrain(i, false, true, 100, 0.4f);
            }
            array[0].Allow = true;
            array[1].Allow = true;
            // Builds a package from the container's length, width, height and weight, marked as an
            // inner case, and wraps its first cuboid in a single 1×1×1 block at the origin.
            return new Block(new Package(id, container.ContainerTypeID, container.ContainerName, string.Empty, 0, container.ContainerLength, container.ContainerWidth, container.ContainerHeight, container.ContainerWeight, 0, loadBearingLevel, false, 1, 1, 0, 0f, 0f, 0f, array, false, true, string.Empty, 1)
            {
                CaseType = EncaseType.InnerCase
            }.AllCuboids[0], 1, 1, 1, 0f, 0f, 0f);
        }

        internal override PackedContainer PackIntoContainer(Container container, PackageList packages)
        {
            PackageLoadContext context = new PackageLoadContext(container, packages, new PackableItemList(), null, this.CurrentPacker, this.packedGoods, this.upCasePackages, this.containerBlocks, this.PackOption);
            return this.CurrentPacker.PackContainer(context);
        }

        internal override void RecordPackedContainer(PackedContainer packedContainer, bool repeat)
        {
            // Converts what was packed into the packages it stands for in the order.
            PackageList packageList = this.ExtractPackages(packedContainer, this.packedGoods, this.OrderItems);
            // With repeat set, the container is recorded as many times as Divide returns; a result
            // of zero or less records nothing. Without repeat it is recorded exactly once.
            int count = PackageList.Divide(base.OrderItems, packageList);
            if (!repeat)
            {
                count = 1;
            }
            while (count > 0)
            {
                // For example, a count of 3 adds three clones and subtracts the package list from
                // the order three times.
                this.Results.Add(packedContainer.Clone());
                this.OrderItems.SubtractQuantities(packageList);
                count--;
            }
        }

        private PackageList ExtractPackages(PackedContainer packedContainer, Dictionary<Guid, PackedContainer> source, PackageList remaining)
        {
            PackageList packageList = new PackageList();
            foreach (Package item in packedContainer.Blocks.ToPackageList())
            {
                if (item.UnderCase != null)
                {
                    // A cased item stands for InnerQuantity × Quantity of its under-case package.
                    // For example, 4 cases holding 6 each give 24.
                    Package package = item.UnderCase.Clone();
                    package.Quantity = item.InnerQuantity * item.Quantity;
                    packageList.AddPackage(package);
                }
                else
                {
                    packageList.AddPackage(item);
                }
            }
            return packageList;
        }
    }
}
