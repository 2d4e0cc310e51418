using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The sills of a joined opening, one a shared sill segment, from left to right.
    /// </summary>
    public class SharedSills
    {
        public List<SharedSegmentAndSill> SharedSegments { get; set; } = new List<SharedSegmentAndSill>();

        /// <summary>
        /// Adds a sill on the shared segment, of the sill type and custom sill settings of the
        /// given opening configuration.
        /// </summary>
        public SharedSegmentAndSill AddSharedSegment(SharedOpeningSegmentWithInBetweens sharedSegment, FamilySymbol framingSymbol,
            DefaultOpeningFrameInfoBase settings, Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            var sill = new OpeningSill(sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine(), framingSymbol);
            var pair = new SharedSegmentAndSill
            {
                Uid = Guid.NewGuid().ToString(),
                SharedSegment = sharedSegment,
                Sill = sill,
                Doc = doc,
                Fv = fv,
                CurrentLayerWidth = currentLayerWidth
            };
            if (settings != null)
            {
                sill.SillType = settings.SillType;
                pair.SillSettings = new OpeningHorizontalElementSettings(settings.CustomSillType);
            }
            SharedSegments.Add(pair);
            return pair;
        }

        /// <summary>
        /// The sills whose segment has the in-between under it, from left to right.
        /// </summary>
        public List<SharedSegmentAndSill> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            return SharedSegments.Where(x => x.SharedSegment?.InBetweens != null && x.SharedSegment.InBetweens.Contains(inBetween)).ToList();
        }
    }
}
