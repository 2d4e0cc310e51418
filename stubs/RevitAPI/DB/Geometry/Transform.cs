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

        public XYZ get_Basis(int index)
        {
            return index == 0 ? BasisX : index == 1 ? BasisY : index == 2 ? BasisZ : throw new ArgumentOutOfRangeException(nameof(index));
        }

        public void set_Basis(int index, XYZ value)
        {
            if (index == 0) BasisX = value;
            else if (index == 1) BasisY = value;
            else if (index == 2) BasisZ = value;
            else throw new ArgumentOutOfRangeException(nameof(index));
        }

        public bool IsIdentity => Origin.IsZeroLength() && IsTranslation;

        public bool IsTranslation => BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

        public bool HasReflection => Determinant < 0;

        public double Scale => BasisX.GetLength();

        public bool IsConformal
        {
            get
            {
                var s = BasisX.GetLength();
                return Math.Abs(BasisY.GetLength() - s) < 1e-9 && Math.Abs(BasisZ.GetLength() - s) < 1e-9 &&
                       Math.Abs(BasisX.DotProduct(BasisY)) < 1e-9 && Math.Abs(BasisY.DotProduct(BasisZ)) < 1e-9 &&
                       Math.Abs(BasisZ.DotProduct(BasisX)) < 1e-9;
            }
        }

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

        public static Transform CreateReflection(Plane plane)
        {
            var n = plane.Normal.Normalize();
            var bx = XYZ.BasisX.Subtract(n.Multiply(2 * n.X));
            var by = XYZ.BasisY.Subtract(n.Multiply(2 * n.Y));
            var bz = XYZ.BasisZ.Subtract(n.Multiply(2 * n.Z));
            var origin = n.Multiply(2 * n.DotProduct(plane.Origin));
            return new Transform(origin, bx, by, bz);
        }

        public XYZ OfPoint(XYZ point)
        {
            return Origin.Add(OfVector(point));
        }

        public XYZ OfVector(XYZ vector)
        {
            return BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));
        }

        public Transform Multiply(Transform right)
        {
            return new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
        }

        public static Transform operator *(Transform left, Transform right)
        {
            return left.Multiply(right);
        }

        public Transform ScaleBasis(double scale)
        {
            return new Transform(Origin, BasisX.Multiply(scale), BasisY.Multiply(scale), BasisZ.Multiply(scale));
        }

        public Transform ScaleBasisAndOrigin(double scale)
        {
            return new Transform(Origin.Multiply(scale), BasisX.Multiply(scale), BasisY.Multiply(scale), BasisZ.Multiply(scale));
        }

        public bool AlmostEqual(Transform right)
        {
            return Origin.IsAlmostEqualTo(right.Origin) && BasisX.IsAlmostEqualTo(right.BasisX) &&
                   BasisY.IsAlmostEqualTo(right.BasisY) && BasisZ.IsAlmostEqualTo(right.BasisZ);
        }

        public bool IsValidObject => true;

        public void Dispose()
        {
        }
    }
}
