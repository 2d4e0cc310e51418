using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using System.Linq;
using Autodesk.Revit.DB;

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

        public static int GetBottomPlateCount(this TotalFrame frame)
        {
            return PlateFrameExtensionUtils.GetBottomPlateCount(frame);
        }

        /// <summary>
        /// The rows of bottom plates: the bottom block's items that place plates.
        /// </summary>
        public static int GetBottomPlateRowCount(this TotalFrame frame)
        {
            return frame?.GetDefaultFrameInfo()?.BottomPlateSettings?.Block?.Definition?.Items?
                .Count(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0) ?? 0;
        }

        public static double GetTop_Plate_h(this TotalFrame frame)
        {
            return PlateFrameExtensionUtils.GetTop_Plate_h(frame);
        }

        /// <summary>
        /// The height of the frame's bottom plates: each row's spacing and its plates' thickness.
        /// </summary>
        public static double GetBottom_Plate_h(this TotalFrame frame)
        {
            var items = frame?.GetDefaultFrameInfo()?.BottomPlateSettings?.Block?.Definition?.Items;
            if (items == null)
            {
                return 0;
            }
            return items
                .Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)
                .Sum(x => x.JoinItemDefinition.Spacing + x.JoinItemDefinition.Count
                          * (x.JoinItemDefinition.Rotate90 ? x.TypeDefinition?.Depth ?? 0 : x.TypeDefinition?.Width ?? 0));
        }

        public static double GetLastConnectableElementFlangeTopPlate(this TotalFrame frame, Document doc, bool fromConfiguration = false)
        {
            return PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, doc, fromConfiguration);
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
