using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// The elements added to a frame by the user: horizontal elements, studs, support studs and
    /// stud blocks, the settings new ones are added with, and the details placed on the vertical
    /// face.
    /// </summary>
    public class AdditionalElementManager
    {
        public List<AdditionalElementCreateData> Horizontal { get; set; } = new List<AdditionalElementCreateData>();

        public List<AdditionalVerticalCreateData> Vertical { get; set; } = new List<AdditionalVerticalCreateData>();

        public List<AdditionalVerticalAdditionalStudCreateData> VerticalSupportStuds { get; set; } = new List<AdditionalVerticalAdditionalStudCreateData>();

        public AdditionalVerticalBlocksManager AdditionalVerticalBlocksManager { get; set; } = new AdditionalVerticalBlocksManager();

        /// <summary>
        /// Settings new horizontal elements are added with.
        /// </summary>
        public NoggingSettings AdditionalHorizontalElementSettings { get; set; }

        /// <summary>
        /// Settings new studs are added with.
        /// </summary>
        public AdditionalVerticalInfo AdditionalVerElementSettings { get; set; }

        /// <summary>
        /// UniqueIds of the details placed on the vertical face of the added elements.
        /// </summary>
        public List<string> DetailsOnVericalFace { get; set; } = new List<string>();

        /// <summary>
        /// All added horizontal elements (an empty list when there are none).
        /// </summary>
        public List<AdditionalElementCreateData> GetAllHorizontal()
        {
            return Horizontal?.Where(x => x != null).ToList() ?? new List<AdditionalElementCreateData>();
        }

        /// <summary>
        /// The main element of the group the added stud belongs to: the stud of the group numbered
        /// first (the stud itself when the frame holds no other of its group).
        /// </summary>
        public static AdditionalVerticalCreateData GetMainGroupElementAdditionalStud(TotalFrame frame, AdditionalVerticalCreateData groupElement)
        {
            if (groupElement == null)
            {
                return null;
            }
            var group = frame?.AdditionalElementsManager?.Vertical?
                .Where(x => x != null && x.GroupUid == groupElement.GroupUid)
                .ToList();
            if (group == null || group.Count == 0)
            {
                return groupElement;
            }
            int minNumber = group.Min(x => x.NumberInGroup);
            return group.First(x => x.NumberInGroup == minNumber);
        }
    }
}
