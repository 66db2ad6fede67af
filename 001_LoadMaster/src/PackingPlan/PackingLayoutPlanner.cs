/*
 * Groups packages into sets that can stand in for one another, then splits packed blocks back into
 * pieces for the real packages. The constructor groups the input with an equivalence test.
 * Packages whose non-supporting cuboids would stack above the height limit get single-member
 * groups of their own. Each group gets one representative whose Quantity is the group total.
 * Planning works with the representatives; SplitBlock, SplitBlocks and DistributeIntoContainers
 * map each representative block back onto the group's packages. They decrement the group packages'
 * Quantity values as cuboids are assigned, so later calls draw only what earlier calls left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadMaster.Compute.BaseType;

namespace PackingPlan
{
    class PackingLayoutPlanner
    {
        /// <summary>
        /// The equivalence test the groups were formed with; a result of 0 means two packages may
        /// share a group.
        /// </summary>
        private Comparison<Package> comparison;

        /// <summary>
        /// One entry per group, with Quantity set to the group's TotalNumber, so the planner sees a
        /// single package type covering the whole group.
        /// </summary>
        private readonly PackageList uniquePackages;
        /// <summary>
        /// Maps each group's key package to its members; SplitBlock finds a group through a block's
        /// PackageType, and member Quantity values are used up as blocks are split.
        /// </summary>
        private readonly Dictionary<Package, PackageList> packageGroups;
        public PackingLayoutPlanner(PackageList packages, Comparison<Package> comparison, float maxHeight)
        {
            this.comparison = comparison;
            List<PackageList> groups = GroupByComparison(packages, comparison);
            packageGroups = new Dictionary<Package, PackageList>();

            PackageList overHeightPackages = new PackageList();
            foreach (PackageList group in groups)
            {
                // A package with a non-supporting cuboid whose full stack exceeds maxHeight is
                // taken out of its group here and gets a group of its own below, so it is never
                // merged with others.
                IEnumerable<Package> matches = group.Where(d => this.IsOverHeightUnsupported(d, maxHeight));
                overHeightPackages.AddRange(matches);
                group.RemoveAll(d => matches.Contains(d));
                if (group.Count > 0)
                {
                    // The first remaining member becomes the key; a group emptied by the removal
                    // above gets no entry.
                    PackageGroups().Add(group[0], group);
                }
            }
            uniquePackages = new PackageList();
            foreach (Package package in PackageGroups().Keys)
            {
                Package representative = package.Clone();
                representative.Quantity = PackageGroups()[package].TotalNumber;
                UniquePackages().Add(representative);
            }
            foreach (Package package in overHeightPackages)
            {
                // Each set-aside package becomes a single-member group keyed by a clone, and the
                // unique list receives a further clone of that key.
                Package single = package.Clone();
                PackageGroups().Add(single, new PackageList { single });
                UniquePackages().Add(single.Clone());
            }
        }

        public PackageList UniquePackages()
        {
            return uniquePackages;
        }

        public Dictionary<Package, PackageList> PackageGroups()
        {
            return packageGroups;
        }

        /// <summary>
        /// The Compare methods are equality tests rather than orderings: 0 means same group, 1
        /// means not, which is all GroupByComparison checks.
        /// </summary>
        internal static int CompareById(Package first, Package second)
        {
            return (!first.ID.Equals(second.ID)) ? 1 : 0;
        }

        internal static int CompareByNameAndFit(Package first, Package second)
        {
            // Needs both the same name and a match under CompareFitRotated, so packages that test
            // always rejects never share a group here either.
            return (!(first.Name.Equals(second.Name) && CompareFitRotated(first, second) == 0)) ? 1 : 0;
        }

        internal static int CompareFitUnrotated(Package first, Package second)
        {
            // A package with a non-supporting cuboid, a suite name or the bottom-only flag matches
            // nothing, not even an identical package, so each such package is grouped alone.
            if (first.HasNonSupportingCuboid() || second.HasNonSupportingCuboid() || !string.IsNullOrEmpty(first.SuiteName) || !string.IsNullOrEmpty(second.SuiteName) || first.BottomOnly || second.BottomOnly)
            {
                return 1;
            }
            if (first.IsSameSpecification(second, false))
            {
                return 0;
            }
            return 1;
        }

        internal static int CompareFitRotated(Package first, Package second)
        {
            if (first.HasNonSupportingCuboid() || second.HasNonSupportingCuboid() || !string.IsNullOrEmpty(first.SuiteName) || !string.IsNullOrEmpty(second.SuiteName) || first.BottomOnly || second.BottomOnly)
            {
                return 1;
            }
            // Differs from CompareFitUnrotated only in passing true rather than false to
            // IsSameSpecification.
            if (first.IsSameSpecification(second, true))
            {
                return 0;
            }
            return 1;
        }

        internal static int CompareByFootprint(Package first, Package second)
        {
            // Length and width match when their absolute differences sum to under 1E-06; height is
            // not compared, so equal footprints of different heights group together.
            return (Math.Abs(first.Length - second.Length) + Math.Abs(first.Width - second.Width) < 1E-06f) ? 0 : 1;
        }

        internal static int CompareByGroupName(Package first, Package second)
        {
            return (!first.GroupName.Equals(second.GroupName)) ? 1 : 0;
        }

        internal static int CompareByPackSequence(Package first, Package second)
        {
            return (first.PackSequence != second.PackSequence) ? 1 : 0;
        }
        /// <summary>
        /// Unlike IsOverHeightUnsupported, this checks every cuboid, supporting or not, and allows
        /// 1E-05 above maxHeight; a cuboid's full stack height is MaxLayer times YSize.
        /// </summary>
        private bool AnyOverHeight(PackageList packages, float maxHeight)
        {
            foreach (Package package in packages)
            {
                foreach (Cuboid cuboid in package.CuboidsForUse)
                {
                    if (cuboid.MaxLayer * cuboid.YSize > maxHeight + 1E-05f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when a cuboid that cannot support others would rise strictly above maxHeight at its
        /// MaxLayer count; e.g. YSize 0.5 and MaxLayer 5 give 2.5, which exceeds a limit of 2.4.
        /// </summary>
        private bool IsOverHeightUnsupported(Package package, float maxHeight)
        {
            foreach (Cuboid cuboid in package.CuboidsForUse)
            {
                if (!cuboid.CanSupport && cuboid.YSize * cuboid.MaxLayer > maxHeight)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds groups in order of first appearance. The head of the working list becomes a
        /// group's first member, and every remaining package that compares equal to it joins. All
        /// of them are removed before the next pass. Members are tested only against the head, not
        /// against each other. An empty input gives no groups.
        /// </summary>
        internal static List<PackageList> GroupByComparison(PackageList packages, Comparison<Package> comparison)
        {
            PackageList list = packages.Clone();
            List<PackageList> groups = new List<PackageList>();
            while (list.Count > 0)
            {
                Package package = list[0];
                list.Remove(package);
                PackageList packageList = FindEquivalentPackages(list, package, comparison);
                foreach (Package item in packageList)
                {
                    list.Remove(item);
                }

                // The head goes back in front so the constructor uses it as the group key.
                packageList.Insert(0, package);
                groups.Add(packageList);
            }
            return groups;
        }

        internal static PackageList FindEquivalentPackages(PackageList packages, Package reference, Comparison<Package> comparison)
        {
            PackageList packageList = new PackageList();
            foreach (Package package in packages)
            {
                if (comparison(package, reference) == 0)
                {
                    packageList.Add(package);
                }
            }
            return packageList;
        }

        /// <summary>
        /// Orders each group's members with SortByHeight, which sets the order TakePackagesForCount
        /// draws them in.
        /// </summary>
        internal void ProcessAllGroups()
        {
            foreach (Package package in UniquePackages())
            {
                // The lookup uses UniquePackages entries, which are clones of the keys, so it
                // relies on Package equality matching a clone to its key.
                PackageGroups()[package].SortByHeight();
            }
        }

        /// <summary>
        /// Replaces one representative block with sub-blocks, each holding one real package's
        /// cuboids, in the block's fill order: Y fastest, then X, then layers.
        /// </summary>
        internal BlockList SplitBlock(Block block)
        {
            BlockList blockList = new BlockList();
            PackageList packageList = TakePackagesForCount(PackageGroups()[block.CuboidType.PackageType], block.CuboidNum);
            // No package in the group has Quantity left, so the block comes back as a clone.
            if (packageList.Count == 0)
            {
                blockList.Add(block.Clone());
                return blockList;
            }
            int packageIndex = 0;
            int startX = 0;
            int startY = 0;
            int startZ = 0;
            int placed = 0;
            // Charges cuboids one at a time to the current package and cuts a sub-block when that
            // package runs out or the last cuboid is reached. The packages taken are expected to
            // cover CuboidNum, since packageIndex moves past each exhausted one.
            for (int i = 0; i < block.CuboidNum; i++)
            {
                packageList[packageIndex].Quantity--;
                placed++;

                if (packageList[packageIndex].Quantity == 0)
                {
                    // Turns the count placed into the grid position of the next cuboid, from
                    // linear index layer*XNum*YNum + column*YNum + row; with XNum 2, YNum 3 and
                    // placed 8, that is layer 1, column 0, row 2.
                    int layer = placed / (block.XNum * block.YNum);
                    int column = (placed - layer * block.XNum * block.YNum) / block.YNum;
                    int row = placed - layer * block.XNum * block.YNum - column * block.YNum;
                    BlockList subBlocks = BuildSubBlocks(packageList[packageIndex], block, startX, startY, startZ, column, row, layer);
                    packageIndex++;
                    // The next package starts where this one ended.
                    startX = column;
                    startY = row;
                    startZ = layer;
                    foreach (Block subBlock in subBlocks)
                    {
                        subBlock.SetStackLevel(block.GetStackLevel());
                    }
                    blockList.AddRange(subBlocks);
                }
                else if (placed == block.CuboidNum)
                {
                    // The block ends before the current package runs out, so the package takes the
                    // rest of the block and keeps its leftover Quantity for later blocks.
                    int layer = placed / (block.XNum * block.YNum);
                    int column = (placed - layer * block.XNum * block.YNum) / block.YNum;
                    int row = placed - layer * block.XNum * block.YNum - column * block.YNum;
                    BlockList subBlocks = BuildSubBlocks(packageList[packageIndex], block, startX, startY, startZ, column, row, layer);
                    foreach (Block subBlock in subBlocks)
                    {
                        subBlock.SetStackLevel(block.GetStackLevel());
                    }
                    blockList.AddRange(subBlocks);
                }
            }
            return blockList;
        }

        /// <summary>
        /// For each group with more than one member, finds that key's blocks in every container and
        /// swaps them for per-package sub-blocks; quantities used in one container are gone for the
        /// next.
        /// </summary>
        internal void DistributeIntoContainers(PackedContainerList containers)
        {
            foreach (Package package in GetMultiPackageKeys(PackageGroups()))
            {
                foreach (PackedContainer pkContainer in containers)
                {
                    BlockList blockList = pkContainer.Blocks.SelectByPackage(package);
                    // Takes only enough packages to cover the cuboids in this container's blocks
                    // of that key.
                    PackageList pkList = TakePackagesForCount(PackageGroups()[package], blockList.TotalNumber);
                    ReplaceBlocks(pkContainer.Blocks, blockList, pkList);
                }
            }
        }

        internal BlockList SplitBlocks(BlockList blocks)
        {
            BlockList blockList = new BlockList();
            foreach (Block block in blocks)
            {
                BlockList collection = SplitBlock(block);
                blockList.AddRange(collection);
            }
            return blockList;
        }

        /// <summary>
        /// Collects packages with Quantity left, in group order, until their Quantities reach
        /// count; e.g. quantities 0, 3, 4, 5 and count 6 give the packages holding 3 and 4. If the
        /// group falls short, every package with Quantity left is returned. The entries are the
        /// group's own, so decrementing them uses up the group.
        /// </summary>
        private PackageList TakePackagesForCount(PackageList packages, int count)
        {
            PackageList packageList = new PackageList();
            foreach (Package package in packages)
            {
                if (package.Quantity > 0)
                {
                    packageList.Add(package);
                    count -= package.Quantity;
                    if (count <= 0)
                    {
                        break;
                    }
                }
            }
            return packageList;
        }

        /// <summary>
        /// Works like SplitBlock over several blocks, except packageIndex carries from block to
        /// block, so one package can span blocks, while the grid position restarts at each block.
        /// Sub-blocks go into allBlocks where their block sits, and the block is then removed.
        /// </summary>
        private void ReplaceBlocks(BlockList allBlocks, BlockList blocksToSplit, PackageList packages)
        {
            int packageIndex = 0;
            int placed = 0;

            foreach (Block block in blocksToSplit)
            {
                int startX = 0;
                int startY = 0;
                int startZ = 0;
                placed = 0;
                for (int j = 0; j < block.CuboidNum; j++)
                {
                    packages[packageIndex].Quantity--;
                    placed++;
                    if (packages[packageIndex].Quantity == 0)
                    {
                        int layer = placed / (block.XNum * block.YNum);
                        int column = (placed - layer * block.XNum * block.YNum) / block.YNum;
                        int row = placed - layer * block.XNum * block.YNum - column * block.YNum;
                        BlockList subBlocks = BuildSubBlocks(packages[packageIndex], block, startX, startY, startZ, column, row, layer);
                        packageIndex++;
                        startX = column;
                        startY = row;
                        startZ = layer;
                        // The index is looked up again because earlier insertions move the block;
                        // inserting there places these sub-blocks after those already added for it
                        // and before the block.
                        int index = allBlocks.IndexOf(block);
                        foreach (Block subBlock in subBlocks)
                        {
                            subBlock.SetStackLevel(block.GetStackLevel());
                        }
                        allBlocks.InsertRange(index, subBlocks);
                    }
                    else if (placed == block.CuboidNum)
                    {
                        int layer = placed / (block.XNum * block.YNum);
                        int column = (placed - layer * block.XNum * block.YNum) / block.YNum;
                        int row = placed - layer * block.XNum * block.YNum - column * block.YNum;
                        BlockList subBlocks = BuildSubBlocks(packages[packageIndex], block, startX, startY, startZ, column, row, layer);
                        int index = allBlocks.IndexOf(block);
                        foreach (Block subBlock in subBlocks)
                        {
                            subBlock.SetStackLevel(block.GetStackLevel());
                        }
                        allBlocks.InsertRange(index, subBlocks);
                    }
                }
                // The original is removed only after every one of its cuboids is covered by
                // inserted sub-blocks.
                allBlocks.Remove(block);
            }
        }

        /// <summary>
        /// Cuts the cuboids from linear index start up to end, exclusive, into rectangular blocks,
        /// in this order: the rest of a partial column, whole columns to the end of the layer,
        /// whole layers, whole columns of the end layer, then a partial column. Example: XNum 2,
        /// YNum 3, start (x 0, y 1, z 0), end (x 1, y 2, z 1) covers 10 cuboids as pieces of 2, 3,
        /// 3 and 2.
        /// </summary>
        private BlockList BuildSubBlocks(Package package, Block block, int startX, int startY, int startZ, int endX, int endY, int endZ)
        {
            BlockList blockList = new BlockList();
            // The package's cuboid with the same LocType as the block's cuboid type supplies the
            // sizes used to place each piece.
            Cuboid cuboid = package.CuboidsForUse.Find(a => a.LocType == block.CuboidType.LocType);
            int startIndex = startZ * block.YNum * block.XNum + startX * block.YNum + startY;
            int remaining = endZ * block.YNum * block.XNum + endX * block.YNum + endY - startIndex;
            if (startY > 0)
            {
                int count = Math.Min(block.YNum - startY, remaining);
                // Block takes counts along X, Y and Z, then a position offset from the block's
                // origin by grid index times cuboid size.
                Block part = new Block(cuboid, 1, count, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                blockList.Add(part);
                remaining -= part.CuboidNum;
                startY += count;
                AdvancePosition(block, ref startX, ref startY, ref startZ);
            }
            if (remaining == 0)
            {
                return blockList;
            }
            if (startX > 0)
            {
                // Whole columns left in this layer, capped by what remains; 0 means the rest fits
                // inside one column.
                int columns = Math.Min(remaining / block.YNum, block.XNum - startX);
                if (columns > 0)
                {
                    Block part = new Block(cuboid, columns, block.YNum, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                    blockList.Add(part);
                    remaining -= part.CuboidNum;
                    startX += columns;
                    AdvancePosition(block, ref startX, ref startY, ref startZ);
                    // Still in the same layer after the whole columns, so what remains lies in the
                    // next column.
                    if (startX != 0 && remaining > 0)
                    {
                        int count = remaining;
                        Block rest = new Block(cuboid, 1, count, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                        blockList.Add(rest);
                        remaining -= rest.CuboidNum;
                        startY += rest.CuboidNum;
                        AdvancePosition(block, ref startX, ref startY, ref startZ);
                    }
                }
                else
                {
                    // Fewer than YNum cuboids remain, so they fill part of the column at the
                    // current position.
                    int count = remaining;
                    Block part = new Block(cuboid, 1, count, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                    blockList.Add(part);
                    remaining -= part.CuboidNum;
                    startY += part.CuboidNum;
                    AdvancePosition(block, ref startX, ref startY, ref startZ);
                }
            }
            if (remaining == 0)
            {
                return blockList;
            }
            // Full layers between the current layer and the end layer, starting at x 0, y 0 of the
            // current layer.
            if (endZ - startZ > 0)
            {
                int layers = endZ - startZ;
                Block part = new Block(cuboid, block.XNum, block.YNum, layers, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                blockList.Add(part);
                remaining -= part.CuboidNum;
                startZ += part.ZNum;
            }
            if (remaining == 0)
            {
                return blockList;
            }
            // Whole columns at the start of the end layer.
            if (endX > 0)
            {
                Block part = new Block(cuboid, endX, block.YNum, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                blockList.Add(part);
                remaining -= part.CuboidNum;
                startX += part.XNum;
            }
            if (endY > 0)
            {
                Block part = new Block(cuboid, 1, endY, 1, block.XPos + startX * cuboid.XSize, block.YPos + startY * cuboid.YSize, block.ZPos + startZ * cuboid.ZSize);
                blockList.Add(part);
                remaining -= part.CuboidNum;
                startY += part.YNum;
            }
            return blockList;
        }

        /// <summary>
        /// Carries an index that reached the block's size into the next axis, Y into X and X into
        /// layers; e.g. with YNum 3, y 3 at x 1 becomes y 0 at x 2.
        /// </summary>
        private static void AdvancePosition(Block block, ref int x, ref int y, ref int z)
        {
            if (y == block.YNum)
            {
                y = 0;
                x++;
            }
            if (x == block.XNum)
            {
                x = 0;
                z++;
            }
        }

        /// <summary>
        /// Keys of groups with more than one member; DistributeIntoContainers skips single-member
        /// groups, leaving their blocks as they are.
        /// </summary>
        private PackageList GetMultiPackageKeys(Dictionary<Package, PackageList> groups)
        {
            PackageList packageList = new PackageList();
            foreach (Package package in groups.Keys)
            {
                if (groups[package].Count > 1)
                {
                    packageList.Add(package);
                }
            }
            return packageList;
        }
    }
}
