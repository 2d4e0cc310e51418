// Stands in for the host's API (Autodesk.Revit.DB.IExtension): whether the ends of a framing member are extended
// (read from the member's end extension parameters).
namespace Autodesk.Revit.DB
{
    public interface IExtension
    {
        bool get_Extended(int end);
    }

    internal class FramingEndExtension : IExtension
    {
        private readonly FamilyInstance _member;

        internal FramingEndExtension(FamilyInstance member)
        {
            _member = member;
        }

        public bool get_Extended(int end)
        {
            var parameter = _member.get_Parameter(end == 0 ? BuiltInParameter.START_EXTENSION : BuiltInParameter.END_EXTENSION);
            return parameter != null && parameter.HasValue && parameter.AsDouble() != 0;
        }
    }
}
