using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane
{
    /// <summary>
    /// The edge curves of a host's outline on a layer plane, each with the host face it lies on:
    /// that face's normal and whether the face is sloped against the layer plane (not at right
    /// angles to it).
    /// </summary>
    public class ProfileEdgeCurvesWithSlopedFaceInfo
    {
        public ProfileEdgeCurvesWithSlopedFaceInfo()
        {
            Edges = new List<EdgeCurveWithFaceInfo>();
        }

        public List<EdgeCurveWithFaceInfo> Edges { get; }

        /// <summary>The face info of the edge that covers the given curve's middle point, or null.</summary>
        public EdgeCurveWithFaceInfo FindEdge(Curve curve, double tolerance = 1e-4)
        {
            if (curve == null)
                return null;
            var middle = curve.Evaluate(0.5, true);
            return Edges.FirstOrDefault(e => e.Curve.Distance(middle) <= tolerance);
        }

        public class EdgeCurveWithFaceInfo
        {
            public Curve Curve { get; set; }

            /// <summary>Normal of the host face the edge lies on (null when no face was found).</summary>
            public XYZ FaceNormal { get; set; }

            /// <summary>True when the face is not at right angles to the layer plane.</summary>
            public bool IsSloped { get; set; }
        }
    }
}
