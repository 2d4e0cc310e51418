using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// One direction of a measure-details tab: whether lines in this direction are made and on
    /// which side of the elements they go. Vertical lines sit left or right (HorizontalDirection),
    /// horizontal lines above or below (VerticalDirection).
    /// </summary>
    public class MeasurementDetails
    {
        public MeasurementDetails()
        {
            IsEnabled = true;
            VerticalDimensionSide = HorizontalDirection.Left;
            HorizontalDimensionSide = VerticalDirection.Bottom;
        }

        public bool IsEnabled { get; set; }

        public HorizontalDirection VerticalDimensionSide { get; set; }

        public VerticalDirection HorizontalDimensionSide { get; set; }
    }
}
