/*
 * Builds block layouts of cuboids inside a volume, provides the measures used to choose between
 * layouts, and defines the tree of package groups that a chain of group rules produces. PackVolume
 * uses FindBestCounts to decide how many of up to two cuboid variants fit side by side across X.
 * PackTwoCuboids or PackSingleCuboid then lays those rows along Z, limited by a beltStretch
 * budget. GetLoadingRate and IsBetterBlockList compare finished block lists. EnvelopeSearchResult
 * splits a package list by each rule's key in turn, and PackageGroupList holds and prunes those
 * nodes.
 */
using System;
using LoadMaster.Compute.BaseType;
using System.Collections.Generic;
using GroupCollections;
using MixPallets;

namespace BlockFitting
{
    internal class BlockPacker
    {
        /// <summary>
        /// Slack added before truncating or comparing float sizes, so a ratio such as 1200/400 that
        /// lands just under 3 still counts as 3, and a sum equal to a limit is not rejected because
        /// of rounding.
        /// </summary>
        private const float TOLERANCE = 0.0001f;

        #region Private Methods
        /// <summary>
        /// Returns an empty list when beltStretch is below 1, when the package cannot load into the
        /// envelope, or when the package offers neither one nor two cuboids for use. Counts across
        /// X are whole cuboids within Envelope.XSize, and Envelope.ZSize is the length the rows may
        /// use.
        /// </summary>
        internal static BlockList PackVolume(Volume Envelope, Package p, int beltStretch)
        {
            BlockList bl = new BlockList();
            if (beltStretch < 1 || !Envelope.CanLoadInto(p, true))
            {
                return bl;
            }
            // With two variants, both are mixed only if each one fits the envelope; otherwise only
            // the one that fits is packed, and if neither fits the list stays empty.
            if (p.CuboidsForUse.Count == 2)
            {
                Cuboid c = p.CuboidsForUse[0];
                Cuboid d = p.CuboidsForUse[1];
                if (Envelope.HasAtLeastSizeOf(c) && Envelope.HasAtLeastSizeOf(d))
                {
                    int i = 0, j = 0;
                    // Example: XSize 1200 with widths 500 and 350 gives i = 1 and j = 2, which
                    // fills exactly 1200.
                    FindBestCounts(Envelope.XSize, c.XSize, d.XSize, ref i, ref j);
                    bl = PackTwoCuboids(Envelope.ZSize, c, i, d, j, beltStretch);
                }
                else if (Envelope.HasAtLeastSizeOf(c))
                {
                    // Example: XSize 1200 and c.XSize 400 give 3.0001, which truncates to 3
                    // cuboids across.
                    int i = (int)(Envelope.XSize / c.XSize + TOLERANCE);
                    bl = PackSingleCuboid(Envelope.ZSize, c, i, beltStretch);
                }
                else if (Envelope.HasAtLeastSizeOf(d))
                {
                    int j = (int)(Envelope.XSize / d.XSize + TOLERANCE);
                    bl = PackSingleCuboid(Envelope.ZSize, d, j, beltStretch);
                }
            }
            else if (p.CuboidsForUse.Count == 1)
            {
                int j = (int)(Envelope.XSize / p.CuboidsForUse[0].XSize + TOLERANCE);
                bl = PackSingleCuboid(Envelope.ZSize, p.CuboidsForUse[0], j, beltStretch);
            }
            return bl;
        }
        #region Blocks
        /// <summary>
        /// Falls back to a single-variant pack when either count is zero, so PackMixedLayers only
        /// ever receives two nonzero counts.
        /// </summary>
        internal static BlockList PackTwoCuboids(float zLen, Cuboid c1, int n1, Cuboid c2, int n2, int beltStretch)
        {
            BlockList bl = new BlockList();
            if (n1 == 0)
            {
                bl = PackSingleCuboid(zLen, c2, n2, beltStretch);
            }
            else if (n2 == 0)
            {
                bl = PackSingleCuboid(zLen, c1, n1, beltStretch);
            }
            else
            {
                bl = PackMixedLayers(zLen, c1, n1, c2, n2, beltStretch);
            }
            return bl;
        }
        /// <summary>
        /// Grows two rows along Z in turns, extending whichever row is shorter when it can, and charges
        /// each new row its full width count against beltStretch. A row grows while it stays
        /// within zLength, so a row that exactly reaches zLength is still added.
        /// </summary>
        internal static BlockList PackMixedLayers(float zLength, Cuboid c1, int n1, Cuboid c2, int n2, int beltStretch)
        {
            BlockList bl = new BlockList();
            float c1Length = 0, c2Length = 0;
            int c1CuboIDNum = 0, c2CuboIDNum = 0;
            while (true)
            {
                // On a tie, including the start at zero, the c2 row goes first. Example with
                // zLength 1000, c1 ZSize 300 and n1 2, c2 ZSize 400 and n2 3, and a large
                // beltStretch: c2 reaches 400, then c1 300, c1 600, c2 800 and c1 900, after which
                // neither row fits. The result is 3 c1 and 2 c2 cuboids along Z.
                if (c2Length > c1Length)
                {
                    if (beltStretch >= n1 && (c1Length + c1.ZSize <= zLength + TOLERANCE))
                    {
                        c1CuboIDNum++;
                        c1Length += c1.ZSize;
                        beltStretch -= n1;
                        continue;
                    }
                }
                else
                {
                    if (beltStretch >= n2 && (c2Length + c2.ZSize <= zLength + TOLERANCE))
                    {
                        c2CuboIDNum++;
                        c2Length += c2.ZSize;
                        beltStretch -= n2;
                        continue;
                    }
                }
                // When the row whose turn it is can no longer grow, the other row is tried; the
                // loop stops only when neither row can grow.
                if (beltStretch >= n1 && (c1Length + c1.ZSize <= zLength + TOLERANCE))
                {
                    c1CuboIDNum++;
                    c1Length += c1.ZSize;
                    beltStretch -= n1;
                    continue;
                }
                if (beltStretch >= n2 && (c2Length + c2.ZSize <= zLength + TOLERANCE))
                {
                    c2CuboIDNum++;
                    c2Length += c2.ZSize;
                    beltStretch -= n2;
                    continue;
                }
                break;
            }
            // The c2 block gets b1.XSize as its first position argument, where b1 gets 0, so the
            // two rows lie side by side across X. If there are no c1 rows, the c2 block starts at
            // 0.
            float totalLength = 0;
            if (c1CuboIDNum > 0)
            {
                Block b1 = new Block(c1, n1, 1, c1CuboIDNum, 0f, 0f, 0f);
                bl.Add(b1);
                totalLength += b1.XSize;
            }
            if (c2CuboIDNum > 0)
            {
                Block b2 = new Block(c2, n2, 1, c2CuboIDNum, totalLength, 0, 0);
                bl.Add(b2);
            }
            return bl;
        }
        internal static BlockList PackSingleCuboid(float zLength, Cuboid c, int n, int beltStretch)
        {
            BlockList bl = new BlockList();
            float pos = 0;
            // beltStretch / n is integer division, so the count is the smaller of the rows that
            // fit in zLength and the rows the budget pays for. Example: zLength 1000, ZSize 300,
            // beltStretch 10 and n 3 give min(3.33, 3), which is 3.
            int cuboIDNum = (int)Math.Min((zLength / c.ZSize + TOLERANCE), (beltStretch / n));
            if (cuboIDNum > 0)
            {
                Block b = new Block(c, n, 1, cuboIDNum, 0f, 0f, 0f);
                bl.Add(b);

                beltStretch -= b.CuboidNum;

                pos += b.ZSize;
                zLength -= b.ZSize;
            }
            else
            {
                // When that minimum is 0, one block is still returned, with beltStretch passed
                // where n is passed above and 1 as the last count.
                Block b = new Block(c, beltStretch, 1, 1, 0, 0, pos);
                bl.Add(b);
            }
            return bl;
        }
        #endregion

