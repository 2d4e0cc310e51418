using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
    /// <summary>
    /// The special case where the cripple zone over the header (or under the sill) of an opening
    /// is lengthened past its side: a side that has trimmers but no king studs. The cripples then
    /// reach over the trimmers (and the opening's side offset) of that side, as there is no king
    /// for them to stop at.
    /// </summary>
    public class LengthenCrippleZoneSpecialCase
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public LengthenCrippleZoneSpecialCase(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// True when either side of the opening is lengthened.
        /// </summary>
        public static bool IsSpecialCase(FrameOpening fOpening, TotalFrame frame)
        {
            return new LengthenCrippleZoneSpecialCase(frame, null).IsSpecialCase(fOpening);
        }

        public bool IsSpecialCase(FrameOpening fOpening)
        {
            return IsSpecialCaseStart(fOpening) || IsSpecialCaseEnd(fOpening);
        }

        /// <summary>
        /// The left side (start of the zone) has trimmers and no kings.
        /// </summary>
        public bool IsSpecialCaseStart(FrameOpening fOpening)
        {
            return IsSpecialCase(fOpening, FrameSide.Left);
        }

        /// <summary>
        /// The right side (end of the zone) has trimmers and no kings.
        /// </summary>
        public bool IsSpecialCaseEnd(FrameOpening fOpening)
        {
            return IsSpecialCase(fOpening, FrameSide.Right);
        }

        /// <summary>
        /// How far the zone is lengthened at its start: the width of the left trimmers, with the
        /// opening's left offset when asked.
        /// </summary>
        public double GetStartLengthen(FrameOpening fOpening, bool includeOpeningOffset)
        {
            return GetLengthen(fOpening, FrameSide.Left, includeOpeningOffset);
        }

        /// <summary>
        /// How far the zone is lengthened at its end: the width of the right trimmers, with the
        /// opening's right offset when asked.
        /// </summary>
        public double GetEndLengthen(FrameOpening fOpening, bool includeOpeningOffset)
        {
            return GetLengthen(fOpening, FrameSide.Right, includeOpeningOffset);
        }

        private static bool IsSpecialCase(FrameOpening fOpening, FrameSide side)
        {
            if (fOpening == null || fOpening.IsJoinedOpening() || fOpening.TrimmerStudsManager == null
                || !fOpening.TrimmerStudsManager.HasCount(side))
            {
                return false;
            }
            var kings = fOpening.OpeningSettings?.CustomKingType;
            var kingConnection = side == FrameSide.Left ? kings?.CustomKingTypeLeft : kings?.CustomKingTypeRight;
            return kingConnection?.Definition == null || kingConnection.Definition.GetTotalBeamCount() == 0;
        }

        private static double GetLengthen(FrameOpening fOpening, FrameSide side, bool includeOpeningOffset)
        {
            double lengthen = fOpening.TrimmerStudsManager?.GetOffsetWidth(side) ?? 0;
            if (includeOpeningOffset)
            {
                lengthen += fOpening.OpeningInfo.OffsetInfo.GetOffsetBySide(side);
            }
            return lengthen;
        }
    }
}
