/*
 * A list of sections with totals over its members, compactness-based ordering and splitting, and
 * conversion of the whole list into one block stack along Z or into a package list.
 */
using System.Collections.Generic;

namespace LoadMaster.Compute.BaseType
{
    /// <summary>
    /// 块段序列类
    /// </summary>
    public class SectionList : List<Section>
    {
        /// <summary>
        /// 取得块段序列总体长度,块段的总体长度指的是块段序列的排列方向(堆叠方向)上的长度
        /// </summary>
        public float TotalLength
        {
            get
            {
                float total = 0;
                foreach (Section sct in this)
                {
                    // Sums each section's length along its own stacking direction; an empty list
                    // gives 0.
                    total += sct.Length;
                }
                return total;
            }
        }

        /// <summary>
        /// 取得块段序列总体积
        /// </summary>
        public float TotalVolume
        {
            get
            {
                float total = 0;
                foreach (Section sct in this)
                {
                    // Counts packed block volume, not the resident capacity of each section.
                    total += sct.InnerBlocks.TotalVolume;
                }
                return total;
            }
        }

        /// <summary>
        /// 取得块段序列总重量
        /// </summary>
        public float TotalWeight
        {
            get
            {
                float total = 0;
                foreach (Section sct in this)
                {
                    total += sct.Weight;
                }
                return total;
            }
        }

        /// <summary>
        /// 按成块度从大到小对块段组合序列进行排序
        /// </summary>
        internal void SortByCompactness()
        {
            foreach (Section sct in this)
            {
                // Negating the key makes the ascending Sort put the most compact first, e.g. 0.9
                // and 0.7 become -0.9 and -0.7. List.Sort is unstable, so sections whose keys are
                // within 0.0001 may come out in any order.
                sct.SortKey = -sct.Compactness;
            }
            Sort();
        }

        /// <summary>
        /// 克隆一个块段列表
        /// </summary>
        public SectionList Clone()
        {
            SectionList newsectionList = new SectionList();
            foreach (Section block in this)
            {
                newsectionList.Add(block.Clone());
            }
            return newsectionList;
        }

        /// <summary>
        /// 依据成块度划分优质块段和劣质块段
        /// </summary>
        internal static void SplitByCompactness(SectionList sectList, ref SectionList earlierTeams, ref SectionList laterTeams, float comp)
        {
            // Compactness equal to comp goes to earlierTeams; both lists are appended to, not
            // cleared, and receive the same Section objects.
            foreach (Section sct in sectList)
            {
                if (sct.Compactness >= comp)
                {
                    earlierTeams.Add(sct);
                }
                else
                {
                    laterTeams.Add(sct);
                }
            }
        }

        /// <summary>
        /// 获得块段组合的内部所有物品长方体序列，块段沿Z方向依次排列
        /// </summary>
        /// <param name="startPos">第一个块段在Z方向上的起始坐标</param>
        internal BlockList GetInnerBlocks(float startPos)
        {
            BlockList result = new BlockList();
            float pos = startPos;
            for (int i = 0; i < this.Count; i++)
            {
                // Blocks come from InnerBlocks.Clone(), and every move below is made on those.
                BlockList blocks = this[i].InnerBlocks.Clone();
                foreach (Block b in blocks)
                {
                    b.SetStackLevel(i);
                    // First moves blocks to coordinates relative to the section's resident corner,
                    // then shifts them along Z to the current stacking position; stack level is
                    // the section's index.
                    b.Translate(-this[i].Resident.XPos, -this[i].Resident.YPos, -this[i].Resident.ZPos);
                    b.Translate(0, 0, pos);
                }
                result.AddRange(blocks);
                // The next section starts at the highest Z reached so far, e.g. startPos 0 and a
                // first section spanning 0 to 1200 put the second at 1200; an empty list returns
                // an empty BlockList.
                pos = result.MaxZOccupied;
            }
            return result;
        }

        /// <summary>
        /// 取得块段序列的装入顺序包装表
        /// </summary>
        internal PackageList GetPackages()
        {
            PackageList result = new PackageList();
            foreach (Section sect in this)
            {
                result.AddQuantities(sect.InnerBlocks.ToPackageList());
            }
            return result;
        }
    }
}
