using System.Xml.Serialization;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.WPFStyles.Base;

namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// One layer of a host type's configuration as the settings show it: the layer's row
    /// (function, number, material, thickness), the kind of framing the layer gets and the framing
    /// and sheathing configurations linked to it (by GUID, with the name kept for display and as a
    /// fallback when the GUID no longer resolves).
    /// </summary>
    public class HostObjectLayerConfigVM : ViewModelBase, IHostObjectLayerInfo
    {
        private string _function;
        private int _number;
        private string _material;
        private string _thickness;
        private FrameLayerType _framingLayerType;
        private string _framingConfigurationGUID;
        private string _framingConfigurationName;
        private string _sheathingConfigurationGUID;
        private string _sheathingConfigurationName;
        private bool _isInCoreBoundary;

        public string Function
        {
            get => _function;
            set => SetProperty(ref _function, value);
        }

        public int Number
        {
            get => _number;
            set => SetProperty(ref _number, value);
        }

        public string Material
        {
            get => _material;
            set => SetProperty(ref _material, value);
        }

        public string Thickness
        {
            get => _thickness;
            set => SetProperty(ref _thickness, value);
        }

        public FrameLayerType FramingLayerType
        {
            get => _framingLayerType;
            set => SetProperty(ref _framingLayerType, value);
        }

        /// <summary>True for the layers inside the core boundary of the structure.</summary>
        public bool IsInCoreBoundary
        {
            get => _isInCoreBoundary;
            set => SetProperty(ref _isInCoreBoundary, value);
        }

        public string FramingConfigurationGUID
        {
            get => _framingConfigurationGUID;
            set => SetProperty(ref _framingConfigurationGUID, value);
        }

        public string FramingConfigurationName
        {
            get => _framingConfigurationName;
            set
            {
                if (SetProperty(ref _framingConfigurationName, value))
                {
                    OnPropertyChanged(nameof(ConfigurationName));
                }
            }
        }

        public string SheathingConfigurationGUID
        {
            get => _sheathingConfigurationGUID;
            set => SetProperty(ref _sheathingConfigurationGUID, value);
        }

        public string SheathingConfigurationName
        {
            get => _sheathingConfigurationName;
            set => SetProperty(ref _sheathingConfigurationName, value);
        }

        /// <summary>Name of the framing configuration the layer is linked with.</summary>
        public string ConfigurationName => FramingConfigurationName;

        /// <summary>
        /// The host layer this row was matched with while framing (kept for messages that name the
        /// layer); not part of the stored settings.
        /// </summary>
        [XmlIgnore]
        public CompoundStructureLayerInfo TmpLayerInfo { get; set; }

        public bool HasSheathingConfigAssigned()
        {
            return !string.IsNullOrWhiteSpace(SheathingConfigurationGUID);
        }
    }
}
