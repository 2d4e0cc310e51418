// Stands in for the host's API (Autodesk.Revit.DB.HostObjectUtils): references to a host's top, bottom and side faces.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        public static IList<Reference> GetTopFaces(HostObject hostObject)
        {
            return FacesWhere(hostObject, f => f.FaceNormal.Z > 1e-6 && !IsVertical(f));
        }

        public static IList<Reference> GetBottomFaces(HostObject hostObject)
        {
            return FacesWhere(hostObject, f => f.FaceNormal.Z < -1e-6 && !IsVertical(f));
        }

        /// <summary>A wall's exterior or interior faces: those facing along or against its orientation.</summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType sideType)
        {
            if (!(hostObject is Wall wall))
            {
                throw new Exceptions.ArgumentException("Side faces are available for walls only.");
            }
            var orientation = wall.Orientation;
            var sign = sideType == ShellLayerType.Exterior ? 1 : -1;
            return FacesWhere(hostObject, f => IsVertical(f) && sign * f.FaceNormal.DotProduct(orientation) > 0.5);
        }

        private static bool IsVertical(PlanarFace face) => System.Math.Abs(face.FaceNormal.Z) < 1e-6;

        private static IList<Reference> FacesWhere(HostObject hostObject, System.Func<PlanarFace, bool> predicate)
        {
            var solid = hostObject.get_Geometry(new Options { ComputeReferences = true })?.OfType<Solid>().FirstOrDefault();
            if (solid == null)
            {
                return new List<Reference>();
            }
            return solid.Faces.OfType<PlanarFace>().Where(predicate).Select(f => f.Reference).ToList();
        }
    }
}
