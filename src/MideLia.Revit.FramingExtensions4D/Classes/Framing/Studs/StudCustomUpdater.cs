/*
 * Adapts the stud updater to the vertical-element update pipeline. Every protected override passes
 * its arguments to the wrapped StudsUpdaterCustom and returns that object's result unchanged. So
 * the stud-specific rules all live in that one object: choosing items, checking lines and cut
 * lengths, building insert lines, creating beams and setting parameters. The base class gets the
 * frame manager and the custom connection block, and this class keeps no other state.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Insertion;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.CustomJoins.Insertion.SortAndCope;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Panels;
using A= MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using D=MideLia.Revit.FramingExtensions4D.Classes.DataClasses.LineBeamAndSegmentUID;
using MideLia.CollectionExtensions;



// ReSharper disable once CheckNamespace
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudCustomUpdater : VerticalCustomElementUpdaterBase
    {
        /// <summary>
        /// Every stud-specific decision goes through this object. It is set once in the constructor
        /// and never replaced, so a null here would make every override throw
        /// NullReferenceException.
        /// </summary>
        private readonly StudsUpdaterCustom _updater;

        public StudCustomUpdater(StudsUpdaterCustom updater,
            WallFramingManager frameManager,
            CustomConnectionBase block) : base(frameManager, block)
        {
            _updater = updater;
        }

        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            return _updater.GetItemsToPlace(doc);
        }

        /// <summary>
        /// Because insertLine is passed by ref, any replacement line that _updater assigns reaches
        /// this method's caller.
        /// </summary>
        protected override bool IsAllowedToPlace(ref A.IInsertLineData insertLine, FamilySymbol fs)
        {
            return _updater.IsAllowedToPlace(ref insertLine, fs);
        }

        protected override bool IsCutLengthValid(VerticalFrameSegment verticalSegment, A.IInsertLineData insertLine)
        {
            return _updater.IsCutLengthValid(verticalSegment, insertLine);
        }

        protected override A.IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            return _updater.GetSegmentCenterLine(verticalSegment);
        }

        protected override A.IInsertLineData
            GetInsertLine(VerticalFrameSegment verticalSegment, A.IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            // The profile segments the insert line joins to at top and bottom are received into
            // locals and copied to the out parameters. The caller therefore gets exactly what
            // _updater produced.
            var insertLine = _updater.GetInsertLine(verticalSegment, line, out var jttSegment,
                out var jbSegment);

            joinsToTopSegment = jttSegment;
            joinsToBottomSegment = jbSegment;

            return insertLine;
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            _updater.UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
        }

        protected override FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, A.IInsertLineData insertLine)
        {
            return _updater.CreateBeam(item, insertLine);
        }
    }
}
