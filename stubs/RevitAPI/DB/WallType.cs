// Stands in for the host's API (Autodesk.Revit.DB.WallType, WallKind, WallFunction): the type of a wall with its layers.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        internal WallType(Document document, string name, WallKind kind)
            : base(document, BuiltInCategory.OST_Walls, name)
        {
            Kind = kind;
            AddParameter(BuiltInParameter.FUNCTION_PARAM, "Function", ParameterType.Integer, (int)WallFunction.Exterior, BuiltInParameterGroup.PG_CONSTRUCTION);
            AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", ParameterType.Length, null, BuiltInParameterGroup.PG_CONSTRUCTION, true, () => Width);
        }

        public WallKind Kind { get; }

        public override string FamilyName => Kind == WallKind.Curtain ? "Curtain Wall" : Kind == WallKind.Stacked ? "Stacked Wall" : "Basic Wall";

        public double Width => StructureWidth;

        public WallFunction Function
        {
            get => (WallFunction)get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
            set => get_Parameter(BuiltInParameter.FUNCTION_PARAM).Set((int)value);
        }

        internal override ElementType CreateCopy(string name)
        {
            // Only layers carry over; Function restarts at Exterior, unlike a Revit duplicate,
            // which keeps all values.
            var copy = new WallType(Document, name, Kind);
            copy.SetCompoundStructure(GetCompoundStructure());
            return copy;
        }
    }

    public enum WallKind
    {
        Unknown = -1,
        Basic = 0,
        Curtain = 1,
        Stacked = 2,
    }

    public enum WallFunction
    {
        Interior = 0,
        Exterior = 1,
        Foundation = 2,
        Retaining = 3,
        Soffit = 4,
        Coreshaft = 5,
    }
}
