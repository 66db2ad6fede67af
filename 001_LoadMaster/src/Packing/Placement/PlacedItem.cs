/*
 * Pairs a packable item with a box count and a layer index for one placement. The item is fixed at
 * construction, while Quantity and the layer start at 0 and are set afterwards.
 */
namespace Packing.Placement
{
    /// <summary>
    /// 零散商品，指小箱子里面剩余的商品
    /// </summary>
    internal class PlacedItem
    {
        #region 构造函数

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public PlacedItem(Packing.Items.PackableItem orderItem)
        {
            // The reference is kept rather than a copy, so later changes to the item show through
            // GetItem.
            item = orderItem;
        }

        #endregion

        #region 属性
        public Packing.Items.PackableItem GetItem()
        {
            return item;
        }//商品订单明细

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }//具体的箱数

        public int GetLayer()
        {
            return layer;
        }//包材种类索引
        public void SetLayer(int value) { layer = value; }


        #endregion

        #region 字段

        private readonly Packing.Items.PackableItem item;//商品订单明细
        private int quantity = 0;//具体的箱数
        private int layer = 0;//包材种类索引
        #endregion

    }

}