        /// <summary>
        /// This function uses brute force method to find mount of each types of cuboids, in order to
        /// find out best filling method.
        /// </summary>
        internal static void FindBestCounts(float capacityZ, float cxSize, float czSize, ref int mount1, ref int mount2)
        {
            // PackVolume passes the envelope's X size as capacityZ. Each fill count is the largest
            // number of copies of one size that fit on their own.
            int fillNum1 = (int)(capacityZ / cxSize + TOLERANCE);
            int fillNum2 = (int)(capacityZ / czSize + TOLERANCE);
            float maxZ = 0;

            // Every pair (i, j) is tried, and the inner loop breaks once the sum exceeds the
            // capacity, since a larger j only makes it grow. Only a strictly larger sum replaces
            // the best, so among equal fills the smallest i wins. If nothing above 0 fits, mount1
            // and mount2 keep their incoming values.
            for (int i = 0; i <= fillNum1; i++)
            {
                for (int j = 0; j <= fillNum2; j++)
                {
                    float temp = i * cxSize + j * czSize;
                    if (temp > capacityZ + TOLERANCE)
                    {
                        break;
                    }
                    if (temp > maxZ + TOLERANCE)
                    {
                        maxZ = temp;
                        mount1 = i;
                        mount2 = j;
                    }
                }
            }
        }

