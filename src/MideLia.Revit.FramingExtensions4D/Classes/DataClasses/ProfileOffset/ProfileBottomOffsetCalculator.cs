using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
    /// <summary>
    /// How far a stud starts above the bottom profile line: the height of the bottom plate stack,
    /// measured along the stud.
    /// </summary>
    public static class ProfileBottomOffsetCalculator
    {
        /// <summary>
        /// The distance from the bottom profile line to the face of the highest bottom plate the
        /// studs stand on.
        /// </summary>
        public static double GetBottomOffset(TotalFrame frame, ProfileSegment segment)
        {
            if (frame == null)
            {
                return 0;
            }
            return ProfileTopOffsetCalculator.AlongStud(frame.GetBottom_Plate_h(), segment, frame.IsBottomRotateBySlope(segment));
        }

        /// <summary>
        /// The distance from the bottom profile line to the outer face of the highest bottom
        /// plate: the stack without that last plate.
        /// </summary>
        public static double GetBottomOffsetToLastBeamExternal(TotalFrame frame, ProfileSegment segment)
        {
            if (frame == null)
            {
                return 0;
            }
            double height = frame.GetBottom_Plate_h() - ProfileTopOffsetCalculator.GetLastBeamThickness(frame.GetDefaultFrameInfo()?.BottomPlateSettings);
            return ProfileTopOffsetCalculator.AlongStud(Math.Max(0, height), segment, frame.IsBottomRotateBySlope(segment));
        }
    }
}
