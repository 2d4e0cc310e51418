// Stands in for the host's API (Autodesk.Revit.DB.Floor, FloorType): a slab along a closed profile on a level.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Floor : HostObject
    {
        internal Floor(Document document, IList<Curve> profile, FloorType floorType, Level level, bool structural)
            : base(document, BuiltInCategory.OST_Floors)
        {
            TypeId = floorType.Id;
            LevelId = level?.Id ?? ElementId.InvalidElementId;
            Profile = profile;
            Structural = structural;
        }

        internal IList<Curve> Profile { get; }

        public bool Structural { get; }

        public SlabShapeEditor SlabShapeEditor { get; } = new SlabShapeEditor();

        public FloorType FloorType
        {
            get => (FloorType)Document.GetElement(TypeId);
            set => ChangeTypeId(value.Id);
        }

        public override string Name
        {
            get => FloorType?.Name ?? base.Name;
            set => base.Name = value;
        }

        /// <summary>The slab: the profile at the level's elevation swept down the type's thickness.</summary>
        internal override Solid BuildSolid()
        {
            // The solid ignores slab shape edits, which Revit applies.
            var thickness = FloorType?.GetCompoundStructure()?.GetWidth() ?? 0;
            if (thickness < 1e-9)
            {
                return null;
            }
            var elevation = (Document.GetElement(LevelId) as Level)?.Elevation ?? 0;
            // Arc edges become straight chords here, while Revit keeps true curved faces.
            var loop = Profile.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).Select(p => new XYZ(p.X, p.Y, elevation)).ToList();
            return new Solid(new List<IList<XYZ>> { loop }, XYZ.BasisZ.Multiply(-thickness));
        }

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            var thickness = FloorType?.GetCompoundStructure()?.GetWidth() ?? 0;
            var points = Profile.SelectMany(c => c.Tessellate()).ToList();
            return points.Concat(points.Select(p => p.Subtract(XYZ.BasisZ.Multiply(thickness))));
        }
    }

    public class FloorType : HostObjAttributes
    {
        internal FloorType(Document document, string name)
            : base(document, BuiltInCategory.OST_Floors, name)
        {
        }

        public override string FamilyName => "Floor";

        internal override ElementType CreateCopy(string name)
        {
            var copy = new FloorType(Document, name);
            copy.SetCompoundStructure(GetCompoundStructure());
            return copy;
        }
    }
}
