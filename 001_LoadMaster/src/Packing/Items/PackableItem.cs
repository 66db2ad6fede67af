/*
 * Models one order line as a quantity of a unit made of packages, and carries the sequence,
 * priority, padding flag and sort key that the packing code reads and writes. Unit volume and
 * weight are summed from its PackageList, and the totals multiply them by Quantity. Equality and
 * hash use only the Guid, so clones compare equal to their originals, which list lookups rely on.
 * Ordering goes through IComparable on SortKey with a small tolerance.
 */
using System;
using LoadMaster.Compute;
using LoadMaster.Compute.BaseType;

namespace Packing.Items
{
    /// <summary>    
    /// 可按特定方式堆积的货物类型（1个物品所需的箱子数）

    /// </summary>

    internal class PackableItem : IOrderItem, IComparable
    {

        /// <summary>    默认构造函数 </summary>

        /// <param name="soItemId">商品的唯一码, 同Order Item Id</param>

        public PackableItem(Guid soItemId)
        {
            id = soItemId;
            // Starts with an empty PackageList, so until packages are set, Volume and Weight read
            // 0 and CanFitIn returns true.
            SetPackages(new PackageList());
        }

        public PackageList GetPackages()
        {
            return packages;
        }
        public void SetPackages(PackageList value) { packages = value; }

        public int PackSequence
        {
            get
            {
                return packSequence;
            }
            set { packSequence = value; }
        }//装箱顺序
        /// <summary>
        /// This is a per-unit value, not multiplied by Quantity.
        /// </summary>
        public float Volume { get { return GetPackages().TotalVolume; } }//体积

        public float Weight { get { return GetPackages().TotalWeight; } }//重量

        public float TotalVolume { get { return Volume * Quantity; } }//总体积

        public float TotalWeight { get { return Weight * Quantity; } }//总重量

        public Guid ID
        {
            get { return id; }
        }//商品明细的id
        public string Name
        {
            get { return name; }
            set { name = value; }
        }//名称

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }//数量

        public double SortKey
        {
            get
            {
                return sortKey;
            }
            set { sortKey = value; }
        }//排序关键字，大的在装箱的优先级大

        public int PackPriority
        {
            get
            {
                return packPriority;
            }
            set { packPriority = value; }
        }//级别，必须装的

        public bool IsPadding
        {
            get
            {
                return isPadding;
            }
            set { isPadding = value; }
        }//最后补充的商品

        public string GroupName
        {
            get
            {
                return groupName;
            }
            set { groupName = value; }
        }//分组名称
       int IComparable.CompareTo(object obj)
        {
            // This is the comparison List.Sort uses when PackableItemList orders its items.
            return CompareSortKey((PackableItem)obj);
        }

        public IOrderItem GetClone()
        {
            return CloneItem();
        }

        public PackableItem CloneItem()
        {
            // MemberwiseClone makes a shallow copy. Value fields are copied, but packages, name
            // and groupName refer to the original's objects, and the shared id keeps the copy
            // equal to the original.
            return (PackableItem)MemberwiseClone();
        }


        public override bool Equals(Object obj)
        {
            PackableItem other = obj as PackableItem;
            if (other == null)
                return false;
            else
                return id == other.ID;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }


        public int CompareSortKey(PackableItem other)
        {
            double difference = SortKey - other.SortKey;
            // Keys closer than about 0.0001 count as equal and return 0.
            if (difference > 0.00009999999747378752)
            {
                return 1;
            }
            else if (difference < -0.00009999999747378752)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取数量成倍数的新货品
        /// </summary>
        internal PackageList ScalePackages(int factor)
        {
            PackageList result = new PackageList();
            foreach (Package package in GetPackages())
            {
                // Each package is cloned before it is scaled, so this item's own counts are
                // untouched. A factor of 3 turns a package quantity of 2 into 6.
                Package scaled = package.Clone();
                scaled.Quantity *= factor;
                result.Add(scaled);
            }
            return result;
        }


        internal bool CanFitIn(ContainerList containers)
        {
            foreach (Package package in GetPackages())
            {
                // Returns false at the first package that does not fit, so every package must fit.
                if (!package.CanFitIn(containers))
                    return false;
            }
            return true;
        }

        #region 字段

        private readonly Guid id;       //商品的唯一码，根据订单明细ID或货品型号规格具备唯一性；

        private PackageList packages;         //组成这种商品所需要包材类型及数量

        private int packSequence = 0;//装箱顺序

        private string name;            //商品名称

        private int quantity;                 //商品数量

        private double sortKey;                  //排序关键字

        private int packPriority = 0;                //装箱优先级

        private bool isPadding = false;           //是否为补充货

        private string groupName;           //组名

        #endregion
    }

}
