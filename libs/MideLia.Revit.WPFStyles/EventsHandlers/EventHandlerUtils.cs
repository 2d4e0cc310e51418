using System;
using System.ComponentModel;
using System.Reflection;

namespace MideLia.Revit.WPFStyles.EventsHandlers
{
    /// <summary>
    /// Weak event handlers: the event source keeps only a weak reference to the object whose
    /// method handles the event, so a subscription does not keep a view model alive. Once that
    /// object is collected, the next raise of the event calls the given unregister action with the
    /// weak handler, which removes it from the event.
    /// </summary>
    public static class EventHandlerUtils
    {
        public static PropertyChangedEventHandler MakeWeakSpecial(this PropertyChangedEventHandler handler,
            Action<PropertyChangedEventHandler> unregister)
        {
            return MakeWeakSpecial<PropertyChangedEventHandler>(handler, unregister);
        }

        /// <summary>
        /// Makes a weak handler of an event handler of the form (object sender, TArgs e). A handler
        /// of a static method is strong already and comes back as it is.
        /// </summary>
        public static T MakeWeakSpecial<T>(T handler, Action<T> unregister) where T : Delegate
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            if (handler.Target == null)
            {
                return handler;
            }
            var invoke = typeof(T).GetMethod("Invoke");
            var parameters = invoke.GetParameters();
            if (parameters.Length != 2 || invoke.ReturnType != typeof(void))
            {
                throw new ArgumentException("Only (object sender, args) event handlers can be made weak.", nameof(handler));
            }
            var relayType = typeof(WeakRelay<,>).MakeGenericType(typeof(T), parameters[1].ParameterType);
            var relay = (IWeakRelay<T>)Activator.CreateInstance(relayType, handler.Target, handler.Method, unregister);
            return relay.Handler;
        }

        private interface IWeakRelay<T> where T : Delegate
        {
            T Handler { get; }
        }

        /// <summary>
        /// Holds the handler's target weakly and forwards the event while the target lives.
        /// </summary>
        private sealed class WeakRelay<T, TArgs> : IWeakRelay<T> where T : Delegate
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private Action<T> _unregister;

            public WeakRelay(object target, MethodInfo method, Action<T> unregister)
            {
                _target = new WeakReference(target);
                _method = method;
                _unregister = unregister;
                Handler = (T)Delegate.CreateDelegate(typeof(T), this, typeof(WeakRelay<T, TArgs>).GetMethod(nameof(Relay)));
            }

            public T Handler { get; }

            public void Relay(object sender, TArgs e)
            {
                var target = _target.Target;
                if (target != null)
                {
                    try
                    {
                        _method.Invoke(target, new object[] { sender, e });
                    }
                    catch (TargetInvocationException ex) when (ex.InnerException != null)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                    return;
                }
                var unregister = _unregister;
                _unregister = null;
                unregister?.Invoke(Handler);
            }
        }
    }
}
