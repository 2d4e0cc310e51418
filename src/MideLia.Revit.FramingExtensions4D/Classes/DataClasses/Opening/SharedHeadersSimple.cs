using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The top support headers of a joined opening, one a shared header segment, from left to
    /// right.
    /// </summary>
    public class SharedHeadersSimple
    {
        public List<SharedSegmentAndHeaderSimple> SharedSegments { get; set; } = new List<SharedSegmentAndHeaderSimple>();

        /// <summary>
        /// Adds a top support header on the shared segment, of the top support header type and
        /// custom settings of the given opening configuration.
        /// </summary>
        public SharedSegmentAndHeaderSimple AddSharedSegment(SharedOpeningSegmentWithInBetweens sharedSegment, FamilySymbol framingSymbol,
            DefaultOpeningFrameInfoBase settings, Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            return AddHeaderPair(SharedSegments, sharedSegment, framingSymbol, settings, doc, fv, currentLayerWidth, true);
        }

        /// <summary>
        /// Adds to the list a new pair with a header on the shared segment, of the header type and
        /// custom header settings of the given opening configuration (of its top support header
        /// when asked).
        /// </summary>
        internal static T AddHeaderPair<T>(List<T> segments, SharedOpeningSegmentWithInBetweens sharedSegment, FamilySymbol framingSymbol,
            DefaultOpeningFrameInfoBase settings, Document doc, FrameVectorBase fv, double currentLayerWidth, bool topSupport)
            where T : SharedSegmentAndHeaderSimple, new()
        {
            var header = new OpeningHeader(sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(), framingSymbol);
            var pair = new T
            {
                Uid = Guid.NewGuid().ToString(),
                SharedSegment = sharedSegment,
                Header = header,
                Doc = doc,
                Fv = fv,
                CurrentLayerWidth = currentLayerWidth
            };
            if (settings != null)
            {
                header.HeaderType = topSupport ? settings.TopSupportHeaderType : settings.HeaderType;
                pair.HeaderSettings = new OpeningHorizontalElementSettings(topSupport ? settings.CustommTopSupportHeaderType : settings.CustommHeaderType);
            }
            segments.Add(pair);
            return pair;
        }
    }
}
