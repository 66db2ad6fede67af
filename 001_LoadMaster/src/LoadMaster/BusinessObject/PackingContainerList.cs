/*
 * Loads the containers of one task and stage: Child_Fetch asks the container provider for the DTOs
 * matching the task Guid and stage number, and turns each one into a PackingContainer child
 * through the data portal.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The containers of one stage of a task.
    /// </summary>
    [Serializable]
    public class PackingContainerList : BusinessBindingListBase<PackingContainerList, PackingContainer>
    {
        private void Child_Fetch(Guid taskRef, int loadStage)
        {
            // List-changed events are off during the bulk add, so bound views are not notified
            // once for each container; they are turned back on after loading.
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (PackingContainerDto dto in dalManager.GetProvider<IPackingContainerDal>().Fetch(taskRef, loadStage))
                {
                    Add(DataPortal.FetchChild<PackingContainer>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }
    }
}
