/*
 * Kinds of nogging: short, long, vertical, free vertical, opening-cut and horizontal additional.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum TypeOfNogging
    {
        ShortNogging,
        LongNogging,
        VerticalNogging,
        VerticalFreeNogging,
        CutOpeningsNogging,
        HorizontalAdditionalNogging
    }
}
