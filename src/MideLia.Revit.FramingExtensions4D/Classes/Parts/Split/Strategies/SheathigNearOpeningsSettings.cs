/*
 * Plain data carrier: the three public flags default to false and the direction to null, and
 * nothing here reads them.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SheathigNearOpeningsSettings
    {
        public bool IncludeElementMostInsideToOpening;
        public bool IncludeElementsAfterMostInsideToOpening;
        public bool IncludeTRotatedElement;
        public XYZ BottomToTopDirection;
    }

}
