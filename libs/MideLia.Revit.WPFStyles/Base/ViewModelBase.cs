using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MideLia.Revit.WPFStyles.Base
{
    /// <summary>
    /// Base of the view models: property change notification, a hook for the moment the view has
    /// loaded, and a Close request the view listens to (true for OK, false for cancel).
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the view model wants its view closed; the argument is the dialog result.
        /// </summary>
        public event Action<bool> Close;

        /// <summary>
        /// How the view model was left; stays None until a command sets it.
        /// </summary>
        public ViewModelResult VmResult { get; set; } = ViewModelResult.None;

        /// <summary>
        /// Called by the view once it has loaded; view models fill their lists here.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Asks the view to close with the given dialog result.
        /// </summary>
        protected void CloseView(bool result)
        {
            Close?.Invoke(result);
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the field and tells the view, when the value changed. Returns whether it changed.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
