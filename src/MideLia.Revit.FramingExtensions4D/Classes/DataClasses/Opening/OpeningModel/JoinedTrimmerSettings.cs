using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    /// <summary>
    /// The trimmers placed between two joined openings: the custom connections of the trimmer on
    /// the left, on the right and in the middle (also turned by 90 degrees).
    /// </summary>
    public class JoinedTrimmerSettings
    {
        public CustomTrimmerConnection LeftCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection RightCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CenterCustom { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CenterCustomRotated { get; set; } = new CustomTrimmerConnection();

        /// <summary>
        /// The trimmers between the openings are delivered assembled with the openings.
        /// </summary>
        public bool IsPreassembled { get; set; }

        /// <summary>
        /// The clear distance between a side trimmer and the middle trimmer when the middle trimmer
        /// stands in the middle of the gap between the openings: what the gap leaves beside the
        /// left, middle and right trimmers, halved.
        /// </summary>
        public double GetDistanceFromSideOuterToOuterMiddle(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween, Document doc,
            double layerWidth)
        {
            double trimmersWidth = new[] { LeftCustom, CenterCustom, RightCustom }
                .Sum(x => new CustomJoinDimensionAnalyzer(x, layerWidth, doc).GetCustomDimension(fv.LeftToRight, fv.BottomToTop));
            return (inBetween.InBetween.GapWidth - trimmersWidth) / 2;
        }

        /// <summary>
        /// Clears the trimmers, for a gap too narrow to hold any.
        /// </summary>
        public void Nulify()
        {
            LeftCustom = new CustomTrimmerConnection();
            RightCustom = new CustomTrimmerConnection();
            CenterCustom = new CustomTrimmerConnection();
            CenterCustomRotated = new CustomTrimmerConnection();
        }
    }
}
