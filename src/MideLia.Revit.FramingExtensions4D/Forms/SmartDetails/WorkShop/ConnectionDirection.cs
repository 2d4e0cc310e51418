/*
 * Lists the connection directions a detail can use: plain sides, own-faces and other-faces
 * variants, named joint kinds, intersection-point-based sets, and start/end variants. Each member
 * carries a Localized attribute that pairs a key with English caption text. No member has an
 * explicit value, so each one takes its position in the list, from Top at 0 up to FreeEndPoint at
 * 42. Inserting or reordering a member shifts the number of every member after it.
 */
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum ConnectionDirection
    {
        [Localized("globalCaptionTop", "Top")]
        Top,
        /// <summary>
        /// The own-faces and other-faces variants are mixed together rather than grouped:
        /// TopOwnFaces is 1, BottomOtherFaces 2, BottomOwnFaces 5 and TopOtherFaces 6. A numeric
        /// range check therefore cannot pick out just one of these families.
        /// </summary>
        [Localized("globalCaptionTopByOwnFaces", "Top - by own Faces")]
        TopOwnFaces,
        [Localized("globalCaptionBottomByOtherFaces", "Bottom - by other Faces")]
        BottomOtherFaces,
        /// <summary>
        /// TopAndBottom (3) is a member in its own right, not a combination of Top (0) and Bottom
        /// (4). The enum has no Flags attribute, so bitwise tests cannot split it into its parts.
        /// </summary>
        [Localized("globalCaptionTopBottom", "Top & Bottom")]
        TopAndBottom,
        [Localized("globalCaptionBottom", "Bottom")]
        Bottom,
        [Localized("globalCaptionBottomOwnFaces", "Bottom - by own Faces")]
        BottomOwnFaces,
        [Localized("globalCaptionTopOtherFaces", "Top - by other Faces")]
        TopOtherFaces,
        [Localized("globalCaptionTopBottomOwnFaces", "Top & Bottom by own Faces")]
        TopAndBottomOwnFaces,
        [Localized("globalCaptionLeft", "Left")]
        Left,
        [Localized("globalCaptionRight", "Right")]
        Right,
        [Localized("globalCaptionTConnection", "T Connection")]
        TConnection,
        [Localized("globalCaptionLeftAndRight", "Left & Right")]
        LeftAndRight,
        [Localized("globalCaptionTButtConnection", "T Butt Connection")]
        TButtConnection,
        [Localized("globalCaptionLConnection", "L Connection")]
        LConnection,
        [Localized("globalCaptionLButtConnection", "L Butt Connection")]
        LButtConnection,
        [Localized("globalCaptionEndConnection", "End Connection")]
        EndConnection,
        [Localized("globalCaptionPerimeter", "Perimeter")]
        Perimeter,
        [Localized("globalCaptionTButtConnectionStart", "T Butt Connection Start")]
        TButtConnectionStart,
        [Localized("globalCaptionTButtConnectionEnd", "T Butt Connection End")]
        TButtConnectionEnd,
        /// <summary>
        /// The intersection-point-based members run from 19 to 24, and their captions read "...
        /// Connections".
        /// </summary>
        [Localized("globalCaptionTopByIntersectionPointBased", "Top Connections")]
        TopByIntersectionPointBased,
        [Localized("globalCaptionBottomByIntersectionPointBased", "Bottom Connections")]
        BottomByIntersectionPointBased,
        [Localized("globalCaptionTopAndBottomByIntersectionPointBased", "Top & Bottom Connections")]
        TopAndBottomByIntersectionPointBased,
        [Localized("globalCaptionLeftByIntersectionPointBased", "Left Connections")]
        LeftByIntersectionPointBased,
        [Localized("globalCaptionRightByIntersectionPointBased", "Right Connections")]
        RightByIntersectionPointBased,
        [Localized("globalCaptionLeftAndRightByIntersectionPointBased", "Left & Right Connections")]
        LeftAndRightByIntersectionPointBased,
        /// <summary>
        /// The OwnHosted members (25 to 30) have keys and captions that end in Self rather than
        /// OwnHosted.
        /// </summary>
        [Localized("globalCaptionTopByIntersectionPointBasedSelf", "Top Self Connections")]
        TopByIntersectionPointBasedOwnHosted,
        [Localized("globalCaptionBottomByIntersectionPointBasedSelf", "Bottom Self Connections")]
        BottomByIntersectionPointBasedOwnHosted,
        [Localized("globalCaptionTopAndBottomByIntersectionPointBasedSelf", "Top & Bottom Self Connections")]
        TopAndBottomByIntersectionPointBasedOwnHosted,
        [Localized("globalCaptionLeftByIntersectionPointBasedSelf", "Left Self Connections")]
        LeftByIntersectionPointBasedOwnHosted,
        [Localized("globalCaptionRightByIntersectionPointBasedSelf", "Right Self Connections")]
        RightByIntersectionPointBasedOwnHosted,
        [Localized("globalCaptionLeftAndRightByIntersectionPointBasedSelf", "Left & Right Self Connections")]
        LeftAndRightByIntersectionPointBasedOwnHosted,
        /// <summary>
        /// These two members put Start and End in the middle of their names, but their keys follow
        /// the same pattern as TButtConnectionStart.
        /// </summary>
        [Localized("globalCaptionLButtConnectionStart", "L Butt Connection Start")]
        LButtStartConnection,
        [Localized("globalCaptionLButtConnectionEnd", "L Butt Connection End")]
        LButtEndConnection,
        [Localized("globalCaptionEndConnectionStart", "End Connection Start")]
        EndConnectionStart,
        [Localized("globalCaptionEndConnectionEnd", "End Connection End")]
        EndConnectionEnd,
        [Localized("globalCaptionFreeStart", "Free Start")]
        FreeStart,
        [Localized("globalCaptionFreeEnd", "Free End")]
        FreeEnd,
        [Localized("globalCaptionLConnectionStart", "L Connection Start")]
        LConnectionStart,
        [Localized("globalCaptionLConnectionEnd", "L Connection End")]
        LConnectionEnd,
        [Localized("globalCaptionStart", "Start")]
        Start,
        [Localized("globalCaptionEnd", "End")]
        End,
        [Localized("globalCaptionStartAndEnd", "Start & End")]
        StartAndEnd,
        /// <summary>
        /// FreeEndPoint is the last member, at 42. Its caption is just "Free", which sets it apart
        /// from FreeStart (35) and FreeEnd (36).
        /// </summary>
        [Localized("globalCaptionFreeEndPoint", "Free")]
        FreeEndPoint,
    }
}
