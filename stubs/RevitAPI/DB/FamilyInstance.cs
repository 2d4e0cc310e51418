// Stands in for the host's API (Autodesk.Revit.DB.FamilyInstance): a placed family type, with its location, host,
// level and orientation (facing/hand, flips).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        private XYZ _facing = XYZ.BasisY;
        private XYZ _hand = XYZ.BasisX;

        internal FamilyInstance(FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
            : base(symbol.Document, BuiltInCategory.INVALID)
        {
            TypeId = symbol.Id;
            Host = host;
            LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId;
            StructuralType = structuralType;
            StructuralUsage = structuralType == StructuralType.Beam ? StructuralInstanceUsage.Other
                : structuralType == StructuralType.Column ? StructuralInstanceUsage.Column
                : structuralType == StructuralType.Brace ? StructuralInstanceUsage.Brace
                : StructuralInstanceUsage.Undefined;
            AddParameter(BuiltInParameter.FAMILY_LEVEL_PARAM, "Level", ParameterType.FamilyType, null, BuiltInParameterGroup.PG_CONSTRAINTS, true, () => LevelId);
            AddParameter(BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM, "Family and Type", ParameterType.FamilyType, null,
                BuiltInParameterGroup.PG_IDENTITY_DATA, true, () => TypeId);
        }

        public FamilySymbol Symbol
        {
            get => Document.GetElement(TypeId) as FamilySymbol;
            set => ChangeTypeId(value.Id);
        }

        public override string Name
        {
            get => Symbol?.Name ?? base.Name;
            set => base.Name = value;
        }

        public override Category Category => Symbol?.Category;

        public Element Host { get; internal set; }

        public StructuralType StructuralType { get; }

        public StructuralInstanceUsage StructuralUsage { get; set; }

        /// <summary>
        /// The extension of a framing member's ends (beams and braces); null for other instances.
        /// </summary>
        public IExtension ExtensionUtility =>
            StructuralType == StructuralType.Beam || StructuralType == StructuralType.Brace ? new FramingEndExtension() : null;

        public ElementId StructuralMaterialId { get; set; } = ElementId.InvalidElementId;

        /// <summary>A framing member along a straight curve faces the way its section's Width runs (see BuildSolid: a
        /// stud along its wall, a plate up), turned by its cross-section rotation; other instances (detail items too)
        /// face as placed and flipped.</summary>
        public XYZ FacingOrientation => Location is LocationCurve locationCurve && locationCurve.Curve is Line && !ViewSpecific
            ? SectionAxes().Item2 : _facing;

        public XYZ HandOrientation => _hand;

        public bool FacingFlipped { get; private set; }

        public bool HandFlipped { get; private set; }

        public bool Mirrored => FacingFlipped ^ HandFlipped;

        /// <summary>Point-placed instances and view-owned detail items (flipped across their line) can flip.</summary>
        public bool CanFlipFacing => Location is LocationPoint || ViewSpecific;

        public bool CanFlipHand => Location is LocationPoint || ViewSpecific;

        /// <summary>Point-placed instances sit on a work plane that can be flipped.</summary>
        public bool CanFlipWorkPlane => Location is LocationPoint;

        public bool IsWorkPlaneFlipped { get; set; }

        public Mechanical.Space Space { get; internal set; }

        public bool flipFacing()
        {
            if (!CanFlipFacing)
            {
                return false;
            }
            FacingFlipped = !FacingFlipped;
            _facing = _facing.Negate();
            return true;
        }

        public bool flipHand()
        {
            if (!CanFlipHand)
            {
                return false;
            }
            HandFlipped = !HandFlipped;
            _hand = _hand.Negate();
            return true;
        }

        internal void SetOrientation(XYZ facing, XYZ hand)
        {
            _facing = facing.Normalize();
            _hand = hand.Normalize();
        }

        /// <summary>
        /// Point based: origin at the point, X the hand, Y the facing. Curve based: origin at the start, X along the curve.
        /// </summary>
        public override Transform GetTransform()
        {
            var transform = Transform.Identity;
            if (Location is LocationCurve locationCurve)
            {
                var curve = locationCurve.Curve;
                var x = curve.ComputeDerivatives(0, true).BasisX.Normalize();
                var y = XYZ.BasisZ.CrossProduct(x);
                y = y.IsZeroLength() ? XYZ.BasisY : y.Normalize();
                transform.Origin = curve.GetEndPoint(0);
                transform.BasisX = x;
                transform.BasisY = y;
                transform.BasisZ = x.CrossProduct(y);
            }
            else if (Location is LocationPoint locationPoint)
            {
                transform.Origin = locationPoint.Point;
                transform.BasisX = _hand;
                transform.BasisY = _facing;
                transform.BasisZ = Mirrored ? _facing.CrossProduct(_hand) : _hand.CrossProduct(_facing);
            }
            return transform;
        }

        /// <summary>The stand-in gives every instance its own geometry in model coordinates (no shared symbol
        /// geometry), as the host does for instances modified by cuts or joins.</summary>
        public bool HasModifiedGeometry() => true;

        /// <summary>Copes this member with the cutting member; false when the coping exists or cannot be made.</summary>
        public bool AddCoping(FamilyInstance cutter)
        {
            if (cutter == null || cutter.Id == Id || Document.HasRelation(Coping, cutter.Id, Id))
            {
                return false;
            }
            Document.AddRelation(Coping, cutter.Id, Id);
            return true;
        }

        public bool RemoveCoping(FamilyInstance cutter)
        {
            if (cutter == null || !Document.HasRelation(Coping, cutter.Id, Id))
            {
                return false;
            }
            Document.RemoveRelation(Coping, cutter.Id, Id);
            return true;
        }

        public ICollection<ElementId> GetCopingIds()
        {
            return Document.Relations.Where(r => r.Item1 == Coping && r.Item3 == Id).Select(r => r.Item2).ToList();
        }

        private const string Coping = "coping";

        /// <summary>
        /// A curve-driven instance (beam, brace, column along a curve) is a box along its straight location curve,
        /// lengthened by its start and end extensions. The section (a stud family's) has its Height (depth) level across
        /// the curve (the frame's Y: a stud or plate of a wall is as deep as the wall) and its Width along the frame's Z
        /// (a stud's width runs along its wall, a plate lies flat), turned by its cross-section rotation; the z
        /// justification puts the axis at the Width's top, centre or bottom. Other instances have no geometry in the stand-in.
        /// </summary>
        internal override Solid BuildSolid()
        {
            var width = Symbol?.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsDouble() ?? 0;
            var height = Symbol?.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsDouble() ?? 0;
            if (!(Location is LocationCurve locationCurve) || !(locationCurve.Curve is Line line) || width < 1e-9 || height < 1e-9)
            {
                return null;
            }
            var startExtension = get_Parameter(BuiltInParameter.START_EXTENSION)?.AsDouble() ?? 0;
            var endExtension = get_Parameter(BuiltInParameter.END_EXTENSION)?.AsDouble() ?? 0;
            var a = line.GetEndPoint(0).Subtract(line.Direction.Multiply(startExtension));
            var b = line.GetEndPoint(1).Add(line.Direction.Multiply(endExtension));
            // The section turns about the axis by the cross-section rotation; the z justification puts the axis at
            // the section's top, centre or bottom.
            var axes = SectionAxes();
            var depthAxis = axes.Item1;
            var upAxis = axes.Item2;
            var justification = (ZJustification)(get_Parameter(BuiltInParameter.Z_JUSTIFICATION)?.AsInteger() ?? (int)ZJustification.Center);
            var bottom = justification == ZJustification.Top ? -width : justification == ZJustification.Bottom ? 0 : -width / 2;
            var side = depthAxis.Multiply(height / 2);
            var low = upAxis.Multiply(bottom);
            var high = upAxis.Multiply(bottom + width);
            var section = new List<XYZ> { a.Subtract(side).Add(low), a.Add(side).Add(low), a.Add(side).Add(high), a.Subtract(side).Add(high) };
            return new Solid(new List<IList<XYZ>> { section }, b.Subtract(a));
        }

        /// <summary>The section's depth and width axes: the member's frame's Y and Z turned about its axis by the
        /// cross-section rotation.</summary>
        private System.Tuple<XYZ, XYZ> SectionAxes()
        {
            var frame = GetTransform();
            var rotation = get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)?.AsDouble() ?? 0;
            var turn = Transform.CreateRotation(frame.BasisX, rotation);
            return System.Tuple.Create(turn.OfVector(frame.BasisY), turn.OfVector(frame.BasisZ));
        }

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            var width = Symbol?.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM)?.AsDouble() ?? 0;
            var height = Symbol?.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM)?.AsDouble() ?? 0;
            if (Location is LocationPoint locationPoint)
            {
                var p = locationPoint.Point;
                var half = _hand.Multiply(width / 2);
                var up = XYZ.BasisZ.Multiply(height);
                return new[] { p.Subtract(half), p.Add(half), p.Subtract(half).Add(up), p.Add(half).Add(up) };
            }
            return base.GetExtentPoints();
        }
    }
}
