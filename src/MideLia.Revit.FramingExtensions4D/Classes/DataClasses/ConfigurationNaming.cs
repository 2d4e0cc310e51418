/*
 * Pairs a fixed old configuration name with an editable new name and an overwrite flag, raising
 * change notifications when either editable value is set so a bound view stays current.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class ConfigurationNaming : ObservableObject
    {
        /// <summary>
        /// Leaves the new name null until it is assigned later.
        /// </summary>
        public ConfigurationNaming(string oldName)
            : this(oldName, null)
        {
        }
        public ConfigurationNaming(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        /// <summary>
        /// Set only by the constructors and raises no change notification.
        /// </summary>
        public string OldName { get; private set; }
        private bool? _oldConfigExist;
        private bool _overwriteExisting;
        private string _newName;
        public string NewName
        {
            get { return _newName; }
            set
            {
                // Stored before notifying, so handlers reading NewName see the new value.
                _newName = value;
                OnPropertyChanged("NewName");
            }
        }
        public bool OverwriteExisting
        {
            get
            { return _overwriteExisting; }
            set
            {
                _overwriteExisting = value;
                OnPropertyChanged("OverwriteExisting");
            }
        }
    }
}
