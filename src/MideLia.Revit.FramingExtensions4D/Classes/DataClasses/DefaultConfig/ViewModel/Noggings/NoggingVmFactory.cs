/*
 * Builds the view model for one nogging according to its kind. Cut-opening noggings get only a
 * cut-opening child and no general settings. Vertical noggings get general settings and the
 * vertical nogging stud type, and every other kind gets general settings and the plain nogging
 * stud type.
 */
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class NoggingVmFactory
{
    public static NoggingBlockVm CreateStandard(NoggingSettings noggingSettings, ConfigurationType ct, TypeOfNogging typeOfNogging, int index,
        TypesFilter typesFilter, bool extendEndsEnabled, Autodesk.Revit.DB.Document doc)
    {
        // Every view model built here is a default configuration, not an instance configuration.
        bool isInstanceConfiguration = false;
        if (typeOfNogging == TypeOfNogging.CutOpeningsNogging)
        {
            // For this kind the index argument is not used.
            var cutOpeningInfoVm = new CutOpeningsInfoVM(noggingSettings.Settings, typesFilter, ct);
            return new NoggingBlockVm(null, noggingSettings.Block, extendEndsEnabled, StudType.CutOpeningStud,
                isInstanceConfiguration, typesFilter, doc, typeOfNogging, cutOpeningInfoVm);
        }
        var noggingInfoVM = new NoggingInfoVM(noggingSettings.Settings, ct, typeOfNogging, index, typesFilter, extendEndsEnabled);
        if (typeOfNogging == TypeOfNogging.VerticalNogging)
        {
            return new NoggingBlockVm(noggingInfoVM, noggingSettings.Block, extendEndsEnabled, StudType.VerticalNoggingStud, isInstanceConfiguration, typesFilter, doc, typeOfNogging);
        }
        return new NoggingBlockVm(noggingInfoVM, noggingSettings.Block, extendEndsEnabled, StudType.NoggingStud, isInstanceConfiguration,
            typesFilter, doc, typeOfNogging);
    }

}
