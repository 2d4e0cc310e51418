// Stands in for the host's API (Autodesk.Revit.DB.TextNote, TextNoteType): a text placed in a view at a point.
namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        /// <summary>
        /// This stub keeps no position, while the host places the note at that point and reports it
        /// through Coord.
        /// </summary>
        private TextNote(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
            : base(document, BuiltInCategory.OST_TextNotes)
        {
            OwnerViewId = viewId;
            Text = text;
            TypeId = typeId ?? ElementId.InvalidElementId;
        }

        public string Text { get; set; }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            if (!(document.GetElement(viewId) is View))
            {
                throw new Exceptions.ArgumentException("viewId is not a view of the document.");
            }
            var note = new TextNote(document, viewId, position, text, typeId);
            document.AddElement(note);
            return note;
        }
    }

    public class TextNoteType : ElementType
    {
        internal TextNoteType(Document document, string name)
            : base(document, BuiltInCategory.OST_TextNotes, name)
        {
        }
    }
}
