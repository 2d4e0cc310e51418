using Autodesk.Revit.DB;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// The opening (door or window) a sub-frame of the main frame is built around; its UID is the
    /// opening's unique id.
    /// </summary>
    public class OpeningSubFrame
    {
        public OpeningSubFrame(Element opening)
        {
            Opening = opening;
        }

        public Element Opening { get; }

        public string UID => Opening?.UniqueId ?? string.Empty;
    }
}
