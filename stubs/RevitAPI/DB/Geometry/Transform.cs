// Stands in for the host's API (Autodesk.Revit.DB.Transform): an affine transform (three basis vectors and an origin).
using System;

namespace Autodesk.Revit.DB
{
    public class Transform : IDisposable
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

        public Transform Inverse
        {
            get
            {
                var det = Determinant;
                if (Math.Abs(det) < 1e-15)
                {
                    throw new InvalidOperationException("The transform is not invertible.");
                }
                // Rows of the inverse linear part are the cross products of the columns over the determinant.
                var r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                var r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                var r2 = BasisX.CrossProduct(BasisY).Divide(det);
                var bx = new XYZ(r0.X, r1.X, r2.X);
                var by = new XYZ(r0.Y, r1.Y, r2.Y);
                var bz = new XYZ(r0.Z, r1.Z, r2.Z);
                var o = new XYZ(-r0.DotProduct(Origin), -r1.DotProduct(Origin), -r2.DotProduct(Origin));
                return new Transform(o, bx, by, bz);
            }
        }

        public static Transform CreateTranslation(XYZ vector)
        {
            return new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        }

        public static Transform CreateRotation(XYZ axis, double angle)
        {
            return CreateRotationAtPoint(axis, angle, XYZ.Zero);
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            var a = axis.Normalize();
            var c = Math.Cos(angle);
            var s = Math.Sin(angle);
            var t = 1 - c;
            // Rodrigues' rotation matrix, stored by columns.
            var bx = new XYZ(t * a.X * a.X + c, t * a.X * a.Y + s * a.Z, t * a.X * a.Z - s * a.Y);
            var by = new XYZ(t * a.X * a.Y - s * a.Z, t * a.Y * a.Y + c, t * a.Y * a.Z + s * a.X);
            var bz = new XYZ(t * a.X * a.Z + s * a.Y, t * a.Y * a.Z - s * a.X, t * a.Z * a.Z + c);
            var rotation = new Transform(XYZ.Zero, bx, by, bz);
            rotation.Origin = origin.Subtract(rotation.OfVector(origin));
            return rotation;
        }

        public XYZ OfPoint(XYZ point)
        {
            return Origin.Add(OfVector(point));
        }

        public XYZ OfVector(XYZ vector)
        {
            return BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));
        }

        /// <summary>
        /// Empty here, whereas Revit's Transform wraps a native object that Dispose releases.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
