/*
 * Carries the opening offsets for sheathing, under the group caption inherited from
 * UiGroupCaption, and tells whether any sideways offset is set.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingOpeningOffset : UiGroupCaption
    {
        private OpeningOffsets _offset = new OpeningOffsets();

        public SheathingOpeningOffset()
        {
        }

        public OpeningOffsets Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }


        /// <summary>
        /// Returns true when the left or right offset differs from zero within DoubleUtilities'
        /// tolerance; for example, left 0 and right 0.5 gives true, and a null Offset gives false.
        /// </summary>
        public bool HasLeftRightOffset()
        {
            if (Offset != null)
            {
                return !(DoubleUtilities.IsDoublesEqual(Offset.LeftOffset, 0) && DoubleUtilities.IsDoublesEqual(Offset.RightOffset, 0));
            }

            return false;
        }
    }
}
