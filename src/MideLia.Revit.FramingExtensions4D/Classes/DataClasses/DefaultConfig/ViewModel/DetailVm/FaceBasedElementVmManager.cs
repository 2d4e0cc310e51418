using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// Holds the tabs of one kind of face-based elements (main tab and further tabs) and applies
    /// each operation to every tab in list order.
    /// </summary>
    public abstract class FaceBasedElementVmManager<TViewModel> where TViewModel : FaceBasedElementVMBase
    {
        public List<TViewModel> ViewModels = new List<TViewModel>();

        public void Add(TViewModel vm)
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
