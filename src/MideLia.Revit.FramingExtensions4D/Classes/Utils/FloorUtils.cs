using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FloorUtils
    {
        /// <summary>
        /// The transform from a floor frame laid out as a wall (left to right along X, bottom to
        /// top along Z) to the floor's place: its inverse stands the floor up like a wall.
        /// </summary>
        public static Transform GetFloorTransformToWallPossiton(XYZ bottomToTop, XYZ leftToRight)
        {
            Transform transform = Transform.Identity;
            transform.BasisX = leftToRight.Normalize();
            transform.BasisZ = bottomToTop.Normalize();
            transform.BasisY = transform.BasisZ.CrossProduct(transform.BasisX);
            return transform;
        }
    }
}
