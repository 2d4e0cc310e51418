// Stands in for the host's API (Autodesk.Revit.DB.Wall): a wall along a location curve, on a level, with a height,
// or a wall made from a vertical profile (e.g. a gable), whose body is the profile thickened to the wall's width.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        /// <summary>The vertical profile of a wall made from one (on its location line); null for a plain wall.</summary>
        private List<Curve> _profile;

        private Wall(Document document, Curve curve, WallType wallType, ElementId levelId, double height, double offset, bool structural)
            : base(document, BuiltInCategory.OST_Walls)
        {
            TypeId = wallType.Id;
            SetLocation(new LocationCurve(curve));
            AddParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, "Base Constraint", ParameterType.FamilyType, levelId);
            AddParameter(BuiltInParameter.WALL_BASE_OFFSET, "Base Offset", ParameterType.Length, offset);
            AddParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, "Unconnected Height", ParameterType.Length, height);
            AddParameter(BuiltInParameter.WALL_KEY_REF_PARAM, "Location Line", ParameterType.Integer, (int)WallLocationLine.WallCenterline);
            AddParameter(BuiltInParameter.WALL_TOP_IS_ATTACHED, "Top is Attached", ParameterType.YesNo, 0, BuiltInParameterGroup.PG_CONSTRAINTS, true);
            AddParameter(BuiltInParameter.CURVE_ELEM_LENGTH, "Length", ParameterType.Length, null, BuiltInParameterGroup.PG_GEOMETRY, true,
                () => ((LocationCurve)Location).Curve.Length);
            Structural = structural;
        }

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            if (!(document.GetElement(wallTypeId) is WallType wallType))
            {
                throw new Exceptions.ArgumentException("wallTypeId is not a wall type of the document.");
            }
            if (!(document.GetElement(levelId) is Level))
            {
                throw new Exceptions.ArgumentException("levelId is not a level of the document.");
            }
            if (!curve.IsBound)
            {
                throw new Exceptions.ArgumentException("The curve must be bound.");
            }
            var wall = new Wall(document, curve, wallType, levelId, height, offset, structural);
            if (flip)
            {
                wall.Flip();
            }
            document.AddElement(wall);
            return wall;
        }

        /// <summary>
        /// A wall whose elevation is the profile (closed planar curves in a vertical plane): its location line runs
        /// at the profile's lowest point between the two points farthest apart in plan, in the order the profile
        /// meets them; its base offset and height span the profile.
        /// </summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            if (profile == null || profile.Count < 3)
            {
                throw new Exceptions.ArgumentException("The profile must have at least three curves.");
            }
            if (!(document.GetElement(levelId) is Level level))
            {
                throw new Exceptions.ArgumentException("levelId is not a level of the document.");
            }
            var points = profile.SelectMany(c => c.Tessellate()).ToList();
            double bottom = points.Min(p => p.Z), top = points.Max(p => p.Z);
            XYZ start = null, end = null;
            double longest = 0;
            for (var i = 0; i < points.Count; i++)
            {
                for (var j = i + 1; j < points.Count; j++)
                {
                    var d = new XYZ(points[j].X - points[i].X, points[j].Y - points[i].Y, 0).GetLength();
                    if (d > longest + 1e-9)
                    {
                        longest = d;
                        start = points[i];
                        end = points[j];
                    }
                }
            }
            if (start == null || top - bottom < 1e-9)
            {
                throw new Exceptions.ArgumentException("The profile is not a vertical planar loop.");
            }
            var line = Line.CreateBound(new XYZ(start.X, start.Y, bottom), new XYZ(end.X, end.Y, bottom));
            var wall = Create(document, line, wallTypeId, levelId, top - bottom, bottom - level.Elevation, false, structural);
            wall._profile = profile.ToList();
            return wall;
        }

        public bool Structural { get; }

        public override ElementId LevelId
        {
            get => get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).AsElementId();
        }

        public WallType WallType
        {
            get => (WallType)Document.GetElement(TypeId);
            set => ChangeTypeId(value.Id);
        }

        public override string Name
        {
            get => WallType?.Name ?? base.Name;
            set => base.Name = value;
        }

        public double Width => WallType.Width;

        public bool Flipped { get; private set; }

        public CurtainGrid CurtainGrid => null;

        /// <summary>Normal of the exterior face: to the left of the location line seen from above, reversed when flipped.</summary>
        public XYZ Orientation
        {
            get
            {
                var curve = ((LocationCurve)Location).Curve;
                var tangent = curve.ComputeDerivatives(0.5, true).BasisX;
                var normal = XYZ.BasisZ.CrossProduct(tangent).Normalize();
                return Flipped ? normal.Negate() : normal;
            }
        }

        public void Flip()
        {
            Flipped = !Flipped;
        }

        internal double Height => get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();

        internal double BaseElevation =>
            ((Document.GetElement(LevelId) as Level)?.Elevation ?? 0) + get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();

        /// <summary>How far the location line lies from the wall's centre towards the exterior, as its Location Line says.</summary>
        internal double LocationLineOffset => WallType.GetCompoundStructure()?.GetOffsetForLocationLine(
            (WallLocationLine)get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).AsInteger()) ?? 0;

        /// <summary>The wall's body: its footprint (the location curve widened to both faces) swept up its height.</summary>
        internal override Solid BuildSolid()
        {
            return LayerSolid(Width / 2, -Width / 2);
        }

        /// <summary>The slab between two offsets from the wall's centre, positive towards the exterior.</summary>
        internal Solid LayerSolid(double exteriorOffset, double interiorOffset)
        {
            exteriorOffset -= LocationLineOffset;
            interiorOffset -= LocationLineOffset;
            if (_profile != null)
            {
                var shift = Transform.CreateTranslation(Orientation.Multiply(exteriorOffset));
                var loop = CurveLoop.Create(_profile.Select(c => c.CreateTransformed(shift)).ToList());
                return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, Orientation.Negate(), exteriorOffset - interiorOffset);
            }
            var curve = ((LocationCurve)Location).Curve;
            return SweepAlongPath(curve.Tessellate(), p => NormalAt(curve, p), exteriorOffset, interiorOffset, BaseElevation, Height);
        }

        private XYZ NormalAt(Curve curve, XYZ point)
        {
            var tangent = curve.ComputeDerivatives(curve.ClosestParameterInRange(point), false).BasisX;
            var normal = XYZ.BasisZ.CrossProduct(tangent).Normalize();
            return Flipped ? normal.Negate() : normal;
        }

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            var curve = ((LocationCurve)Location).Curve;
            var half = Width / 2;
            var shift = LocationLineOffset;
            var bottom = BaseElevation;
            var top = bottom + Height;
            var points = new List<XYZ>();
            if (_profile != null)
            {
                foreach (var p in _profile.SelectMany(c => c.Tessellate()))
                {
                    points.Add(p.Add(Orientation.Multiply(half - shift)));
                    points.Add(p.Add(Orientation.Multiply(-half - shift)));
                }
                return points;
            }
            foreach (var p in curve.Tessellate())
            {
                var normal = Orientation;
                foreach (var side in new[] { -half - shift, half - shift })
                {
                    var q = p.Add(normal.Multiply(side));
                    points.Add(new XYZ(q.X, q.Y, bottom));
                    points.Add(new XYZ(q.X, q.Y, top));
                }
            }
            return points;
        }
    }

    public class CurtainGrid
    {
        private readonly List<ElementId> _vGridLineIds = new List<ElementId>();

        private CurtainGrid()
        {
        }

        /// <summary>The vertical grid lines of the grid.</summary>
        public ICollection<ElementId> GetVGridLineIds()
        {
            return new List<ElementId>(_vGridLineIds);
        }
    }

    /// <summary>A line of a curtain grid: its full curve across the wall.</summary>
    public class CurtainGridLine : CurveElement
    {
        internal CurtainGridLine(Document document, Curve curve)
            : base(document, curve)
        {
        }

        public Curve FullCurve => GeometryCurve;
    }
}
