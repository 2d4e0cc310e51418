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
            var header = new OpeningHeader(sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(), framingSymbol);
            var pair = new SharedSegmentAndHeaderSimple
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
                header.HeaderType = settings.TopSupportHeaderType;
                pair.HeaderSettings = new OpeningHorizontalElementSettings(settings.CustommTopSupportHeaderType);
            }
            SharedSegments.Add(pair);
            return pair;
        }
    }
}
