using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The king studs on the sides of an opening: full-height studs beside the trimmers, kept at a
    /// clear spacing from them.
    /// </summary>
    public class KingStudManager : TrimmerStudManager
    {
        public KingStudManager()
        {
        }

        public KingStudManager(int count) : base(count)
        {
        }

        /// <summary>
        /// Clear distance between the kings and the trimmers.
        /// </summary>
        public double ClearSpacing { get; set; }

        /// <summary>
        /// Distance added beside the trimmers before the first king: the clear spacing.
        /// </summary>
        public virtual double GetAdditionalOffset(FrameSide side)
        {
            return ClearSpacing;
        }

        /// <returns>Item1: the stud, Item2: the UID of the opening it stands at.</returns>
        public List<Tuple<VerticalFrameSegment, string>> GetAllSegmentsWithOpeningUid()
        {
            return GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, AttachedToOpeningUid)).ToList();
        }
    }
}
