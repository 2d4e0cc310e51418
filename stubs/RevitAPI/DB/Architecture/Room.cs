// Stands in for the host's API (Autodesk.Revit.DB.Architecture.Room): the type only, as the add-in imports its
// namespace and places no room.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        private Room(Document document)
            : base(document, BuiltInCategory.INVALID)
        {
        }
    }
}
