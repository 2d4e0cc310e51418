// Declares the namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance, which the add-in's files import.
// Its one called type, WallFrameDataPerisistance (TotalFrame.4: GetOrCreateSchema(), FieldName), is not written yet.
namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance
{
}
