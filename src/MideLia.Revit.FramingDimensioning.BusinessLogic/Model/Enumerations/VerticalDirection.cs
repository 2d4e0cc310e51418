namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// The side a horizontal dimension line is placed on: above or below the measured elements, or
    /// on the side of each element (its lines are then joined per side).
    /// </summary>
    public enum VerticalDirection
    {
        Top,
        Bottom,
        ByElement
    }
}
