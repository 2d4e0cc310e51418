/*
 * Holds four flags for an opening: whether its standard header and sill are sloped, and whether a
 * separate header or sill frame exists. One of two factory methods fills them in.
 */
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Openings;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class SlopedHeaderSillData
    {
        public bool HeaderFrameExists;
        public bool StandartHeaderIsSloped;
        public bool StandartSillIsSloped;
        public bool SillFrameExists;

        /// <summary>
        /// Header (top segment) and sill (bottom segment) count as sloped when their profile
        /// direction is not equal to left-to-right on either side. This overload always sets both
        /// frame-exists flags to false.
        /// </summary>
        public static SlopedHeaderSillData GetSlopedData(SharedSegmentAndHeader openingHeader,
            SharedSegmentAndSill openingSill, FrameVectorBase fv)
        {
            return new SlopedHeaderSillData
                {
                    StandartHeaderIsSloped = !fv.LeftToRight.IsVectorsEqualAnySide(openingHeader.Header.TopSegment.ProfileCurve.GetVector()),
                    StandartSillIsSloped = !fv.LeftToRight.IsVectorsEqualAnySide(openingSill.Sill.BottomSegment.ProfileCurve.GetVector()),
                    HeaderFrameExists = false,
                    SillFrameExists = false
                };
        }

        /// <summary>
        /// All four values come from the opening itself, through OpeningInfo and FrameOpeningUtils,
        /// using the same frame vectors.
        /// </summary>
        public static SlopedHeaderSillData GetSlopedData(FrameOpening fOpening, FrameVectorBase fv)
        {
            return new SlopedHeaderSillData
                {
                    StandartHeaderIsSloped = fOpening.OpeningInfo.IsHeaderSlopedAndSingleLine(fv),
                    StandartSillIsSloped = fOpening.OpeningInfo.IsSillSlopedAndSingleLine(fv),
                    HeaderFrameExists = FrameOpeningUtils.DoesHeaderFrameExists(fOpening, fv),
                    SillFrameExists = FrameOpeningUtils.DoesSillFrameExists(fOpening, fv)
                };
        }
    }
}
