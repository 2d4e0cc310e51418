/*
 * Sorts rotated positions by the layer face they lean to, each method matching a set of three; the
 * preview's AcrossOffset tests internal first, then external, and centers anything matching
 * neither.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Which face of the layer a rotated position lies at.
    /// </summary>
    public static class JoinItemRotatedPositionTypeExtensions
    {
        public static bool IsAnywayExternal(this JoinItemRotatedPositionType position)
        {
            // Plain Center is in neither set, so such an item counts as neither external nor
            // internal.
            return position == JoinItemRotatedPositionType.External || position == JoinItemRotatedPositionType.ExternalOutside
                   || position == JoinItemRotatedPositionType.CenterExternal;
        }

        public static bool IsAnywayInternal(this JoinItemRotatedPositionType position)
        {
            return position == JoinItemRotatedPositionType.Internal || position == JoinItemRotatedPositionType.InternalOutside
                   || position == JoinItemRotatedPositionType.CenterInternal;
        }
    }
}
