using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MideLia.Common.Filtering.Interfaces;

namespace MideLia.Common.Filtering.Model
{
    /// <summary>
    /// One filter row of a filtering view model: the chosen filter among the offered ones, the
    /// value it is compared with and how it is combined with the row before ("And" or "Or").
    /// No chosen filter means the row is unused.
    /// </summary>
    public class FilterWithBooleanOperationViewModel<TElement, TProperty, TValue> : INotifyPropertyChanged
    {
        public const string And = "And";
        public const string Or = "Or";

        private IFilterBy<TElement, TProperty, TValue> _selectedFilter;
        private string _value = string.Empty;
        private string _booleanOperation = And;

        public FilterWithBooleanOperationViewModel(List<IFilterBy<TElement, TProperty, TValue>> availableFilters)
        {
            AvailableFilters = availableFilters ?? new List<IFilterBy<TElement, TProperty, TValue>>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IFilterBy<TElement, TProperty, TValue>> AvailableFilters { get; }

        public IFilterBy<TElement, TProperty, TValue> SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                if (ReferenceEquals(_selectedFilter, value)) return;
                _selectedFilter = value;
                OnPropertyChanged();
            }
        }

        public string Value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value ?? string.Empty;
                OnPropertyChanged();
            }
        }

        public string BooleanOperation
        {
            get => _booleanOperation;
            set
            {
                if (_booleanOperation == value) return;
                _booleanOperation = value == Or ? Or : And;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
