// Stands in for the host's API (Autodesk.Revit.DB.RoofBase, FootPrintRoof, ExtrusionRoof, RoofType, Ceiling,
// CeilingType): roof and ceiling hosts. A footprint roof's solid is a slab of the type's thickness on its level, tilted
// by its first sloped footprint edge (a shed roof); the slopes of any further edges are not built.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class RoofBase : HostObject
    {
        internal RoofBase(Document document, RoofType roofType, Level level)
            : base(document, BuiltInCategory.OST_Roofs)
        {
            TypeId = roofType.Id;
            LevelId = level?.Id ?? ElementId.InvalidElementId;
        }

        public SlabShapeEditor SlabShapeEditor { get; } = new SlabShapeEditor();

        public RoofType RoofType
        {
            get => (RoofType)Document.GetElement(TypeId);
            set => ChangeTypeId(value.Id);
        }

        public override string Name
        {
            get => RoofType?.Name ?? base.Name;
            set => base.Name = value;
        }
    }

    /// <summary>A roof over a closed footprint; each footprint edge may define a slope.</summary>
    public class FootPrintRoof : RoofBase
    {
        private readonly List<ModelCurve> _footPrint = new List<ModelCurve>();
        private readonly Dictionary<ElementId, double> _slopes = new Dictionary<ElementId, double>();

        internal FootPrintRoof(Document document, RoofType roofType, Level level)
            : base(document, roofType, level)
        {
        }

        internal void AddFootPrintCurve(ModelCurve curve) => _footPrint.Add(curve);

        public bool get_DefinesSlope(ModelCurve profileCurve) => _slopes.ContainsKey(profileCurve.Id);

        public void set_DefinesSlope(ModelCurve profileCurve, bool value)
        {
            if (value)
            {
                if (!_slopes.ContainsKey(profileCurve.Id))
                {
                    _slopes[profileCurve.Id] = 0;
                }
            }
            else
            {
                _slopes.Remove(profileCurve.Id);
            }
        }

        /// <summary>Slope angle of the edge in radians.</summary>
        public double get_SlopeAngle(ModelCurve profileCurve) => _slopes.TryGetValue(profileCurve.Id, out var angle) ? angle : 0;

        public void set_SlopeAngle(ModelCurve profileCurve, double value) => _slopes[profileCurve.Id] = value;

        /// <summary>
        /// The slab: the footprint at the level's elevation, rising from the first edge that defines a slope at its
        /// angle (flat when none does), swept up plumb so that it is the type's thickness thick across the slope.
        /// </summary>
        internal override Solid BuildSolid()
        {
            var thickness = RoofType?.GetCompoundStructure()?.GetWidth() ?? 0;
            if (thickness < 1e-9 || _footPrint.Count == 0)
            {
                return null;
            }
            var elevation = (Document.GetElement(LevelId) as Level)?.Elevation ?? 0;
            var points = _footPrint.SelectMany(c => c.GeometryCurve.Tessellate().Take(c.GeometryCurve.Tessellate().Count - 1)).ToList();
            var sloped = _footPrint.FirstOrDefault(get_DefinesSlope);
            var angle = sloped == null ? 0 : get_SlopeAngle(sloped);
            var from = sloped == null ? points[0] : sloped.GeometryCurve.GetEndPoint(0);
            var inward = XYZ.Zero;
            if (sloped != null)
            {
                // Across the sloped edge, level and into the footprint.
                var along = sloped.GeometryCurve.GetEndPoint(1).Subtract(from);
                inward = new XYZ(-along.Y, along.X, 0).Normalize();
                if (points.Sum(p => p.Subtract(from).DotProduct(inward)) < 0)
                {
                    inward = inward.Negate();
                }
            }
            var loop = points.Select(p => new XYZ(p.X, p.Y, elevation + System.Math.Tan(angle) * p.Subtract(from).DotProduct(inward))).ToList();
            return new Solid(new List<IList<XYZ>> { loop }, XYZ.BasisZ.Multiply(thickness / System.Math.Cos(angle)));
        }

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            return _footPrint.SelectMany(c => c.GeometryCurve.Tessellate());
        }
    }

    public class ExtrusionRoof : RoofBase
    {
        internal ExtrusionRoof(Document document, RoofType roofType, Level level)
            : base(document, roofType, level)
        {
        }
    }

    public class RoofType : HostObjAttributes
    {
        internal RoofType(Document document, string name)
            : base(document, BuiltInCategory.OST_Roofs, name)
        {
        }

        public override string FamilyName => "Basic Roof";

        internal override ElementType CreateCopy(string name)
        {
            var copy = new RoofType(Document, name);
            copy.SetCompoundStructure(GetCompoundStructure());
            return copy;
        }
    }

    public class Ceiling : HostObject
    {
        private Ceiling(Document document)
            : base(document, BuiltInCategory.OST_Ceilings)
        {
        }
    }
}
