/*
 * Six independent flags for note placement, each written through the base class's Set;
 * DimensionPriorities keeps one instance beside its priority list, and a new instance starts with
 * every flag false.
 */
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// How notes are placed by dimensions: whether they get underlines, on which sides, and
    /// whether dimension lines meeting at a corner are joined.
    /// </summary>
    public class NotePositioningSettings : NotifyingSettingsBase
    {
        private bool _putNoteUnderlines;
        /// <summary>
        /// The four side flags are stored apart from PutNoteUnderlines: clearing that flag leaves
        /// the chosen sides as they were, and nothing here requires at least one side to be set.
        /// </summary>
        private bool _noteUnderlineTop;
        private bool _noteUnderlineBottom;
        private bool _noteUnderlineLeft;
        private bool _noteUnderlineRight;
        private bool _joinDimensionCorners;

        public bool PutNoteUnderlines
        {
            get { return _putNoteUnderlines; }
            set { Set(ref _putNoteUnderlines, value); }
        }

        public bool NoteUnderlineTop
        {
            get { return _noteUnderlineTop; }
            set { Set(ref _noteUnderlineTop, value); }
        }

        public bool NoteUnderlineBottom
        {
            get { return _noteUnderlineBottom; }
            set { Set(ref _noteUnderlineBottom, value); }
        }

        public bool NoteUnderlineLeft
        {
            get { return _noteUnderlineLeft; }
            set { Set(ref _noteUnderlineLeft, value); }
        }

        public bool NoteUnderlineRight
        {
            get { return _noteUnderlineRight; }
            set { Set(ref _noteUnderlineRight, value); }
        }

        /// <summary>
        /// Stands apart from all five underline flags, so corners can be joined whether or not
        /// notes get underlines.
        /// </summary>
        public bool JoinDimensionCorners
        {
            get { return _joinDimensionCorners; }
            set { Set(ref _joinDimensionCorners, value); }
        }
    }
}
