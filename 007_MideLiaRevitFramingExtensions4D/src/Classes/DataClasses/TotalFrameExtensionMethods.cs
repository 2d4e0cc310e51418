using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What a frame's configuration says about the frame: its layer kind, whether its plates
    /// follow the slope, how many top plates it has, and its plate segments by UID.
    /// </summary>
    public static class TotalFrameExtensionMethods
    {
        public static ConfigurationType GetConfigurationType(this TotalFrame frame)
        {
            return frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType;
        }

        /// <summary>
        /// True when the top plates are turned into the slope of the frame (a level segment never
        /// needs turning).
        /// </summary>
        public static bool IsTopRotateBySlope(this TotalFrame frame, ProfileSegment segment = null)
        {
            bool rotate = !frame.GetDefaultFrameInfo().TopPlateSettings.Settings.DoNotRotateBySlope;
            return rotate && !IsLevel(segment);
        }

        /// <summary>
        /// True when the bottom plates are turned into the slope of the frame (a level segment
        /// never needs turning).
        /// </summary>
        public static bool IsBottomRotateBySlope(this TotalFrame frame, ProfileSegment segment = null)
        {
            bool rotate = !frame.GetDefaultFrameInfo().BottomPlateSettings.Settings.DoNotRotateBySlope;
            return rotate && !IsLevel(segment);
        }

        /// <summary>
        /// Top or bottom plate rule after the kind of segment; the fallback for any other segment.
        /// </summary>
        public static bool IsRotateBySlope(this TotalFrame frame, ProfileSegment segment, bool fallbackRotateBySlope)
        {
            if (segment is TopProfileSegment)
            {
                return frame.IsTopRotateBySlope(segment);
            }
            if (segment is BottomProfileSegment)
            {
                return frame.IsBottomRotateBySlope(segment);
            }
            return fallbackRotateBySlope;
        }

        public static int GetTopPlateCount(this TotalFrame frame)
        {
            return PlateFrameExtensionUtils.GetTopPlateCount(frame);
        }

        /// <summary>
        /// The top plate segment with the UID (plates first, then the top cover); null when none.
        /// </summary>
        public static TopProfileSegment SearchTopProfileSegment(this TotalFrame frame, string uid)
        {
            if (string.IsNullOrWhiteSpace(uid))
            {
                return null;
            }
            return ProfileSegmentUtils.Find(frame.TopLeftProfileSegmentGroup, frame.TopRightProfileSegmentGroup, uid)
                   ?? (frame.TopCover == null
                       ? null
                       : ProfileSegmentUtils.Find(frame.TopCover.LeftSegmentGroup, frame.TopCover.RightSegmentGroup, uid));
        }

        /// <summary>
        /// The bottom plate segment with the UID (plates first, then the bottom pad); null when none.
        /// </summary>
        public static BottomProfileSegment SearchBottomProfileSegment(this TotalFrame frame, string uid)
        {
            if (string.IsNullOrWhiteSpace(uid))
            {
                return null;
            }
            return ProfileSegmentUtils.Find(frame.BottomLeftProfileSegmentGroup, frame.BottomRightProfileSegmentGroup, uid)
                   ?? (frame.BottomPad == null
                       ? null
                       : ProfileSegmentUtils.Find(frame.BottomPad.LeftSegmentGroup, frame.BottomPad.RightSegmentGroup, uid));
        }

        private static bool IsLevel(ProfileSegment segment)
        {
            return segment != null && ProfileSegment.CurrentPitchIsColinear(segment.Pitch);
        }
    }
}
