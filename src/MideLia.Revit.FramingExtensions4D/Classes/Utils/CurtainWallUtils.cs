using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class CurtainWallUtils
    {
        /// <summary>
        /// True for a wall of a curtain wall type.
        /// </summary>
        public static bool IsCurtainWall(this HostObject host)
        {
            return host is Wall wall && wall.WallType != null && wall.WallType.Kind == WallKind.Curtain;
        }
    }
}
