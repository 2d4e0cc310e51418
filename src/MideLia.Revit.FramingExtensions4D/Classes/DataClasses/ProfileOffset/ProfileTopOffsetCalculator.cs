using System;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    /// <summary>
    /// How far a stud ends below the top profile line: the height of the top plate stack, measured
    /// along the stud (a plate turned into the slope of its segment is cut on the skew, so its
    /// height grows by 1 / cos of the pitch).
    /// </summary>
    public static class ProfileTopOffsetCalculator
    {
        /// <summary>
        /// The distance from the top profile line to the face of the lowest top plate the studs meet.
        /// </summary>
        public static double GetTopOffset(TotalFrame frame, ProfileSegment segment)
        {
            if (frame == null)
            {
                return 0;
            }
            return AlongStud(PlateFrameExtensionUtils.GetTop_Plate_h(frame), segment, frame.IsTopRotateBySlope(segment));
        }

        /// <summary>
        /// The distance from the top profile line to the outer face of the lowest top plate: the
        /// stack without that last plate.
        /// </summary>
        public static double GetTopOffsetoLastBeamExternal(TotalFrame frame, ProfileSegment segment)
        {
            if (frame == null)
            {
                return 0;
            }
            double height = PlateFrameExtensionUtils.GetTop_Plate_h(frame) - GetLastBeamThickness(frame.GetDefaultFrameInfo()?.TopPlateSettings);
            return AlongStud(Math.Max(0, height), segment, frame.IsTopRotateBySlope(segment));
        }

        /// <summary>
        /// A plate stack height turned into a length along the stud.
        /// </summary>
        internal static double AlongStud(double height, ProfileSegment segment, bool rotateBySlope)
        {
            if (segment == null || !rotateBySlope)
            {
                return height;
            }
            double cos = Math.Abs(Math.Cos(segment.Pitch));
            return cos < 1e-9 ? height : height / cos;
        }

        /// <summary>
        /// The thickness of one member of the last block item that places members (the one the
        /// studs meet): its depth when turned by 90 degrees, else its width.
        /// </summary>
        internal static double GetLastBeamThickness(PlateSettings settings)
        {
            CustomJoinItemWithType last = settings?.Block?.Definition?.Items?
                .LastOrDefault(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0);
            if (last == null)
            {
                return 0;
            }
            return last.JoinItemDefinition.Rotate90 ? last.TypeDefinition?.Depth ?? 0 : last.TypeDefinition?.Width ?? 0;
        }
    }
}
