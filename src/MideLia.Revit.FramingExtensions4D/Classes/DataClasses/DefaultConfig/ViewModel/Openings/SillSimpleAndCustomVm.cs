/*
 * Configures an opening rule parameter provider for Sill studs; the constructor fills in the
 * inherited visibility flag, display group label and stud type, so nothing else is needed per
 * instance.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class SillSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        public SillSimpleAndCustomVm()
        {
            IsVisible = true;
            GroupName = "Sill";
            StudsType = StudType.SillStud;
            // Starts with an empty collection, so this group holds no rule parameters until some
            // are added.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
