/*
 * Configures an opening rule parameter provider for King studs; the constructor fills in the
 * inherited visibility flag, display group label and stud type, so nothing else is needed per
 * instance.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class KingSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        public KingSimpleAndCustomVm()
        {
            IsVisible = true;
            GroupName = "King";
            StudsType = StudType.KingStud;
            // Starts with an empty collection, so this group holds no rule parameters until some
            // are added.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
