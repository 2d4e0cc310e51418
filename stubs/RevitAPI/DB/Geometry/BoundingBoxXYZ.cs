// Stands in for the host's API (Autodesk.Revit.DB.BoundingBoxXYZ): a box given by Min and Max in its Transform's frame.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public BoundingBoxXYZ()
        {
        }

        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
    }
}
