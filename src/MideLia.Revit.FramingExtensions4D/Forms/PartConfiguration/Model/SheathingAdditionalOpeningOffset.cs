/*
 * Holds one opening-offset object for each of two sheathing layers, first and second; both start
 * as fresh instances, so reading either layer on a new object returns an instance rather than
 * null.
 */
namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingAdditionalOpeningOffset
    {
        private SheathingOpeningOffset _firstLayer = new SheathingOpeningOffset();
        private SheathingOpeningOffset _secondLayer = new SheathingOpeningOffset();

        public SheathingAdditionalOpeningOffset()
        {
        }

        public SheathingOpeningOffset FirstLayer
        {
            get => _firstLayer;
            set => _firstLayer = value;
        }

        public SheathingOpeningOffset SecondLayer
        {
            get => _secondLayer;
            set => _secondLayer = value;
        }
    }
}
