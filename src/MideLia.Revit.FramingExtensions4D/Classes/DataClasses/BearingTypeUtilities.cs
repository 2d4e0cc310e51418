using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Whether a framed host carries load: the structural setting of the wall or floor. Roofs and
    /// other hosts count as non-bearing.
    /// </summary>
    public static class BearingTypeUtilities
    {
        public static BearingType GetBearingType(HostObject host)
        {
            bool structural = host is Wall wall && wall.Structural
                              || host is Floor floor && floor.Structural;
            return structural ? BearingType.Bearing : BearingType.NonBearing;
        }
    }
}
