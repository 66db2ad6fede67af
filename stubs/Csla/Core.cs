// Stand-in for the CSLA .NET framework: core contracts, written from the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Csla
{
    /// <summary>
    /// How a registered property relates to its owner.
    /// </summary>
    public enum RelationshipTypes
    {
        None,
        Child
    }
}

namespace Csla.Core
{
    /// <summary>
    /// A registered (managed) property.
    /// </summary>
    public interface IPropertyInfo
    {
        string Name { get; }
        string FriendlyName { get; }
        Type Type { get; }
        object DefaultValue { get; }
        RelationshipTypes RelationshipType { get; }
    }

    /// <summary>
    /// Turns rule checking off and on, and runs all rules.
    /// </summary>
    public interface ICheckRules
    {
        void SuppressRuleChecking();
        void ResumeRuleChecking();
        void CheckRules();
    }

    /// <summary>
    /// An object that is saved as part of a parent: business objects and their lists.
    /// </summary>
    public interface IEditableBusinessObject : INotifyPropertyChanged
    {
        bool IsNew { get; }
        bool IsDirty { get; }
        bool IsValid { get; }
        bool IsDeleted { get; }
        event EventHandler<ChildChangedEventArgs> ChildChanged;
        void SetParent(object parent);
    }

    /// <summary>
    /// Tells a parent that one of its children, or a child of those, has changed.
    /// </summary>
    public class ChildChangedEventArgs : EventArgs
    {
        public ChildChangedEventArgs(object childObject, PropertyChangedEventArgs propertyArgs, ListChangedEventArgs listArgs)
        {
            ChildObject = childObject;
            PropertyChangedArgs = propertyArgs;
            ListChangedArgs = listArgs;
        }

        public object ChildObject { get; }
        public PropertyChangedEventArgs PropertyChangedArgs { get; }
        public ListChangedEventArgs ListChangedArgs { get; }
    }

    /// <summary>
    /// A list that travels with its business object.
    /// </summary>
    [Serializable]
    public class MobileList<T> : List<T>
    {
        public MobileList()
        {
        }

        public MobileList(IEnumerable<T> items) : base(items)
        {
        }
    }

    /// <summary>
    /// Saves the child objects and child lists held in an object's managed properties.
    /// </summary>
    public class FieldDataManager
    {
        private readonly Func<IEnumerable<object>> _children;

        internal FieldDataManager(Func<IEnumerable<object>> children)
        {
            _children = children;
        }

        /// <summary>
        /// Inserts, updates or deletes each child through the data portal, handing it the
        /// parameters (usually the parent).
        /// </summary>
        public void UpdateChildren(params object[] parameters)
        {
            foreach (var child in _children())
            {
                DataPortal.UpdateChild(child, parameters);
            }
        }
    }
}

namespace Csla.Serialization
{
    /// <summary>
    /// Marks the namespace; serialization itself is the runtime's [Serializable].
    /// </summary>
    internal static class SerializationNamespace
    {
    }
}

namespace Csla.Serialization.Mobile
{
    internal static class MobileNamespace
    {
    }
}
