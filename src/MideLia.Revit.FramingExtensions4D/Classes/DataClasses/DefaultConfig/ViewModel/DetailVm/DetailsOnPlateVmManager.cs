namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// Holds the tabs of the details or vertical holes on the plates (main tab and further tabs) and applies each operation to
    /// every tab in list order.
    /// </summary>
    public class DetailsOnPlateVmManager : FaceBasedElementVmManager<VerticalHolesElementVM>
    {
    }
}
