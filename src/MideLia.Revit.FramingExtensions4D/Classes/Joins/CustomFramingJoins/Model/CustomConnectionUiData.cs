using System.Collections.Generic;
using System.ComponentModel;
using MideLia.ElementExtentions.StorageClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// What the join editor shows beside a custom join: the configurations and types to choose
    /// from and the preview of the join. Not stored.
    /// </summary>
    public class CustomConnectionUiData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public CustomJoinTypeIdentity Identity { get; set; }

        public ObservableCollectionEx<CustomConnectionBaseBase> AllAvailableConfigurations { get; set; } = new ObservableCollectionEx<CustomConnectionBaseBase>();

        public List<KeyValue> AllAvailableTypes { get; set; } = new List<KeyValue>();

        public CustomJoinVm PreviewData { get; set; }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
