/*
 * Holds editable framing defaults as a list of type/gauge items alongside a set of available
 * types, both exposed through plain properties so that WPF binding can read them. A new
 * FmTypeAndLevels always starts with one item already in its list.
 */
using System.ComponentModel;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class FmTypeAndLevels : INotifyPropertyChanged
    {
        /// <summary>
        /// Created eagerly, so AvailableTypes is non-null unless a caller assigns null.
        /// </summary>
        private AvailableFmTypes availableTypes = new AvailableFmTypes();

        private ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> items =
            new ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem>();

        public FmTypeAndLevels()
        {
            // Seeds the list so a fresh configuration has one entry, with FM_Gauge 30 and FM_Type
            // 33.
            FmTypeAndLevelItem item = new FmTypeAndLevelItem();
            item.FM_Gauge = 30;
            item.FM_Type = 33;
            items.Add(item);
        }

        public ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> Items
        {
            get => items;
            // Replacing the collection raises no PropertyChanged, so bindings keep the old
            // instance.
            set => items = value;
        }

        public AvailableFmTypes AvailableTypes
        {
            get => availableTypes;
            set => availableTypes = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means the null check and the call use the same handler
            // list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }

    public class FmTypeAndLevelItem : INotifyPropertyChanged
    {
        private double fM_Type;
        private double fM_Gauge;

        public double FM_Type
        {
            get => fM_Type;
            set
            {
                // The field is stored before notifying, so listeners read the new value.
                fM_Type = value;
                OnPropertyChanged("FM_Type");
            }
        }

        public double FM_Gauge { get => fM_Gauge; set => fM_Gauge = value; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
