// Stand-in for the CSLA .NET framework: the data portal, run in the process. It finds the
// object's DataPortal_XYZ and Child_XYZ methods by name and argument types.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using Csla.Rules;

namespace Csla
{
    /// <summary>
    /// The state the data portal sets on the objects it handles.
    /// </summary>
    internal interface ISavedState
    {
        bool IsNew { get; }
        bool IsDeleted { get; }
        bool IsDirty { get; }
        void MarkNew();
        void MarkOld();
        void MarkAsChild();
    }

    /// <summary>
    /// The outcome of an asynchronous data portal call.
    /// </summary>
    public class DataPortalResult<T> : EventArgs
    {
        public DataPortalResult(T returnObject, Exception error, object userState)
        {
            Object = returnObject;
            Error = error;
            UserState = userState;
        }

        public T Object { get; }
        public Exception Error { get; }
        public object UserState { get; }
    }

    public static class DataPortal
    {
        private static readonly object[] NoArguments = new object[0];

        public static T Create<T>() => CreateCore<T>(NoArguments);
        public static T Create<T>(object criteria) => CreateCore<T>(new[] { criteria });
        public static T Fetch<T>() => FetchCore<T>(NoArguments);
        public static T Fetch<T>(object criteria) => FetchCore<T>(new[] { criteria });

        public static void BeginCreate<T>(EventHandler<DataPortalResult<T>> callback) => Begin(() => Create<T>(), callback);
        public static void BeginCreate<T>(object criteria, EventHandler<DataPortalResult<T>> callback) => Begin(() => Create<T>(criteria), callback);
        public static void BeginFetch<T>(EventHandler<DataPortalResult<T>> callback) => Begin(() => Fetch<T>(), callback);
        public static void BeginFetch<T>(object criteria, EventHandler<DataPortalResult<T>> callback) => Begin(() => Fetch<T>(criteria), callback);
        public static void BeginUpdate<T>(T obj, EventHandler<DataPortalResult<T>> callback) => Begin(() => Update(obj), callback);
        public static void BeginExecute<T>(T command, EventHandler<DataPortalResult<T>> callback) => Begin(() => Execute(command), callback);

        public static void BeginDelete<T>(object criteria, EventHandler<DataPortalResult<T>> callback)
        {
            Begin(() => { Delete<T>(criteria); return default(T); }, callback);
        }

        /// <summary>
        /// Inserts, updates or deletes a root object according to its state, or updates a root
        /// list, and returns it.
        /// </summary>
        public static T Update<T>(T obj)
        {
            if (obj is ISavedState state)
            {
                var action = state.IsDeleted ? AuthorizationActions.DeleteObject : state.IsNew ? AuthorizationActions.CreateObject : AuthorizationActions.EditObject;
                Demand(action, obj.GetType());
                if (state.IsDeleted)
                {
                    if (!state.IsNew)
                        Invoke(obj, "DataPortal_DeleteSelf", NoArguments);
                    state.MarkNew();
                }
                else if (state.IsNew)
                {
                    Invoke(obj, "DataPortal_Insert", NoArguments);
                    state.MarkOld();
                }
                else
                {
                    Invoke(obj, "DataPortal_Update", NoArguments);
                    state.MarkOld();
                }
            }
            else
            {
                Demand(AuthorizationActions.EditObject, obj.GetType());
                Invoke(obj, "DataPortal_Update", NoArguments);
            }
            // Returns the same instance it was given. CSLA by default saves a clone and returns
            // that, so code that keeps the old reference behaves differently.
            return obj;
        }

        public static void Delete<T>(object criteria)
        {
            Demand(AuthorizationActions.DeleteObject, typeof(T));
            Invoke(New<T>(), "DataPortal_Delete", new[] { criteria });
        }

        public static T Execute<T>(T command)
        {
            // There is no authorization check here. In CSLA a command goes through the update path
            // and needs EditObject permission.
            Invoke(command, "DataPortal_Execute", NoArguments);
            return command;
        }

        public static T CreateChild<T>(params object[] parameters)
        {
            Demand(AuthorizationActions.CreateObject, typeof(T));
            T obj = New<T>();
            if (obj is ISavedState state)
            {
                state.MarkAsChild();
                state.MarkNew();
            }
            Invoke(obj, "Child_Create", parameters);
            return obj;
        }

        public static T FetchChild<T>(params object[] parameters)
        {
            Demand(AuthorizationActions.GetObject, typeof(T));
            T obj = New<T>();
            (obj as ISavedState)?.MarkAsChild();
            Invoke(obj, "Child_Fetch", parameters);
            (obj as ISavedState)?.MarkOld();
            return obj;
        }

