namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// What a member of a CDT export is: a plate (bottom or top stud), a vertical, horizontal or
    /// angular stud, a nailer, a siding board, a sheathing or panel board, insulation or a
    /// membrane. Invalid when it could not be told.
    /// </summary>
    public enum ComponentType
    {
        Invalid,
        BottomStud,
        TopStud,
        VerticalStud,
        HorizontalStud,
        AngularStud,
        VerticalNailer,
        HorizontalNailer,
        VerticalSiding,
        HorizontalSiding,
        Sheathing,
        Panel,
        Insulation,
        Membrane
    }
}
