namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>
    /// Holds the tabs of the details on the studs (main tab and further tabs) and applies each operation to
    /// every tab in list order.
    /// </summary>
    public class DetailOnStudVmManager : FaceBasedElementVmManager<VerticalHolesElementVM>
    {
    }
}
