using System;
using Csla.Serialization;
using Csla;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// creates a new PackingGoods
    /// </summary>
    [Serializable]
    public class PackingGoodsCreator : ReadOnlyBase<PackingGoodsCreator>
    {
        /// <summary>
        /// Registered through CSLA so the value travels with the object through the data portal;
        /// the setter is private and only the fetch fills it.
        /// </summary>
        public static readonly PropertyInfo<PackingGoods> ResultProperty = RegisterProperty<PackingGoods>(c => c.Result);

        public PackingGoods Result
        {
            get { return GetProperty<PackingGoods>(ResultProperty); }
            private set { LoadProperty<PackingGoods>(ResultProperty, value); }
        }

        /// <summary>
        /// get  PackingGoodsCreator
        /// </summary>
        /// <param name="callback">
        /// callback for get PackingGoodsCreator
        /// </param>
        public static void GetPackingGoodsCreator(EventHandler<DataPortalResult<PackingGoodsCreator>> callback)
        {
            DataPortal.BeginFetch<PackingGoodsCreator>(callback);
        }

        /// <summary>
        /// get  PackingGoodsCreator
        /// </summary>
        /// <returns>
        /// new instance of PackingGoodsCreator
        /// </returns>
        public static PackingGoodsCreator GetPackingGoodsCreator()
        {
            // Synchronous twin of the callback overload; both end in DataPortal_Fetch, which
            // builds a fresh child rather than reading storage.
            return DataPortal.Fetch<PackingGoodsCreator>();
        }

        void DataPortal_Fetch()
        {
            // Created as a child so the goods can later be added to a list without being treated
            // as a root object.
            Result = DataPortal.CreateChild<PackingGoods>();
        }
    }
}
