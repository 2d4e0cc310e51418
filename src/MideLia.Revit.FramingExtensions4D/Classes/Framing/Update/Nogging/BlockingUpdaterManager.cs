/*
 * Declares a class whose only member is a parameterless constructor with an empty body, so
 * creating an instance reads nothing from the Revit document or any frame and changes nothing in
 * them.
 */
using MideLia.Common.Utils;
using MideLia.CompoundStructureExtensions.Enums;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Analyze.Structural.NeighboringWalls;
using MideLia.Revit.FramingExtensions4D.Classes.Analyze.Structural.OpeningsInWall.FramingWallOpenning;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Clashes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CuredBox;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.GlobalParameters;
using MideLia.Revit.FramingExtensions4D.Classes.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Sip.NonBearingSipCommon.SipCutBox;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Setup;
using MideLia.Revit.FramingExtensions4D.Todo.Classes.Framing.Clashes.Nogging.Cold;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Has no fields, properties or methods, so it holds no state and all instances behave the
    /// same; nothing on it depends on the imported framing, join or clash types.
    /// </summary>
    public class BlockingUpdaterManager
    {

        /// <summary>
        /// Takes no arguments and runs no statements, so it cannot throw and does not need to be
        /// called before or after any other updater.
        /// </summary>
        public BlockingUpdaterManager()
        {

        }

    }
}
