/*
 * Runs property reads, property writes and method calls on a target object through
 * reflection-built delegates, on the thread recorded by Init. Each public entry point takes the
 * instance lock, stores member name, binding flags and arguments in instance fields, and builds or
 * reuses a cached delegate. It then calls InvokeMethodLevel1, which either passes the work to the
 * static STAInvoker or checks the thread and runs InvokeMethodLevel2. Level2 invokes the delegate
 * and leaves the return value in _result for the entry point to return.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

using torneTec.Common.Automation; 


using Action = System.Action;

namespace GalviTia.Automation.Util
{
    public class AutomationDispatcher : IAutomationDispatcher
    {
        /// <summary>
        /// Static backing field, so assigning UseAutomationFlag on any dispatcher changes the
        /// behaviour of every dispatcher.
        /// </summary>
        private static bool useAutomationFlag = true;
        public bool UseAutomationFlag  {get {return useAutomationFlag; } set { useAutomationFlag = value; } }

        /// <summary>
        /// Keyed only by the caller's cache key, and each delegate stays bound to the target it was
        /// created with, so a key must always be used with the same target and member.
        /// </summary>
        private readonly Dictionary<String, Delegate> _delegateCache = new Dictionary<String, Delegate>();

        /// <summary>
        /// These fields through _type hold the call in progress. An entry point writes them and the
        /// parameterless InvokeMethodLevel1/2 read them, so they are only consistent while _myLock
        /// is held.
        /// </summary>
        private BindingFlags _bindingFlags;
        private Delegate _dynamicDelegate;

        private string _memberName;
        private Object _result;
        private Object[] _theParams;
        private Type _type;

        private STAInvoker.STACallWrapperVoid _staCall;

        private static STAInvoker _staInvoker;
        private static int _mainThreadId;

        /// <summary>
        /// Must run before any dispatch, on the thread that is to count as the main thread: it
        /// creates the shared STAInvoker and records that thread's managed id. Without it no
        /// marshalling happens, and the thread check compares against the default 0.
        /// </summary>
        public static void Init()
        {
            _staInvoker = new STAInvoker();
            _mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        

        private bool InvokeRequired
        {
            get { return _staInvoker.InvokeRequired; }
        }

        private readonly object _myLock = new object();

        public object PropertyGet(object target, Type propertyOwnerType, string propertyName, Type valueType, string cacheKey)
        {
            
            
            // Holding the lock across setup and invoke stops another caller on this instance from
            // overwriting the scratch fields before the delegate runs.
            lock(_myLock) {
            _type = propertyOwnerType;
            _memberName = propertyName;
            _bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;

            // A getter takes no arguments, so DynamicInvoke receives a null array.
            _theParams = null;

            if (!_delegateCache.TryGetValue(cacheKey, out _dynamicDelegate))
            {
                MethodInfo method = _type.GetProperty(_memberName, _bindingFlags).GetGetMethod();
                // The func type holds only the return type, e.g. valueType int gives Func<int>,
                // the shape of a parameterless getter bound to target.
                Type funcType = Expression.GetFuncType(new[]{valueType});

                _dynamicDelegate = Delegate.CreateDelegate(funcType, target, method);

                _delegateCache.Add(cacheKey, _dynamicDelegate);
            }
            InvokeMethodLevel1();

            
            return _result; 
            }
        }

        public void PropertySet(object target, Type propertyOwnerType, string propertyName, object value, Type valueType, string cacheKey)
        {
            lock(_myLock) {
                _type = propertyOwnerType;
                _memberName = propertyName;
                _bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty;

                // The value is boxed into a one-element array that DynamicInvoke unpacks as the
                // setter's single argument.
                _theParams = new[] { value };

                if (!_delegateCache.TryGetValue(cacheKey, out _dynamicDelegate))
                {
                    MethodInfo method = _type.GetProperty(_memberName, _bindingFlags).GetSetMethod();
                    // e.g. valueType int gives Action<int>, the shape of a setter bound to target.
                    Type actionType = Expression.GetActionType(new[] { valueType });

                    _dynamicDelegate = Delegate.CreateDelegate(actionType, target, method);

                    _delegateCache.Add(cacheKey, _dynamicDelegate);
                }
                InvokeMethodLevel1(); 
            }
        }

        public object Method(object target, Type methodOwnerType, string methodName, object[] argumentValues, Type[] argumentTypes, string cacheKey)
        {
            lock(_myLock) {
                _type = methodOwnerType;
                _memberName = methodName;
                _bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;

                _theParams = argumentValues;


                if (!_delegateCache.TryGetValue(cacheKey, out _dynamicDelegate))
                {
                    // The overload is chosen by exact argument types, so argumentValues must match
                    // argumentTypes in count and order.
                    MethodInfo method = _type.GetMethod(_memberName, argumentTypes);
                    List<Type> types = new List<Type>(argumentTypes);
                    // The return type goes last: argumentTypes [string, int] with a bool return
                    // yields Func<string,int,bool>.
                    types.Add(method.ReturnType);

                    Type funcType = Expression.GetFuncType(types.ToArray());

                    _dynamicDelegate = Delegate.CreateDelegate(funcType, target, method);

                    _delegateCache.Add(cacheKey, _dynamicDelegate);
                }

                InvokeMethodLevel1();
                
                return _result; 
            }
        }

        public void MethodVoid(object target, Type methodOwnerType, string methodName, object[] argumentValues, Type[] argumentTypes, string cacheKey)
        {
            lock(_myLock) {
                _type = methodOwnerType;
                _memberName = methodName;
                _bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod;

                _theParams = argumentValues;


                if (!_delegateCache.TryGetValue(cacheKey, out _dynamicDelegate))
                {
                    MethodInfo method = _type.GetMethod(_memberName, argumentTypes);
                    // With no return type, argumentTypes [string] gives Action<string>, and an
                    // empty array gives the plain Action.
                    Type actionType = Expression.GetActionType(argumentTypes);

                    _dynamicDelegate = Delegate.CreateDelegate(actionType, target, method);

                    _delegateCache.Add(cacheKey, _dynamicDelegate);
                }

                InvokeMethodLevel1();
            }
        }

        //Method(Level1): Checks if the thread is an STA main thread
        private void InvokeMethodLevel1()
        {
            // When marshalling is needed, the call goes to the STAInvoker as a delegate that
            // re-enters this method, which reads the same scratch fields. The return skips the
            // direct path.
            if (_staInvoker != null && InvokeRequired)
            {
                if (_staCall == null)
                {
                    _staCall = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "InvokeMethodLevel1");
                }

                _staInvoker.Call(_staCall);

                return;
            }

            // Without marshalling, any thread other than the one Init ran on is refused.
            if (_mainThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                throw new Exception(@"CurrentThread is not the main thread");
            }

            InvokeMethodLevel2();
        }

        private void InvokeMethodLevel2()
        {
            try
            {
                if (UseAutomationFlag)
                {
                    // The AutomationFlag scope is disposed when the invoke returns or throws.
                    using (new AutomationFlag(true))
                    {
                        _result = _dynamicDelegate.DynamicInvoke(_theParams);
                    }
                }
                else
                {
                   _result = _dynamicDelegate.DynamicInvoke(_theParams); 
                }
            }
            catch(Exception e)
            {
                // DynamicInvoke wraps exceptions from the target in TargetInvocationException, so
                // the inner one is rethrown to give callers the exception the member itself
                // raised.
                if(e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
