using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Where a wall's core starts and ends once its joins are taken into account (CoreStart,
    /// CoreEnd), where its location line really ends (RealCoreStart, RealCoreEnd), and how each end
    /// is joined.
    /// </summary>
    public class CoreConnectionInfo
    {
        public XYZ CoreStart { get; set; }

        public XYZ CoreEnd { get; set; }

        public XYZ RealCoreStart { get; set; }

        public XYZ RealCoreEnd { get; set; }

        public WallJoinInfo CoreStartInfo { get; set; }

        public WallJoinInfo CoreEndInfo { get; set; }
    }
}
