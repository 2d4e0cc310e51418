/*
 * Reports three areas for each frame stored on the hosts the user picks, all in one task dialog:
 * the area including openings, the area excluding them, and the area of the openings alone.
 * PickFrames yields host and frame pairs one at a time and sets the tool state before each pair,
 * so each frame's calculators run under that frame's state.
 */
using System;
using System.Text;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 5: the areas of the frames of the picked hosts, in square metres: including the
    /// openings, excluding them, and of the openings only.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FrameAreaCommand : FramingCommandBase
    {
        protected override string Caption => "Frame Area";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            // One internal length unit, which is a foot, converted to metres and squared gives
            // square metres per internal square unit: 0.3048² ≈ 0.0929, so 100 internal units
            // print as 9.29 m2.
            double squareMetres = Math.Pow(UnitUtils.ConvertFromInternalUnits(1, DisplayUnitType.DUT_METERS), 2);
            var text = new StringBuilder();
            foreach (var (frameHost, frame) in PickFrames(uiDoc, "Select the framed walls to measure"))
            {
                double including = new FrameAreaIncludingOpeningsCalculator(frameHost, frame).Calculate();
                double excluding = new FrameAreaExcludingOpeningsCalculator(frameHost, frame).Calculate();
                double openings = new FrameOpeningsAreaCalculator(frameHost, frame).Calculate();
                // The format "0.###" keeps at most three decimals and drops trailing zeros, so
                // 9.290304 prints as 9.29.
                text.AppendLine($"{frameHost.ParentHost.Name}: {including * squareMetres:0.###} m2 including openings, " +
                                $"{excluding * squareMetres:0.###} m2 excluding openings, {openings * squareMetres:0.###} m2 of openings");
            }
            // The text is empty when no pair was yielded: nothing was picked, no picked element
            // was a host object, or no host held a frame.
            TaskDialog.Show(Caption, text.Length > 0 ? text.ToString() : "No framed host was picked.");
            // Succeeded even when nothing was measured, so the base class commits.
            return Result.Succeeded;
        }
    }
}
