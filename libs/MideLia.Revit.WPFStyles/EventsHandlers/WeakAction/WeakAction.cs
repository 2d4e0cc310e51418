using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MideLia.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action that does not keep the object whose method it calls alive: Execute runs it while
    /// that object lives and does nothing afterwards. A lambda's closure has no other owner, so it
    /// is always kept (a weak reference would lose it at the next collection); keepTargetAlive
    /// keeps any target.
    /// </summary>
    public class WeakAction
    {
        private readonly Action _staticAction;
        private readonly MethodInfo _method;
        private readonly WeakReference _weakTarget;
        private readonly object _liveTarget;

        public WeakAction(Action action)
            : this(action, false)
        {
        }

        public WeakAction(Action action, bool keepTargetAlive)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (action.Target == null)
            {
                _staticAction = action;
                return;
            }
            _method = action.Method;
            _weakTarget = new WeakReference(action.Target);
            var isClosure = action.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false);
            _liveTarget = keepTargetAlive || isClosure ? action.Target : null;
        }

        /// <summary>
        /// True while the action can still run.
        /// </summary>
        public bool IsAlive
        {
            get { return _staticAction != null || _liveTarget != null || _weakTarget.IsAlive; }
        }

        /// <summary>
        /// Runs the action if its target still lives.
        /// </summary>
        public void Execute()
        {
            if (_staticAction != null)
            {
                _staticAction();
                return;
            }
            var target = _liveTarget ?? _weakTarget.Target;
            if (target == null)
            {
                return;
            }
            try
            {
                _method.Invoke(target, null);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
