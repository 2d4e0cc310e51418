using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Nogging
{
    /// <summary>
    /// Cuts the horizontal elements added to a frame and the frame members they cross, each
    /// element after the cut settings of its own block.
    /// </summary>
    public class AdditionalHorizontalNoggingsCutter
    {
        private readonly TotalFrame _frame;

        private readonly Document _doc;

        public AdditionalHorizontalNoggingsCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Returns the beams of the added elements that were cut.
        /// </summary>
        public List<FamilyInstance> Cut()
        {
            var cut = new List<FamilyInstance>();
            List<AdditionalElementCreateData> elements = _frame.AdditionalElementsManager?.GetAllHorizontal();
            if (elements == null || elements.Count == 0)
            {
                return cut;
            }
            List<FamilyInstance> frameBeams = _frame.GetAllFrameBeams(_doc, false);
            foreach (AdditionalElementCreateData element in elements.Where(x => x?.NoggingSettings?.Block?.Block != null))
            {
                List<FamilyInstance> beams = element.GetAllBeams(_doc);
                if (beams.Count == 0)
                {
                    continue;
                }
                List<FamilyInstance> others = frameBeams.Where(x => beams.All(b => b.Id != x.Id)).ToList();
                CustomConnectionCutterDoubleCutSettingsFactory.Create(element.NoggingSettings.Block.Block, beams, others, null).Cut();
                cut.AddRange(beams);
            }
            return cut;
        }
    }
}
