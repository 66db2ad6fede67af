/*
 * Fetches the read-only list of loading task rows for the current user. The static getter goes
 * through the data portal, and the fetch turns the user name into a subscription id and adds each
 * row the DAL returns for it.
 */
using System;
using Csla;
using LoadMaster.DataAccess;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// The loading tasks of the signed-in member's company: name, kind and dates of each.
    /// </summary>
    [Serializable]
    public class LoadingTaskList : ReadOnlyListBase<LoadingTaskList, LoadingTaskDto>
    {
        public static LoadingTaskList GetLoadingTaskList()
        {
            return DataPortal.Fetch<LoadingTaskList>();
        }

        private void DataPortal_Fetch()
        {
            Guid subscribeId = GetSubscribeIDCommand.GetSubscribeId(ApplicationContext.User.Identity.Name);
            // Add is refused while the list is read-only, so the list is unlocked only around the
            // loop.
            IsReadOnly = false;
            using (IDalManager dalManager = DalFactory.GetManager())
            {
                foreach (LoadingTaskDto dto in dalManager.GetProvider<ILoadingTaskDal>().Fetch(subscribeId))
                {
                    Add(dto);
                }
            }
            IsReadOnly = true;
        }
    }
}
