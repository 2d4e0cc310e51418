/*
 * Decides whether a plate of a given stud type may be placed along a given curve. Create copies
 * the "only on sloped" and "only on horizontal" flags for that stud type from the frame's tool
 * settings. Stud types without a branch leave both flags false. IsSegmentAllowed then uses the two
 * flags to reject curves by their direction relative to the frame, and after that applies the
 * shared check on vertical length.
 */
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class HorizontalVerticalPlateLimits
    {
        /// <summary>
        /// Frame whose left-to-right vector and minimum-length rule the checks use.
        /// </summary>
        private readonly TotalFrame _frame;

        private bool AllowOnlyOnSloped { get; set; }
        private bool AllowOnlyOnHorizontal { get; set; }

        private HorizontalVerticalPlateLimits(TotalFrame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Only BottomStud, BottomPad, TopStud and TopCover set the flags. For any other type both
        /// stay false, so no direction limit applies.
        /// </summary>
        public static HorizontalVerticalPlateLimits Create(TotalFrame frame, StudType studType)
        {
            HorizontalVerticalPlateLimits hvPlateLimits = new HorizontalVerticalPlateLimits(frame);
            if (studType == StudType.BottomStud)
            {
                hvPlateLimits.AllowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.BottomPlateAllowOnlyOnSloped;
                hvPlateLimits.AllowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.BottomPlateAllowOnlyOnHorizontal;
            }
            else if (studType == StudType.BottomPad)
            {
                hvPlateLimits.AllowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.BottomPadAllowOnlyOnSloped;
                hvPlateLimits.AllowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.BottomPadAllowOnlyOnHorizontal;
            }
            else if (studType == StudType.TopStud)
            {
                hvPlateLimits.AllowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.TopPlateAllowOnlyOnSloped;
                hvPlateLimits.AllowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.TopPlateAllowOnlyOnHorizontal;
            }
            else if (studType == StudType.TopCover)
            {
                hvPlateLimits.AllowOnlyOnSloped = frame.CommonWallFrameInfo.ToolsSettings.TopCoverAllowOnlySloped;
                hvPlateLimits.AllowOnlyOnHorizontal = frame.CommonWallFrameInfo.ToolsSettings.TopCoverAllowOnlyOnHorizontal;
            }
            return hvPlateLimits;
        }

        /// <summary>
        /// Returns false only for a rejected curve. If any step throws, the curve is treated as
        /// allowed.
        /// </summary>
        public bool IsSegmentAllowed(Curve insertCurve)
        {
            try
            {
                // oneIsTrue is true when both flags are equal, whether both set or both clear. In
                // that case the direction test is skipped and only the length check below runs.
                bool oneIsTrue = ((AllowOnlyOnSloped && AllowOnlyOnHorizontal) || (!AllowOnlyOnSloped && !AllowOnlyOnHorizontal));
                if (!oneIsTrue)
                {
                    // A curve parallel to the frame's left-to-right vector, in either direction,
                    // counts as horizontal. For example, with AllowOnlyOnSloped true and
                    // AllowOnlyOnHorizontal false, a curve along LeftToRight returns false.
                    bool vectorsEqual = VectorUtils.IsVectorsEqualAnySide(_frame.CommonWallFrameInfo.FrameV.LeftToRight, insertCurve.GetVectorOfCurve());
                    if (vectorsEqual)
                    {
                        if (AllowOnlyOnSloped)
                            return false;
                    }
                    else
                    {
                        // Any curve not parallel to LeftToRight is rejected when only horizontal
                        // placement is allowed.
                        if (AllowOnlyOnHorizontal)
                            return false;
                    }
                }

                if (FullTopBottomProfileUpdaterBase.IfVerticalAndLengthIsLessThenMinAllowed(_frame, insertCurve))
                {
                    return false;
                }

            }
            catch { }

            return true;
        }

    }
}
