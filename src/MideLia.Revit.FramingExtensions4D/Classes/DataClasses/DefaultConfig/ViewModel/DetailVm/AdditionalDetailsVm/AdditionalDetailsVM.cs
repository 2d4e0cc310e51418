using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// One tab of the additional details (details placed on the vertical faces of the frame):
    /// the detail type and whether the details follow frame updates.
    /// </summary>
    public class AdditionalDetailsVM : FaceBasedElementVMBase
    {
        public AdditionalDetailsVM(VerticalHolesInfo info, string displayName)
            : base(info, StudType.DetailsOnVerticalFace, displayName, null)
        {
        }
    }
}
