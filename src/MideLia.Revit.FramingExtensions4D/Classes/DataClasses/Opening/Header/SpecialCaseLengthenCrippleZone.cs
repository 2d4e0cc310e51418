/*
 * Produces the curve that a cripple is bounded by for a given beam. The curve is a copy of the
 * beam's location line, stretched at its start and end when the opening is a lengthened special
 * case. The start is extended only for the first segment of the list given at construction, and
 * the end only for the last. A single-segment list can therefore be extended at both ends. Any
 * exception falls back to the unmodified copy.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    /// <summary>
    /// Special case cripple creation for 'lengthenSpecialCase'
    /// </summary>
    public class SpecialCaseLengthenCrippleZone
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// The order of this list matters, since its first and last entries decide which segment
        /// gets the start and the end lengthening.
        /// </summary>
        private List<BottomProfileSegment> _allSegments = null;
        public SpecialCaseLengthenCrippleZone(FrameOpening fOpening, TotalFrame frame, Document doc, List<BottomProfileSegment> allSegments)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _allSegments = allSegments;
        }

        /// <summary>
        /// Gets cripple bound curve
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="currentSegment"></param>
        /// <param name="lengthenedSpecialCase"></param>
        /// <returns></returns>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool lengthenedSpecialCase)
        {
            lengthenedSpecialCase = false;
            try
            {
            // special case - cripple lengthened
            LengthenCrippleZoneSpecialCase lenthenedSpecial = new LengthenCrippleZoneSpecialCase(_frame, _doc);
            // A new special-case checker is built on every call. When the opening is not a special
            // case, the plain copy below is returned with the flag false.
            if (lenthenedSpecial.IsSpecialCase(_fOpening))
            {
                double startLen = 0;
                double endLen = 0;

                if (lenthenedSpecial.IsSpecialCaseStart(_fOpening) && IsFirstSegment(currentSegment))
                {
                    startLen = lenthenedSpecial.GetStartLengthen(_fOpening, true);
                    lengthenedSpecialCase = true;
                }

                if (lenthenedSpecial.IsSpecialCaseEnd(_fOpening) && IsLastSegment(currentSegment))
                {
                    endLen = lenthenedSpecial.GetEndLengthen(_fOpening, true);
                    lengthenedSpecialCase = true;
                }

                // For example, the first segment with a start lengthen of 0.5 and no end case
                // passes startLen 0.5 and endLen 0, so only the start is extended.
                return LocationUtils.GetLocationCurveLineAsCopy(beam).LenthenCurve(startLen, endLen);
            }
            }
            catch { }

            // Reached when the opening is not a special case or when anything above throws. In the
            // throwing case, the out flag keeps any true value already set.
            return LocationUtils.GetLocationCurveLineAsCopy(beam);
        }

        /// <summary>
        /// Is last segment
        /// </summary>
        /// <param name="currentSegment"></param>
        /// <returns></returns>
        private bool IsLastSegment(BottomProfileSegment currentSegment)
        {
            if (currentSegment == null)
            {
                return false;
            }

            // Uses Equals on the segment. When _allSegments is null, the comparison is made
            // against null.
            return currentSegment.Equals(_allSegments?.LastOrDefault());
        }
        /// <summary>
        /// Is first segment
        /// </summary>
        /// <param name="currentSegment"></param>
        /// <returns></returns>
        private bool IsFirstSegment(BottomProfileSegment currentSegment)
        {
            if (currentSegment == null)
            {
                return false;
            }

            return currentSegment.Equals(_allSegments?.FirstOrDefault());
        }
    }
}
