using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>The type of a host object (wall, floor, roof) and the direction its frame rises in.</summary>
    public static class HostObjectUtilities
    {
        /// <summary>
        /// Whether the bottom face of a floor or roof may be used to find its bottom-to-top
        /// direction; when false only the top face is used. Callers switch it off around
        /// calculations that must follow the top face.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations { get; set; } = true;

        /// <summary>The host's type (wall type, floor type, roof type), or null.</summary>
        public static HostObjAttributes GetHostObjectType(this Element host)
        {
            if (host == null)
                return null;
            return host.Document.GetElement(host.GetTypeId()) as HostObjAttributes;
        }

        /// <summary>
        /// The direction in the host's plane from its bottom edge to its top edge: straight up for
        /// walls; up the slope for sloped floors and roofs, found from the normal of the top
        /// (or, when allowed, bottom) face; the Y axis for flat ones.
        /// </summary>
        public static XYZ GetHostObjectBottomToTopVector(Element host)
        {
            if (host == null || host is Wall)
                return XYZ.BasisZ;
            var hostObject = host as HostObject;
            XYZ normal = null;
            if (hostObject != null)
            {
                normal = FaceNormal(hostObject, HostObjectUtils.GetTopFaces(hostObject));
                if (normal == null && Is_BottomFaceAllowedInVectorCalculations)
                {
                    normal = FaceNormal(hostObject, HostObjectUtils.GetBottomFaces(hostObject));
                    if (normal != null)
                        normal = normal.Negate();
                }
            }
            if (normal == null)
                return XYZ.BasisY;
            // Up the slope: the Z axis with its part along the normal taken away.
            var upSlope = XYZ.BasisZ - normal * XYZ.BasisZ.DotProduct(normal);
            if (upSlope.GetLength() < 1e-9)
                return XYZ.BasisY;
            return upSlope.Normalize();
        }

        /// <summary>
        /// The outward normal of a host: a wall's exterior facing, a floor's or roof's top face
        /// normal (straight up when it has no planar top face).
        /// </summary>
        public static XYZ GetHostObjectNormal(this Element host)
        {
            if (host is Wall wall)
                return wall.GetWallNormal(false);
            var hostObject = host as HostObject;
            XYZ normal = hostObject == null ? null : FaceNormal(hostObject, HostObjectUtils.GetTopFaces(hostObject));
            return normal ?? XYZ.BasisZ;
        }

        /// <summary>
        /// The wall's horizontal normal toward its exterior side, or toward its interior side when
        /// asked.
        /// </summary>
        public static XYZ GetWallNormal(this Wall wall, bool towardInterior)
        {
            var normal = new XYZ(wall.Orientation.X, wall.Orientation.Y, 0).Normalize();
            return towardInterior ? normal.Negate() : normal;
        }

        /// <summary>The planar faces on the host's top.</summary>
        public static System.Collections.Generic.List<PlanarFace> GetTopFaces(this HostObject host)
        {
            return HostObjectUtils.GetTopFaces(host)
                .Select(x => host.GetGeometryObjectFromReference(x) as PlanarFace)
                .Where(x => x != null)
                .ToList();
        }

        private static XYZ FaceNormal(HostObject host, System.Collections.Generic.IList<Reference> references)
        {
            if (references == null)
                return null;
            foreach (var reference in references)
            {
                var face = host.GetGeometryObjectFromReference(reference) as PlanarFace;
                if (face != null)
                    return face.FaceNormal.Normalize();
            }
            return null;
        }
    }
}
