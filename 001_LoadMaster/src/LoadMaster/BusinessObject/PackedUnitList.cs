/*
 * Loads the packed units of one task and stage: Child_Fetch asks the packed-unit provider for the
 * DTOs matching the task Guid and stage number, and turns each one into a PackedUnit child through
 * the data portal.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The packed units of one stage of a task's plan.
    /// </summary>
    [Serializable]
    public class PackedUnitList : BusinessBindingListBase<PackedUnitList, PackedUnit>
    {
        private void Child_Fetch(Guid taskRef, int loadStage)
        {
            // List-changed events are off while loading, so bound views get no event for each
            // added unit; they are turned back on at the end.
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (PackedUnitDto dto in dalManager.GetProvider<IPackedUnitDal>().Fetch(taskRef, loadStage))
                {
                    Add(DataPortal.FetchChild<PackedUnit>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }
    }
}
