using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The in-between verticals of a joined opening (where neighbouring openings meet), from left
    /// to right.
    /// </summary>
    public class JoinedOpeningInBetweens
    {
        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();
    }
}
