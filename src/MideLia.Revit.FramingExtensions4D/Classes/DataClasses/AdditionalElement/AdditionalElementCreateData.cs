using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// An additional horizontal element group of a frame: its settings (as noggings: type, rows,
    /// side), the nogging settings with their block, whether the element was framed by the tool or
    /// taken in as an external element, and the segment holding the beams created for it.
    /// </summary>
    public class AdditionalElementCreateData : NoggingInfo
    {
        public AdditionalElementCreateData()
        {
        }

        /// <summary>
        /// The settings of the given noggings as an additional horizontal element.
        /// </summary>
        public AdditionalElementCreateData(NoggingInfo settings) : base(settings)
        {
        }

        /// <summary>
        /// The settings with their block, as the frame window edits them.
        /// </summary>
        public NoggingSettings NoggingSettings { get; set; }

        public AdditionalHorizontalElementType HorizontalAdditionalElementType { get; set; } = AdditionalHorizontalElementType.Standart;

        /// <summary>
        /// The element splits the studs it crosses (they stop at it instead of running through).
        /// </summary>
        public bool SplitCrossedStuds { get; set; }

        /// <summary>
        /// With SplitCrossedStuds on a sloped frame: the studs are split by a vertical cut rather
        /// than one along the element.
        /// </summary>
        public bool SplitCrossedStudsVertically { get; set; }

        /// <summary>
        /// The segment whose profile curve holds the beams of the group.
        /// </summary>
        public VerticalFrameSegment CreatedSegment { get; set; }

        /// <summary>
        /// The beams created for the group (none before it is framed).
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CreatedSegment != null ? CreatedSegment.GetAllBeams(doc) : new List<FamilyInstance>();
        }

        /// <summary>
        /// Deletes the beams of the group from the document (with their stud data) and forgets
        /// them; the settings stay.
        /// </summary>
        public void DeleteAllBeams(Document doc)
        {
            if (CreatedSegment?.ProfileCurve == null)
            {
                return;
            }
            foreach (FamilyInstance beam in CreatedSegment.ProfileCurve.GetAllBeams(doc, true))
            {
                if (beam == null || !beam.IsValidObject)
                {
                    continue;
                }
                StudInfo.Remove(beam);
                doc.Delete(beam.Id);
            }
            CreatedSegment.ProfileCurve.FramingBeamsMngr?.FramingBeams?.Clear();
        }
    }
}
