// Stands in for the host's API (Autodesk.Revit.UI.Selection.Selection): the current selection and the pick prompts.
// A pick takes the next answer the caller (the example or a test) queued beforehand (a face pick the face clicked);
// an empty queue is the user pressing Esc (OperationCanceledException).
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private readonly Document _document;
        private List<ElementId> _selected = new List<ElementId>();

        internal Selection(Document document)
        {
            _document = document;
        }

        /// <summary>Answers for PickObject, in order.</summary>
        public Queue<Reference> QueuedPicks { get; set; } = new Queue<Reference>();

        /// <summary>Answers for PickObjects and PickElementsByRectangle, in order.</summary>
        public Queue<IList<Reference>> QueuedMultiPicks { get; set; } = new Queue<IList<Reference>>();

        /// <summary>Where the queued picks are clicked, in order (their GlobalPoint); a pick with none left has no point.</summary>
        public Queue<XYZ> QueuedPickPoints { get; set; } = new Queue<XYZ>();

        public ICollection<ElementId> GetElementIds()
        {
            return _selected.Where(id => _document.GetElement(id) != null).ToList();
        }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _selected = elementIds.ToList();
        }

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        /// <summary>The next queued pick the filter allows; picks the filter refuses cannot be picked and are passed over.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            while (QueuedPicks.Count > 0)
            {
                var reference = QueuedPicks.Dequeue();
                XYZ clicked = QueuedPickPoints.Count > 0 ? QueuedPickPoints.Dequeue() : null;
                if (objectType == ObjectType.Face)
                {
                    reference = FaceAt(reference, clicked);
                }
                if (Allowed(reference, selectionFilter, objectType))
                {
                    reference.GlobalPoint = clicked ?? reference.GlobalPoint;
                    return reference;
                }
            }
            throw new Exceptions.OperationCanceledException("The pick was cancelled.");
        }

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, null);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (QueuedMultiPicks.Count == 0)
            {
                throw new Exceptions.OperationCanceledException("The pick was cancelled.");
            }
            return QueuedMultiPicks.Dequeue().Where(r => Allowed(r, selectionFilter, objectType)).ToList();
        }

        /// <summary>
        /// A face pick gives the face of the element's solid that the clicked point lies on (the face whose plane is
        /// nearest to it); without a point or a solid it stays a pick of the element.
        /// </summary>
        private Reference FaceAt(Reference reference, XYZ clicked)
        {
            Solid solid = clicked == null ? null : _document.GetElement(reference)?.get_Geometry(new Options())?.OfType<Solid>().FirstOrDefault();
            Face face = solid?.Faces.OfType<PlanarFace>().OrderBy(f => System.Math.Abs(clicked.Subtract(f.Origin).DotProduct(f.FaceNormal))).FirstOrDefault();
            if (face == null)
            {
                return reference;
            }
            face.Reference.GlobalPoint = clicked;
            return face.Reference;
        }

        /// <summary>Element picks ask the filter about the element; face, edge and point picks about the reference too.</summary>
        private bool Allowed(Reference reference, ISelectionFilter filter, ObjectType objectType)
        {
            var element = _document.GetElement(reference);
            if (element == null)
            {
                return false;
            }
            if (filter == null)
            {
                return true;
            }
            return objectType == ObjectType.Element
                ? filter.AllowElement(element)
                : filter.AllowElement(element) && filter.AllowReference(reference, reference.GlobalPoint);
        }
    }
}
