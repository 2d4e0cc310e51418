/*
 * Sets the left-side and right-side flag parameters on a placed plate beam. The two-argument
 * overload clears one flag when the uncut line shares a start or end point with the split beam's
 * line. The segment overload runs that first, regenerates the document, and then sets the flags to
 * true for ends cut by an opening. Because of this order, an opening cut overrides a flag cleared
 * just before.
 */
using MideLia.BimCore.Codes;
using MideLia.BimCore.Common.Json;
using MideLia.CommonControls.MBoxExV07;
using MideLia.Elements.Analytical.Last;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.MenuBuilder;
using MideLia.Revit.NewElementTools;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.ElementUtils;
using Structure = Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class PlateUpdateMiscUtils
    {
        /// <summary>
        /// unCutLine and splitFramingBeam default to null, so only the opening flags are set unless
        /// both are given.
        /// </summary>
        public static void SetLeftRightParameter(Element beam, ProfileSegment segment, Curve unCutLine = null, FramingBeam splitFramingBeam = null)
        {
            SetLeftRightParameter(beam, unCutLine, splitFramingBeam);

            try
            {
                DocumentRefreshUtils.RegenerateDocument(beam.Document);
                if (segment.StartIsCuttedByOpening)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, true);
                }
                if (segment.EndIsCuttedByOpening)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears at most one flag: the right flag when the start points match, otherwise the left
        /// flag when the end points match. Errors, including a split beam curve that is not a Line,
        /// are swallowed.
        /// </summary>
        public static void SetLeftRightParameter(Element beam, Curve unCutLine, FramingBeam splitFramingBeam)
        {
            try
            {
                if (beam is null) return;

                if (unCutLine != null && splitFramingBeam != null)
                {
                    var bottomPlateCurve = (Line)splitFramingBeam.LocationCurve.GetLine();
                    if (PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(unCutLine, 0), CurveUtils.GetEndPoint(bottomPlateCurve, 0)))
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    }
                    else if (PointUtils.IsTwoPointsEqual(CurveUtils.GetEndPoint(unCutLine, 1), CurveUtils.GetEndPoint(bottomPlateCurve, 1)))
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, false);
                    }
                }
            }
            catch { }
        }
    }
}
