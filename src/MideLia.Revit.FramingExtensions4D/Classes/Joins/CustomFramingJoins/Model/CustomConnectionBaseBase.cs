using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.EventsHandlers.WeakAction;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// The stored form of a custom join: its named configuration with the items and their
    /// member types.
    /// </summary>
    public class CustomConnectionBaseBase : INotifyPropertyChanged
    {
        private string _configurationName = "";
        private string _guid = Guid.NewGuid().ToString();

        public event PropertyChangedEventHandler PropertyChanged;

        public string ConfigurationName
        {
            get => _configurationName;
            set { _configurationName = value; OnPropertyChanged(); }
        }

        public string GUID
        {
            get => _guid;
            set { _guid = value; OnPropertyChanged(); }
        }

        public ObservableCollectionEx<CustomJoinItemWithType> Items { get; set; } = new ObservableCollectionEx<CustomJoinItemWithType>();

        public CustomJoinTypeIdentity Identity { get; set; }

        /// <summary>
        /// False when a type the items need is missing in the project.
        /// </summary>
        [XmlIgnore]
        public bool IsConfigurationTypesValid { get; set; } = true;

        /// <summary>
        /// Asks the user interface to refresh its list of configurations.
        /// </summary>
        [XmlIgnore]
        public WeakAction RaiseConfigurationListChangedEvent { get; set; }

        /// <summary>
        /// Members the join places: the counts of all items.
        /// </summary>
        public int GetTotalBeamCount()
        {
            return Items?.Where(x => x?.JoinItemDefinition != null).Sum(x => Math.Max(0, x.JoinItemDefinition.Count)) ?? 0;
        }

        /// <summary>
        /// The type of the first item that places members (any item when none does), for the
        /// layer's depth when the item takes it (SerializedTypeByDepth.GetSymbol).
        /// </summary>
        public FamilySymbol GetFirstSymbol(Document doc, double layerWidth)
        {
            CustomJoinItemWithType first = Items?.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.TypeDefinition != null)
                                           ?? Items?.FirstOrDefault(x => x?.TypeDefinition != null);
            return first?.TypeDefinition?.GetSymbol(doc, layerWidth, first.JoinItemDefinition?.DepthByLayer == true);
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