        #region Helper methods
        /// <summary>
        /// Compares the first two entries of each package's AllCuboids pairwise and returns the
        /// best footprint ratio, or 0 if either list is empty. Example: 400 by 600 against 400 by
        /// 300 gives 400*300 / (400*600) = 0.5.
        /// </summary>
        internal static float MaxSimilarity(Package ck, Package gk)
        {
            float ret = 0;
            int ckMax = Math.Min(2, ck.AllCuboids.Count);
            int gkMax = Math.Min(2, gk.AllCuboids.Count);
            for (int i = 0; i < ckMax; i++)
            {
                Cuboid ckCuboid = ck.AllCuboids[i];
                for (int j = 0; j < gkMax; j++)
                {
                    Cuboid gkCuboid = gk.AllCuboids[j];
                    float iou = GetIoU(ckCuboid, gkCuboid);
                    if (iou > ret + 1e-06f)
                    {
                        ret = iou;
                    }
                }
            }
            return ret;
        }
        private static float GetIoU(Cuboid n, Cuboid m)
        {
            // Divides the area both footprints share when they are placed at the same corner by
            // the area of the smallest rectangle enclosing both. The result is 1 for identical X
            // and Z sizes and falls as they differ. FitRatio and RectFitRatio apply the same
            // formula to other inputs.
            return Math.Min(n.XSize, m.XSize) * Math.Min(n.ZSize, m.ZSize) / (Math.Max(n.XSize, m.XSize) * Math.Max(n.ZSize, m.ZSize));
        }
        internal static float FitRatio(Cuboid c, float x, float z)
        {
            return Math.Min(c.XSize, x) * Math.Min(c.ZSize, z) / (Math.Max(c.XSize, x) * Math.Max(c.ZSize, z));
        }
        internal static float RectFitRatio(float xn, float zn, float xm, float zm)
        {
            return Math.Min(xn, xm) * Math.Min(zn, zm) / (Math.Max(xn, xm) * Math.Max(zn, zm));
        }
        internal static Cuboid FindBestFitCuboid(NestedContainerPackage pl, BlockList bl)
        {
            Cuboid rp = null;
            float maxR = 0;
            float pX = bl.MaxXOccupied - bl.MinXOccupied;
            float pZ = bl.MaxZOccupied - bl.MinZOccupied;
            foreach (Cuboid p in pl.CuboidsForUse)
            {
                float r = FitRatio(p, pX, pZ);
                // Strictly greater, so the first of several equally good cuboids is kept. Null is
                // returned when CuboidsForUse is empty or no ratio is above 0.
                if (r > maxR)
                {
                    rp = p;
                    maxR = r;
                }
            }
            return rp;
        }

        internal static float GetLoadingRate(BlockList blocks, Volume envelope)
        {
            if (blocks == null || blocks.Count == 0)
                return 0;
            // Loaded volume divided by the envelope's X by Y section times the depth from its Z
            // start to the farthest occupied Z. Example: volume 2.4 in a 2 by 2 section occupied 1
            // deep gives 0.6.
            float loadRate = blocks.TotalVolume / (envelope.XSize * envelope.YSize * (blocks.MaxZOccupied - envelope.ZPos));
            return loadRate;
        }

        internal static bool IsBetterBlockList(BlockList newBlocks, BlockList bestBlocks, Volume envelope, PackageList pakcs)
        {
            // A new list holding exactly pakcs.TotalNumber beats an incomplete best outright.
            // Against a complete best, a new list with fewer packages loses. In the remaining
            // cases, the new loading rate must be higher by more than TOLERANCE.
            if (bestBlocks.TotalNumber == pakcs.TotalNumber)
            {
                if (newBlocks.TotalNumber < pakcs.TotalNumber)
                {
                    return false;
                }
                else if (GetLoadingRate(newBlocks, envelope) > GetLoadingRate(bestBlocks, envelope) + TOLERANCE)
                {
                    return true;
                }
                return false;
            }
            else if (newBlocks.TotalNumber == pakcs.TotalNumber)
            {
                return true;
            }
            else if (GetLoadingRate(newBlocks, envelope) > GetLoadingRate(bestBlocks, envelope) + TOLERANCE)
            {
                return true;
            }
            return false;
        }
        #endregion 

