namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Where sheets are split vertically beside an opening.
    /// </summary>
    public enum SplitVerticalyNearOpeningType
    {
        None,
        OnOpeningSide,
        OnNearestStud,
        OnNearestKing
    }
}
