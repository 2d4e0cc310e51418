using System.Windows;

namespace MideLia.Revit.WPFStyles.Base
{
    /// <summary>
    /// A view model that owns its window ("view model first"): it is made with the window, shows
    /// it as a dialog and closes it through CloseView, which raises Close.
    /// </summary>
    public abstract class ViewModelFirstBase<TView> : ViewModelBase where TView : Window
    {
        protected ViewModelFirstBase(TView view)
        {
            View = view;
            if (view != null)
            {
                view.DataContext = this;
            }
        }

        /// <summary>
        /// The window of this view model.
        /// </summary>
        public TView View { get; }

        /// <summary>
        /// The result the window was closed with.
        /// </summary>
        public bool ShowResult { get; protected set; }

        /// <summary>
        /// Shows the window as a dialog and returns whether it was closed with OK.
        /// </summary>
        public virtual bool ShowView()
        {
            ShowResult = View.ShowDialog() == true;
            return ShowResult;
        }
    }
}
