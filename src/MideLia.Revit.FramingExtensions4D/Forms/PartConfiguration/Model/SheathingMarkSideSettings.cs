/*
 * Holds the sheathing mark settings for one wall side as two layers. Both layers are created up
 * front, so FirstLayer and SecondLayer are not null unless a caller sets them to null.
 */
namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingMarkSideSettings
    {
        private SheathingMarks _firstLayer = new SheathingMarks();
        private SheathingMarks _secondLayer = new SheathingMarks();

        public SheathingMarkSideSettings()
        {
        }

        public SheathingMarks FirstLayer
        {
            get { return _firstLayer; }
            set { _firstLayer = value; }
        }

        public SheathingMarks SecondLayer
        {
            get { return _secondLayer; }
            set { _secondLayer = value; }
        }
    }
}
