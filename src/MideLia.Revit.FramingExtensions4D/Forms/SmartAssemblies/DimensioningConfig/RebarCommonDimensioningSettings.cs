namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// How rebar dimensions are placed in a view: the side rule and whether dimension lines
    /// farther than MaxDistance from the element are left out.
    /// </summary>
    public class RebarCommonDimensioningSettings : NotifyingSettingsBase
    {
        private RebarDimensionPositioningRules _positioningRule = RebarDimensionPositioningRules.TopLeftRule;
        private bool _useMaxDistance;
        private double _maxDistance;

        public RebarDimensionPositioningRules PositioningRule
        {
            get { return _positioningRule; }
            set { Set(ref _positioningRule, value); }
        }

        public bool UseMaxDistance
        {
            get { return _useMaxDistance; }
            set { Set(ref _useMaxDistance, value); }
        }

        public double MaxDistance
        {
            get { return _maxDistance; }
            set { Set(ref _maxDistance, value); }
        }
    }
}
