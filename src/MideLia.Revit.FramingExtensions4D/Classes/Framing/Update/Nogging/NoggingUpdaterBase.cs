/*
 * Shared setup for the classes that update noggings on a wall frame. The constructor collects
 * everything from a WallFramingManager once: the document, the host and frame, and the siding side
 * flags. It also builds box lists that depend on the stud type, reads the disallow-joins tool
 * setting, and, when studs are split, takes a snapshot of the frame's vertical segments. Derived
 * code reads these protected fields, while the two helper methods use the segment snapshot and the
 * segment's join elements to delete a replaced stud or to copy parameters onto a beam.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Clashes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Clashes.ToCutClashes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Intersections.ToAddTracker;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Joins.CleanerCutBeam;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Tracker;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CTJoinsEditor.MinSupportAdjustments;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Setup;
using System;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Every field is set in the constructor from the frame manager and its frame, so the frame's
    /// configuration and layer info must be present before construction; only
    /// _setLeftRightParameters and the segment snapshot stay writable afterwards.
    /// </summary>
    public class NoggingUpdaterBase
    {
        protected readonly WallFramingManager FrameManager;
        protected readonly FramingHost _frameHost;
        protected readonly Document _doc;
        protected readonly TotalFrame _frame;
        protected readonly FamilySymbol _verticalSymbol;

        readonly List<OrientedBoundingBoxFromElements> _protectionBoxesCantSecondaryVerticalStud;

        protected readonly NoggingInfo _noggingInfo;
        protected readonly bool _isCutOpenings;

        /// <summary>
        /// At most one of _isLeft and _isRight is true, and only in siding configurations that have
        /// layer info; otherwise both stay false.
        /// </summary>
        protected readonly bool _isLeft;
        protected readonly bool _isRight;

        /// <summary>
        /// Stays an empty list, never null, unless the studs are free vertical nogging studs, in
        /// which case it holds the wall end boxes.
        /// </summary>
        protected readonly List<OrientedBoundingBoxFromElements> _frameHostSideBoxes;
        /// <summary>
        /// Filled only for vertical nogging studs outside siding configurations; for every other
        /// case it is empty but not null.
        /// </summary>
        protected readonly List<OrientedBoundingBoxFromElements> _protectionBoxesDeleteOrMove;
        protected readonly bool _copySlope = true;
        /// <summary>
        /// False unless the frame's tool settings give an explicit value for DissallowJoins.
        /// </summary>
        protected readonly bool _disallowJoins;
        protected bool _setLeftRightParameters;
        /// <summary>
        /// Null unless IsSplitingStuds holds for this frame and nogging info, and
        /// DeleteOriginalStudIfSplitInstanceIsUpdated does nothing while it is null.
        /// </summary>
        protected List<VerticalFrameSegment> _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide;

        public NoggingUpdaterBase(WallFramingManager frameManager, NoggingInfo noggingInfo, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> protectionBoxesCantSecondaryVerticalStud, bool isCutOpenings)
        {
            FrameManager = frameManager;

            _doc = frameManager.FrameHost.Document;
            _frameHost = frameManager.FrameHost;
            _frame = frameManager.Frame;
            _verticalSymbol = verticalSymbol;
            _protectionBoxesCantSecondaryVerticalStud = protectionBoxesCantSecondaryVerticalStud;
            _noggingInfo = noggingInfo;
            _isCutOpenings = isCutOpenings;

            // Siding configurations get explicit left/right insert flags in place of a side
            // position (see NoggingUpdaterUtils.SetLeftRightParameters).
            _setLeftRightParameters = _frame.GetConfigurationType().IsSidingConfiguration();

            // Without layer info the side cannot be decided, so both side flags stay false even
            // though _setLeftRightParameters is true.
            if (_setLeftRightParameters && _frame.LayerInfo != null)
            {
                // Example: in a siding frame whose layer is exterior from the core, _isRight
                // becomes true and _isLeft stays false; an interior layer gives the reverse.
                if (_frame.LayerInfo.IsExteriorFromCore)
                {
                    _isRight = true;
                }
                else
                {
                    _isLeft = true;
                }
            }

            // Both lists start empty, so derived code can iterate them with no null checks
            // whichever stud type branch runs below.
            _frameHostSideBoxes = new List<OrientedBoundingBoxFromElements>();
            _protectionBoxesDeleteOrMove = new List<OrientedBoundingBoxFromElements>();

            if (_noggingInfo.StudsType == StudType.VerticalFreeNoggingStud)
            {
                _frameHostSideBoxes = OrientedBoundingBoxFromElements.GetWallEndBoxes(_frame, _doc);
            }
            else if (_noggingInfo.StudsType == StudType.VerticalNoggingStud && !_frame.GetConfigurationType().IsSidingConfiguration())
            {
                // Boxes are built from the frame's elements using the width of the current layer.
                _protectionBoxesDeleteOrMove.AddRange(OrientedXyzBoxUtils.GetBoxesFromElements(_frame, _doc, _frame.GetCurrentLayerWidth()));
            }

            if (_frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue)
            {
                _disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            }


            // The segments are read once, here, so they describe the frame as it was when the
            // updater was built, not after instances are moved or deleted later in the update.
            if (NoggingsUpdater.IsSplitingStuds(_frame, noggingInfo))
            {
                _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide = SearchInFrameUtils.GetSegments(_frame, _doc);
            }
        }


        /// <summary>
        /// Finds the original vertical segment from which the given split-stud beam was produced,
        /// using the snapshot taken at construction. It deletes that segment's beams only when no
        /// instance id is recorded for it yet, meaning this beam is the first split instance to be
        /// updated. A later split instance finds an id and leaves the segment alone. Any exception
        /// is swallowed, so a failed lookup or delete leaves the document as it is.
        /// </summary>
        protected void DeleteOriginalStudIfSplitInstanceIsUpdated(FamilyInstance beam)
        {
            try
            {
                if (_segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide != null)
                {
                    string instanceId;
                    var verticalFrameSegment = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _doc, beam.UniqueId, out instanceId, _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide);

                    if (verticalFrameSegment != null)
                    {
                        if (!String.IsNullOrWhiteSpace(instanceId) && instanceId != "0") //if there is already a stud produced based on that
                        {
                            return; // we won't delete it
                        }

                        //if there is no instance of it (instanceId) then it's the first instance that was switched
                        //so let's delete the original stud
                        verticalFrameSegment.GetAllBeams(_doc).DeleteElements(_doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies from the element joined at the segment's start, or from the one at its end when
        /// the start has none; when both are null, CopyParameterFromJoinedElement writes nothing.
        /// </summary>
        protected void CopyParametersFromJoinedElementsAndAnyStud(FamilyInstance beam, HorizontalFrameSegment segment)
        {
            NoggingUpdaterUtils
                .CopyParameterFromJoinedElement(beam, segment.JoinsToOnStart ?? segment.JoinsToOnEnd);
        }
    }
}
