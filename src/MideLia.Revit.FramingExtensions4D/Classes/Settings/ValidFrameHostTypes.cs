/*
 * Maps the current framing mode, read from GLOBAL_STATE.FRAME_HOST_TYPE, to the Revit API classes
 * whose elements may host a frame. The three lists are built once in the static constructor. Every
 * call returns the same list instance, so changing a returned list changes it for all later
 * callers.
 */
using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Settings
{
    public static class ValidFrameHostTypes
    {
        private static readonly List<Type> ValidRoofFrameHostTypes;
        private static readonly List<Type> ValidWallFrameHostTypes;
        private static readonly List<Type> ValidFloorFrameHostTypes;


        public static List<Type> GetValidFrameHostTypes()
        {
            switch (GLOBAL_STATE.FRAME_HOST_TYPE)
            {
                case FrameHostType.WallFrame:
                    return ValidWallFrameHostTypes;
                case FrameHostType.FloorFrame:
                    return ValidFloorFrameHostTypes;
                case FrameHostType.RoofFrame:
                    return ValidRoofFrameHostTypes;
                // Any unrecognised mode falls back to the wall list.
                default:
                    return ValidWallFrameHostTypes;
            }
        }

        static ValidFrameHostTypes()
        {
            // RoofBase is the Revit base class of FootPrintRoof and ExtrusionRoof, and all three
            // are listed.
            ValidRoofFrameHostTypes = new List<Type>
            {
                typeof(Autodesk.Revit.DB.RoofBase),
                typeof(Autodesk.Revit.DB.FootPrintRoof),
                typeof(Autodesk.Revit.DB.ExtrusionRoof),
            };


            ValidWallFrameHostTypes = new List<Type>
            {
                typeof(Autodesk.Revit.DB.Wall),
            };

            ValidFloorFrameHostTypes = new List<Type>
            {
                typeof(Autodesk.Revit.DB.Floor),
                typeof(Autodesk.Revit.DB.Ceiling),
            };
        }
    }
}
