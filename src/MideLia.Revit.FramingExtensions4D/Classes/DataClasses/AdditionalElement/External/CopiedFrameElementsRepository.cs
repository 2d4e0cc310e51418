using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Services;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// The framing elements a frame gained from outside its generation, kept by UniqueId (the
    /// frame is stored as XML) with the kind of stud each counts as; the elements are looked up
    /// in the document when asked for.
    /// </summary>
    public class CopiedFrameElementsRepository : IBeamProvider<FamilyInstance>
    {
        public List<CopiedFrameElement> CopiedFrameElements { get; set; } = new List<CopiedFrameElement>();

        /// <summary>Adds the element, or changes its stud kind when it is held already.</summary>
        public void Add(Element element, StudType studType)
        {
            if (element == null)
            {
                return;
            }
            if (CopiedFrameElements == null)
            {
                CopiedFrameElements = new List<CopiedFrameElement>();
            }
            CopiedFrameElement held = CopiedFrameElements.FirstOrDefault(x => x.ElementUid == element.UniqueId);
            if (held != null)
            {
                held.StudType = studType;
                return;
            }
            CopiedFrameElements.Add(new CopiedFrameElement { ElementUid = element.UniqueId, StudType = studType });
        }

        public void Remove(Element element)
        {
            if (element == null || CopiedFrameElements == null)
            {
                return;
            }
            CopiedFrameElements.RemoveAll(x => x.ElementUid == element.UniqueId);
        }

        /// <summary>The held elements still in the document.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetAllBeams(doc, null);
        }

        /// <summary>The held elements still in the document whose stud kind is one of the given ones (all when null).</summary>
        public List<FamilyInstance> GetAllBeams(Document doc, List<StudType> studTypes)
        {
            var result = new List<FamilyInstance>();
            if (doc == null || CopiedFrameElements == null)
            {
                return result;
            }
            foreach (CopiedFrameElement item in CopiedFrameElements)
            {
                if (studTypes != null && !studTypes.Contains(item.StudType))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.ElementUid))
                {
                    continue;
                }
                if (doc.GetElement(item.ElementUid) is FamilyInstance instance)
                {
                    result.Add(instance);
                }
            }
            return result;
        }
    }
}
