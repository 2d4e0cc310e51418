using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The advanced settings of a CNC export: how exported members are named by id, and the
    /// sheathing and siding trimmings. A new instance names members by their CNC mark and has one
    /// (not performed) item for every trimming kind.
    /// </summary>
    public class AdvancedConfigVM : INotifyPropertyChanged
    {
        private ElementIdNameType _elementIdNameSettings = ElementIdNameType.CNCMark;
        private SheetingTrimmingSettings _sheetingTrimmingSettings = SheetingTrimmingSettings.CreateDefault();
        private SidingTrimmingSettings _sidingTrimmingSettings = SidingTrimmingSettings.CreateDefault();

        public event PropertyChangedEventHandler PropertyChanged;

        public ElementIdNameType ElementIdNameSettings
        {
            get => _elementIdNameSettings;
            set
            {
                _elementIdNameSettings = value;
                OnPropertyChanged();
            }
        }

        public SheetingTrimmingSettings SheetingTrimmingSettings
        {
            get => _sheetingTrimmingSettings;
            set
            {
                _sheetingTrimmingSettings = value;
                OnPropertyChanged();
            }
        }

        public SidingTrimmingSettings SidingTrimmingSettings
        {
            get => _sidingTrimmingSettings;
            set
            {
                _sidingTrimmingSettings = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
