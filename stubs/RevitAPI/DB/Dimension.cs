// Stands in for the host's API (Autodesk.Revit.DB.Dimension, DimensionSegment, DimensionSegmentArray, DimensionType):
// a linear dimension in a view; its values are the real distances between the referenced elements or faces measured
// along the dimension line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        internal Dimension(Document document, View view, Line line, ReferenceArray references, DimensionType dimensionType)
            : base(document, BuiltInCategory.OST_Dimensions)
        {
            OwnerViewId = view.Id;
            Curve = line;
            References = new ReferenceArray();
            foreach (Reference reference in references)
            {
                References.Append(reference);
            }
            TypeId = dimensionType?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>
        /// The line given at creation is kept as it is, bound or not, whereas Revit gives an
        /// unbound line as the curve of a linear dimension.
        /// </summary>
        public Curve Curve { get; }

        public ReferenceArray References { get; }

        public DimensionType DimensionType
        {
            get => Document.GetElement(TypeId) as DimensionType;
            set => ChangeTypeId(value.Id);
        }

        public override string Name
        {
            get => DimensionType?.Name ?? base.Name;
            set => base.Name = value;
        }

        public XYZ Origin => Curve.IsBound ? Curve.Evaluate(0.5, true) : ((Line)Curve).Origin;

        /// <summary>The distance for a dimension between two references; null when it has segments.</summary>
        public double? Value => References.Size == 2 ? Math.Abs(Positions[1] - Positions[0]) : (double?)null;

        /// <summary>
        /// The text is always whole millimetres in the invariant culture, whatever the document's
        /// units, whereas Revit formats the value by the project's unit settings.
        /// </summary>
        public string ValueString => Value.HasValue ? Format(Value.Value) : null;

        public DimensionSegmentArray Segments
        {
            get
            {
                var segments = new DimensionSegmentArray();
                var positions = Positions;
                var line = (Line)Curve;
                for (var i = 0; i + 1 < positions.Count && References.Size > 2; i++)
                {
                    var origin = line.Origin.Add(line.Direction.Multiply((positions[i] + positions[i + 1]) / 2));
                    segments.Append(new DimensionSegment(Math.Abs(positions[i + 1] - positions[i]), origin, Format(Math.Abs(positions[i + 1] - positions[i]))));
                }
                return segments;
            }
        }

        /// <summary>Where each reference meets the dimension line, as a distance along it.</summary>
        private IList<double> Positions => References.Select(PositionOf).ToList();

        private double PositionOf(Reference reference)
        {
            var line = (Line)Curve;
            var element = Document.GetElement(reference);
            if (reference.FaceIndex >= 0 && element?.GetGeometryObjectFromReference(reference) is PlanarFace face)
            {
                var along = line.Direction.DotProduct(face.FaceNormal);
                if (Math.Abs(along) > 1e-9)
                {
                    return face.Origin.Subtract(line.Origin).DotProduct(face.FaceNormal) / along;
                }
                return face.Origin.Subtract(line.Origin).DotProduct(line.Direction);
            }
            var anchor = reference.GlobalPoint ?? AnchorOf(element);
            return anchor.Subtract(line.Origin).DotProduct(line.Direction);
        }

        private static XYZ AnchorOf(Element element)
        {
            switch (element?.Location)
            {
                case LocationPoint point: return point.Point;
                case LocationCurve curve: return curve.Curve.Evaluate(0.5, true);
                default: throw new Exceptions.InvalidOperationException("The reference has no position to measure.");
            }
        }

        private static string Format(double feet)
        {
            return UnitUtils.ConvertFromInternalUnits(feet, DisplayUnitType.DUT_MILLIMETERS).ToString("0", CultureInfo.InvariantCulture);
        }
    }

    public class DimensionSegment
    {
        internal DimensionSegment(double value, XYZ origin, string valueString)
        {
            Value = value;
            Origin = origin;
            ValueString = valueString;
        }

        public double? Value { get; }

        public XYZ Origin { get; }

        public string ValueString { get; }
    }

    public class DimensionSegmentArray : StandIn.GeometryArray<DimensionSegment>
    {
    }

    public class DimensionType : ElementType
    {
        internal DimensionType(Document document, string name)
            : base(document, BuiltInCategory.OST_Dimensions, name)
        {
        }

        public override string FamilyName => "Linear Dimension Style";

        internal override ElementType CreateCopy(string name)
        {
            return new DimensionType(Document, name);
        }
    }
}
