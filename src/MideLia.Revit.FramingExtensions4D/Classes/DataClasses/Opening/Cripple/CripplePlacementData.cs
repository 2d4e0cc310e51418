using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    /// <summary>
    /// Where cripple studs go along the line above a header or below a sill: the line's length,
    /// the stud positions measured from its start, and the spacing they were laid out with.
    /// </summary>
    public class CripplePlacementData
    {
        public double Length { get; set; }

        public double Spacing { get; set; }

        public List<double> Positions { get; set; } = new List<double>();

        public int Count => Positions.Count;
    }
}
