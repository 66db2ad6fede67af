using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The blocks of a packed unit, in loading order.
    /// </summary>
    [Serializable]
    public class LoadBlockList : BusinessBindingListBase<LoadBlockList, LoadBlock>
    {
        private void Child_Fetch(Guid unitRef)
        {
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (LoadBlockDto dto in dalManager.GetProvider<ILoadBlockDal>().Fetch(unitRef))
                {
                    Add(DataPortal.FetchChild<LoadBlock>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// The highest top of the blocks.
        /// </summary>
        public float MaxYOccupied
        {
            get { return LoadBlockListExtension.MaxYOccupied(this); }
        }

        /// <summary>
        /// Numbers the blocks from 1 in their order.
        /// </summary>
        public void ResetBlockNo()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].BlockNo = i + 1;
            }
        }
    }
}
