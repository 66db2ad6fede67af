/*
 * Packs an order's packages into containers and keeps the running state of that job. The
 * constructor splits non-fitting and padding packages off OrderItems and builds suite descriptions
 * from what is left. Pack then hands the solver to the IReportWriter in PackMethod. Each packing
 * attempt goes through PackIntoContainer, which packs accepted packages directly (with suite
 * handling in PackWithSuites) or group by group through FindBestFit and ReviewPacking, while
 * RunPacker picks a packer for each container type. RecordPackedContainer appends results, reduces
 * OrderItems and container stock, and sets LastPackage, which the next packing context receives.
 * Later passes shorten unbalanced loads, split blocks into sections and fill leftover space with
 * the padding packages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using App.Loading.Plans;
using App.Loading.VolumeRates;
using PlanRefinement;
using SequentialPacking;
using ContainerPacking;
using FilterRules;
using LayeredPacking;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;
using LoadPlanning.Improvement;
using LoadPlanning.SingleContainer;
using VolumeFilling;
using MixedGroupPacking;
using Packing.Collections;
using Packing.Items;
using PackingPlan;
using Reporting;
using VolumePacking;

namespace LoadPlanning
{
    /// <summary>
    /// Represent a container loading solver
    /// </summary>
    internal class AbstractSolver
    {
        /// <summary>
        /// Working order list. The constructor removes extracted packages from it through ref
        /// calls, and RecordPackedContainer subtracts each recorded container's contents, so it
        /// holds what is still to be packed.
        /// </summary>
        protected PackageList OrderItems;
        protected ContainerList AvailableContainers;
        protected LoadingOption PackOption;
        /// <summary>
        /// Packages returned by PackageSplitter.ExtractNonFitting when it is applied to OrderItems
        /// at construction.
        /// </summary>
        protected PackageList SourceItems;
        /// <summary>
        /// Padding packages split from OrderItems at construction. FillPadding passes this field by
        /// ref, so filling reduces it in place.
        /// </summary>
        protected PackageList RestSource;
        /// <summary>
        /// Suite descriptions keyed by suite name, built once from OrderItems after both
        /// extractions. Each value describes one set, and its Quantity holds the number of sets.
        /// </summary>
        protected Dictionary<string, PackableItem> Suites;
        /// <summary>
        /// Package type of the last block in the most recently recorded container. RunPacker passes
        /// it into every new PackingContext.
        /// </summary>
        protected Package LastPackage;
        /// <summary>
        /// Replaced by RunPacker on every packing call, so the packer given to the constructor is
        /// kept only until the first pack.
        /// </summary>
        protected IContainerPacker CurrentPacker;
        protected PackedContainerList Results;

        protected PackageList RestItems;
        /// <summary>
        /// Group names that FitsInOtherContainer could pack completely into another container.
        /// PackByGroups returns null for these instead of trying them again.
        /// </summary>
        protected List<string> UnPackableGroups;
        private IReportWriter m_PackMethod;

        #region accessors

        /// <summary>
        /// Exposes the same list FillPadding consumes, so assigning it changes which packages are
        /// used as padding.
        /// </summary>
        internal PackageList RestSourceItems
        {
            get { return RestSource; }
            set { RestSource = value; }
        }

        public LoadingOption Option
        {
            get { return PackOption; }
        }

        public PackageList Packages
        {
            get { return OrderItems; }
        }

        public ContainerList Containers
        {
            get { return AvailableContainers; }
        }

        public PackedContainerList PackedContainers
        {
            get { return Results; }
            set { Results = value; }
        }

        /// <summary>
        /// The writer that Pack runs; the constructor sets it from its pm argument.
        /// </summary>
        public IReportWriter PackMethod
        {
            get { return m_PackMethod; }
            set { m_PackMethod = value; }
        }

        public PackageList RemainingItems
        {
            get { return RestItems; }
            set { RestItems = value; }
        }

        public Package LastPackedPackage
        {
            get { return LastPackage; }
            set { LastPackage = value; }
        }

        #endregion accessors

        /// <summary>
        /// Order matters here. Both extractions take OrderItems by ref and may change it, and
        /// GetSuites reads OrderItems afterward, so suites are built only from the packages left
        /// after extraction.
        /// </summary>
        public AbstractSolver(PackageList pkgs, ContainerList conts, IReportWriter pm, IContainerPacker packer, LoadingOption op)
        {
            OrderItems = pkgs;
            AvailableContainers = conts;
            PackMethod = pm;
            CurrentPacker = packer;
            PackOption = op;
            SourceItems = PackageSplitter.ExtractNonFitting(AvailableContainers, ref OrderItems);
            RestSource = PackageSplitter.ExtractPadding(ref OrderItems);
            Suites = GetSuites();
            Results = new PackedContainerList();
            UnPackableGroups = new List<string>();
        }

        /// <summary>
        /// Copies the three interstice gaps from the options into every package and rebuilds its
        /// cuboids, then sets LayerKey. With NoPriority the key is the package's sequence number;
        /// otherwise it is the position of the package's stack code among the distinct codes.
        /// </summary>
        internal void PreparePackage()
        {
            foreach (var pkg in OrderItems)
            {
                pkg.XInterstice = PackOption.XInterstice;
                pkg.ZInterstice = PackOption.ZInterstice;
                pkg.YInterstice = PackOption.YInterstice;
                pkg.RebuildCuboids();
            }
            // Distinct keeps the order of first appearance, so IndexOf yields that position: for
            // stack codes A, B, A the keys become 0, 1, 0.
            var stacks = OrderItems.Select(x => x.StackCode).Distinct().ToList();

            OrderItems.ForEach(
                delegate(Package pkg)
                {
                    if (PackOption.RestLayerMode == LoadingOption.LayerMode.NoPriority)
                        pkg.LayerKey = pkg.SequnceNo;
                    else
                        pkg.LayerKey = stacks.IndexOf(pkg.StackCode);
                }
            );
        }

        // 根据装箱方式选择计算方法
        internal IReportWriter GetPlanner(int method)
        {
            // This default covers any method outside 0 to 3, negative values included. The cases
            // select SequentialPlanner for 0, ContainerLoadPlanner for 1, ImprovementPlanner for 2
            // and SingleContainerPlanner for 3.
            IReportWriter planner = new ContainerLoadPlanner();
            switch (method)
            {
                case 0:
                    planner = new SequentialPlanner();
                    break;
                case 1:
                    planner = new ContainerLoadPlanner();
                    break;
                case 2:
                    planner = new ImprovementPlanner();
                    break;
                case 3:
                    planner = new SingleContainerPlanner();
                    break;
            }
            return planner;
        }

        /// <summary>
        /// Replaces each result that IsBalanced rejects with the outcome of ReduceHeight. That
        /// outcome is the original container when no lower height packs every item.
        /// </summary>
        internal void AdjustUnbalancedContainers()
        {
            for (int i = 0; i < Results.Count; i++)
            {
                if (!IsBalanced(Results[i]))
                {
                    Results[i] = ReduceHeight(Results[i]);
                }
            }
        }

        /// <summary>
        /// Cuts the blocks of every result along Z into pieces sized by Option.MaxSectionSize.
        /// </summary>
        internal void SplitResultBlocks()
        {
            foreach (PackedContainer packed in Results)
            {
                // A foreach variable cannot be passed by ref, so a local copy is used.
                // PackedContainer is a reference type, so SplitBlocks assigning Blocks still
                // changes the object held in Results.
                PackedContainer current = packed;
                SplitBlocks(ref current, Option.MaxSectionSize);
            }
        }

        /// <summary>
        /// Passes the whole solver to PackMethod.WriteReport; all packing work started by Pack
        /// happens inside that writer.
        /// </summary>
        public void Pack()
        {
            PackMethod.WriteReport(this);
        }

        /// <summary>
        /// Adds packed to Results one or more times and charges its contents against OrderItems and
        /// the matching container's stock. The repeat count starts from PackageList.Divide of
        /// OrderItems by the packed contents and is capped by the container's Quantity. For
        /// example, Divide giving 5 with 3 containers in stock gives 3. The zero check runs before
        /// repeat is applied, so a non-positive count throws even for a single record; with repeat
        /// false any positive count becomes 1.
        /// </summary>
        internal virtual void RecordPackedContainer(PackedContainer packed, bool repeat)
        {
            PackageList packages = packed.Blocks.ExpandPackages();
            int count = PackageList.Divide(OrderItems, packages);
            Container container = Containers.FirstOrDefault(c => c.ID == packed.Container.ID);
            if (container != null)
            {
                count = Math.Min(container.Quantity, count);
            }
            if (count <= 0)
            {
                throw new Exception(ColumnKeys.StringTable.GetString(62476));
            }
            if (!repeat)
            {
                count = 1;
            }
            while (count > 0)
            {
                // A clone is stored each time, so every recorded container is a separate object.
                Results.Add(packed.Clone());
                OrderItems.SubtractQuantities(packages);
                count--;
                container.Quantity -= 1;
                // Repetition stops early once the remaining order is weight-bound against this
                // layout or noticeably denser, leaving the rest in OrderItems.
                if (count > 0 && (IsWeightBound(packed, OrderItems) || IsRemainderDenser(packed, OrderItems)))
                {
                    break;
                }
            }
            // Taken from the last block of the argument packed, not from a stored clone.
            LastPackage = packed.Blocks[packed.Blocks.Count - 1].CuboidType.PackageType;
        }

        /// <summary>
        /// Cuts each block in Z into pieces of whole layers sized by maxSize, as shown below. The
        /// Block objects from packed.Blocks are themselves shifted and shortened while being cut,
        /// and only clones end up in the new list.
        /// </summary>
        private void SplitBlocks(ref PackedContainer packed, float maxSize)
        {
            var blocks = new BlockList();
            foreach (Block block in packed.Blocks)
            {
                while (true)
                {
                    // The 1.00001 factor tolerates float rounding, so a block just over maxSize is
                    // not cut into a sliver. A final remainder is kept only if it still has
                    // layers.
                    if (block.ZSize / maxSize < 1.00001f)
                    {
                        if (block.ZNum > 0)
                        {
                            blocks.Add(block.Clone());
                        }
                        break;
                    }
                    Block part = block.Clone();
                    // Each piece takes floor(maxSize / unit height) layers, at least one. For
                    // example, maxSize 100 with a unit height of 30 gives 3 layers per piece. The
                    // remainder stays in block and is examined again on the next loop pass.
                    part.ZNum = Math.Max(1, (int)(maxSize / block.CuboidType.ZSize));
                    // part was cloned before this shift, so it keeps the old ZPos and the
                    // remaining block starts right after it.
                    block.ZPos += part.ZSize;
                    block.ZNum -= part.ZNum;
                    blocks.Add(part);
                }
            }
            packed.Blocks = blocks;
        }

        /// <summary>
        /// Computes the volume-weighted centre of all blocks in X and Z. The load is accepted when
        /// that centre lies within 5% of the container's width and length from the middle; with a
        /// length of 1200, for example, the Z centre must fall strictly between 540 and 660. Block
        /// volume stands in for weight here, so a small heavy block counts no more than a light one
        /// of the same size.
        /// </summary>
        private bool IsBalanced(PackedContainer packed)
        {
            float centerX = 0f;
            float centerZ = 0f;
            foreach (Block block in packed.Blocks)
            {
                centerX += (block.XPos + block.XSize / 2f) * block.XSize * block.YSize * block.ZSize;
                centerZ += (block.ZPos + block.ZSize / 2f) * block.XSize * block.YSize * block.ZSize;
            }
            centerX /= packed.Blocks.TotalVolume;
            centerZ /= packed.Blocks.TotalVolume;
            return Math.Abs(centerZ - packed.Container.ContainerLength / 2f) < packed.Container.ContainerLength * 0.05f
                && Math.Abs(centerX - packed.Container.ContainerWidth / 2f) < packed.Container.ContainerWidth * 0.05;
        }

        /// <summary>
        /// Binary-searches a lower usable height at which the same packages still pack completely,
        /// working on a clone of the container. The lower bound is the height the packages would
        /// need if they filled the floor exactly. The search ends once the interval is no wider
        /// than 5% of the original height. For example, with height 240 and low 120: 180 packs so
        /// high becomes 180, 150 fails, 165 packs and 157.5 fails. The interval of 7.5 is then
        /// under 12, giving 165.
        /// </summary>
        private PackedContainer ReduceHeight(PackedContainer packed)
        {
            Container container = packed.Container.Clone();
            PackageList packages = packed.Blocks.ToPackageList();
            float high = container.HeightForUse;
            float low = packages.TotalVolume / (container.WidthForUse * container.LengthForUse);
            PackedContainer best = null;
            float bestHeight = 0f;
            while (high - low > container.HeightForUse * 0.05f)
            {
                float middle = (high + low) / 2f;
                container.ApplyHeight(middle);
                // A fresh clone keeps each trial independent of the previous one and leaves
                // packages intact for the count check below.
                PackageList trial = packages.Clone();
                if (Container.CanLoadAllPackages(container, trial))
                {
                    PackedContainer result = PackIntoContainer(container, trial);
                    // A trial counts only when every item is placed; a partial result raises low,
                    // just like a height that the capacity check rejects.
                    if (result != null && result.Blocks.TotalNumber == packages.TotalNumber)
                    {
                        high = middle;
                        best = result;
                        bestHeight = middle;
                    }
                    else
                    {
                        low = middle;
                    }
                }
                else
                {
                    low = middle;
                }
            }
            if (best != null)
            {
                // Uses the original container, not the shortened clone, so the slab above
                // bestHeight is cut from the full available volume.
                AddTopRestVolume(best, packed.Container, bestHeight);
                return best;
            }
            return packed;
        }

        /// <summary>
        /// Passes height to TrimToYLimit on the existing free volumes and appends the slab from
        /// height to the top of the container's available volume. When packed has no RestVolumes
        /// list, nothing is added.
        /// </summary>
        private void AddTopRestVolume(PackedContainer packed, Container container, float height)
        {
            Volume top = container.AvailableVolume.Clone();
            top.YPos += height;
            top.YSize -= height;
            if (packed.RestVolumes != null)
            {
                packed.RestVolumes.TrimToYLimit(height);
                packed.RestVolumes.Add(top);
            }
        }

        /// <summary>
        /// Keeps only packages with stock that the container accepts, and returns null if none
        /// remain. Because &amp;&amp; binds tighter than ||, the direct path is taken when groups
        /// may be divided across containers, or when the single group present has an empty name. In
        /// every other case the packages are packed group by group.
        /// </summary>
        internal virtual PackedContainer PackIntoContainer(Container container, PackageList packages)
        {
            PackageList accepted = GetAcceptedPackages(container, packages);
            if (accepted.Count == 0)
            {
                return null;
            }
            var groups = accepted.Select(x => x.GroupName).Distinct().ToList();
            if (PackOption.DivideGroupToMultiContainer || groups.Count == 1 && string.IsNullOrEmpty(groups[0]))
            {
                return PackPackages(container, accepted);
            }
            return PackByGroups(container, packages);
        }

        private PackageList GetAcceptedPackages(Container container, PackageList packages)
        {
            return new PackageList(packages.Where(p => p.Quantity > 0 && container.CanAccept(p)).ToList());
        }

        /// <summary>
        /// True when the remainder is larger than this load, its density exceeds 1.2 times this
        /// load's density, and this load's WeightRate is below 0.75. For example, a load of 2000 kg
        /// in 10 m³ (200 kg/m³) against a remainder of 4500 kg in 15 m³ (300 kg/m³) passes the
        /// density test, since 300 is above 240.
        /// </summary>
        private bool IsRemainderDenser(PackedContainer packed, PackageList rest)
        {
            return rest.TotalVolume > packed.ContentVolume
                && rest.TotalWeight / rest.TotalVolume > packed.ContentWeight / packed.ContentVolume * 1.2f
                && packed.WeightRate < 0.75f;
        }

        /// <summary>
        /// True when WeightRate exceeds VolumeRate by more than 0.3 and this load is over 1.1 times
        /// as dense as the remainder. Rates of 0.9 and 0.5, for example, give a gap of 0.4.
        /// </summary>
        private bool IsWeightBound(PackedContainer packed, PackageList rest)
        {
            return packed.WeightRate - packed.VolumeRate > 0.3f
                && packed.ContentWeight / packed.ContentVolume > rest.TotalWeight / rest.TotalVolume * 1.1f;
        }

        /// <summary>
        /// Routes to suite-aware packing only when the packages contain suite members that have
        /// stock; otherwise a single packer run is used.
        /// </summary>
        protected PackedContainer PackPackages(Container container, PackageList packages)
        {
            PackableItemList suites = GetSuiteItems(packages);
            if (suites == null || suites.Count == 0)
            {
                return RunPacker(container, packages, false);
            }
            return PackWithSuites(container, packages, suites);
        }

        /// <summary>
        /// Splits packages by group name, drops empty groups and sorts the rest by sequence and
        /// volume, then asks FindBestFit for a combination. If none is found, the first group
        /// decides the outcome: null if it is already known to fit elsewhere or is now found to fit
        /// in another stocked container. Otherwise it is packed into the first container with
        /// stock, which may differ from the container passed in. A successful fit goes to
        /// ReviewPacking, which tries to add the remaining groups.
        /// </summary>
        private PackedContainer PackByGroups(Container container, PackageList packages)
        {
            List<PackageList> groups = PackingLayoutPlanner.GroupByComparison(packages, PackingLayoutPlanner.CompareByGroupName);
            groups = groups.Where(g => g.TotalNumber > 0).ToList();
            groups.Sort(PackageList.CompareBySequenceAndVolume);
            var packedIndexes = new List<int>();
            PackedContainer packed = FindBestFit(container, groups, ref packedIndexes);
            if (packed == null)
            {
                string groupName = groups[0][0].GroupName;
                if (UnPackableGroups.Contains(groupName))
                {
                    return null;
                }
                if (FitsInOtherContainer(groups[0], container))
                {
                    return null;
                }
                return PackInFirstAvailable(groups[0]);
            }
            return ReviewPacking(groups, packedIndexes, packed);
        }

        /// <summary>
        /// Tries every other stocked container, in SortContainers order, on a sorted clone of the
        /// container list. The same packages list is passed to each attempt without a clone, and
        /// success is read from its TotalNumber reaching zero. The packing itself is discarded;
        /// only the group name is remembered in UnPackableGroups.
        /// </summary>
        private bool FitsInOtherContainer(PackageList packages, Container current)
        {
            ContainerList containers = AvailableContainers.Clone();
            containers.SortContainers();
            foreach (Container container in containers)
            {
                if (container.Quantity > 0 && !container.Equals(current))
                {
                    PackPackages(container, packages);
                    if (packages.TotalNumber == 0)
                    {
                        UnPackableGroups.Add(packages[0].GroupName);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the first entry of AvailableContainers, in its stored order, whose Quantity is
        /// above zero. Returns null when all are used up.
        /// </summary>
        private PackedContainer PackInFirstAvailable(PackageList packages)
        {
            foreach (Container container in AvailableContainers)
            {
                if (container.Quantity > 0)
                {
                    return PackPackages(container, packages);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds groups in sorted order to a quick trial layout built by LoadPlanner.PackPackages.
        /// Placements of groups that fit completely are kept, and the saved volumes, blocks and
        /// weight are restored for groups that do not. If the first group fails the trial, it is
        /// packed alone with the full packer and returned only when complete. The kept groups are
        /// then repacked with the full packer. If that loses items, the most recently kept group is
        /// dropped and the rest repacked, until a complete packing is found or no group is left.
        /// </summary>
        protected virtual PackedContainer FindBestFit(Container container, List<PackageList> groups, ref List<int> packedIndexes)
        {
            // The container's pre-occupied volumes are set through a static call on PackingContext
            // before the trial starts, not passed to LoadPlanner.
            PackingContext.SetPreOccupiedVolumes(container.PreOccupiedVolumes);
            var volumes = new VolumeList { new Volume(container) };
            var blocks = new BlockList();
            float restWeight = container.MaxLoad;
            PackageList lastFailed = null;
            for (int i = 0; i < groups.Count; i++)
            {
                PackageList group = groups[i];
                VolumeList savedVolumes = volumes.Clone();
                PackageList trial = group.Clone();
                BlockList savedBlocks = blocks.Clone();
                float savedWeight = restWeight;
                trial.SortBySequenceAndSize();
                LoadPlanner.PackPackages(ref volumes, ref trial, ref blocks, ref restWeight, false, 7, true);
                if (trial.TotalNumber == 0)
                {
                    packedIndexes.Add(i);
                    continue;
                }
                if (i == 0)
                {
                    PackedContainer first = PackPackages(container, group);
                    if (first.Blocks.TotalNumber == group.TotalNumber)
                    {
                        packedIndexes.Add(i);
                        return first;
                    }
                    return null;
                }
                volumes = savedVolumes;
                blocks = savedBlocks;
                restWeight = savedWeight;
                // After a group fails, later groups are tried only while their MinOrder does not
                // fall below that failed group's; a drop ends the loop.
                if (lastFailed != null && lastFailed.MinOrder > group.MinOrder)
                {
                    break;
                }
                lastFailed = group;
            }
            if (blocks.Count > 0)
            {
                PackageList all = blocks.ToPackageList();
                PackedContainer packed = PackPackages(container, all);
                if (packed.Blocks.TotalNumber == all.TotalNumber)
                {
                    return packed;
                }
                while (true)
                {
                    // The last index is removed before the emptiness check, so the full set
                    // already tried above is not repacked again.
                    packedIndexes.RemoveAt(packedIndexes.Count - 1);
                    if (packedIndexes.Count <= 0)
                    {
                        break;
                    }
                    var subset = new PackageList();
                    packedIndexes.ForEach(index => subset.AddQuantities(groups[index].Clone()));
                    PackedContainer repacked = PackPackages(container, subset);
                    if (repacked.Blocks.TotalNumber == subset.TotalNumber)
                    {
                        return repacked;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts from what packed holds and tries each group that FindBestFit left out, adding it
        /// to the trial list and repacking everything. A group is undone without packing when
        /// volume or weight capacity would be exceeded. It is undone and remembered when the packer
        /// cannot place all items, and the search stops at a later group whose MinOrder is below
        /// that failure's. If no group was added, the original contents are repacked, and packed
        /// itself is returned when that repacking places fewer items.
        /// </summary>
        protected virtual PackedContainer ReviewPacking(List<PackageList> groups, List<int> packedIndexes, PackedContainer packed)
        {
            Container container = packed.Container;
            PackageList packedPackages = packed.Blocks.ExpandPackages();
            PackageList trial = packedPackages.Clone();
            PackedContainer best = null;
            PackageList lastFailed = null;
            for (int i = 0; i < groups.Count; i++)
            {
                if (packedIndexes.Contains(i))
                {
                    continue;
                }
                if (lastFailed != null && lastFailed.MinOrder > groups[i].MinOrder)
                {
                    break;
                }
                trial.AddQuantities(groups[i]);
                if (trial.TotalVolume > container.ValidCapacity || trial.TotalWeight > container.MaxLoad)
                {
                    trial.SubtractQuantities(groups[i]);
                }
                else
                {
                    PackedContainer result = PackPackages(container, trial);
                    // Each accepted group stays in trial, so later groups are tested together with
                    // every group already added.
                    if (result.Blocks.TotalNumber == trial.TotalNumber)
                    {
                        best = result;
                    }
                    else
                    {
                        trial.SubtractQuantities(groups[i]);
                        lastFailed = groups[i];
                    }
                }
            }
            if (best == null)
            {
                best = PackPackages(container, packedPackages);
                if (best.Blocks.TotalNumber < packedPackages.TotalNumber)
                {
                    best = packed;
                }
            }
            return best;
        }

        /// <summary>
        /// Picks the packer for this container, stores it in CurrentPacker, and runs it on a new
        /// context that carries LastPackage from the previously recorded container.
        /// </summary>
        private PackedContainer RunPacker(Container container, PackageList packages, bool secondTime)
        {
            CurrentPacker = GetPacker(container);
            PackingContext context = CreatePackingOperation(container, packages, LastPackage, CurrentPacker, PackOption, secondTime);
            return CurrentPacker.PackContainer(context);
        }

        /// <summary>
        /// Virtual hook; the base version builds a PackingContext from the container, the packages
        /// and the solver's current state.
        /// </summary>
        protected virtual PackingContext CreatePackingOperation(Container container, PackageList packages, Package lastPackage, IContainerPacker packer, LoadingOption option, bool secondTime)
        {
            return new PackingContext(container, packages, LastPackage, CurrentPacker, PackOption, secondTime);
        }

        /// <summary>
        /// Packs freely first, then uses FilterSuites to check whether any suite ended up
        /// incomplete; if none did, that first result stands. Otherwise the packages of the
        /// incomplete suites are removed from the packed contents and the reduced set is repacked.
        /// Suites formed from the unpacked packages of the highest sequence are then added back one
        /// whole suite item at a time. When an addition fails to pack, or exceeds capacity,
        /// PackPartialSuites looks for the largest number of sets that still fits.
        /// </summary>
        private PackedContainer PackWithSuites(Container container, PackageList packages, PackableItemList suiteItems)
        {
            PackedContainer result = RunPacker(container, packages.Clone(), false);
            PackageList packedPackages = result.Blocks.ExpandPackages();
            foreach (Package pkg in packedPackages.Where(x => !string.IsNullOrEmpty(x.SuiteName)).ToList())
            {
                Trace.TraceInformation(string.Format(ColumnKeys.StringTable.GetString(62522), pkg.SuiteName, pkg.Name, pkg.Quantity));
            }
            Dictionary<string, PackageList> incomplete = FilterSuites(packedPackages);
            if (incomplete == null || incomplete.Count == 0)
            {
                return result;
            }
            foreach (string key in incomplete.Keys)
            {
                packedPackages.SubtractQuantities(incomplete[key]);
            }
            packedPackages.RemoveEmpty();

            // rest is what the first run did not place, plus the incomplete suite parts just
            // removed.
            PackageList rest = packages.Clone();
            rest.SubtractQuantities(packedPackages);
            rest.RemoveEmpty();
            // Only packages of the highest sequence number among the rest are turned into suites,
            // and GetSuitesByPkgs strips their suite members from restTop.
            PackageList restTop = rest.GetPackagesBySequence(rest.MaxOrder);
            PackableItemList suites = GetSuitesByPkgs(ref restTop);

            result = RunPacker(container, packedPackages, false);
            packedPackages = result.Blocks.ExpandPackages();
            suites.SortBySequenceAndDimension();
            PackageList trial = packedPackages.Clone();
            foreach (PackableItem suite in suites)
            {
                PackageList suitePackages = suite.GetPackages();
                trial.MergeScaledPackages(suitePackages, suite.Quantity);
                if (trial.TotalVolume > container.ValidCapacity || trial.TotalWeight > container.MaxLoad)
                {
                    trial.SubtractScaledQuantities(suitePackages, suite.Quantity);
                    int fitCount;
                    PackedContainer partial = PackPartialSuites(container, trial, suite, out fitCount);
                    if (partial != null)
                    {
                        trial.AddQuantities(suite.ScalePackages(fitCount));
                        result = partial;
                    }
                    // After a capacity overflow the loop ends, so suites sorted after this one are
                    // not attempted.
                    break;
                }
                PackedContainer full = RunPacker(container, trial, false);
                if (full.Blocks.ExpandPackages().TotalNumber == trial.TotalNumber)
                {
                    result = full;
                }
                else
                {
                    trial.SubtractScaledQuantities(suitePackages, suite.Quantity);
                    int partialCount;
                    PackedContainer partial = PackPartialSuites(container, trial, suite, out partialCount);
                    if (partial != null)
                    {
                        trial.AddQuantities(suite.ScalePackages(partialCount));
                        result = partial;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Binary-searches how many sets of suite can be added to packages while the packer still
        /// places every item. high starts at one more than the sets that spare volume and weight
        /// allow, capped at the suite's Quantity, and is never tried itself; count keeps the
        /// largest size that packed fully. For example, Quantity 10 with room for 6 by volume and 8
        /// by weight gives high 7: 3 packs, 5 fails, 4 packs, and the search ends with count 4.
        /// When no size packs, the result is null and count stays 0.
        /// </summary>
        private PackedContainer PackPartialSuites(Container container, PackageList packages, PackableItem suite, out int count)
        {
            int high = Math.Min(suite.Quantity,
                Math.Min((int)((container.ValidCapacity - packages.TotalVolume) / suite.Volume),
                         (int)((container.MaxLoad - packages.TotalWeight) / suite.Weight)) + 1);
            count = 0;
            PackedContainer best = null;
            while (high - count > 1)
            {
                PackageList trial = packages.Clone();
                int middle = (high + count) / 2;
                trial.AddQuantities(suite.ScalePackages(middle));
                PackedContainer packed = RunPacker(container, trial, false);
                if (trial.TotalNumber == packed.Blocks.ExpandPackages().TotalNumber)
                {
                    count = middle;
                    best = packed;
                    if (count == suite.Quantity)
                    {
                        break;
                    }
                }
                else
                {
                    high = middle;
                }
            }
            return best;
        }

        /// <summary>
        /// Tries each package that has stock on its own, in list order, on a clone, and writes the
        /// remaining quantity back. Volumes, blocks and weight carry over from one package to the
        /// next whenever placement succeeds.
        /// </summary>
        private void FillPackages(Container container, ref VolumeList volumes, ref PackageList packages, ref BlockList blocks, ref float restWeight)
        {
            foreach (Package pkg in packages)
            {
                if (pkg.Quantity > 0)
                {
                    Package single = pkg.Clone();
                    FillPackage(container, ref volumes, ref single, ref blocks, ref restWeight);
                    pkg.Quantity = single.Quantity;
                }
            }
        }

        /// <summary>
        /// Packs one package into merged copies of the free volumes and commits the new volumes,
        /// blocks and weight only when at least one unit was placed; otherwise the caller's state
        /// is left untouched. For example, 10 units with 4 left over give placed 6 and pkg.Quantity
        /// 4.
        /// </summary>
        private void FillPackage(Container container, ref VolumeList volumes, ref Package pkg, ref BlockList blocks, ref float restWeight)
        {
            VolumeList trialVolumes = volumes.Clone();
            BlockList trialBlocks = blocks.Clone();
            float trialWeight = restWeight;
            var trial = new PackageList();
            trial.Add(pkg.Clone());
            trialVolumes = VolumeList.MergeGaps(trialVolumes);
            trial.SortBySequenceAndSize();
            LoadPlanner.PackPackages(ref trialVolumes, ref trial, ref trialBlocks, ref trialWeight, true, 7, true);
            int placed = pkg.Quantity - trial.TotalNumber;
            if (placed > 0)
            {
                volumes = trialVolumes;
                pkg.Quantity -= placed;
                blocks = trialBlocks;
                restWeight = trialWeight;
            }
        }

        #region Suites

        /// <summary>
        /// 制作套件信息
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, PackableItem> GetSuites()
        {
            // Groups clones of the order's suite members by suite name and turns each group into
            // one PackableItem describing a single set. The set count is the first member's
            // quantity divided by its QuantityInSuite using integer division, so 13 units at 3 per
            // set give 4 sets. PackSequence also comes from the first member, and each member's
            // quantity is then reset to its per-set count.
            var res = new Dictionary<string, PackableItem>();
            var pkgsList = new Dictionary<string, PackageList>();

            foreach (var o in OrderItems)
            {
                if (String.IsNullOrEmpty(o.SuiteName)) continue;
                var c = o.Clone();
                if (!(pkgsList.ContainsKey(o.SuiteName)))
                {
                    var s = new PackageList();
                    pkgsList.Add(c.SuiteName, s);
                }
                pkgsList[c.SuiteName].Add(c);
            }

            foreach (var key in pkgsList.Keys)
            {
                var st = new PackableItem(Guid.NewGuid());
                st.Name = key;
                st.SetPackages(pkgsList[key]);
                st.PackSequence = st.GetPackages()[0].PackSequence;
                st.Quantity = st.GetPackages()[0].Quantity / st.GetPackages()[0].QuantityInSuite;

                foreach (var o in st.GetPackages())
                {
                    o.Quantity = o.QuantityInSuite;
                }
                res.Add(key, st);
            }

            return res;
        }

        internal PackableItemList GetSuiteItems(PackageList pkgList)
        {
            // Works like GetSuites but on the given list. It skips members with zero quantity and
            // returns the items as a list instead of a dictionary keyed by name.
            var res = new PackableItemList();
            var pkgsList = new Dictionary<string, PackageList>();

            foreach (var o in pkgList)
            {
                if (o.Quantity == 0) continue;
                if (String.IsNullOrEmpty(o.SuiteName)) continue;
                if (!(pkgsList.ContainsKey(o.SuiteName)))
                {
                    pkgsList.Add(o.SuiteName, new PackageList());
                }
                pkgsList[o.SuiteName].Add(o.Clone());
            }

            foreach (var key in pkgsList.Keys)
            {
                var st = new PackableItem(Guid.NewGuid());
                st.Name = key;
                st.SetPackages(pkgsList[key]);
                st.PackSequence = st.GetPackages()[0].PackSequence;
                st.Quantity = st.GetPackages()[0].Quantity / st.GetPackages()[0].QuantityInSuite;

                foreach (var o in st.GetPackages())
                {
                    o.Quantity = o.QuantityInSuite;
                }
                res.Add(st);
            }

            return res;
        }

        /// <summary>
        /// package列表，把不同的套件拆开，作为一个套件
        /// </summary>
        /// <returns></returns>
        internal PackableItemList GetSuitesByPkgs(ref PackageList pkgList)
        {
            // Builds suite items like GetSuiteItems and also removes their contents from pkgList:
            // each item's per-set packages times its set count are subtracted, and emptied entries
            // are dropped. For example, if A is the first member with 7 units at 2 per set, the
            // count is 3 sets, so 6 of A are removed and 1 stays.
            var res = new PackableItemList();
            var pkgsList = new Dictionary<string, PackageList>();

            foreach (var o in pkgList)
            {
                if (o.Quantity == 0) continue;
                if (String.IsNullOrEmpty(o.SuiteName)) continue;
                var c = o.Clone();
                if (!(pkgsList.ContainsKey(o.SuiteName)))
                {
                    var s = new PackageList();
                    pkgsList.Add(c.SuiteName, s);
                }
                pkgsList[c.SuiteName].Add(c);
            }

            foreach (var key in pkgsList.Keys)
            {
                var st = new PackableItem(Guid.NewGuid());
                st.Name = key;
                st.SetPackages(pkgsList[key]);
                st.PackSequence = st.GetPackages()[0].PackSequence;
                st.Quantity = st.GetPackages()[0].Quantity / st.GetPackages()[0].QuantityInSuite;

                foreach (var o in st.GetPackages())
                {
                    o.Quantity = o.QuantityInSuite;
                }
                res.Add(st);

                // 处理套件中的package
                pkgList.SubtractScaledQuantities(st.GetPackages(), st.Quantity);
            }
            pkgList.RemoveEmpty();
            return res;
        }

        /// <summary>
        /// 从pkgs里面减去套件的内容
        /// </summary>
        /// <param name="pkgs"></param>
        /// <remarks>
        /// pkgs原来含有套件，这些套件在Suites里也有统计
        /// 在每次计算之前，需要从pkgs中减去Suites相应的量。
        /// </remarks>
        /// <returns></returns>
        protected Dictionary<string, PackageList> FilterSuites(PackageList pkgs)
        {
            // Groups the packed suite members by name and returns, keyed by suite name, the groups
            // that do not form whole sets. A group with fewer entries than its suite has members
            // is reported outright. Otherwise complete sets are the smallest quantity divided by
            // per-set count, capped at the suite's set count. For example, 2 A and 1 B per set
            // with 7 A and 3 B packed gives 3 sets and 1 spare A, so the group is reported. The
            // reported list holds the group's full packed quantities, not just the spare part.
            var pkgsList = new Dictionary<string, PackageList>();

            foreach (var o in pkgs)
            {
                if (String.IsNullOrEmpty(o.SuiteName)) continue;
                var c = o.Clone();
                if (!(pkgsList.ContainsKey(o.SuiteName)))
                {
                    var s = new PackageList();
                    pkgsList.Add(c.SuiteName, s);
                }
                pkgsList[c.SuiteName].Add(c);
            }

            var filterPkgs = new Dictionary<string, PackageList>();

            foreach (var key in pkgsList.Keys)
            {
                var pkgsInSuites = pkgsList[key].Clone();
                // Suites is indexed directly, so every suite name found here must have been in
                // OrderItems when the constructor built Suites.
                var suitesInSuites = Suites[key].GetPackages();
                // 需要匹配的Suite过多
                if (pkgsInSuites.Count < suitesInSuites.Count)
                {
                    filterPkgs.Add(key, pkgsList[key]);
                }
                else
                {
                    //根据最少材料进行分割
                    int q = Suites[key].Quantity;
                    foreach (var o in pkgsInSuites)
                        q = Math.Min(q, o.Quantity / o.QuantityInSuite);
                    // 更改pkg值
                    foreach (var o in pkgsInSuites)
                    {
                        o.Quantity -= q * o.QuantityInSuite;
                    }

                    if (pkgsInSuites.TotalNumber > 0)
                    {
                        filterPkgs.Add(key, pkgsList[key]);
                    }
                }
            }

            return filterPkgs;
        }

        #endregion Suites

        /// <summary>
        /// Starts from the sequential container packer and swaps in LayerPacker for high-low
        /// platform containers and MixedGroupPacker for pallet containers. The pallet check runs
        /// last, so it wins if both apply.
        /// </summary>
        private static IContainerPacker GetPacker(Container container)
        {
            IContainerPacker packer = new SequentialPacking.ContainerPacker();
            if (container is HighLowPlatformContainer)
            {
                packer = new LayerPacker();
            }
            if (container is PalletContainer)
            {
                packer = new MixedGroupPacker();
            }
            return packer;
        }

        /// <summary>
        /// 装入集装箱
        /// </summary>
        /// <param name="pckgs"></param>
        /// <param name="conts"></param>
        /// <returns></returns>
        internal PackedContainerList PackContainers(ref PackageList pckgs, ContainerList conts)
        {
            // Walks the containers in the given order, using each entry once, and packs a clone of
            // the packages still available. Whatever was placed is subtracted from pckgs, which
            // the caller sees through ref. The loop stops early once nothing is left, and
            // containers that yield no blocks are not added.
            var pc = new PackedContainerList();
            foreach (Container c in conts)
            {
                if (pckgs.TotalNumber == 0) break;
                var l = pckgs.GetAvailablePackages().Clone();
                var p = PackIntoContainer(c, l);
                if (p != null && p.Blocks != null && p.Blocks.Count > 0)
                {
                    pckgs.SubtractQuantities(p.Blocks.ExpandPackages());
                    pc.Add(p);
                }
            }
            return pc;
        }

        internal virtual PackageList FlattenPackages(PackedContainerList containers)
        {
            // Sums the expanded contents of every container into one list, merging quantities
            // through AddQuantities.
            var packages = new PackageList();
            foreach (PackedContainer packed in containers)
            {
                packages.AddQuantities(packed.Blocks.ExpandPackages());
            }
            return packages;
        }

        internal void FillPadding()
        {
            // Spends the padding packages on the free space of the results in order, stopping once
            // none remain.
            if (RestSource.TotalNumber > 0)
            {
                foreach (PackedContainer packed in Results)
                {
                    if (RestSource.TotalNumber <= 0)
                    {
                        return;
                    }
                    PackedContainer current = packed;
                    // RestSource is passed by ref, so quantities placed here are taken off the
                    // solver's padding list directly.
                    FillRestVolumes(ref current, ref RestSource);
                }
            }
        }

        private void FillRestVolumes(ref PackedContainer packed, ref PackageList packages)
        {
            // Fills the container's leftover volumes with the given packages and writes the new
            // blocks and volumes back. For a volume container, the left and right volumes are
            // added as well when TopFill or SideFill is set. The weight budget is the container's
            // MaxLoad minus its current content weight.
            VolumeList volumes = packed.RestVolumes;
            if (volumes == null)
            {
                return;
            }
            PackingContext.SetPreOccupiedVolumes(packed.Container.PreOccupiedVolumes.Clone());
            var volumeContainer = packed as PackedVolumeContainer;
            if (volumeContainer != null)
            {
                if (PackOption.TopFill && volumeContainer.GetLeftVolumes() != null && volumeContainer.GetLeftVolumes().Count > 0)
                {
                    // AddRange extends packed.RestVolumes itself, since volumes refers to that
                    // same list.
                    volumes.AddRange(volumeContainer.GetLeftVolumes());
                }
                if (PackOption.SideFill && volumeContainer.GetRightVolumes() != null && volumeContainer.GetRightVolumes().Count > 0)
                {
                    volumes.AddRange(volumeContainer.GetRightVolumes());
                }
            }
            BlockList blocks = packed.Blocks;
            float restWeight = packed.Container.MaxLoad - packed.ContentWeight;
            if (packages.TotalNumber > 0)
            {
                FillPackages(packed.Container, ref volumes, ref packages, ref blocks, ref restWeight);
            }
            // Sections are cleared and statistics recomputed after the block list has been
            // replaced.
            packed.Sections.Clear();
            packed.Blocks = blocks;
            packed.RestVolumes = volumes;
            packed.UpdateStatistics();
        }

        internal void CenterPallets()
        {
            // Calls CenterPallet only on results whose container is a pallet; other containers are
            // left as they are.
            foreach (PackedContainer packed in Results)
            {
                if (packed.Container is PalletContainer)
                {
                    packed.CenterPallet();
                }
            }
        }

        internal void PreferUnitLoad()
        {
            // When PreferUnit is set, runs a VolumePacker as a further report writer over this
            // same solver state.
            if (PackOption.PreferUnit)
            {
                IReportWriter writer = new VolumePacker();
                writer.WriteReport(this);
            }
        }
    }
}
