using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A closed contour cut out of a panel, with the planes that bound it.</summary>
    public class ProfileContour
    {
        public ProfileContour()
        {
            ContourLoop = new List<Curve>();
        }

        /// <summary>The curves of the contour, in loop order.</summary>
        public List<Curve> ContourLoop { get; set; }

        /// <summary>The planes bounding the contour (its front and back give its depth).</summary>
        public BoundingPlanes BP { get; set; }
    }
}
