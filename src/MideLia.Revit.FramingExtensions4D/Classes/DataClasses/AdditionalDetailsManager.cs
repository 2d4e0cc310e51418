using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The additional details of a frame: the settings they are inserted after (the tabs of the
    /// details configuration) and the UniqueIds of the detail elements inserted, one list a tab.
    /// Stored with the frame, so the elements are kept by UniqueId and looked up when needed.
    /// </summary>
    public class AdditionalDetailsManager
    {
        public VerticalHolesInfo Settings { get; set; }

        public List<string> InserterDetails { get; set; } = new List<string>();

        public List<string> InserterDetails1 { get; set; } = new List<string>();

        public List<string> InserterDetails2 { get; set; } = new List<string>();

        public List<string> InserterDetails3 { get; set; } = new List<string>();

        public List<string> InserterDetails4 { get; set; } = new List<string>();

        public List<string> InserterDetails5 { get; set; } = new List<string>();

        /// <summary>The inserted detail elements of every tab that are still in the document.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            if (doc == null)
            {
                return result;
            }
            IEnumerable<List<string>> lists = new[]
            {
                InserterDetails, InserterDetails1, InserterDetails2, InserterDetails3, InserterDetails4, InserterDetails5
            };
            foreach (string uid in lists.Where(x => x != null).SelectMany(x => x))
            {
                if (!string.IsNullOrEmpty(uid) && doc.GetElement(uid) is FamilyInstance instance)
                {
                    result.Add(instance);
                }
            }
            return result;
        }
    }
}
