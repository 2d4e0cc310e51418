using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The headers of a joined opening, one a shared header segment, from left to right. Top
    /// support headers are kept apart in <see cref="SharedHeadersSimple"/>.
    /// </summary>
    public class SharedHeaders
    {
        public List<SharedSegmentAndHeader> SharedSegments { get; set; } = new List<SharedSegmentAndHeader>();

        /// <summary>
        /// Adds a header on the shared segment, of the header type and custom header settings of
        /// the given opening configuration.
        /// </summary>
        public SharedSegmentAndHeader AddSharedSegment(SharedOpeningSegmentWithInBetweens sharedSegment, FamilySymbol framingSymbol,
            DefaultOpeningFrameInfoBase settings, Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            return SharedHeadersSimple.AddHeaderPair(SharedSegments, sharedSegment, framingSymbol, settings, doc, fv, currentLayerWidth, false);
        }

        /// <summary>
        /// The headers whose segment has the in-between under it, from left to right.
        /// </summary>
        public List<SharedSegmentAndHeader> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            return SharedSegments.Where(x => x.SharedSegment?.InBetweens != null && x.SharedSegment.InBetweens.Contains(inBetween)).ToList();
        }
    }
}
