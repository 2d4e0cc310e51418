/*
 * Kinds of assembly: a whole frame, a framed part, or a non-framed part.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly
{
    public enum FrameAssemblyType
    {
        Frame = 0,
        FramedPart = 1,
        NonFramedPart = 2
    }
}
