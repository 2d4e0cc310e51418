/*
 * Pairs a Revit Part with a TwoBoundingPlanes value so both travel together as one object.
 */
using Autodesk.Revit.DB;
using MideLia.WorkshopDrawings.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class PartAndItsBounds
    {
        public Part Part { get; set; }
        public TwoBoundingPlanes Bounds { get; set; }
        /// <summary>
        /// Stores both arguments as given, without null checks, so either property can be null.
        /// </summary>
        public PartAndItsBounds(Part part, TwoBoundingPlanes bounds)
        {
            Part = part;
            Bounds = bounds;
        }
    }
}
