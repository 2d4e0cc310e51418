using System.Drawing;

namespace MideLia.Revit.MenuBuilder
{
    /// <summary>
    /// A drop-down button of the add-in's ribbon panel, with the pictures the ribbon shows for
    /// it: 32 x 32 pixels (large) and 16 x 16 pixels (small).
    /// </summary>
    public class DropDownButton
    {
        public Image LargeImage { get; set; }

        public Image SmallImage { get; set; }
    }
}
