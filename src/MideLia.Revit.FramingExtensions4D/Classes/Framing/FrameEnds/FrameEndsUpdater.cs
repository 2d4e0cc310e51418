using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Writing the frame end members' parameters.
    /// </summary>
    public static class FrameEndsUpdater
    {
        /// <summary>
        /// The side a member of a join is inserted from: members of the join's first side are
        /// inserted from their left face, members of its second side from their right face, and
        /// the others from their middle.
        /// </summary>
        public static void SetInsertLeftRight(FamilyInstance beam, CustomJoinItemWithType item)
        {
            if (beam == null || item?.JoinItemDefinition == null)
            {
                return;
            }
            JoinItemPossition position = item.JoinItemDefinition.Position;
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, position.IsRidgeHigherSide());
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, position.IsRidgeLowerSide());
        }
    }
}
