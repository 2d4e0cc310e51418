using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 22: moves the analytical lines of the frame members of the picked hosts onto the
    /// frame's datum plane.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class AnalyticalLinesCommand : FramingCommandBase
    {
        protected override string Caption => "Analytical Lines";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            foreach (var (frameHost, frame) in PickFrames(uiDoc, "Select the framed walls"))
            {
                FrameDatumPlane plane = WallFramingManager.GetFrameManager(frameHost, frame).DatumPlane;
                new FrameElementsAnalyticalLinesOnFramePlane(frame, plane, uiDoc.Document).SetAnalyticalCurvesOnFramePlane();
            }
            return Result.Succeeded;
        }
    }
}
