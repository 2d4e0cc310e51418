namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// One view of the main element: whether it is dimensioned and its place in the order.
    /// </summary>
    public class MainElementViewPriority : NotifyingSettingsBase
    {
        private MainElementViewSide _view;
        private bool _isChecked = true;

        public MainElementViewPriority()
        {
        }

        public MainElementViewPriority(MainElementViewSide view, bool isChecked)
        {
            _view = view;
            _isChecked = isChecked;
        }

        public MainElementViewSide View
        {
            get { return _view; }
            set { Set(ref _view, value); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(ref _isChecked, value); }
        }
    }
}
