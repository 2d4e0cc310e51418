using MideLia.Revit.WPFStyles.Base;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Base of the view models that edit the details of the selected measure rule; they are
    /// reloaded whenever another rule is selected.
    /// </summary>
    public abstract class ViewModelBaseForDetails : ViewModelBase
    {
        /// <summary>
        /// Raises PropertyChanged for every property, so bound controls re-read the new details.
        /// </summary>
        protected void RefreshAll()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
