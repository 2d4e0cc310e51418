namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The kinds of views the host makes for an assembly (its shop drawing views). Invalid is a
    /// view that is not an assembly view.
    /// </summary>
    public enum RevitAssemblyViewType
    {
        Invalid = 0,
        ElevationFront,
        ElevationBack,
        ElevationLeft,
        ElevationRight,
        ElevationTop,
        ElevationBottom,
        DetailSectionA,
        DetailSectionB,
        PlanDetail,
        View3D
    }
}
