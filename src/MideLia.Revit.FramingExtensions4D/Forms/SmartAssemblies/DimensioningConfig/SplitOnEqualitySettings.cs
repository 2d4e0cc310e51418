namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Whether a chain of equal dimension segments is split into one segment with its count
    /// ("n x d") instead of one segment each.
    /// </summary>
    public class SplitOnEqualitySettings : NotifyingSettingsBase
    {
        private bool _splitOnEquality;

        public bool SplitOnEquality
        {
            get { return _splitOnEquality; }
            set { Set(ref _splitOnEquality, value); }
        }
    }
}
