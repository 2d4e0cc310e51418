using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.CurtainWall
{
    /// <summary>
    /// Tells curtain walls apart from the other frame hosts.
    /// </summary>
    public static class CurtainWallAnalyzer
    {
        /// <summary>
        /// True when the framed host (the host object a part was made from) is a curtain wall.
        /// </summary>
        public static bool IsCurtainWall(FramingHost frameHost)
        {
            return frameHost?.ParentHost is Wall wall && wall.WallType?.Kind == WallKind.Curtain;
        }
    }
}
