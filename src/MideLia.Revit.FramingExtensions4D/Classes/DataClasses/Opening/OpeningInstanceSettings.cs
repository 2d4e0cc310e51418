namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Settings kept on one framed opening (stored with it), apart from the opening
    /// configuration it is framed after. No caller reads members from it yet, so it holds none.
    /// </summary>
    public class OpeningInstanceSettings
    {
    }
}
