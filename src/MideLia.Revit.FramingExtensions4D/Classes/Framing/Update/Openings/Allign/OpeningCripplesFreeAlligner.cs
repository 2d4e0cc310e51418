using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign
{
    /// <summary>
    /// Aligns an opening's cripples with the nearest frame stud on their left: the cripples are
    /// laid out from the start of their line, the first one offset so that it (and, at the top
    /// spacing, every next one) falls on the grid of that stud.
    /// </summary>
    public class OpeningCripplesFreeAlligner
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public OpeningCripplesFreeAlligner(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Without a start for the cripples, a spacing or a stud on their left the layout is left
        /// as it is.
        /// </summary>
        public void Allign(CrippleStudManager crippleManager, FrameOpening fOpening = null)
        {
            double spacing = crippleManager.TopCrippleStudSpacing;
            XYZ start = crippleManager.OpeningLeftSideCurve?.GetStartPoint()
                        ?? crippleManager.GetLeftSegment()?.ProfileCurve?.GetStartPoint();
            if (start == null || spacing <= Tolerance)
            {
                return;
            }

            XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            double startX = start.DotProduct(leftToRight);
            List<double> studsX = _frame.GetBeams(_doc, new List<StudType> { StudType.VerticalStud })
                .Select(x => x.GetLocationCurveCurve())
                .Where(x => x != null)
                .Select(x => x.GetEndPoint(0).DotProduct(leftToRight))
                .Where(x => x <= startX + Tolerance)
                .ToList();
            if (!studsX.Any())
            {
                return;
            }

            double distance = startX - studsX.Max();
            double offset = spacing - distance % spacing;
            if (offset < Tolerance)
            {
                offset = spacing;
            }

            crippleManager.SpacingType = CrippleSpacingType.OffsetFromStart;
            crippleManager.TopCrippleDiagonalOffset = offset;
        }
    }
}
