/*
 * Holds what is recorded about one deleted vertical opening element: its element uid, stud type,
 * frame side and owning opening uid.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class DeletedVerticalOpeningElementInfo
    {
        public string ElementUid { get; set; }

        public StudType FrameElementType { get; set; }

        public FrameSide FrameSide { get; set; }

        public string OpeningUid { get; set; }


        /// <summary>
        /// Stores each argument as given, with no checks, so null uids stay null.
        /// </summary>
        public DeletedVerticalOpeningElementInfo(string elementUid, StudType frameElementType, FrameSide frameSide,  string openingUid)
        {
            ElementUid = elementUid;
            FrameElementType = frameElementType;
            FrameSide = frameSide;
            OpeningUid = openingUid;
        }
    }
}
