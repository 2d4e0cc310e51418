// Stands in for the host's API (Autodesk.Revit.DB.Structure.AnalyticalModel, AnalyticalElementSelector): the analytical
// line of a structural framing member: its location curve moved by the offsets set on the whole line or on its ends.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalModel : Element
    {
        private readonly Dictionary<AnalyticalElementSelector, XYZ> _offsets = new Dictionary<AnalyticalElementSelector, XYZ>();

        internal AnalyticalModel(Element physicalElement)
            : base(physicalElement.Document, BuiltInCategory.INVALID)
        {
            ElementIdOfPhysical = physicalElement.Id;
            Name = "Analytical Model";
        }

        internal ElementId ElementIdOfPhysical { get; }

        public ElementId GetElementId() => ElementIdOfPhysical;

        private Curve PhysicalCurve => (Document.GetElement(ElementIdOfPhysical)?.Location as LocationCurve)?.Curve;

        public bool IsSingleCurve() => PhysicalCurve != null;

        /// <summary>The physical member's curve moved by the whole offset, its ends by their own offsets.</summary>
        public Curve GetCurve()
        {
            var curve = PhysicalCurve ?? throw new Exceptions.InvalidOperationException("The analytical model is not a single curve.");
            var whole = GetOffset(AnalyticalElementSelector.Whole);
            var start = curve.GetEndPoint(0).Add(whole).Add(GetOffset(AnalyticalElementSelector.StartOrBase));
            var end = curve.GetEndPoint(1).Add(whole).Add(GetOffset(AnalyticalElementSelector.EndOrTop));
            if (curve is Line)
            {
                return Line.CreateBound(start, end);
            }
            return curve.CreateTransformed(Transform.CreateTranslation(whole));
        }

        public XYZ GetOffset(AnalyticalElementSelector selector)
        {
            return _offsets.TryGetValue(selector, out var offset) ? offset : XYZ.Zero;
        }

        public void SetOffset(AnalyticalElementSelector selector, XYZ offset)
        {
            _offsets[selector] = offset;
        }
    }

    public enum AnalyticalElementSelector
    {
        Whole = 0,
        StartOrBase = 1,
        EndOrTop = 2,
    }
}
