/*
 * Extension that sorts T join kinds into custom and built-in ones.
 */
namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class TJoinTypeExtensions
    {
        public static bool IsCustomJoin(this TJoinType joinType)
        {
            // Only CustomJoin gives true; T2YP0X1ZB gives false.
            return joinType == TJoinType.CustomJoin;
        }
    }
}
