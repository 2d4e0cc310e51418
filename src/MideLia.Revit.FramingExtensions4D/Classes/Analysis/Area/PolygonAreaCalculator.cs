/*
 * Computes the area of a planar polygon given as an ordered chain of curves. The curves are
 * tessellated into points, and those points go to a routine for polygons lying in a 3D plane. Any
 * exception yields 0, so a broken profile reads as zero area.
 */
using System.Collections.Generic;
using MideLia.Geometry;
using MideLia.Geometry.AreaCalculator;
using MideLia.Geometry.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class PolygonAreaCalculator : ICalculator
    {
        private readonly List<Curve> _polygonCurves;

        public PolygonAreaCalculator(List<Curve> polygonCurves)
        {
            _polygonCurves = polygonCurves;
        }

        public double Calculate()
        {
            try
            {
                var tessellatedPoints = CurveUtils.TessellatePointsOfCurves(_polygonCurves);
                var area = PolygonIn3DPlaneAreaCalculator.GetPolygonArea(tessellatedPoints);
                return area;
            }
            catch { }
            return 0;
        }
    }
}
