using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.Cuts
{
    /// <summary>
    /// A layout marking on a member: the member face it is drawn on, the member marked, the
    /// curves of its outline on that face, what kind of marking it is, and the detail element
    /// that asked for it (when there is one).
    /// </summary>
    public class MarkingInfo
    {
        public MarkingInfo()
        {
            Loop = new List<Curve>();
        }

        public CutPosition Position { get; set; }

        public IParsedBeam Beam { get; set; }

        public MarkingInfoType MarkType { get; set; }

        public List<Curve> Loop { get; set; }

        public Element MarkingDetailElement { get; set; }

        /// <summary>
        /// Whether the marked outline lies on the marked beam's bounds: every point of the loop on
        /// one of the beam's six bounding planes (so the position line can be drawn on that face).
        /// False without a beam, bounds or loop.
        /// </summary>
        public bool IsOnBounding
        {
            get
            {
                var bp = Beam?.BP;
                if (bp == null || Loop == null || Loop.Count == 0)
                {
                    return false;
                }

                var points = Loop.Where(c => c != null)
                    .SelectMany(c => new[] { c.GetEndPoint(0), c.Evaluate(0.5, true), c.GetEndPoint(1) })
                    .ToList();
                var planes = new[] { bp.Left, bp.Right, bp.Top, bp.Bottom, bp.Front, bp.Back };
                return points.Count > 0 && planes.Any(plane => plane != null && points.All(p => IsOnPlane(plane, p)));
            }
        }

        private static bool IsOnPlane(Plane plane, XYZ point)
        {
            return System.Math.Abs((point - plane.Origin).DotProduct(plane.Normal.Normalize())) < 1e-6;
        }
    }
}
