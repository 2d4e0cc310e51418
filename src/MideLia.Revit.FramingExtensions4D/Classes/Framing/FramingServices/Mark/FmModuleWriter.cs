/*
 * Writes the "FM Module Type" and "FM Module Mark" parameters onto the beam family instances of T
 * joins, additional vertical blocks, nogging managers and vertical studs of one wall. Each
 * SetFmModule overload collects beams through GetAllBeams on the document given to the
 * constructor. It builds a CustomJoinFmModuleManager from the relevant block setting and passes it
 * a mark from the static helpers below. Every mark ends with, or is, the wall mark. All methods
 * except SetStudsFmModule swallow exceptions, so a failure leaves earlier beams already written
 * and reports nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FmModuleWriter
    {
        private readonly Document _doc;
        private readonly string _wallMark;

        public FmModuleWriter(Document doc, string wallMark)
        {
            _doc = doc;
            _wallMark = wallMark;
        }

        /// <summary>
        /// Custom T joins get the T-join mark through their own connection config. Every other join
        /// has both parameters cleared to empty strings.
        /// </summary>
        public void SetFmModule(TJoinManager tJoinManager)
        {
            try
            {
                foreach (var tJoinInfo in tJoinManager.TJoins)
                {
                    if (tJoinInfo.JoinType.IsCustomJoin())
                    {
                        var customJoinFmModuleManager =
                            new CustomJoinFmModuleManager(tJoinInfo.ConnectionConfig.CustomConnection);
                        var allBeams = tJoinInfo.CenterSegment.GetAllBeams(_doc);
                        customJoinFmModuleManager.SetFmModuleParameters(allBeams, GetTJoinFmModuleMark(_wallMark));
                    }
                    else
                        SetFmModuleParameters(tJoinInfo.CenterSegment.GetAllBeams(_doc), "", "");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the collected beams even if writing the parameters fails afterwards. If
        /// GetAllBeams itself throws, the empty list is returned.
        /// </summary>
        public List<FamilyInstance> SetFmModule(AdditionalVerticalBlock block)
        {
            var familyInstances = new List<FamilyInstance>();
            try
            {
                familyInstances = block.CreatedSegment.GetAllBeams(_doc);
                var customJoinFmModuleManager =
                    new CustomJoinFmModuleManager(block.Settings.Block);
                customJoinFmModuleManager.SetFmModuleParameters(familyInstances, GetVerticalBlockFmModuleMark(_wallMark));
            }
            catch
            {
            }
            return familyInstances;
        }

        public List<FamilyInstance> SetFmModule(NoggingsManager nm, TotalFrame frame)
        {
            var familyInstances = new List<FamilyInstance>();
            try
            {
                // Noggings that FrameEndsFMModuleWriter assigns to a frame-side module are skipped
                // here, and the method returns an empty list for them.
                if (!FrameEndsFMModuleWriter.NoggingManagerShouldBeInModuleWithFrameSide(nm, frame))
                {
                    familyInstances = nm.GetAllBeams(_doc);
                    var customJoinFmModuleManager =
                        new CustomJoinFmModuleManager(nm.Settings.Block.Block);
                    customJoinFmModuleManager.SetFmModuleParameters(familyInstances,
                        GeHorizontalNoggingsFmModuleMark(_wallMark));
                }
            }
            catch
            {
            }
            return familyInstances;
        }

        /// <summary>
        /// One manager, built from the default stud block, is reused for every segment in every
        /// group, and the mark is the bare wall mark. Unlike the other writers, exceptions here
        /// reach the caller.
        /// </summary>
        public void SetStudsFmModule(TotalFrame frame)
        {
            var customJoinFmModuleManager =
                new CustomJoinFmModuleManager(frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block);
            foreach (var verticalFrameSegmentGroup in frame.VerticalSegmentGroups)
                foreach (var verticalFrameSegment in verticalFrameSegmentGroup.Segments)
                {
                    var allBeams = verticalFrameSegment.GetAllBeams(_doc);
                    customJoinFmModuleManager.SetFmModuleParameters(allBeams, _wallMark);
                }
        }

        /// <summary>
        /// Builds join module, optional side letter, then wall mark. If GetFmModule returned "E"
        /// and wallMark were "W1", a Left segment gives "E L W1", a Right one "E R W1", and any
        /// other side "E W1". A null segment gives "".
        /// </summary>
        public static string GetFrameEndSegmentFmModuleMark(EndFrameSegment segment, string wallMark)
        {
            var fmModule = "";
            if (segment != null)
            {
                fmModule = segment.JoinType.GetFmModule();
                if (segment.Side == FrameSide.Left)
                    fmModule += " L";
                if (segment.Side == FrameSide.Right)
                    fmModule += " R";
                fmModule += " " + wallMark;
            }
            return fmModule;
        }

        public static string GetTJoinFmModuleMark(string wallMark)
        {
            return WallJoinType.T.GetFmModule() + " " + wallMark;
        }

        public static string GetVerticalBlockFmModuleMark(string wallMark)
        {
            return wallMark;
        }

        public static string GeHorizontalNoggingsFmModuleMark(string wallMark)
        {
            return wallMark;
        }

        /// <summary>
        /// Type is written to all elements before any mark is written. If the first pass throws, no
        /// marks are set.
        /// </summary>
        public static void SetFmModuleParameters<T>(IEnumerable<T> elements, string fmModuleType,
            string fmModuleMark) where T : Element
        {
            try
            {
                elements.ForEachExt(x => { x.SetParameterValue("FM Module Type", fmModuleType); });
                elements.ForEachExt(x => { x.SetParameterValue("FM Module Mark", fmModuleMark); });
            }
            catch
            {
            }
        }
    }
}
