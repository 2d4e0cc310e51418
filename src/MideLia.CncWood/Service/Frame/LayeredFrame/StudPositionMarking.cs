using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// Where a stud stands on a plate, drawn on the plate's face: lines across the plate
    /// (perpendicular to its location curve) at the stud's two sides, and one at its centre.
    /// </summary>
    public class StudPositionMarking
    {
        public StudPositionMarking(List<Curve> perpedicularCurvesToLc, Curve centerCurvePerpedicularToLc)
        {
            PerpedicularCurvesToLc = perpedicularCurvesToLc ?? new List<Curve>();
            CenterCurvePerpedicularToLc = centerCurvePerpedicularToLc;
        }

        public List<Curve> PerpedicularCurvesToLc { get; }

        public Curve CenterCurvePerpedicularToLc { get; }
    }
}
