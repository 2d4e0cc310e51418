using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    /// <summary>
    /// One sort or numbering step as the numbering setup window lists it: its caption and whether
    /// it runs (switching it on adds it before the step that writes the marks).
    /// </summary>
    public class SortAndNumberingStepVm
    {
        private readonly NumberingSetupConfigurationVm _setup;

        public SortAndNumberingStepVm(NumberingSetupConfigurationVm setup, SortAndNumberingType step)
        {
            _setup = setup;
            Step = step;
        }

        public SortAndNumberingType Step { get; }

        public string Caption => MultilangEnumerationExtension.GetMultilanguageString(Step);

        public bool IsEnabled
        {
            get => _setup.IsStepEnabled(Step);
            set => _setup.SetStepEnabled(Step, value);
        }
    }
}
