/*
 * Builds a double-cut-settings cutter for a custom connection and always returns a new
 * CustomConnectionDoubleCutSettingsCutter. It hands through the connection, its beams and the
 * beams to cut, plus an optional list of void-cutting elements (null by default) and the useUnCut
 * flag (false by default).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using A=MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public static class CustomConnectionCutterDoubleCutSettingsFactory
    {
        public static ICustomConnectionCutter Create(A.CustomConnectionBase customConnection,
            List<FamilyInstance> customConnectionBeams, 
            IEnumerable<FamilyInstance> beamsToCut, 
            List<FamilyInstance> elementsCuttingNoggingsWithVoid = null,
            bool useUnCut = false)
        {
            return new CustomConnectionDoubleCutSettingsCutter(customConnection, customConnectionBeams, beamsToCut, elementsCuttingNoggingsWithVoid, useUnCut);
        }
    }
}
