namespace MideLia.Revit.Extentions.Serialization
{
    /// <summary>
    /// A point or vector kept in serialized settings (XML): its three coordinates, made from and
    /// turned back into the host's XYZ.
    /// </summary>
    public class XYZ
    {
        /// <summary>
        /// The origin; for XmlSerializer.
        /// </summary>
        public XYZ()
        {
        }

        public XYZ(Autodesk.Revit.DB.XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The host's XYZ with these coordinates.
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetXYZ()
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
    }
}
