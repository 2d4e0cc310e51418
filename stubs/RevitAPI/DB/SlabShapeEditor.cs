// Stands in for the host's API (Autodesk.Revit.DB.SlabShapeEditor): the point-by-point shape edits of a floor or roof;
// the stand-in edits no shape, so it is never enabled.
namespace Autodesk.Revit.DB
{
    public class SlabShapeEditor
    {
        internal SlabShapeEditor()
        {
        }

        public bool IsEnabled { get; private set; }
    }
}
