using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry.DataClasses;

namespace MideLia.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// The outline of a panel split into bottom, right, top and left curves (seen along the frame's
    /// left-to-right and bottom-to-top vectors), plus the inner contours: the runs of outline curves
    /// that turn into the panel (notches, inner corners), each run in loop order.
    /// </summary>
    public class ContourProfileByVectors : ProfileCurveModel
    {
        public ContourProfileByVectors(ProfileCurveModel sides, List<List<Curve>> innerContourCurves)
            : base(sides)
        {
            InnerContourCurves = innerContourCurves ?? new List<List<Curve>>();
        }

        public List<List<Curve>> InnerContourCurves { get; }
    }
}
