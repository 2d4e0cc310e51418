namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class RevitAssemblyViewTypeExtensions
    {
        public static bool IsDetailSectionA(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.DetailSectionA;
        }

        public static bool IsDetailSectionB(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.DetailSectionB;
        }

        public static bool IsPlanDetail(this RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.PlanDetail;
        }

        public static bool IsElevation(this RevitAssemblyViewType viewType)
        {
            return viewType >= RevitAssemblyViewType.ElevationFront && viewType <= RevitAssemblyViewType.ElevationBottom;
        }
    }
}
