using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The Smart Assemblies dimensioning settings, saved by name in the dimensioning
    /// configuration folder (SettingsVMBase.Persist): which views of the main element are
    /// dimensioned, which details are shown, where dimension lines go, whether equal segments are
    /// merged, how rebars are dimensioned, and the order of the dimensioned kinds with the note
    /// placement. The Smart Assemblies window keeps them in SmartAssembliesSettingsRepository.
    /// </summary>
    public class SmartAssembliesSettingsVM : SettingsVMBase, IXmlConfiguration
    {
        private DimensionPositioningRules _positioningRule = DimensionPositioningRules.TopLeft;
        private bool _joinNonStandartCuts;

        public bool IsPedefinedConfig { get; set; }

        public MainElementPriorities MainElementPriorities { get; set; } = new MainElementPriorities();

        public VisibilitySettings VisibilityMainElement { get; set; } = new VisibilitySettings();

        public VisibilitySettings VisibilitySteelDetails { get; set; } = new VisibilitySettings();

        public VisibilitySettings VisibilityConcreteDetails { get; set; } = new VisibilitySettings();

        public SplitOnEqualitySettings MainElementSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings HostedSteelSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings HostedConcreteSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public SplitOnEqualitySettings RebarsSplitOnEquality { get; set; } = new SplitOnEqualitySettings();

        public RebarDimensioningSettings RebarSettings { get; set; } = new RebarDimensioningSettings();

        public DimensionPriorities DimesnionPrioritys { get; set; } = new DimensionPriorities();

        public DimensionPositioningRules PositioningRule
        {
            get { return _positioningRule; }
            set
            {
                if (_positioningRule == value)
                {
                    return;
                }
                _positioningRule = value;
                OnPropertyChanged(nameof(PositioningRule));
            }
        }

        /// <summary>
        /// Whether the dimensions of neighbouring non-standard cuts are joined into one line.
        /// </summary>
        public bool JoinNonStandartCuts
        {
            get { return _joinNonStandartCuts; }
            set
            {
                if (_joinNonStandartCuts == value)
                {
                    return;
                }
                _joinNonStandartCuts = value;
                OnPropertyChanged(nameof(JoinNonStandartCuts));
            }
        }
    }
}
