using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// A reference of a measurement with the point it lies at, so measurements can be merged and
    /// their references ordered along the measure direction.
    /// </summary>
    public class MeasuredReference
    {
        public MeasuredReference(Reference reference, XYZ point)
        {
            Reference = reference;
            Point = point;
        }

        public Reference Reference { get; private set; }

        public XYZ Point { get; private set; }

        /// <summary>
        /// Element id and face index as text, the same for two references to the same place.
        /// </summary>
        public string Key
        {
            get { return Reference.ElementId.IntegerValue + ":" + Reference.ConvertToStableRepresentation(null); }
        }
    }
}
