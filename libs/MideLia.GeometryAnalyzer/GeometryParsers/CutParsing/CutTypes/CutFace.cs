using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>A planar face a cut leaves on the member: a point on it and its outward normal.</summary>
    public class CutFace
    {
        public CutFace()
        {
        }

        public CutFace(XYZ origin, XYZ normal)
        {
            O = origin;
            N = normal;
        }

        /// <summary>A point on the face.</summary>
        public XYZ O { get; set; }

        /// <summary>The face's outward normal.</summary>
        public XYZ N { get; set; }

        public Plane GetPlane()
        {
            return Plane.CreateByNormalAndOrigin(N, O);
        }
    }
}
