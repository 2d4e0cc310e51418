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
        public bool Enabled { get; set; } = true;

        public bool get_MinEnabled(int dimension) => Enabled;
        public bool get_MaxEnabled(int dimension) => Enabled;

        public XYZ get_Bounds(int index) => index == 0 ? Min : Max;

        public void set_Bounds(int index, XYZ value)
        {
            if (index == 0)
            {
                Min = value;
            }
            else
            {
                Max = value;
            }
        }
    }
}
