// Stands in for the host's API (Autodesk.Revit.DB.RoofBase, FootPrintRoof, ExtrusionRoof, RoofType, Ceiling,
// CeilingType): roof and ceiling hosts.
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
