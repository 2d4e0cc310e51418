using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.ElementUtils;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Collects the openings of a frame that cut out a side of the frame (their profile reaches
    /// the frame's edge), and once all openings are framed removes the frame's studs and plates
    /// left standing inside them.
    /// </summary>
    public class FramesCutOutOpeningManager
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<FrameOpening> _cutOutOpenings = new List<FrameOpening>();

        public FramesCutOutOpeningManager(TotalFrame frame, FramingHost frameHost, Document doc,
            IProfileIntersectionProvider intersectManager, FamilySymbol studSymbol)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Keeps the opening when it is a side cut-out opening; the symbols are the ones its
        /// elements are framed with.
        /// </summary>
        public void Add(FrameOpening fOpening, OpeningSymbols symbols)
        {
            if (fOpening != null && !fOpening.IsJoinedOpening() &&
                fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings))
            {
                _cutOutOpenings.Add(fOpening);
            }
        }

        /// <summary>
        /// Deletes every stud and plate of the frame whose middle lies inside a cut-out opening
        /// (between its side lines and between its bottom and top lines).
        /// </summary>
        public void PostOpeningsUpdate()
        {
            if (!_cutOutOpenings.Any())
            {
                return;
            }

            var fv = _frame.CommonWallFrameInfo.FrameV;
            var beams = _frame.GetBeams(_doc, new List<StudType>
            {
                StudType.VerticalStud, StudType.BottomStud, StudType.TopStud
            });
            foreach (var fOpening in _cutOutOpenings)
            {
                var left = fOpening.OpeningInfo.GetLeftLine(fv);
                var right = fOpening.OpeningInfo.GetRightLine(fv);
                var bottom = fOpening.OpeningInfo.GetBottomLine(fv);
                var top = fOpening.OpeningInfo.GetTopLine(fv);
                if (left == null || right == null || bottom == null || top == null)
                {
                    continue;
                }

                double minX = left.GetEndPoint(0).DotProduct(fv.LeftToRight);
                double maxX = right.GetEndPoint(0).DotProduct(fv.LeftToRight);
                double minY = bottom.Evaluate(0.5, true).DotProduct(fv.BottomToTop);
                double maxY = top.Evaluate(0.5, true).DotProduct(fv.BottomToTop);
                foreach (var beam in beams.ToList())
                {
                    Curve curve = beam.GetLocationCurveCurve();
                    if (curve == null)
                    {
                        continue;
                    }

                    XYZ middle = curve.Evaluate(0.5, true);
                    double x = middle.DotProduct(fv.LeftToRight);
                    double y = middle.DotProduct(fv.BottomToTop);
                    if (x > minX + Tolerance && x < maxX - Tolerance && y > minY + Tolerance && y < maxY - Tolerance)
                    {
                        DocumentUtils.DeleteElement(_doc, beam);
                        beams.Remove(beam);
                    }
                }
            }
        }
    }
}
