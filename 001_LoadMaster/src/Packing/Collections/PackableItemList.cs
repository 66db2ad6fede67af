/*
 * A list of packable items that adds the totals, filters and orderings a packing run uses. Totals
 * and sequence bounds are recomputed by walking the list on each call. Sorting writes a SortKey on
 * each item and then calls List.Sort, which compares items by that key. IndexOf and Remove match
 * items by ID through PackableItem.Equals. The filters return new lists holding the same item
 * objects, while CloneAll returns copies.
 */
using System;
using System.Collections.Generic;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;

namespace Packing.Collections
{
    /// <summary>

    ///多种商品的集合
    /// </summary>

    internal class PackableItemList : List<Packing.Items.PackableItem>
    {
        /// <summary>
        /// 按照装箱顺序的最大值
        /// </summary>
        public int MaxPackSequence()
        {
            // Starting from int.MinValue means an empty list returns int.MinValue rather than
            // failing.
            int max = int.MinValue;
            foreach (Packing.Items.PackableItem item in this)
            {
                max = Math.Max(max, item.PackSequence);
            }
            return max;
        }

        public int MinPackSequence()
        {
            // As in MaxPackSequence, an empty list returns int.MaxValue.
            int min = int.MaxValue;
            foreach (Packing.Items.PackableItem item in this)
            {
                min = Math.Min(min, item.PackSequence);
            }
            return min;
        }

        public int TotalQuantity()
        {
            int total = 0;
            foreach (Packing.Items.PackableItem item in this)
            {
                total += item.Quantity;
            }
            return total;
        }
        
        public float TotalVolume
        {
            get
            {
                float total = 0.0f;
                foreach (Packing.Items.PackableItem item in this)
                {
                    total += item.TotalVolume;
                }
                return total;
            }
        }//总体积

        public float TotalWeight
        {
            get
            {
                float total = 0.0f;
                foreach (Packing.Items.PackableItem item in this)
                {
                    total += item.TotalWeight;
                }
                return total;
            }
        }//总重量


        /// <summary>
        /// 减去集合，本集合中保留剩余的商品数量
        /// </summary>
        /// <param name="removed">被减掉的商品集合</param>
        internal void SubtractQuantities(PackableItemList removed)
        {
            foreach (Packing.Items.PackableItem item in removed)
            {
                // IndexOf compares IDs, so a clone from CloneAll matches its original here. Only
                // the first entry with that ID is reduced, and IDs not held in this list are
                // ignored.
                int index = IndexOf(item);
                if (index >= 0)
                {
                    // No lower bound is applied, so subtracting more than is held leaves a
                    // negative Quantity.
                    this[index].Quantity -= item.Quantity;
                }
            }
        }
        /// <summary>
        ///返回本集合中的商品，只返回装箱顺序为指定值的商品。
        /// </summary>
        /// <param name="sequence">装箱顺序</param>
        internal PackableItemList SelectBySequence(int sequence)
        {
            PackableItemList result = new PackableItemList();
            foreach (Packing.Items.PackableItem item in this)
            {
                // Items whose Quantity is 0 or below are left out even when their sequence
                // matches.
                if (item.Quantity > 0 && item.PackSequence == sequence)
                {
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// 按照合理装箱顺序，体积从大到下下的排序
        /// </summary>
        internal void SortByVolume()
        {
            //按照合理装箱顺序，体积从大到下下的排序
            foreach (Packing.Items.PackableItem item in this)
            {
                // The key is minus the total volume because Sort orders ascending. Volume 2 ×
                // quantity 3 gives -6 and volume 5 × quantity 1 gives -5, so the first item sorts
                // ahead.
                item.SortKey = -item.Volume * item.Quantity;
            }
            // List.Sort is not stable, so items whose keys are within the comparison tolerance may
            // end up in any order.
            Sort();
        }

        /// <summary>
        /// 按照合理装箱顺序，商品最大维度尺寸从大到下下的排序
        /// </summary>
        internal void SortBySequenceAndDimension()
        {
            foreach (Packing.Items.PackableItem item in this)
            {
                float maxDimension = 0;
                foreach (Package package in item.GetPackages())
                {
                    maxDimension = Math.Max(maxDimension, package.MaxDimention);
                }
                // The sequence dominates while the largest dimension stays under 100000. Sequence
                // 2 with dimension 50 gives -200050 and sequence 1 with dimension 80 gives
                // -100080, so higher sequences come first, and within one sequence larger
                // dimensions come first.
                item.SortKey = -item.PackSequence * 100000f - maxDimension;

            }
            Sort();
        }

        /// <summary>
        /// 分出能放入目标箱型的商品
        /// </summary>
        internal static void SplitByFit(ContainerList containers, PackableItemList items, out PackableItemList unfitItems, out PackableItemList fitItems)
        {
            unfitItems = new PackableItemList();
            fitItems = new PackableItemList();
            foreach (Packing.Items.PackableItem item in items)
            {
                // Each item goes into exactly one of the two lists, and input order is kept.
                if (item.CanFitIn(containers))
                {
                    fitItems.Add(item);
                }
                else
                {
                    unfitItems.Add(item);
                }
            }
        }

        /// <summary>
        /// 在商品组中分出最后补充的商品
        /// </summary>
        internal static void ExtractPadding(ref PackableItemList items, out PackableItemList paddingItems)
        {
            paddingItems = new PackableItemList();
            foreach (Packing.Items.PackableItem item in items)
            {
                if (item.IsPadding)
                {
                    paddingItems.Add(item);
                }
            }
            // Removal runs in a second pass because removing from the list while enumerating it
            // would throw.
            foreach (Packing.Items.PackableItem padding in paddingItems)
            {
                items.Remove(padding);
            }
        }

        /// <summary>
        /// 生成复制项
        /// </summary>
        internal PackableItemList CloneAll()
        {
            PackableItemList result = new PackableItemList();
            foreach (Packing.Items.PackableItem item in this)
            {
                // Quantity and SortKey become independent in each copy, but the PackageList object
                // is still shared with the original.
                result.Add(item.CloneItem());
            }
            return result;
        }

        /// <summary>
        /// 找出装箱数量大于0的商品
        /// </summary> 
        internal PackableItemList NonEmpty()
        {
            PackableItemList result = new PackableItemList();
            foreach (Packing.Items.PackableItem item in this)
            {
                if (item.Quantity > 0)
                {
                    result.Add(item);
                }
            }
            return result;
        }
    }

}
