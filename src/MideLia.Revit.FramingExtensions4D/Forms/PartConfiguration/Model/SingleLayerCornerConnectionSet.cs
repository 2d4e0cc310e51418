/*
 * Pairs the outer and inner corner connection settings of a single sheathing layer and passes
 * display setup on to both.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Frame.SheathingLayouts;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SingleLayerCornerConnectionSet
    {

        private SingleLayerCornerConnectionSettings _outerCorner = new SingleLayerCornerConnectionSettings();
        private SingleLayerCornerConnectionSettings _innerCorner = new SingleLayerCornerConnectionSettings();
        public SingleLayerCornerConnectionSet()
        {
        }

        public SingleLayerCornerConnectionSettings OuterCorner
        {
            get => _outerCorner;
            set => _outerCorner = value;
        }

        public SingleLayerCornerConnectionSettings InnerCorner
        {
            get => _innerCorner;
            set => _innerCorner = value;
        }

        /// <summary>
        /// Calls outer and then inner with the same flag. Both corners must be non-null, which
        /// holds for a new set unless a setter assigned null.
        /// </summary>
        public void InitDisplayAttributes(bool isVJoin)
        {
            OuterCorner.InitDisplayAttributes(isVJoin);
            InnerCorner.InitDisplayAttributes(isVJoin);
        }
    }
}
