/*
 * Lists a company's goods types as a CSLA editable root list of GoodsType children for the
 * signed-in user's company. It is fetched through the data portal from the goods-type provider and
 * saved by DataPortal_Update, which has CSLA insert, update or delete each child. Items added by
 * AddNewCore, by Add or during the fetch all pass through InsertItem.
 */
using System;
using Csla;
using Csla.Core;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The goods types of the signed-in member's company.
    /// </summary>
    [Serializable]
    public class GoodsTypeList : BusinessBindingListBase<GoodsTypeList, GoodsType>
    {
        public static GoodsTypeList GetGoodsTypeList()
        {
            return DataPortal.Fetch<GoodsTypeList>();
        }

        protected override object AddNewCore()
        {
            GoodsType goodsType = GoodsType.NewGoodsType();
            Add(goodsType);
            return goodsType;
        }

        /// <summary>
        /// A goods type joining the list is checked again, since its name must differ from the
        /// others'.
        /// </summary>
        protected override void InsertItem(int index, GoodsType item)
        {
            // The item is inserted first and its rules run after, so they run while it is already
            // in this list; this happens for every row of a fetch as well.
            base.InsertItem(index, item);
            ((ICheckRules)item).CheckRules();
        }

        private void DataPortal_Fetch()
        {
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (GoodsTypeDto dto in dalManager.GetProvider<IGoodsTypeDal>().FetchAll(subscribeId))
                {
                    Add(DataPortal.FetchChild<GoodsType>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }

        protected override void DataPortal_Update()
        {
            using (DalFactory.GetManager())
            {
                Child_Update();
            }
        }
    }
}
