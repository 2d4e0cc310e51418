// Stands in for the host's API (Autodesk.Revit.DB.Opening): a cut in a host, given by a rectangle or a profile.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        private CurveArray _boundaryCurves = new CurveArray();
        private IList<XYZ> _boundaryRect = new List<XYZ>();

        internal Opening(Document document, Element host, BuiltInCategory category)
            : base(document, category)
        {
            Host = host;
            LevelId = host?.LevelId ?? ElementId.InvalidElementId;
        }

        public Element Host { get; }

        public bool IsRectBoundary { get; private set; }

        public IList<XYZ> BoundaryRect => IsRectBoundary ? _boundaryRect.ToList() : null;

        public CurveArray BoundaryCurves => IsRectBoundary ? null : _boundaryCurves;

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            return IsRectBoundary ? _boundaryRect : _boundaryCurves.SelectMany(c => c.Tessellate());
        }
    }
}
