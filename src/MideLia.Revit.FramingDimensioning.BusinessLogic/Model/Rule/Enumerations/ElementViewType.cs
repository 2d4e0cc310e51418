namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// How an element lies in the view being dimensioned; each measure-details tab of a rule is
    /// meant for one of these.
    /// </summary>
    public enum ElementViewType
    {
        Horizontal,
        Vertical,
        Section,
        Diagonal
    }
}
