// Stands in for the host's API (Autodesk.Revit.DB.Location, LocationCurve, LocationPoint): where an element sits.
using System;

namespace Autodesk.Revit.DB
{
    public abstract class Location
    {
        internal Element Owner { get; set; }

        public abstract bool Move(XYZ translation);

        public abstract bool Rotate(Line axis, double angle);

        internal static Transform RotationAbout(Line axis, double angle)
        {
            var origin = axis.IsBound ? axis.GetEndPoint(0) : axis.Origin;
            return Transform.CreateRotationAtPoint(axis.Direction, angle, origin);
        }
    }

    public class LocationCurve : Location
    {
        private Curve _curve;

        internal LocationCurve(Curve curve)
        {
            _curve = curve;
        }

        public Curve Curve
        {
            get => _curve;
            set
            {
                var old = _curve;
                _curve = value ?? throw new Exceptions.ArgumentNullException(nameof(value));
                Owner?.Document.Record(() => _curve = old);
                Owner?.OnLocationChanged();
            }
        }

        public int get_JoinType(int end) => 0;

        public override bool Move(XYZ translation)
        {
            Curve = _curve.CreateTransformed(Transform.CreateTranslation(translation));
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Curve = _curve.CreateTransformed(RotationAbout(axis, angle));
            return true;
        }
    }

    public class LocationPoint : Location
    {
        private XYZ _point;

        internal LocationPoint(XYZ point, double rotation)
        {
            _point = point;
            Rotation = rotation;
        }

        public XYZ Point
        {
            get => _point;
            set
            {
                var old = _point;
                _point = value ?? throw new Exceptions.ArgumentNullException(nameof(value));
                Owner?.Document.Record(() => _point = old);
                Owner?.OnLocationChanged();
            }
        }

        /// <summary>Rotation about the Z axis, radians.</summary>
        public double Rotation { get; internal set; }

        public override bool Move(XYZ translation)
        {
            Point = _point.Add(translation);
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            var rotation = RotationAbout(axis, angle);
            var oldPoint = _point;
            var oldRotation = Rotation;
            Owner?.Document.Record(() =>
            {
                _point = oldPoint;
                Rotation = oldRotation;
                Owner.OnLocationRotated(rotation.Inverse);
            });
            _point = rotation.OfPoint(_point);
            if (axis.Direction.CrossProduct(XYZ.BasisZ).IsZeroLength())
            {
                var sign = axis.Direction.Z > 0 ? 1 : -1;
                Rotation = (Rotation + sign * angle) % (2 * Math.PI);
            }
            Owner?.OnLocationRotated(rotation);
            Owner?.OnLocationChanged();
            return true;
        }
    }
}
