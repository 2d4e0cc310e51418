/*
 * Subtypes of L and T joins. Joined is captioned "Jointed" and JoinedWithGap "Disjointed"; All is
 * 0.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LTJoinsConnectionSubtype
    {
        [LocalizationKey("cLabelLJoinAll", "All")]
        All,
        [LocalizationKey("cLabelLJoinSolidToSolid", "Jointed")]
        Joined,
        [LocalizationKey("cLabelLJoinDisjoinedWithGap", "Disjointed")]
        JoinedWithGap
    }
}
