/*
 * Mutable sheet size holder whose width and height keep the defaults below until a caller sets
 * them; the float literal 24.0f widens exactly to 24.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class PartSplittingSettings
    {
        public double SheetWidth
        {
            get { return _sheetWidth; }
            set { _sheetWidth = value; }
        }
        public double SheetHeight
        {
            get { return _sheetHeight; }
            set { _sheetHeight = value; }
        }
        private double _sheetWidth = 3.93700787;
        private double _sheetHeight = 24.0f;
    }

}
