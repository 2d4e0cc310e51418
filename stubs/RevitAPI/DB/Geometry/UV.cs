// Stands in for the host's API (Autodesk.Revit.DB.UV): a 2D point or vector on a surface.
using System;

namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV()
        {
        }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public static UV Zero => new UV(0, 0);
        public static UV BasisU => new UV(1, 0);
        public static UV BasisV => new UV(0, 1);

        public double this[int index] => index == 0 ? U : index == 1 ? V : throw new ArgumentOutOfRangeException(nameof(index));

        public double GetLength() => Math.Sqrt(U * U + V * V);
        public bool IsZeroLength() => GetLength() < 1.0e-9;
        public UV Normalize() { var l = GetLength(); return l < 1.0e-9 ? new UV(0, 0) : new UV(U / l, V / l); }
        public UV Add(UV source) => new UV(U + source.U, V + source.V);
        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);
        public UV Multiply(double value) => new UV(U * value, V * value);
        public UV Divide(double value) => new UV(U / value, V / value);
        public UV Negate() => new UV(-U, -V);
        public double DotProduct(UV source) => U * source.U + V * source.V;
        public double CrossProduct(UV source) => U * source.V - V * source.U;
        public double DistanceTo(UV source) => Subtract(source).GetLength();
        public double AngleTo(UV source)
        {
            var angle = Math.Atan2(CrossProduct(source), DotProduct(source));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
        public bool IsAlmostEqualTo(UV source) => IsAlmostEqualTo(source, 1.0e-9);
        public bool IsAlmostEqualTo(UV source, double tolerance) => Math.Abs(U - source.U) <= tolerance && Math.Abs(V - source.V) <= tolerance;

        public static UV operator +(UV left, UV right) => left.Add(right);
        public static UV operator -(UV left, UV right) => left.Subtract(right);
        public static UV operator -(UV source) => source.Negate();
        public static UV operator *(UV left, double value) => left.Multiply(value);
        public static UV operator *(double value, UV right) => right.Multiply(value);
        public static UV operator /(UV left, double value) => left.Divide(value);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000})", U, V);
        }
    }
}