        #endregion
    }
}

namespace GroupCollections
{
    //存储每组的选箱结果
    internal class EnvelopeSearchResult
    {
        //装载方式
        private readonly PackageList packageList;

        /// <summary>
        /// When this is null, no grouping is done and the node has no child groups.
        /// </summary>
        private readonly GroupRule rule;

        //装载方式对应的选箱结果
        private PackageGroupList searchResults = new PackageGroupList();

        /// <summary>
        /// Static, so a single comparison is shared by every instance; it stays null until
        /// SetSortComparer is called.
        /// </summary>
        private static Comparison<EnvelopeSearchResult> sortComparer;

        internal PackageList GetPackages()
        {
            return packageList;
        }

        internal GroupRule GetRule()
        {
            return rule;
        }

        internal PackageGroupList GetChildGroups()
        {
            // Replaces a null stored by SetChildGroups with an empty list.
            if (searchResults == null)
                searchResults = new PackageGroupList();
            return searchResults;
        }

        internal void SetChildGroups(PackageGroupList value)
        {
            this.searchResults = value;
        }

        internal static Comparison<EnvelopeSearchResult> GetSortComparer()
        {
            return sortComparer;
        }

        internal static void SetSortComparer(Comparison<EnvelopeSearchResult> value)
        {
            sortComparer = value;
        }

        internal EnvelopeSearchResult(PackageList pList, GroupRule gRule)
        {
            packageList = pList;
            rule = gRule;
            // Grouping recurses one level per rule in the chain and stops where GetNextRule
            // returns null.
            if (gRule != null)
            {
                CreateByPacakgeGroupRule(pList,gRule);
            }
        }

        /// <summary>
        /// 根据装载方式和分组规则生成选箱参数
        /// </summary>
        /// <param name="packageList">装载方式</param>
        /// <param name="groupRule">分组规则</param>
        private void CreateByPacakgeGroupRule(PackageList packageList, GroupRule groupRule)
        {
            string propertyName = groupRule.GetGroupKey();
            // Each key becomes one child that holds that key's packages and is split again by the
            // next rule. Children follow the order of groups.Keys.
            var groups = packageList.GroupByProperty(propertyName);
            searchResults = new PackageGroupList();
            foreach (var t in groups.Keys)
            {
                searchResults.Add(new EnvelopeSearchResult(groups[t], groupRule.GetNextRule()));
            }
        }

        /// <summary>
        /// Returns the same packages and rule one level finer: the child groups are the children's
        /// own child groups, so a child that has none drops out. Below the last rule the result
        /// has no child groups.
        /// </summary>
        internal EnvelopeSearchResult Expand()
        {
            PackageGroupList finer = new PackageGroupList();
            foreach (EnvelopeSearchResult child in GetChildGroups())
            {
                finer.AddRange(child.GetChildGroups());
            }
            // The constructor regroups packageList by rule, and SetChildGroups then replaces those
            // children with the finer list.
            EnvelopeSearchResult expanded = new EnvelopeSearchResult(packageList, rule);
            expanded.SetChildGroups(finer);
            return expanded;
        }
    }
}

namespace GroupCollections
{
    internal class PackageGroupList : List<EnvelopeSearchResult>
    {
        /// <summary>
        /// Drops the groups that have no quantity left to pack.
        /// </summary>
        internal void Refresh()
        {
            RemoveAll(group => group.GetPackages().GetAvailablePackages().Count == 0);
        }

        /// <summary>
        /// Returns each group's package list, in the order of the groups.
        /// </summary>
        internal List<PackageList> GetPackageLists()
        {
            List<PackageList> packageLists = new List<PackageList>();
            foreach (EnvelopeSearchResult group in this)
            {
                packageLists.Add(group.GetPackages());
            }
            return packageLists;
        }

        /// <summary>
        /// Returns the group at the head of the list, which must not be empty.
        /// </summary>
        internal EnvelopeSearchResult GetFirstGroup()
        {
            return this[0];
        }
    }
}
