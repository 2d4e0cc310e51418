using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using static MideLia.WorkshopDrawings.TextNote;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes
{
    /// <summary>
    /// The text-note settings of the selected rule, shown in full or only the general part.
    /// </summary>
    public class MainTextNoteSettingsViewModel : ViewModelBaseForDetails
    {
        private readonly bool _displayFullTextNoteSetting;

        public MainTextNoteSettingsViewModel(bool displayFullTextNoteSetting)
        {
            _displayFullTextNoteSetting = displayFullTextNoteSetting;
        }

        public TextNoteGeneralSettingsViewModel GeneralSettings { get; private set; }

        public void ConfigurationChanged(TextNoteGeneralSettings settings)
        {
            GeneralSettings = settings == null ? null : new TextNoteGeneralSettingsViewModel(settings, _displayFullTextNoteSetting);
            RefreshAll();
        }
    }
}
