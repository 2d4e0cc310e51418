namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The framing-machine (FM) types offered for the type and gauge entries of a
    /// <see cref="FmTypeAndLevels"/> list, kept with the list it belongs to. No caller reads
    /// members from it yet, so it holds none.
    /// </summary>
    public class AvailableFmTypes
    {
    }
}