        /// <summary>
        /// Deletes, inserts or updates a child according to its state, handing it the
        /// parameters; a child list updates its own children.
        /// </summary>
        public static void UpdateChild(object child, params object[] parameters)
        {
            if (child is ISavedState state)
            {
                if (state.IsDeleted)
                {
                    Demand(AuthorizationActions.DeleteObject, child.GetType());
                    if (!state.IsNew)
                        Invoke(child, "Child_DeleteSelf", parameters);
                    state.MarkNew();
                }
                else if (state.IsNew)
                {
                    Demand(AuthorizationActions.CreateObject, child.GetType());
                    Invoke(child, "Child_Insert", parameters);
                    state.MarkOld();
                }
                else if (state.IsDirty)
                {
                    Demand(AuthorizationActions.EditObject, child.GetType());
                    Invoke(child, "Child_Update", parameters);
                    state.MarkOld();
                }
            }
            else
            {
                Invoke(child, "Child_Update", parameters);
            }
        }

        private static T CreateCore<T>(object[] criteria)
        {
            Demand(AuthorizationActions.CreateObject, typeof(T));
            T obj = New<T>();
            (obj as ISavedState)?.MarkNew();
            Invoke(obj, "DataPortal_Create", criteria);
            return obj;
        }

        private static T FetchCore<T>(object[] criteria)
        {
            Demand(AuthorizationActions.GetObject, typeof(T));
            T obj = New<T>();
            Invoke(obj, "DataPortal_Fetch", criteria);
            (obj as ISavedState)?.MarkOld();
            return obj;
        }

        private static void Demand(AuthorizationActions action, Type type)
        {
            if (!BusinessRules.HasPermission(action, type))
                throw new SecurityException(string.Format("The user may not {0} objects of type {1}.", action, type.Name));
        }

        private static T New<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        /// <summary>
        /// Runs the worker on the thread pool and hands the result to the callback on the
        /// caller's synchronization context (the window's thread), or on the worker when there
        /// is none.
        /// </summary>
        private static void Begin<T>(Func<T> work, EventHandler<DataPortalResult<T>> callback)
        {
            var context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                DataPortalResult<T> result;
                try
                {
                    result = new DataPortalResult<T>(work(), null, null);
                }
                catch (Exception ex)
                {
                    result = new DataPortalResult<T>(default(T), ex, null);
                }
                if (context != null)
                    context.Post(state => callback(null, result), null);
                else
                    callback(null, result);
            });
        }

        /// <summary>
        /// Calls the object's method of that name whose parameters take the arguments (a params
        /// array takes them all); a child method without parameters is taken when none takes
        /// the arguments.
        /// </summary>
        private static void Invoke(object target, string methodName, object[] arguments)
        {
            arguments = arguments ?? NoArguments;
            MethodInfo method = Find(target.GetType(), methodName, arguments, out object[] callArguments);
            if (method == null && arguments.Length > 0 && methodName.StartsWith("Child_"))
                method = Find(target.GetType(), methodName, NoArguments, out callArguments);
            if (method == null)
                throw new MissingMethodException(target.GetType().FullName, methodName);
            try
            {
                method.Invoke(target, callArguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Rethrows the method's own exception with its stack trace. CSLA wraps it in a
                // DataPortalException instead, so catch blocks written for one do not fit the
                // other.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        private static MethodInfo Find(Type type, string name, object[] arguments, out object[] callArguments)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name).ToList();
                // Exact matches first, so that an overload taking the parent's own type wins.
                foreach (var method in candidates.OrderBy(m => Distance(m, arguments)))
                {
                    if (Matches(method.GetParameters(), arguments, out callArguments))
                        return method;
                }
            }
            callArguments = null;
            return null;
        }

        private static int Distance(MethodInfo method, object[] arguments)
        {
            var parameters = method.GetParameters();
            int distance = 0;
            for (int i = 0; i < Math.Min(parameters.Length, arguments.Length); i++)
                if (arguments[i] != null && parameters[i].ParameterType != arguments[i].GetType())
                    distance++;
            return distance;
        }

        private static bool Matches(ParameterInfo[] parameters, object[] arguments, out object[] callArguments)
        {
            callArguments = arguments;
            if (parameters.Length == 1 && parameters[0].IsDefined(typeof(ParamArrayAttribute), false))
            {
                callArguments = new object[] { arguments };
                return true;
            }
            if (parameters.Length != arguments.Length)
                return false;
            for (int i = 0; i < parameters.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (arguments[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(arguments[i]))
                    return false;
            }
            return true;
        }
    }
}
