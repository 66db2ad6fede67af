// Stand-in for the CSLA .NET framework: managed property registration.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Csla.Core;

namespace Csla
{
    /// <summary>
    /// A registered property of type T.
    /// </summary>
    public class PropertyInfo<T> : IPropertyInfo
    {
        private readonly T _defaultValue;

        public PropertyInfo(string name, string friendlyName, T defaultValue, bool hasDefault, RelationshipTypes relationship)
        {
            Name = name;
            FriendlyName = string.IsNullOrEmpty(friendlyName) ? name : friendlyName;
            RelationshipType = relationship;
            // Strings start empty rather than null unless a default is given.
            _defaultValue = hasDefault || typeof(T) != typeof(string) ? defaultValue : (T)(object)string.Empty;
        }

        public string Name { get; }
        public string FriendlyName { get; }
        public Type Type => typeof(T);
        public T DefaultValue => _defaultValue;
        object IPropertyInfo.DefaultValue => _defaultValue;
        public RelationshipTypes RelationshipType { get; }

        public override string ToString() => Name;
    }

    /// <summary>
    /// The properties registered per type, in registration order.
    /// </summary>
    internal static class PropertyRegistry
    {
        private static readonly Dictionary<Type, List<IPropertyInfo>> _byType = new Dictionary<Type, List<IPropertyInfo>>();

        internal static PropertyInfo<P> Register<T, P>(Expression<Func<T, object>> propertyLambda, string friendlyName, P defaultValue, bool hasDefault, RelationshipTypes relationship)
        {
            var info = new PropertyInfo<P>(MemberName(propertyLambda), friendlyName, defaultValue, hasDefault, relationship);
            lock (_byType)
            {
                if (!_byType.TryGetValue(typeof(T), out var list))
                    _byType[typeof(T)] = list = new List<IPropertyInfo>();
                list.Add(info);
            }
            return info;
        }

        /// <summary>
        /// The properties of a type and of its bases; the type's static fields are initialised
        /// first so that its registrations exist.
        /// </summary>
        internal static List<IPropertyInfo> For(Type type)
        {
            var result = new List<IPropertyInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                lock (_byType)
                {
                    if (_byType.TryGetValue(t, out var list))
                        result.AddRange(list);
                }
            }
            return result;
        }

        private static string MemberName<T>(Expression<Func<T, object>> lambda)
        {
            Expression body = lambda.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }
    }

    /// <summary>
    /// Field storage and property access shared by the business, read-only and command bases.
    /// </summary>
    [Serializable]
    public abstract class ManagedObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal bool HasValue(IPropertyInfo property) => _values.ContainsKey(property.Name);

        internal object RawValue(IPropertyInfo property)
        {
            return _values.TryGetValue(property.Name, out var value) ? value : property.DefaultValue;
        }

        internal void StoreValue(IPropertyInfo property, object value)
        {
            _values[property.Name] = value;
        }

        internal IEnumerable<object> StoredValues => _values.Values;

        protected P ReadProperty<P>(PropertyInfo<P> propertyInfo)
        {
            return (P)RawValue(propertyInfo);
        }

        protected virtual void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue)
        {
            StoreValue(propertyInfo, newValue);
        }

        protected P GetProperty<P>(PropertyInfo<P> propertyInfo)
        {
            // Returns the stored value, or the default, with no authorization check. CSLA's
            // GetProperty first asks CanReadProperty and gives the property's default instead of
            // the value when reading is denied.
            return ReadProperty(propertyInfo);
        }

        internal static V Convert<V>(object value)
        {
            if (value == null)
                return default(V);
            if (typeof(V).IsEnum)
                return (V)Enum.ToObject(typeof(V), value);
            if (value is V same)
                return same;
            var target = typeof(V).IsEnum ? Enum.GetUnderlyingType(typeof(V)) : typeof(V);
            return (V)System.Convert.ChangeType(value.GetType().IsEnum ? System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value, target);
        }
    }
}
