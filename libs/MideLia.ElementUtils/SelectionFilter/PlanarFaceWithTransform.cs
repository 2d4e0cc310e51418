using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.SelectionFilter
{
    /// <summary>
    /// A planar face picked in the model with the transform that takes it from its element's
    /// own coordinates to the model; the Get* methods answer in model coordinates.
    /// </summary>
    public class PlanarFaceWithTransform
    {
        public PlanarFaceWithTransform(PlanarFace face, Transform transform)
        {
            Face = face;
            Transform = transform ?? Transform.Identity;
        }

        public PlanarFace Face { get; }

        public Transform Transform { get; }

        /// <summary>The face normal in model coordinates.</summary>
        public XYZ Norm => GetNormal();

        public XYZ GetNormal()
        {
            return Transform.OfVector(Face.FaceNormal).Normalize();
        }

        public XYZ GetOrigin()
        {
            return Transform.OfPoint(Face.Origin);
        }

        public XYZ GetXVector()
        {
            return Transform.OfVector(Face.XVector).Normalize();
        }

        public XYZ GetYVector()
        {
            return Transform.OfVector(Face.YVector).Normalize();
        }
    }
}
