// Stands in for the host's API (Autodesk.Revit.DB.Architecture.Room): a room placed at a point of a level.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        internal Room(Document document, Level level, XYZ point)
            : base(document, BuiltInCategory.INVALID)
        {
            LevelId = level.Id;
            SetLocation(new LocationPoint(point, 0));
            Name = "Room";
            Number = (document.GetElementsOfType(typeof(Room)).Count + 1).ToString();
        }
    }
}
