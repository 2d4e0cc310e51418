/*
 * Keeps the left and right groups of vertical trimmer studs for an opening, with counts, rotation
 * and row settings that serialize to XML; the two cripple stud spacings are not serialized.
 * Segment and beam queries combine the two groups, left first and then right. Most queries catch
 * exceptions, so a missing group yields an empty list, null or zero. Both stud groups start as new
 * empty groups for their own side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers
{
    [XmlInclude(typeof(MainTrimmerStudManager))]
    [XmlInclude(typeof(MainTrimmerStudManager))]
    public class TrimmerStudManager
    {
        public TrimmerStudManager()
        {

        }

        /// <summary>
        /// Gives both sides the same count; GetSingularCount later reads only the left one.
        /// </summary>
        public TrimmerStudManager(int count)
        {
            CountLeft = count;
            CountRight = count;
        }


        /// <summary>
        /// Starts from the profile B of the first left segment; for the right side, the first right
        /// segment's value replaces it when that group has segments. If the result is still 0, the
        /// default symbol of the first left segment's beam manager supplies the value, and any
        /// failure there returns 0. For example, a left B of 0.3 with an empty right group gives
        /// 0.3 for either side.
        /// </summary>
        public double GetB(Document doc, FrameSide side)
        {
            try
            {
                var b = 0.0;
                try
                {
                    try
                    {
                        if (LeftStuds?.Segments != null && LeftStuds.Segments.Any())
                        {
                            b = LeftStuds.Segments.First().ProfileCurve.GetB();
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    if (side == FrameSide.Right)
                    {
                        if (RightStuds?.Segments != null && RightStuds.Segments.Any())
                        {
                            b = RightStuds.Segments.First().ProfileCurve.GetB();

                        }
                    }
                }
                catch
                {
                    // ignored
                }

                if (b == 0)
                {
                    return LeftStuds.Segments.First().ProfileCurve.FramingBeamsMngr.GetDefaultSymbol(doc).GetB();
                }

                return b;
            }
            catch
            {
                // ignored
            }

            return 0;
        }


        /// <summary>
        /// Left segments come before right ones in the combined list.
        /// </summary>
        public List<VerticalFrameSegment> GetAllSegments()
        {
            var studs = new List<VerticalFrameSegment>();
            studs.AddRange(GetLeftSegments());
            studs.AddRange(GetRightSegments());
            return studs;
        }

        /// <summary>
        /// A null group or segment list is caught and gives an empty list. The result is a new
        /// list, so adding to it leaves the group unchanged.
        /// </summary>
        public virtual List<VerticalFrameSegment> GetRightSegments()
        {
            var studs = new List<VerticalFrameSegment>();
            try
            {
                studs.AddRange(RightStuds.Segments);
            }
            catch
            {
            }

            return studs;
        }

        public virtual List<VerticalFrameSegment> GetLeftSegments()
        {
            var studs = new List<VerticalFrameSegment>();
            try
            {
                studs.AddRange(LeftStuds.Segments);
            }
            catch
            {
            }

            return studs;
        }

        public VerticalFrameSegment GetLeftSegment()
        {
            try
            {
                return LeftStuds.Segments.First();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public VerticalFrameSegment GetRightSegment()
        {
            try
            {
                return RightStuds.Segments.First();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// The filter goes to each side and is evaluated against this whole manager, so it keeps or
        /// drops both sides together. If the right side throws, the left beams already added are
        /// still returned.
        /// </summary>
        public virtual List<FamilyInstance> GetAllBeams(Document doc, Predicate<TrimmerStudManager> filter = null)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                beams.AddRange(GetLeftBeams(doc, filter));
                beams.AddRange(GetRightBeams(doc, filter));
            }
            catch
            {
            }

            return beams;
        }

        public virtual void RefreshB(Document doc)
        {
            try
            {
                LeftStuds?.RefreshB(doc);
                RightStuds?.RefreshB(doc);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// With a filter, beams are returned only if the filter accepts this manager; a null group
        /// or a rejecting filter gives an empty list.
        /// </summary>
        public virtual List<FamilyInstance> GetLeftBeams(Document doc,
            Predicate<TrimmerStudManager> filter = null)
        {
            if (LeftStuds != null)
            {
                if (filter != null)
                {
                    if (filter(this)) return LeftStuds.GetAllBeams(doc);

                    return new List<FamilyInstance>();
                }

                return LeftStuds.GetAllBeams(doc);
            }

            return new List<FamilyInstance>();
        }

        public virtual List<FamilyInstance> GetRightBeams(Document doc,
            Predicate<TrimmerStudManager> filter = null)
        {
            if (RightStuds != null)
            {
                if (filter != null)
                {
                    if (filter(this)) return RightStuds.GetAllBeams(doc);

                    return new List<FamilyInstance>();
                }

                return RightStuds.GetAllBeams(doc);
            }

            return new List<FamilyInstance>();
        }

        public string AttachedToUid { get; set; }
        public string AttachedToOpeningUid { get; set; }
        public int CountLeft { get; set; }
        public int CountRight { get; set; }

        /// <summary>
        /// Both cripple stud spacings start at 2 and are not serialized, so loaded instances fall
        /// back to 2.
        /// </summary>
        private double _bottomCrippleStudSpacing = 2;

        [XmlIgnore]
        public double BottomCrippleStudSpacing
        {
            get => _bottomCrippleStudSpacing;
            set => _bottomCrippleStudSpacing = value;
        }

        private double _topCrippleStudSpacing = 2;

        [XmlIgnore]
        public double TopCrippleStudSpacing
        {
            get => _topCrippleStudSpacing;
            set => _topCrippleStudSpacing = value;
        }

        public bool Rotate180First { get; set; }
        public bool Rotate180Second { get; set; }
        public int RowCount { get; set; } = 1;

        public TrimmerType TrimmersType { get; set; } = TrimmerType.BottomFrameToHeader;
        /// <summary>
        /// Each group is created with its matching side, so a new manager starts with both groups
        /// present.
        /// </summary>
        public VerticalFrameSegmentGroup LeftStuds { get; set; } = new(FrameSide.Left);

        public VerticalFrameSegmentGroup RightStuds { get; set; } = new(FrameSide.Right);

        /// <summary>
        /// Returns the left count only, which equals the right count when the count constructor was
        /// used.
        /// </summary>
        internal int GetSingularCount()
        {
            return CountLeft;
        }
    }
}
