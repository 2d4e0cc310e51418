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
        /// The type of the first item that places members (any item when none does). An item
        /// that takes the layer's depth gets the type of its family with that depth and the same
        /// width when the project has one.
        /// </summary>
        public FamilySymbol GetFirstSymbol(Document doc, double layerWidth)
        {
            CustomJoinItemWithType first = Items?.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.TypeDefinition != null)
                                           ?? Items?.FirstOrDefault(x => x?.TypeDefinition != null);
            FamilySymbol symbol = first?.TypeDefinition?.UpdateTypeInfo(doc);
            bool byLayer = first?.JoinItemDefinition?.DepthByLayer == true || first?.TypeDefinition?.IsDepthDefinedByExternalSources == true;
            if (symbol == null || !byLayer || layerWidth <= 0)
            {
                return symbol;
            }
            double b = FramingBeamUtils.GetB(symbol);
            if (Math.Abs(FramingBeamUtils.GetH(symbol) - layerWidth) < 1e-6)
            {
                return symbol;
            }
            FamilySymbol byDepth = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(x => x.FamilyName == symbol.FamilyName)
                .FirstOrDefault(x => Math.Abs(FramingBeamUtils.GetH(x) - layerWidth) < 1e-6 && Math.Abs(FramingBeamUtils.GetB(x) - b) < 1e-6);
            return byDepth ?? symbol;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
