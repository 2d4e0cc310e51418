namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// Holds the tabs of the additional details and applies each operation to every tab in list
    /// order.
    /// </summary>
    public class AdditionalDetailVmManager : FaceBasedElementVmManager<AdditionalDetailsVM>
    {
    }
}
