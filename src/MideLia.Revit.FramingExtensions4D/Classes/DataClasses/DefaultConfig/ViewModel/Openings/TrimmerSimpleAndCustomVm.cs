/*
 * Configures an opening rule parameter provider for Trimmer studs; the constructor fills in the
 * inherited visibility flag, display group label and stud type, so nothing else is needed per
 * instance.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class TrimmerSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        public TrimmerSimpleAndCustomVm()
        {
            IsVisible = true;
            GroupName = "Trimmer";
            StudsType = StudType.TrimmerStud;
            // Starts with an empty collection, so this Trimmer group holds no rule parameters
            // until some are added.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
