using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    /// <summary>
    /// The numbering setup window's view of one configuration: its settings for binding, and the
    /// sort mark configurations found in the chosen folder. A change of the folder (location or
    /// user path) publishes SortMarkConfigurationsPathChangedEvent and then, after the folder is
    /// read, SortMarkConfigurationsSomeConfigurationsFoundEvent or
    /// SortMarkConfigurationsNoneConfigurationsFoundEvent.
    /// </summary>
    public class NumberingSetupConfigurationVm : INotifyPropertyChanged
    {
        private List<string> _availableSortMarkConfigurations = new List<string>();

        public NumberingSetupConfigurationVm(NumberingSetupConfiguration configuration, Document doc, IEventAggregator eventAggregator)
        {
            Configuration = configuration ?? new NumberingSetupConfiguration();
            Document = doc;
            EventAggregator = eventAggregator ?? new EventAggregator();
            RefreshAvailableSortMarkConfigurations();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NumberingSetupConfiguration Configuration { get; }

        public Document Document { get; }

        public IEventAggregator EventAggregator { get; }

        public SortMarkConfigurationsLocation SortMarkConfigurationsLocation
        {
            get => Configuration.SortMarkConfigurationsLocation;
            set
            {
                if (Configuration.SortMarkConfigurationsLocation == value)
                {
                    return;
                }
                Configuration.SortMarkConfigurationsLocation = value;
                OnPropertyChanged();
                OnSortMarkConfigurationsPathChanged();
            }
        }

        public string UserSortMarkConfigurationsPath
        {
            get => Configuration.UserSortMarkConfigurationsPath;
            set
            {
                if (Configuration.UserSortMarkConfigurationsPath == value)
                {
                    return;
                }
                Configuration.UserSortMarkConfigurationsPath = value;
                OnPropertyChanged();
                if (SortMarkConfigurationsLocation == SortMarkConfigurationsLocation.UserSortMarkFolder)
                {
                    OnSortMarkConfigurationsPathChanged();
                }
            }
        }

        public string FrameHostSortMarkConfigurationName
        {
            get => Configuration.FrameHostSortMarkConfigurationName;
            set
            {
                Configuration.FrameHostSortMarkConfigurationName = value;
                OnPropertyChanged();
            }
        }

        public string PartsSortMarkConfigurationName
        {
            get => Configuration.PartsSortMarkConfigurationName;
            set
            {
                Configuration.PartsSortMarkConfigurationName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The folder the sort mark configurations are read from, as the location says.
        /// </summary>
        public string SortMarkConfigurationsPath => Configuration.GetSortMarkConfigurationsPath();

        /// <summary>
        /// Names (file names without ".xml") of the sort mark configurations in the folder, sorted.
        /// </summary>
        public List<string> AvailableSortMarkConfigurations
        {
            get => _availableSortMarkConfigurations;
            private set
            {
                _availableSortMarkConfigurations = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every sort and numbering step, for the window to switch on and off.
        /// </summary>
        public List<SortAndNumberingStepVm> Steps => System.Enum.GetValues(typeof(SortAndNumberingType))
            .Cast<SortAndNumberingType>().Select(x => new SortAndNumberingStepVm(this, x)).ToList();

        /// <summary>
        /// Whether a step runs; switching it adds it to or removes it from the configuration. A
        /// step switched on runs before the step that writes the marks, so a sort changes them.
        /// </summary>
        public bool IsStepEnabled(SortAndNumberingType step)
        {
            return Configuration.SortAndNumberingSteps.Contains(step);
        }

        public void SetStepEnabled(SortAndNumberingType step, bool enabled)
        {
            var steps = Configuration.SortAndNumberingSteps;
            if (enabled && !steps.Contains(step))
            {
                int write = steps.IndexOf(SortAndNumberingType.WritePossitionForCncMark);
                steps.Insert(write < 0 ? steps.Count : write, step);
            }
            else if (!enabled)
            {
                steps.RemoveAll(x => x == step);
            }
            OnPropertyChanged(nameof(Configuration));
        }

        /// <summary>
        /// Reads the folder again and publishes whether any configuration was found. A missing or
        /// unreadable folder counts as none.
        /// </summary>
        public void RefreshAvailableSortMarkConfigurations()
        {
            var names = new List<string>();
            try
            {
                var path = SortMarkConfigurationsPath;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    names = Directory.GetFiles(path, "*.xml")
                        .Select(Path.GetFileNameWithoutExtension)
                        .OrderBy(x => x)
                        .ToList();
                }
            }
            catch
            {
                names = new List<string>();
            }
            AvailableSortMarkConfigurations = names;

            if (names.Any())
            {
                EventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Publish();
            }
            else
            {
                EventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Publish();
            }
        }

        private void OnSortMarkConfigurationsPathChanged()
        {
            OnPropertyChanged(nameof(SortMarkConfigurationsPath));
            EventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
            RefreshAvailableSortMarkConfigurations();
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
