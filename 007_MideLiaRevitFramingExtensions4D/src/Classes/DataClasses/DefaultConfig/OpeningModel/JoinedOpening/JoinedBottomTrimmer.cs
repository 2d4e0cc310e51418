using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The bottom trimmers under the shared sill of two joined openings: a block of layered types
    /// for each side (left/right, or window side/door side for a door-to-window join), whether
    /// they are preassembled, and which side's first type the bottom cripples use.
    /// </summary>
    public class JoinedBottomTrimmer
    {
        public bool IsPreassembled { get; set; }

        /// <summary>
        /// Next to a door only one trimmer manager is placed, taken from the door or the window.
        /// </summary>
        public bool DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow { get; set; }

        /// <summary>
        /// The bottom cripples take the first type of the left block. Excludes the second flag.
        /// </summary>
        public bool UseFirstTrimerTypeForBottomCripple { get; set; }

        /// <summary>
        /// The bottom cripples take the first type of the right block.
        /// </summary>
        public bool UseSecondTrimerTypeForBottomCripple { get; set; }

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> LeftLayeredTypes { get; set; } =
            new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> RightLayeredTypes { get; set; } =
            new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        /// <summary>
        /// The type the bottom cripples use, when one of the flags asks for a trimmer type; else
        /// null (the cripples keep their own type).
        /// </summary>
        public SerializedTypeByDepthAndCount GetBottomCrippleType()
        {
            if (UseFirstTrimerTypeForBottomCripple)
            {
                return LeftLayeredTypes?.Types?.FirstOrDefault();
            }
            if (UseSecondTrimerTypeForBottomCripple)
            {
                return RightLayeredTypes?.Types?.FirstOrDefault();
            }
            return null;
        }
    }
}
