using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The directions of a frame on its host: left to right along the frame, bottom to top across
    /// it, and the normal of the frame plane, LeftToRight × BottomToTop (the plate and trim code
    /// places members inwards by that rule: bottom to top is normal × left to right).
    /// </summary>
    public class FrameVectors : FrameVectorBase
    {
        public FrameVectors()
        {
        }

        /// <summary>
        /// A wall is framed from its start to its end, bottom to top; its normal is their cross
        /// product (to the right of the location line seen from above, the interior side of a wall
        /// that is not flipped). A floor or roof is framed on its top face: the normal is the face normal, left
        /// to right runs level along the face and bottom to top runs up the slope (world X and Y
        /// for a flat host).
        /// </summary>
        public FrameVectors(Element host)
        {
            if (host is Wall wall && wall.Location is LocationCurve locationCurve)
            {
                Curve curve = locationCurve.Curve;
                XYZ direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
                LeftToRight = new XYZ(direction.X, direction.Y, 0).Normalize();
                BottomToTop = XYZ.BasisZ;
                Normal = LeftToRight.CrossProduct(BottomToTop).Normalize();
                return;
            }

            XYZ normal = GetTopFaceNormal(host as HostObject) ?? XYZ.BasisZ;
            if (normal.Z < 0)
            {
                normal = normal.Negate();
            }
            Normal = normal;
            XYZ level = normal.CrossProduct(XYZ.BasisZ);
            if (level.GetLength() < 1e-9)
            {
                LeftToRight = XYZ.BasisX;
                BottomToTop = XYZ.BasisY;
            }
            else
            {
                LeftToRight = level.Normalize().Negate();
                BottomToTop = normal.CrossProduct(LeftToRight).Normalize();
            }
        }

        private static XYZ GetTopFaceNormal(HostObject host)
        {
            if (host == null)
            {
                return null;
            }
            try
            {
                foreach (Reference reference in HostObjectUtils.GetTopFaces(host))
                {
                    if (host.GetGeometryObjectFromReference(reference) is PlanarFace face)
                    {
                        return face.FaceNormal.Normalize();
                    }
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
