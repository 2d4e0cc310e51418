using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Whether a kind of elements is dimensioned in the front, side and back views. Hiding it in
    /// every view turns Visible off; showing it in any view turns Visible on.
    /// </summary>
    public class VisibilitySettings : NotifyingSettingsBase
    {
        private bool _front = true;
        private bool _side = true;
        private bool _back;
        private bool _visible = true;

        public bool Front
        {
            get { return _front; }
            set { Set(ref _front, value); }
        }

        public bool Side
        {
            get { return _side; }
            set { Set(ref _side, value); }
        }

        public bool Back
        {
            get { return _back; }
            set { Set(ref _back, value); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { Set(ref _visible, value); }
        }

        /// <summary>
        /// Keeps Visible in step with the three views after one of them changed.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && e.PropertyName == nameof(Visible))
            {
                return;
            }
            Visible = Front || Side || Back;
        }
    }
}
