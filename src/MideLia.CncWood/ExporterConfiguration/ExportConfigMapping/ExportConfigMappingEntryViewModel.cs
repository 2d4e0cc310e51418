using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MideLia.BimCore.Models.Parameters;

namespace MideLia.CncWood.ExporterConfiguration.ExportConfigMapping
{
    /// <summary>
    /// One row of the configuration mapping dialog: an element, the export configuration chosen
    /// for it from the offered ones, and whether the row is checked. ConfigurationParameter is the
    /// element parameter the choice is written to when the dialog is confirmed.
    /// </summary>
    public class ExportConfigMappingEntryViewModel<T> : INotifyPropertyChanged
    {
        private bool _isSelected;
        private ExportConfiguration _selectedConfiguration;

        public ExportConfigMappingEntryViewModel(object parent, T e, List<ExportConfiguration> availableConfigurations,
            ExportConfiguration selectedConfiguration, ParamInfo configurationParameter)
        {
            Parent = parent;
            E = e;
            AvailableConfigurations = availableConfigurations ?? new List<ExportConfiguration>();
            _selectedConfiguration = selectedConfiguration;
            ConfigurationParameter = configurationParameter;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The view model the row belongs to; null for a row of its own.
        /// </summary>
        public object Parent { get; }

        public T E { get; }

        public List<ExportConfiguration> AvailableConfigurations { get; }

        public ParamInfo ConfigurationParameter { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        public ExportConfiguration SelectedConfiguration
        {
            get => _selectedConfiguration;
            set
            {
                if (ReferenceEquals(_selectedConfiguration, value)) return;
                _selectedConfiguration = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
