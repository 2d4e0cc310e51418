using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A point or vector that can be kept in XML (in a segment's settings), unlike the host's XYZ.
    /// </summary>
    public class SerializableXYZ
    {
        public SerializableXYZ()
        {
        }

        public SerializableXYZ(XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public XYZ GetXYZ()
        {
            return new XYZ(X, Y, Z);
        }
    }
}
