/*
 * Keeps the editable state of the top cripple stud-count rule parameters consistent with the
 * "distribute by spacing" flag and the cripple spacing type, whenever one of those two parameters
 * changes. A change to the spacing flag locks one of the two count parameters and unlocks the
 * other. A change to the spacing type either unlocks both or re-applies the flag's rule by calling
 * the method again on the flag parameter.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class TopCripplePropertyChangedHelper
    {
        /// <summary>
        /// Called with the full parameter collection and the parameter that changed; a sender that
        /// is null or not a RuleParameterExtended does nothing. Any exception from the lookups
        /// below is swallowed by the empty catch, so a property change never raises an error to its
        /// caller.
        /// </summary>
        public static void TopCripplePropertyChanges(ObservableCollectionEx<RuleParameterExtended> ruleParameters, object sender)
        {
            try
            {
                var param = sender as RuleParameterExtended;
                if (param != null)
                {
                    if (param.Name == "TopCrippleDistributeBySpacing_Rule")
                    {
                        // Flag on means TopCrippleStudCount_Rule is editable and
                        // TopCrippleNumberOfStuds_Rule is read-only; flag off is the reverse, so
                        // exactly one of the two can be edited.
                        if (param.GetValueBoolean())
                        {
                            ruleParameters.SetReadOnlyForParameter(
                                "TopCrippleNumberOfStuds_Rule",
                                true);
                            ruleParameters.SetReadOnlyForParameter(
                                "TopCrippleStudCount_Rule",
                                false);
                        }
                        else
                        {
                            ruleParameters.SetReadOnlyForParameter(
                                "TopCrippleNumberOfStuds_Rule",
                                false);
                            ruleParameters.SetReadOnlyForParameter(
                                "TopCrippleStudCount_Rule",
                                true);
                        }
                    }
                    else if (param.Name == "CrippleSpacingType_Rule")
                    {
                        // Switches on the spacing type returned by UpdateEnum, which is given
                        // CrippleSpacingType.Centered as its second argument.
                        switch (ruleParameters.UpdateEnum<CrippleSpacingType>(
                                    "CrippleSpacingType_Rule",
                                    CrippleSpacingType.Centered))
                        {
                            case CrippleSpacingType.FromStart:
                            case CrippleSpacingType.FromEnd:

                                // For FromStart and FromEnd, both count parameters are unlocked,
                                // but only when UpdateBoolean on the spacing flag returns true;
                                // otherwise their read-only state is left as it was.
                                if (ruleParameters.UpdateBoolean("TopCrippleDistributeBySpacing_Rule", false))
                                {
                                    ruleParameters.SetReadOnlyForParameter(
                                        "TopCrippleNumberOfStuds_Rule",
                                        false);
                                    ruleParameters.SetReadOnlyForParameter(
                                        "TopCrippleStudCount_Rule",
                                        false);
                                }

                                break;
                            case CrippleSpacingType.Centered:
                            case CrippleSpacingType.OffsetFromStart:
                            case CrippleSpacingType.MaxSpacing:
                            case CrippleSpacingType.CenteredMaxSpacing:
                            case CrippleSpacingType.CenteredCripple:
                                // Every other spacing type re-runs this method with the flag
                                // parameter as sender, so the first branch recomputes the lock
                                // state from the flag's current value; if FindParameter yields
                                // nothing usable, the call does nothing.
                                TopCripplePropertyChanges(ruleParameters,
                                    ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"));
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
