namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// The side a vertical dimension line is placed on: left or right of the measured elements, or
    /// on the side of each element (its lines are then joined per side).
    /// </summary>
    public enum HorizontalDirection
    {
        Left,
        Right,
        ByElement
    }
}
