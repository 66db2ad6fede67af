// Stand-in for the CSLA .NET framework: editable, read-only and command objects, written from
// the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Csla.Core;
using Csla.Rules;

namespace Csla
{
    /// <summary>
    /// Property registration for the object type T.
    /// </summary>
    [Serializable]
    public abstract class ManagedObjectBase<T> : ManagedObject
    {
        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambda)
        {
            return PropertyRegistry.Register<T, P>(propertyLambda, null, default(P), false, RelationshipTypes.None);
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambda, string friendlyName, P defaultValue)
        {
            return PropertyRegistry.Register<T, P>(propertyLambda, friendlyName, defaultValue, true, RelationshipTypes.None);
        }

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambda, RelationshipTypes relationship)
        {
            return PropertyRegistry.Register<T, P>(propertyLambda, null, default(P), false, relationship);
        }
    }

    /// <summary>
    /// An editable object: managed properties, new/dirty/deleted/child state, rules, and saving
    /// through the data portal.
    /// </summary>
    [Serializable]
    public abstract class BusinessBase<T> : ManagedObjectBase<T>, IEditableBusinessObject, ICheckRules, IDataErrorInfo, IDeletableChild, ISavedState
        where T : BusinessBase<T>
    {
        private readonly BusinessRules _businessRules;
        private bool _isNew = true;
        private bool _isSelfDirty = true;
        private bool _isDeleted;
        private bool _isChild;
        private int _bypass;
        [NonSerialized]
        private object _parent;

        protected BusinessBase()
        {
            _businessRules = new BusinessRules(this, PropertyRegistry.For(GetType()));
            Initialize();
            // Runs for every new instance. CSLA runs AddBusinessRules once per type and shares the
            // result, so an override must not rely on instance fields.
            AddBusinessRules();
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [field: NonSerialized]
        public event EventHandler<ChildChangedEventArgs> ChildChanged;

        protected BusinessRules BusinessRules => _businessRules;

        public BrokenRulesCollection BrokenRulesCollection => _businessRules.BrokenRules;

        protected FieldDataManager FieldManager => new FieldDataManager(Children);

        protected object Parent => _parent;

        public bool IsNew => _isNew;
        public bool IsDeleted => _isDeleted;
        public bool IsChild => _isChild;
        public bool IsSelfDirty => _isSelfDirty;
        public virtual bool IsDirty => _isSelfDirty || Children().OfType<IEditableBusinessObject>().Any(c => c.IsDirty);
        public bool IsSelfValid => _businessRules.BrokenRules.ErrorCount == 0;
        public virtual bool IsValid => IsSelfValid && Children().OfType<IEditableBusinessObject>().All(c => c.IsValid);

        public virtual bool IsSavable
        {
            get
            {
                var action = IsDeleted ? AuthorizationActions.DeleteObject : IsNew ? AuthorizationActions.CreateObject : AuthorizationActions.EditObject;
                return IsDirty && (IsValid || IsDeleted) && BusinessRules.HasPermission(action, GetType());
            }
        }

        /// <summary>
        /// Within the using block, setting a property neither runs rules nor raises events; it
        /// still marks the object dirty.
        /// </summary>
        protected IDisposable BypassPropertyChecks
        {
            get
            {
                _bypass++;
                return new Scope(() => _bypass--);
            }
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void AddBusinessRules()
        {
        }

        /// <summary>
        /// There is no write authorization check here. CSLA throws a SecurityException when the
        /// user may not set the property.
        /// </summary>
        protected void SetProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            var oldValue = RawValue(propertyInfo);
            if (HasValue(propertyInfo) && Equals(oldValue, newValue))
                return;
            Unhook(oldValue);
            StoreValue(propertyInfo, newValue);
            Hook(newValue);
            _isSelfDirty = true;
            if (_bypass == 0)
            {
                _businessRules.CheckRules(propertyInfo);
                OnPropertyChanged(propertyInfo.Name);
            }
        }

        protected override void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            Unhook(RawValue(propertyInfo));
            StoreValue(propertyInfo, newValue);
            Hook(newValue);
        }

        protected V GetPropertyConvert<P, V>(PropertyInfo<P> propertyInfo)
        {
            return Convert<V>(RawValue(propertyInfo));
        }

        protected void SetPropertyConvert<P, V>(PropertyInfo<P> propertyInfo, V newValue)
        {
            SetProperty(propertyInfo, Convert<P>(newValue));
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called when a child, or a child of a child, changes; passes the news on to the parent.
        /// </summary>
        protected virtual void OnChildChanged(ChildChangedEventArgs e)
        {
            ChildChanged?.Invoke(this, e);
        }

        public void MarkAsChild() => _isChild = true;

        protected void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty();
        }

        protected void MarkOld()
        {
            _isNew = false;
            _isSelfDirty = false;
        }

        /// <summary>
        /// Raises no PropertyChanged; CSLA's MarkDirty raises it for an unnamed property unless
        /// told not to.
        /// </summary>
        protected void MarkDirty()
        {
            _isSelfDirty = true;
        }

        /// <summary>
        /// Marks a root object for deletion at its next save.
        /// </summary>
        public void Delete()
        {
            if (IsChild)
                throw new NotSupportedException("A child object is deleted by removing it from its parent.");
            MarkDeleted();
        }

        void IDeletableChild.MarkDeletedByParent() => MarkDeleted();

        internal void MarkDeleted()
        {
            _isDeleted = true;
            _isSelfDirty = true;
        }

        /// <summary>
        /// Takes back a deletion not yet saved.
        /// </summary>
        protected void UnDelete()
        {
            _isDeleted = false;
        }

        void ISavedState.MarkNew() => MarkNew();
        void ISavedState.MarkOld() => MarkOld();
        void ISavedState.MarkAsChild() => MarkAsChild();

        void IEditableBusinessObject.SetParent(object parent) => _parent = parent;

        /// <summary>
        /// Inserts, updates or deletes the object through the data portal and returns it.
        /// </summary>
        public virtual T Save()
        {
            if (IsChild)
                throw new NotSupportedException("A child object is saved through its parent.");
            if (!IsValid && !IsDeleted)
                throw new ValidationException("The object is not valid and cannot be saved: " + BrokenRulesCollection);
            if (!IsDirty)
                return (T)this;
            return DataPortal.Update((T)this);
        }

        protected virtual void DataPortal_Create()
        {
            BusinessRules.CheckRules();
        }

        protected virtual void Child_Create()
        {
            BusinessRules.CheckRules();
        }

        protected virtual void DataPortal_Insert()
        {
            throw new NotSupportedException("Insert is not implemented for " + GetType().Name);
        }

        protected virtual void DataPortal_Update()
        {
            throw new NotSupportedException("Update is not implemented for " + GetType().Name);
        }

        protected virtual void DataPortal_DeleteSelf()
        {
            throw new NotSupportedException("Delete is not implemented for " + GetType().Name);
        }

        void ICheckRules.SuppressRuleChecking() => _businessRules.SuppressRuleChecking = true;
        void ICheckRules.ResumeRuleChecking() => _businessRules.SuppressRuleChecking = false;
        void ICheckRules.CheckRules() => _businessRules.CheckRules();

        string IDataErrorInfo.Error => IsSelfValid ? string.Empty : BrokenRulesCollection.ToString();

        string IDataErrorInfo.this[string columnName] =>
            BrokenRulesCollection.FirstOrDefault(r => r.Property == columnName && r.Severity == RuleSeverity.Error)?.Description ?? string.Empty;

        internal IEnumerable<object> Children()
        {
            return StoredValues.Where(v => v is IEditableBusinessObject).ToList();
        }

        private void Hook(object value)
        {
            if (value is IEditableBusinessObject child)
            {
                child.SetParent(this);
                child.PropertyChanged += Child_PropertyChanged;
                child.ChildChanged += Child_ChildChanged;
            }
        }

        private void Unhook(object value)
        {
            if (value is IEditableBusinessObject child)
            {
                child.PropertyChanged -= Child_PropertyChanged;
                child.ChildChanged -= Child_ChildChanged;
            }
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnChildChanged(new ChildChangedEventArgs(sender, e, null));
        }

        private void Child_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            OnChildChanged(e);
        }

        private sealed class Scope : IDisposable
        {
            private Action _onDispose;

            internal Scope(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                _onDispose?.Invoke();
                _onDispose = null;
            }
        }
    }

    /// <summary>
    /// A read-only object loaded by the data portal.
    /// </summary>
    [Serializable]
    public abstract class ReadOnlyBase<T> : ManagedObjectBase<T> where T : ReadOnlyBase<T>
    {
    }

    /// <summary>
    /// A command run on the data portal through DataPortal_Execute.
    /// </summary>
    [Serializable]
    public abstract class CommandBase<T> : ManagedObjectBase<T> where T : CommandBase<T>
    {
        protected virtual void DataPortal_Execute()
        {
            throw new NotSupportedException("Execute is not implemented for " + GetType().Name);
        }
    }
}
