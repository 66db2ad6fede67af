// Stand-in for the CSLA .NET framework: editable and read-only lists, written from the
// project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csla.Core;

namespace Csla
{
    /// <summary>
    /// An editable list of child objects for Windows Forms binding. Removed children that were
    /// already stored are kept in DeletedList until the list is saved.
    /// </summary>
    [Serializable]
    public abstract class BusinessBindingListBase<T, C> : BindingList<C>, IEditableBusinessObject, ISavedState
        where T : BusinessBindingListBase<T, C>
        where C : IEditableBusinessObject
    {
        private readonly List<C> _deletedList = new List<C>();
        [NonSerialized]
        private object _parent;
        private bool _isChild;

        protected BusinessBindingListBase()
        {
            AllowNew = true;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [field: NonSerialized]
        public event EventHandler<ChildChangedEventArgs> ChildChanged;

        protected List<C> DeletedList => _deletedList;

        protected object Parent => _parent;

        public bool IsNew => false;
        public bool IsDeleted => false;
        public bool IsChild => _isChild;
        public bool IsDirty => _deletedList.Count > 0 || this.Any(c => c.IsDirty);
        public bool IsValid => this.All(c => c.IsValid);
        public bool IsSavable => IsDirty && IsValid;

        public bool ContainsDeleted(C item) => _deletedList.Contains(item);

        protected void MarkAsChild() => _isChild = true;

        void ISavedState.MarkAsChild() => _isChild = true;
        void ISavedState.MarkNew() { }
        void ISavedState.MarkOld() { }

        void IEditableBusinessObject.SetParent(object parent) => _parent = parent;

        protected override void InsertItem(int index, C item)
        {
            item.SetParent(this);
            item.PropertyChanged += Item_PropertyChanged;
            item.ChildChanged += Item_ChildChanged;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            C item = this[index];
            item.PropertyChanged -= Item_PropertyChanged;
            item.ChildChanged -= Item_ChildChanged;
            if (item is IDeletableChild deletable)
                deletable.MarkDeletedByParent();
            if (!item.IsNew)
                _deletedList.Add(item);
            base.RemoveItem(index);
        }

        /// <summary>
        /// Unlike BindingList.SetItem, which raises one ItemChanged, this raises ItemDeleted then
        /// ItemAdded, and the replaced child goes to DeletedList when it is not new.
        /// </summary>
        protected override void SetItem(int index, C item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        /// <summary>
        /// BindingList.ClearItems raises a single Reset; this raises one ItemDeleted per child, and
        /// every child that is not new goes to DeletedList.
        /// </summary>
        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(0);
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            if (RaiseListChangedEvents)
                ChildChanged?.Invoke(this, new ChildChangedEventArgs(this, null, e));
        }

        /// <summary>
        /// Saves a root list through the data portal and returns it.
        /// </summary>
        public virtual T Save()
        {
            if (IsChild)
                throw new NotSupportedException("A child list is saved through its parent.");
            if (!IsValid)
                throw new Rules.ValidationException("The list holds objects that are not valid.");
            return DataPortal.Update((T)this);
        }

        protected virtual void Child_Create()
        {
        }

        protected virtual void DataPortal_Update()
        {
            Child_Update();
        }

        /// <summary>
        /// Deletes the removed children, then inserts or updates the others, handing each the
        /// parameters.
        /// </summary>
        protected virtual void Child_Update(params object[] parameters)
        {
            var raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                foreach (var child in _deletedList)
                    DataPortal.UpdateChild(child, parameters);
                _deletedList.Clear();
                foreach (var child in this.ToList())
                    if (child.IsDirty)
                        DataPortal.UpdateChild(child, parameters);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ChildChanged?.Invoke(this, new ChildChangedEventArgs(sender, e, null));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDirty)));
        }

        private void Item_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            ChildChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// A list of read-only items; it can be changed only while IsReadOnly is false.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyListBase<T, C> : BindingList<C> where T : ReadOnlyListBase<T, C>
    {
        protected ReadOnlyListBase()
        {
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;
        }

        protected bool IsReadOnly { get; set; } = true;

        protected override void InsertItem(int index, C item)
        {
            if (IsReadOnly)
                throw new NotSupportedException("The list is read-only.");
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (IsReadOnly)
                throw new NotSupportedException("The list is read-only.");
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, C item)
        {
            if (IsReadOnly)
                throw new NotSupportedException("The list is read-only.");
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            if (IsReadOnly)
                throw new NotSupportedException("The list is read-only.");
            base.ClearItems();
        }
    }

    /// <summary>
    /// A child that its parent list marks deleted when it is removed.
    /// </summary>
    internal interface IDeletableChild
    {
        void MarkDeletedByParent();
    }
}
