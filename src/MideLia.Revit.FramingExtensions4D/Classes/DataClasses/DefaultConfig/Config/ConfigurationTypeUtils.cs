using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// Kinds of layer configurations: the main frames (wood or steel studs) and the layers laid
    /// over them (log, nailers, sidings, battens, secondary frames).
    /// </summary>
    public static class ConfigurationTypeUtils
    {
        /// <summary>
        /// A frame of studs and plates that carries the host (wood or steel frame).
        /// </summary>
        public static bool IsMainFrame(this ConfigurationType ct)
        {
            return ct == ConfigurationType.Wood || ct == ConfigurationType.Steel;
        }

        public static bool IsHorizontalSidingConfiguration(this ConfigurationType ct)
        {
            return ct == ConfigurationType.Siding;
        }

        public static bool IsVerticalSiding(this ConfigurationType ct)
        {
            return ct == ConfigurationType.VerticalSiding;
        }

        /// <summary>
        /// A siding layer, horizontal or vertical.
        /// </summary>
        public static bool IsSidingConfiguration(this ConfigurationType ct)
        {
            return ct.IsHorizontalSidingConfiguration() || ct.IsVerticalSiding();
        }

        /// <summary>
        /// The noggings of a siding layer are its boards: horizontal noggings for a horizontal
        /// siding, vertical noggings for a vertical one.
        /// </summary>
        public static bool IsSidingNoggings(this ConfigurationType ct, StudType studType)
        {
            if (ct.IsHorizontalSidingConfiguration())
            {
                return StudTypeUtilities.IsHorizontalNogging(studType);
            }
            if (ct.IsVerticalSiding())
            {
                return StudTypeUtilities.IsVerticalNogging(studType);
            }
            return false;
        }
    }
}
