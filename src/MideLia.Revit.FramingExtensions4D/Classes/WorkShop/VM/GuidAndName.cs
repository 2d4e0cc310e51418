/*
 * Pairs a GUID string with a name, filled either through the parameterless constructor and
 * property setters or all at once by the two-argument constructor.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class GuidAndName : INotifyPropertyChanged
    {
        private string _GUID;
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string GUID { get => _GUID; set => _GUID = value; }

        public GuidAndName()
        {
        }

        /// <summary>
        /// Stores both arguments as given, so null or empty strings are kept.
        /// </summary>
        public GuidAndName(string guid, string name)
        {
            _GUID = guid;
            _name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
