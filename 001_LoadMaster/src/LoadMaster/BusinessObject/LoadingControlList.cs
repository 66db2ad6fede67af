/*
 * Keeps a task's loading-rule objects together as a CSLA child list and fills it from storage.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The loading rules of a task, one per stage, in stage order.
    /// </summary>
    [Serializable]
    public class LoadingControlList : BusinessBindingListBase<LoadingControlList, LoadingControl>
    {
        private void Child_Fetch(Guid taskRef)
        {
            // List-change events are turned off while rows are added and turned back on
            // afterwards, so bound views see no event for each row.
            RaiseListChangedEvents = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (LoadingOptionsDto dto in dalManager.GetProvider<ILoadingOptionsDal>().FetchList(taskRef))
                {
                    Add(DataPortal.FetchChild<LoadingControl>(dto));
                }
            }
            RaiseListChangedEvents = true;
        }
    }
}
