using MideLia.Revit.WPFStyles.Base;
using static MideLia.WorkshopDrawings.TextNote;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    /// <summary>
    /// Text-note settings for editing. DisplayFullTextNoteSetting says whether all settings are
    /// shown or only the general ones.
    /// </summary>
    public class TextNoteGeneralSettingsWrapper : ViewModelBase
    {
        public TextNoteGeneralSettingsWrapper(TextNoteGeneralSettings model, bool displayFullTextNoteSetting)
        {
            Model = model;
            DisplayFullTextNoteSetting = displayFullTextNoteSetting;
        }

        public TextNoteGeneralSettings Model { get; private set; }

        public bool DisplayFullTextNoteSetting { get; private set; }
    }
}
