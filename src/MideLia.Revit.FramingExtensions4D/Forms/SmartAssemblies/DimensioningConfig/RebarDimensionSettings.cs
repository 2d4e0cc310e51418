namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Which rebar dimensions are made: the distances between the bars and the distances to the
    /// host element's faces.
    /// </summary>
    public class RebarDimensionSettings : NotifyingSettingsBase
    {
        private bool _distancesBetweenRebars = true;
        private bool _includeHostElementFaces;

        public bool DistancesBetweenRebars
        {
            get { return _distancesBetweenRebars; }
            set { Set(ref _distancesBetweenRebars, value); }
        }

        public bool IncludeHostElementFaces
        {
            get { return _includeHostElementFaces; }
            set { Set(ref _includeHostElementFaces, value); }
        }
    }
}
