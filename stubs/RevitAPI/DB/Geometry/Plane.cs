// Stands in for the host's API (Autodesk.Revit.DB.Plane): an origin with an orthonormal frame.
using System;

namespace Autodesk.Revit.DB
{
    public class Plane : Surface
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            var n = normal.Normalize();
            if (n.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The normal is zero length.");
            }
            // X direction: world X for a horizontal plane, otherwise the horizontal direction in the plane.
            var seed = Math.Abs(n.Z) > 1.0 - 1e-9 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(n);
            var x = seed.Normalize();
            var y = n.CrossProduct(x).Normalize();
            return new Plane(origin, x, y, n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            var x = basisX.Normalize();
            var y = basisY.Normalize();
            if (Math.Abs(x.DotProduct(y)) > 1e-6)
            {
                throw new Exceptions.ArgumentException("The basis vectors are not perpendicular.");
            }
            return new Plane(origin, x, y, x.CrossProduct(y).Normalize());
        }

        /// <summary>Projects the point onto the plane: its plane coordinates and its signed distance along the normal.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            var d = point.Subtract(Origin);
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = d.DotProduct(Normal);
        }
    }
}
