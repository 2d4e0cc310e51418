using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry.DataClasses;

namespace MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane
{
    /// <summary>
    /// Finds, for every edge of a host outline cut on a layer plane, the host face the edge was
    /// cut from, to know which top and bottom edges run along sloped faces.
    /// </summary>
    public class ReintersectOnLayerByPlane
    {
        private const double Tolerance = 1e-4;

        /// <summary>
        /// Looks up the face of each bottom, side and top curve of the model among the planar
        /// faces of the host's solids: the face whose plane holds the curve's middle point and
        /// that is not parallel to the layer plane.
        /// </summary>
        public ProfileEdgeCurvesWithSlopedFaceInfo SetProfileModelEdgeSlopes(Element host, Plane layerPlane, ProfileCurveModel model)
        {
            var result = new ProfileEdgeCurvesWithSlopedFaceInfo();
            if (host == null || layerPlane == null || model == null)
                return result;
            var faces = GetPlanarFaces(host);
            var layerNormal = layerPlane.Normal.Normalize();
            foreach (var curve in model.GetAllCurvesInContiniousManerLikeInCurveArray())
            {
                var middle = curve.Evaluate(0.5, true);
                PlanarFace found = null;
                foreach (var face in faces)
                {
                    var normal = face.FaceNormal.Normalize();
                    if (normal.CrossProduct(layerNormal).GetLength() < 1e-6)
                        continue;
                    if (Math.Abs((middle - face.Origin).DotProduct(normal)) <= Tolerance)
                    {
                        found = face;
                        break;
                    }
                }
                result.Edges.Add(new ProfileEdgeCurvesWithSlopedFaceInfo.EdgeCurveWithFaceInfo
                {
                    Curve = curve,
                    FaceNormal = found?.FaceNormal.Normalize(),
                    IsSloped = found != null && Math.Abs(found.FaceNormal.Normalize().DotProduct(layerNormal)) > 1e-6
                });
            }
            return result;
        }

        private static List<PlanarFace> GetPlanarFaces(Element host)
        {
            var faces = new List<PlanarFace>();
            var geometry = host.get_Geometry(new Options { ComputeReferences = false });
            if (geometry == null)
                return faces;
            foreach (var geometryObject in geometry)
            {
                var solid = geometryObject as Solid;
                if (solid == null)
                    continue;
                foreach (Face face in solid.Faces)
                {
                    var planar = face as PlanarFace;
                    if (planar != null)
                        faces.Add(planar);
                }
            }
            return faces;
        }
    }
}
