/*
 * Exposes TextNoteGeneralSettings to the UI through the wrapper base, adding no members of its
 * own.
 */
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using static MideLia.WorkshopDrawings.TextNote;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;

public class TextNoteGeneralSettingsViewModel
    : TextNoteGeneralSettingsWrapper
{
    /// <summary>
    /// Passes both arguments unchanged to the base constructor, so the base decides how the display
    /// flag is used.
    /// </summary>
    public TextNoteGeneralSettingsViewModel(
        TextNoteGeneralSettings model,
        bool displayFullTextNoteSetting
    ) :
        base(model, displayFullTextNoteSetting)
    {
    }
}
