using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// A framing element added to a frame from outside its generation (copied from one of its
    /// members, or placed freely): the element's UniqueId and the kind of stud it counts as.
    /// </summary>
    public class CopiedFrameElement
    {
        public string ElementUid { get; set; }

        public StudType StudType { get; set; }
    }
}
