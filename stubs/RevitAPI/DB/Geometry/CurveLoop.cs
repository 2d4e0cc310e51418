// Stands in for the host's API (Autodesk.Revit.DB.CurveLoop): an ordered chain of curves.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public CurveLoop()
        {
        }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var curve in curves)
            {
                loop.Append(curve);
            }
            return loop;
        }

        public static CurveLoop CreateViaCopy(CurveLoop original)
        {
            return Create(original._curves.Select(c => c.Clone()).ToList());
        }

        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform)
        {
            return Create(loop._curves.Select(c => c.CreateTransformed(transform)).ToList());
        }

        public int NumberOfCurves() => _curves.Count;

        public void Append(Curve curve)
        {
            if (_curves.Count > 0 && !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
            {
                throw new Exceptions.ArgumentException("The curve does not start where the loop ends.");
            }
            _curves.Add(curve);
        }

        public bool IsOpen()
        {
            return _curves.Count == 0 || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0), 1e-6);
        }

        public double GetExactLength() => _curves.Sum(c => c.Length);

        public bool HasPlane()
        {
            return TryGetPlane() != null;
        }

        public Plane GetPlane()
        {
            var plane = TryGetPlane();
            if (plane == null)
            {
                throw new Exceptions.InvalidOperationException("The curve loop is not planar.");
            }
            return plane;
        }

        private Plane TryGetPlane()
        {
            var points = _curves.SelectMany(c => c.Tessellate()).ToList();
            if (points.Count < 3)
            {
                return null;
            }
            // Newell's method gives the normal of the polygon through the tessellated points.
            double nx = 0, ny = 0, nz = 0;
            for (var i = 0; i < points.Count; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % points.Count];
                nx += (p.Y - q.Y) * (p.Z + q.Z);
                ny += (p.Z - q.Z) * (p.X + q.X);
                nz += (p.X - q.X) * (p.Y + q.Y);
            }
            var normal = new XYZ(nx, ny, nz);
            if (normal.IsZeroLength())
            {
                return null;
            }
            var plane = Plane.CreateByNormalAndOrigin(normal, points[0]);
            foreach (var p in points)
            {
                plane.Project(p, out _, out var distance);
                if (System.Math.Abs(distance) > 1e-6)
                {
                    return null;
                }
            }
            return plane;
        }

        public void Transform(Transform transform)
        {
            for (var i = 0; i < _curves.Count; i++)
            {
                _curves[i] = _curves[i].CreateTransformed(transform);
            }
        }

        public void Flip()
        {
            var reversed = _curves.Select(c => c.CreateReversed()).Reverse().ToList();
            _curves.Clear();
            _curves.AddRange(reversed);
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
