/// <summary>
/// Declared outside any namespace. Gives the view positions front, back or sides for dimensioning
/// elements.
/// </summary>
public enum DimensionElementsInViewPosition
{
    Front = 0,
    Back = 1,
    Sides = 2
}
