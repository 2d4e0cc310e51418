using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// Builds the items of custom joins that stand for the frame's former standard T joins.
    /// </summary>
    public static class MigrateTJoinsToCustom
    {
        /// <summary>
        /// One member in the standard position, as deep as the layer, with no type yet (the
        /// caller sets the type, position and count it needs).
        /// </summary>
        public static CustomJoinItemWithType CreateStandard()
        {
            return new CustomJoinItemWithType
            {
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = true
                }
            };
        }
    }
}
