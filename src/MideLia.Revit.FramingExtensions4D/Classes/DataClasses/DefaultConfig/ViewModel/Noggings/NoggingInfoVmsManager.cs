/*
 * Keeps the nogging view models in one observable list and applies a single step to each of them:
 * building rule parameters, reading them back, replaying a change notification, or an arbitrary
 * action. Every operation swallows exceptions, so a failure never reaches the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using System;
using System.Collections.ObjectModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public class NoggingInfoVmsManager
{
    public ObservableCollection<NoggingBlockVm> ViewModels = new ObservableCollection<NoggingBlockVm>();

    public NoggingInfoVmsManager()
    {
    }

    public void Add(NoggingBlockVm noggingVmModel)
    {
        ViewModels.Add(noggingVmModel);
    }

    public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
    {
        try
        {
            ViewModels.ForEachExt(x => x.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt));
        }
        catch { }
    }

    public void UpdateFromRuleParameters(Document doc)
    {
        try
        {
            ViewModels.ForEachExt(x => x.UpdateFromRuleParameters(doc));
        }
        catch { }
    }

    /// <summary>
    /// For each model that has the named entry, passes that entry as the sender with null event
    /// arguments, so NoggingBlockVm re-applies the logic tied to that name; null models and models
    /// without the entry are skipped.
    /// </summary>
    public void RaisePropertyChanged(string propertyName)
    {
        try
        {
            foreach (var model in ViewModels)
            {
                var val = model?.RuleParameters.FindParameter(propertyName);
                if (val != null)
                {
                    model.PropertyChangedMy(val, null);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Builds all lists first, then replays insertNoggings_Rule so the read-only states match each
    /// insert switch; the length format is passed empty.
    /// </summary>
    public void SetNoggings(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
    {
        try
        {
            CreateRuleParameters(doc, "", beamCache, ct, mt);
            RaisePropertyChanged("insertNoggings_Rule");
        }
        catch { }
    }

    public void ExecuteOnRuleParameters(Action<NoggingBlockVm> actionToExecute)
    {
        try
        {
            ViewModels.ForEachExt(actionToExecute);
        }
        catch { }
    }

}
