/*
 * Makes a floor mark configuration consistent by copying each top stud type's mark parameters onto
 * its bottom counterpart and, for batting configurations, the wall-end parameters as well.
 * Validate runs a fixed sequence of pairwise copies through CopyValuesFromTo, and any exception
 * ends the sequence silently while keeping the copies already made.
 */
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark
{
    public static class FloorMarkConfigValidator
    {
        public static void Validate(MarkConfig config)
        {
            try
            {
                CopyValuesFromTo(StudType.TopTrimmerStud, StudType.BottomTrimmerStud, config);
                CopyValuesFromTo(StudType.TopCrippleStud, StudType.BottomCripleStud, config);
                
                // Only batting configurations go on to the wall-end copies; every other type stops
                // after the trimmer and cripple pairs.
                if (config.FrameConfigurationType != ConfigurationType.Batting)
                    return;
                
                CopyValuesFromTo(StudType.WallEndFEnd, StudType.WallEndLEnd, config);
                CopyValuesFromTo(StudType.WallEndFEnd, StudType.WallEndFEnd, config);

            }
            catch
            {
            
            }
        }

        private static void CopyValuesFromTo(StudType from, StudType to, MarkConfig config)
        {
            try
            {
                // First throws when no entry has the requested stud type; the catch below then
                // ends this copy with nothing changed.
                var fromConfig = config.StudsMarkParameters.First(x => x.StudsType == from);
                if( fromConfig == null)
                    return;
                var toConfig = config.StudsMarkParameters.First(x => x.StudsType == to);
                if (toConfig == null)
                    return;
                fromConfig.CopyValuesTo(toConfig);
            }
            catch
            {

            }
        }
    }
}
