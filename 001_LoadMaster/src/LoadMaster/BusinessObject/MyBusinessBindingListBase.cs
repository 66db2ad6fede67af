using System;
using Csla;
using Csla.Core;

namespace LoadMaster.BusinessObject
{
    /// <summary>
    /// An editable list whose removed children can be taken back before the list is saved.
    /// </summary>
    [Serializable]
    public abstract class MyBusinessBindingListBase<T, C> : BusinessBindingListBase<T, C>
        where T : MyBusinessBindingListBase<T, C>
        where C : IEditableBusinessObject
    {
        /// <summary>
        /// Moves a removed child back from the deleted list into the list.
        /// </summary>
        protected void UnDeleteChild(C child)
        {
            if (DeletedList.Remove(child))
            {
                Add(child);
            }
        }
    }
}
