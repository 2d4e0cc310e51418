// Declares the namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingStuds. Files of the add-in import it with a using line, but none of
// its types has been written yet (or none is used), so it holds no types.
namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingStuds
{
}
