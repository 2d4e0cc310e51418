using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MideLia.Revit.WPFStyles.Base;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The line settings of the selected configuration (where the first line goes, the spacing
    /// of further lines, corner notes); follows the configuration selection.
    /// </summary>
    public class ConfigurationSettingsMainViewModel : ViewModelBase
    {
        private MeasurementSettings _settings = new MeasurementSettings();

        public ConfigurationSettingsMainViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ConfigurationChanged);
        }

        public double FirstLineOffset
        {
            get { return _settings.FirstLineOffset; }
            set { _settings.FirstLineOffset = value; OnPropertyChanged(); }
        }

        public double LineSpacing
        {
            get { return _settings.LineSpacing; }
            set { _settings.LineSpacing = value; OnPropertyChanged(); }
        }

        public bool AddCornerTextNotes
        {
            get { return _settings.AddCornerTextNotes; }
            set { _settings.AddCornerTextNotes = value; OnPropertyChanged(); }
        }

        private void ConfigurationChanged(MeasureConfigurationWrapper configuration)
        {
            if (configuration.Model.Settings == null)
            {
                configuration.Model.Settings = new MeasurementSettings();
            }

            _settings = configuration.Model.Settings;
            OnPropertyChanged(string.Empty);
        }
    }
}
