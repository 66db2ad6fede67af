using System;
using System.Collections.Generic;
using Csla;
using Csla.Serialization;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// the list of PackingGoods
    /// </summary>
    [Serializable]
    public class PackingGoodsList : MyBusinessBindingListBase<PackingGoodsList, PackingGoods>
    {
        /// <summary>
        /// Get default new PackingGoods name
        /// </summary>
        /// <returns>the default name</returns>
        public string GetDefaultName()
        {
            // Numbering starts at 1, so an empty list or one with no numbered names yields "新品-1".
            int curNumber = 1;

            foreach (PackingGoods packingGoods in this)
            {
                // Only the text between the first and second dash is read; "新品-3-a" counts as 3,
                // while a name with no dash or a non-numeric part is skipped.
                string[] splitResult = packingGoods.Name.Split('-');
                if (splitResult.Length > 1)
                {
                    int tempNO = 0;
                    if (int.TryParse(splitResult[1], out tempNO))
                    {
                        // Takes the highest number plus one, not the count, so gaps stay open:
                        // names 1 and 5 give 6. A name numbered int.MaxValue overflows here and
                        // wraps unless the build checks arithmetic.
                        curNumber = Math.Max(tempNO + 1, curNumber);
                    }
                }
            }

            // The prefix is fixed and not localized, so the parsing above only recognises names
            // that use a dash the same way.
            return "新品-" + curNumber.ToString();
        }

        #region defined as the data portal operation methods

        /// <summary>
        /// Called by Csla framwork before a new PackingGoods object is inserted into
        ///     a business object.
        /// </summary>
        /// <remarks>
        /// <para>
        ///     By implementing AddNewCore you can insert additional behavior
        ///     when a new item is added to your list. For example, you might
        ///     create a task-focused item and know how to initialize it based on
        ///     data that's already in your business object. You could implement
        ///     this method to create the task-focused item and return it to the
        ///     list.
        /// </para><para>
        ///     If you don't override this method, the base DataPortal will create a new
        ///     default
        ///     PackingGoods object and add that into our list.
        /// </para>
        /// </remarks>
        protected override object AddNewCore()
        {
            PackingGoods packinfGoods = PackingGoods.CreateNewPackingGoods();
            // Each item added through the binding list gets a colour from the first twelve entries
            // of the palette, so neighbouring goods may share a colour.
            packinfGoods.GColor = RandomColor.GetIntColor();
            // The item is added here, so callers of AddNew must not add it again.
            this.Add(packinfGoods);
            return packinfGoods;
        }

        /// <summary>
        /// fetching child data
        /// </summary>
        /// <param name="taskRef">
        /// parent taskRef
        /// </param>
        private void Child_Fetch(Guid taskRef)
        {
            // The manager is disposed at the end of the fetch, so every item must be read inside
            // this block.
            using (IDalManager dalManager = LoadMaster.DataAccess.DalFactory.GetManager())
            {
                IEnumerable<PackingGoodsDto> dtoList = dalManager.GetProvider<IPackingGoodsDal>().Fetch(taskRef);
                foreach (PackingGoodsDto packingGoodsDto in dtoList)
                {
                    // Each row becomes a child fetched from its DTO, so loaded items start out
                    // unchanged rather than new.
                    this.Add(DataPortal.FetchChild<PackingGoods>(packingGoodsDto));
                }
            }          
        }
        #endregion

        #region Global and common methods

        /// <summary>
        /// 1. if contion the pg allready deleted, only undete the item;
        /// 2. if not deleted, we add the item.
        /// </summary>
        /// <param name="pg">PackingGood</param>
        public void RestoreADeletedItem(PackingGoods pg)
        {
            // A deleted child is brought back from the deleted list instead of being added again;
            // adding it would make it count as a new insert.
            if (ContainsDeleted(pg))
            {
                this.UnDeleteChild(pg);
                // The item's own deleted flag is cleared as well, so both the list and the item
                // agree that it is live.
                pg.RestoreDelete();
            }
            else
            {
                this.Add(pg);
            }
        }

        /// <summary>
        /// to dtos
        /// </summary>
        /// <returns>dtos</returns>
        internal IEnumerable<PackingGoodsDto> ToDtoData()
        {
            List<PackingGoodsDto> list = new List<PackingGoodsDto>();

            foreach (PackingGoods tempPackingGoods in this)
            {
                list.Add(tempPackingGoods.ToDtoData());
            }

            // Returned as an array so later changes to the list do not alter the result.
            return list.ToArray();
        }

        /// <summary>
        /// get data
        /// </summary>
        /// <param name="packingGoodsList">
        /// data
        /// </param>
        internal void GetData(IEnumerable<PackingGoodsDto> packingGoodsList)
        {
            // Change notifications are held back while items are added in bulk; an exception in
            // the loop leaves them switched off.
            this.RaiseListChangedEvents = false;
            foreach (PackingGoodsDto data in packingGoodsList)
            {
                // Items are built as new empty objects and filled from DTOs, so they count as new
                // inserts, unlike the ones Child_Fetch loads.
                PackingGoods pg = PackingGoods.CreateNewEmptyObj();
                pg.GetData(data);
                Add(pg);
            }

            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
