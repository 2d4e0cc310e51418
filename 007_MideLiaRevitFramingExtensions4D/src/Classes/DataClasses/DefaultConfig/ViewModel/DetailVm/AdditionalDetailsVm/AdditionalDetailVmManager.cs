using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// Holds the tabs of the additional details and applies each operation to every tab in list
    /// order.
    /// </summary>
    public class AdditionalDetailVmManager
    {
        public List<AdditionalDetailsVM> ViewModels = new List<AdditionalDetailsVM>();

        public void Add(AdditionalDetailsVM vm)
        {
            ViewModels.Add(vm);
        }

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            foreach (var vm in ViewModels)
            {
                vm.CreateRuleParameters(doc, lengthFormat, beamCache, ct);
            }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var vm in ViewModels)
            {
                vm.UpdateFromRuleParameters(doc);
            }
        }
    }
}
