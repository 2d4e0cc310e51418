using System.Linq;
using System.Xml.Serialization;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The views of the main element in the order they are dimensioned; by default the front and
    /// side views are dimensioned and the back view is not. The list is stored as Items, so a
    /// read list replaces the default one instead of adding to it.
    /// </summary>
    public class MainElementPriorities
    {
        [XmlIgnore]
        public ObservableCollectionEx<MainElementViewPriority> Priorities { get; set; } =
            new ObservableCollectionEx<MainElementViewPriority>
            {
                new MainElementViewPriority(MainElementViewSide.Front, true),
                new MainElementViewPriority(MainElementViewSide.Side, true),
                new MainElementViewPriority(MainElementViewSide.Back, false)
            };

        public MainElementViewPriority[] Items
        {
            get { return Priorities.ToArray(); }
            set { Priorities = new ObservableCollectionEx<MainElementViewPriority>(value ?? new MainElementViewPriority[0]); }
        }

        public bool Front()
        {
            return IsChecked(MainElementViewSide.Front);
        }

        public bool Side()
        {
            return IsChecked(MainElementViewSide.Side);
        }

        public bool Back()
        {
            return IsChecked(MainElementViewSide.Back);
        }

        private bool IsChecked(MainElementViewSide view)
        {
            return Priorities != null && Priorities.Any(x => x != null && x.View == view && x.IsChecked);
        }
    }
}
