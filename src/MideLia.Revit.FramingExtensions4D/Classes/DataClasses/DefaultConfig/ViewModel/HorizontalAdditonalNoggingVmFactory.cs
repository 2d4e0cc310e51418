/*
 * Builds the view model for a horizontal additional nogging block. An inner horizontal-element
 * view model is made from the settings and frame, and given the form's show reason. It is then
 * wrapped in a NoggingBlockVm that also gets the block settings, stud type and nogging kind.
 */
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.OpeningConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class HorizontalAdditonalNoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(AdditionalElementCreateData settings, TotalFrame frame, TypesFilter typesFilter, bool extendEndsEnabled,
            Autodesk.Revit.DB.Document doc, FormShowReason formShowReason)
        {
            bool addWoogmCheck = false; // так как style из которого берем описание уже был проверен на сомнительность

            // Whether wood-element formulas are on comes from the frame's tool settings, not from
            // the settings argument.
            var vm = new HorAdditionalElementVM(settings, typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame.GetConfigurationType(), frame);

            // This is set before the wrapper is built, so the wrapper's constructor already sees
            // the show reason.
            vm.showReason = formShowReason;
            // The block comes from settings.NoggingSettings.Block and is tagged as NoggingStud and
            // HorizontalAdditionalNogging.
            var nvd = new NoggingBlockVm(null, settings.NoggingSettings.Block, extendEndsEnabled, StudType.NoggingStud, addWoogmCheck, typesFilter, doc,
            TypeOfNogging.HorizontalAdditionalNogging, null, vm);

            return nvd;
        }
    }
}
