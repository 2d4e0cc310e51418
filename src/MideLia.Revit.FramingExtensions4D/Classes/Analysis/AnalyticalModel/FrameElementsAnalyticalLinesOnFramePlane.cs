/*
 * Moves the analytical lines of a frame's beams onto the frame's datum plane. For each beam from
 * GetAllFrameBeams that has a single-curve analytical model, the curve is projected onto the
 * plane. The whole analytical element is then shifted by the difference between the two curves'
 * midpoints.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Actions;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Geometry;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Exceptions;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel
{
    public class FrameElementsAnalyticalLinesOnFramePlane
    {
        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _frameDatumPlane;
        private readonly Document _doc;

        public FrameElementsAnalyticalLinesOnFramePlane(TotalFrame frame, FrameDatumPlane frameDatumPlane, Document doc)
        {
            _frame = frame;
            _frameDatumPlane = frameDatumPlane;
            _doc = doc;
        }

        public void SetAnalyticalCurvesOnFramePlane()
        {
            // Does nothing when the frame, document or plane is missing.
            if(_frame != null && _doc != null && _frameDatumPlane != null)
            {
                List<FamilyInstance> beams = _frame.GetAllFrameBeams(_doc, false);
                foreach(var beam in beams)
                {
                    OffsetAnalyticalCurveToFrameCenterIfNeeded(beam);
                }
            }
        }


        private void OffsetAnalyticalCurveToFrameCenterIfNeeded(FamilyInstance beam)
        {
            // A failure on one beam is swallowed, so the remaining beams are still processed.
            // SetOffset changes the model, so this needs an open transaction; without one the beam
            // is left unchanged with no error shown.
            try
            {
                var analyticalModel = beam.GetAnalyticalModel();

                if(analyticalModel != null && analyticalModel.IsSingleCurve())
                {
                    var sourceCurve = analyticalModel.GetCurve();
                    var curveOnFramePlane = _frameDatumPlane.PushCurveOnPlane(sourceCurve, false);
                    // Only a translation is applied. Example: a source midpoint of (0, 0, 3) and a
                    // projected midpoint of (0, 0.25, 3) give an offset of (0, 0.25, 0).
                    var vectorFromOldCurvePointToNewCurvePoint = curveOnFramePlane.GetMiddlePointOfCurve() - sourceCurve.GetMiddlePointOfCurve();

                    // Curves already on the plane get no offset.
                    if(!vectorFromOldCurvePointToNewCurvePoint.IsTwoPointsEqual(XYZ.Zero))
                    {
                        analyticalModel.SetOffset(AnalyticalElementSelector.Whole, vectorFromOldCurvePointToNewCurvePoint);
                    }
                }
            }
            catch { }
        }
    }
}
