using MideLia.CncWood.Service.Frame.LayeredFrame;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// Which members siding boards are nailed to: studs (and plates) of the main frame, nailers
    /// and battens, sheathing boards. All of them by default.
    /// </summary>
    public class NailingElementsFiltering
    {
        public bool NailToStuds { get; set; } = true;

        public bool NailToNailers { get; set; } = true;

        public bool NailToSheathing { get; set; } = true;

        /// <summary>
        /// True when a siding board may be nailed to a member of this kind; insulation and
        /// membranes never hold nails.
        /// </summary>
        public bool Accepts(ComponentType memberType)
        {
            switch (memberType)
            {
                case ComponentType.BottomStud:
                case ComponentType.TopStud:
                case ComponentType.VerticalStud:
                case ComponentType.HorizontalStud:
                case ComponentType.AngularStud:
                    return NailToStuds;
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    return NailToNailers;
                case ComponentType.Sheathing:
                case ComponentType.Panel:
                    return NailToSheathing;
                default:
                    return false;
            }
        }
    }
}
