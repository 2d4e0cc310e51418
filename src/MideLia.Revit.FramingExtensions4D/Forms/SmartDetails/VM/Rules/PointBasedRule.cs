/*
 * Defines PointBasedRule, a subclass of SDRule whose only addition is a constructor that turns on
 * EnabledGroupBox in ConnTypeSettings.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Runtime.CompilerServices;
using MideLia.Common;
using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.ViewUtilities.Rules.Results;
using AsyncEditor = MideLia.AssemblyDrawing.AsyncEditor;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Results;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules.CentreLine;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules.CentreLine.PointBased;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.RefSettings;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.Description.Pages;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel3D;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using static MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class PointBasedRule : SDRule
    {
        /// <summary>
        /// Any class that derives from PointBasedRule runs this constructor before its own. It
        /// therefore starts with the group box enabled unless it resets the flag.
        /// </summary>
        public PointBasedRule()
        {
            // Runs after the SDRule constructor, so it overrides any default that the base
            // constructor gave. ConnTypeSettings must already be non-null here, or the assignment
            // throws.
            ConnTypeSettings.EnabledGroupBox = true;
        }

    }
}
