// Stands in for the host's API (Autodesk.Revit.DB.Location, LocationCurve, LocationPoint): where an element sits.
namespace Autodesk.Revit.DB
{
    public abstract class Location
    {
        internal Element Owner { get; set; }

        public abstract bool Move(XYZ translation);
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

        public override bool Move(XYZ translation)
        {
            Curve = _curve.CreateTransformed(Transform.CreateTranslation(translation));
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
    }
}
