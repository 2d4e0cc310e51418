using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MideLia.CncUtils.Model.FileNamimg
{
    /// <summary>
    /// Edits a copy of a file naming: the name parts offered by the prefixes provider that are not
    /// chosen yet, the chosen ones in order, and the separator. FileNamig gives the edited naming.
    /// </summary>
    public class FileNamingViewModel : INotifyPropertyChanged
    {
        private string _separator;

        public FileNamingViewModel(FileNaming fileNaming, INamePrefixesProvider prefixesProvider)
        {
            var naming = fileNaming?.Clone() ?? new FileNaming();
            var offered = prefixesProvider?.GetPrefixes() ?? new List<string>();

            // Parts saved earlier that the provider no longer offers are dropped.
            SelectedPrefixes = new ObservableCollection<string>(naming.Prefixes.Where(offered.Contains));
            AvailablePrefixes = new ObservableCollection<string>(offered.Where(p => !SelectedPrefixes.Contains(p)));
            _separator = naming.Separator;
        }

        public ObservableCollection<string> AvailablePrefixes { get; }

        public ObservableCollection<string> SelectedPrefixes { get; }

        public string Separator
        {
            get => _separator;
            set
            {
                _separator = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(FileNamig));
            }
        }

        /// <summary>
        /// The naming as edited so far.
        /// </summary>
        public FileNaming FileNamig => new FileNaming
        {
            Prefixes = SelectedPrefixes.ToList(),
            Separator = _separator
        };

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
