using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Forms.RP;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The tab of the free vertical noggings: the nogging rows of NoggingInfoVM over the free
    /// vertical nogging settings, plus their spacing, which is edited only where the type
    /// preview (with the spacing) is shown.
    /// </summary>
    public class VerticalFreeNogingInfoVM : NoggingInfoVM
    {
        /// <summary>
        /// Added to the group name: the row of the spacing between the free vertical noggings.
        /// </summary>
        public const string SpacingKey = "ruleSpacing";

        public VerticalFreeNogingInfoVM(VerticalFreeNogingInfo settings, ConfigurationType ct, int index, TypesFilter typesFilter,
            bool extendEndsEnabled)
            : base(settings, ct, TypeOfNogging.VerticalFreeNogging, index, typesFilter, extendEndsEnabled)
        {
        }

        /// <summary>
        /// Writes the rows back to the settings; with showSpacingType the spacing row is read too
        /// (a missing row keeps the spacing).
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, bool showSpacingType)
        {
            UpdateFromRuleParameters(doc);
            if (showSpacingType)
            {
                _base1.Array1.Spacing = _ruleParameters.UpdateDoubleLength(GroupName + SpacingKey, doc, _base1.Array1.Spacing);
            }
        }
    }
}
