/*
 * Lists a company's container types as a CSLA editable root list of ContainerType children for the
 * signed-in user's company. GetContainerTypeList fetches it through the data portal, AddNewCore
 * lets bound grids add a fresh type, and saving runs DataPortal_Update, where CSLA inserts,
 * updates or deletes each child.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The container, platform and pallet types of the signed-in member's company.
    /// </summary>
    [Serializable]
    public class ContainerTypeList : BusinessBindingListBase<ContainerTypeList, ContainerType>
    {
        public static ContainerTypeList GetContainerTypeList()
        {
            return DataPortal.Fetch<ContainerTypeList>();
        }

        protected override object AddNewCore()
        {
            ContainerType containerType = ContainerType.NewContainerType();
            Add(containerType);
            return containerType;
        }

        private void DataPortal_Fetch()
        {
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            // List-change events are off while rows are loaded, so bound views get no event per
            // row; they are turned back on after the last row.
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (ContainerTypeDto dto in dalManager.GetProvider<IContainerTypeDal>().FetchList(subscribeId))
                {
                    Add(DataPortal.FetchChild<ContainerType>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }

        protected override void DataPortal_Update()
        {
            // Child_Update is the CSLA call that saves each child according to its new, changed or
            // deleted state.
            using (DalFactory.GetManager())
            {
                Child_Update();
            }
        }
    }
}
