/*
 * Builds and updates the framing elements for one compound-structure layer of a host such as a
 * wall, floor or part. Profile curve models, top and bottom plate models, openings and core
 * connection data are computed on first read and cached in fields. When the profile changes, these
 * fields are set back to null so the next read rebuilds them. FrameWall drives a full run in a
 * fixed order: openings, plate models, side segments, plates, opening framing, T-joins, studs,
 * noggings, splitting, marking, persisting and parts, with a progress check between steps so that
 * a user stop returns true. The static helpers compute plate insert curves, trim top and bottom
 * plates to end beams or to each other at triangular ends, and re-close curve chains after plate
 * curves have been shifted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.BimCore.Classes.ElementsHolder;
using MideLia.CollectionExtensions.List;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Geometry.Comparers;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Analyzers.EdgesDataAnalyzer;
using MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Repository.Log;
using MideLia.Revit.CompoundStructureExtensions.ExtendedModels.Wall;
using MideLia.Revit.Extentions;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.Extentions.CompoundStructure;
using MideLia.Revit.Extentions.Geometry;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Revit.Extentions.Wall;
using MideLia.Revit.FramingDimensioning.Managers.FrameAndProgressBarRefresherMiddleware;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.AnalyticalModel;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.CalculatorConstants;
using MideLia.Revit.FramingExtensions4D.Classes.CurtainWall;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FrameEndsNumberingLayerType;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Features.Numbering;
using MideLia.Revit.FramingExtensions4D.Classes.Features.Numbering.CopyNumbering;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign.AllignByGrid;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Sort;
using MideLia.Revit.FramingExtensions4D.Classes.Parts;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes.Properties;
using MideLia.Revit.UnitUtilities.Parameters.Services;
using MideLia.Utilities;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using IntersectionUtils = MideLia.Geometry.IntersectionUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The manager holds one frame and one shared FramingUpdater. Most members read Frame,
    /// FrameHost, FrameHostProfile, DatumPlane and TmpFrame, which are not declared here. They
    /// therefore need a manager whose constructor has set Frame, FramingSymbols and TmpFrame before
    /// they are called.
    /// </summary>
    public class WallFramingManager : FramingManager.FramingManagerBase
    {
        #region Fields

        /// <summary>
        /// Cached model of the host profile, split into bottom, left-side, right-side and top
        /// curves after FixHackProfileCurveModel has shifted its plate curves for this layer.
        /// Setting it to null, as the opening callback does, makes the next read of
        /// FrameHostProfileCurveModel rebuild it from the current profile.
        /// </summary>
        private ProfileCurveModel _frameHostProfileCurveModel;

        /// <summary>
        /// Cached model of the profile including openings, built from
        /// FrameHostProfile.ProfileWithOpenings. It goes through the same curve fix as the model
        /// without openings, but the snapshot that the fix produces for it is not stored anywhere.
        /// </summary>
        private ProfileCurveModel _frameHostWithOpeningsProfileCurveModel;

        /// <summary>
        /// Top plate model built for the top plate symbol. FrameWall clears it when ridges are
        /// configured, and the opening callback clears it when the profile size changes during
        /// opening analysis.
        /// </summary>
        private TopProfileModel _neededTopProfileModel;

        /// <summary>
        /// Bottom counterpart of _neededTopProfileModel. It is cleared in the same two places and
        /// rebuilt on the next read of NeededBottomProfileModel.
        /// </summary>
        private BottomProfileModel _neededBottomProfileModel;

        /// <summary>
        /// Openings found by FrameOpeningUtils.GetOpeningsForFraming, then filtered by the size
        /// limits. Once set, the list is reused until the internal setter replaces it.
        /// </summary>
        private List<FrameOpening> _frameHostOpenings;

        /// <summary>
        /// Direction set derived from the parent host. Its LeftToRight and BottomToTop orient the
        /// profile split, the plate pushes and the start and end limits.
        /// </summary>
        private FrameVectors _framesVectors;

        /// <summary>
        /// Core start and end points for wall hosts, computed with the last argument false. It
        /// stays null for any host whose direct host is not a wall.
        /// </summary>
        private Utils.CoreConnectionInfo _wallConnectionInfo;

        /// <summary>
        /// Same query as _wallConnectionInfo but with the last argument true. The two are cached
        /// separately so one result does not replace the other.
        /// </summary>
        private Utils.CoreConnectionInfo _wallConnectionInfoValidForLenthenAnalytical;

        /// <summary>
        /// Cached top centre point. Init copies it into TmpFrame.Center, and FrameWall stores
        /// TmpFrame.Center on the frame info before the centre is recalculated from the side
        /// segments.
        /// </summary>
        private XYZ _profileTopCenterPoint;

        /// <summary>
        /// The single FramingUpdater of this manager, created by GetFramingUpdater.
        /// HasGapsInLayerAndGapHasExtendTopBottomPlateSettings reads its T-join splits, so that
        /// check yields false until FrameWall has created the updater.
        /// </summary>
        private FramingUpdater _reUpdater;

        /// <summary>
        /// Polygon built once from the shared updater. Every nogging pass in CreateNoggings reuses
        /// it.
        /// </summary>
        private FramePolygon _framePolygon;

        /// <summary>
        /// Curtain wall calculator, created on the first read of CurtainWallModel and kept for the
        /// manager's lifetime.
        /// </summary>
        private CurtainWallProfileCurveModelCalculator _curtainWallModel;

        /// <summary>
        /// Snapshot of the profile model taken after the slope change but before the offset fixes.
        /// It is written through the out parameter of FixHackProfileCurveModel.
        /// </summary>
        private ProfileCurveModel _modifiedByRotateBySlopeButNotByOffsets;

        #endregion Fields

        #region Properties

        /// <summary>
        /// A public field rather than a property, created empty with each manager. FrameWall passes
        /// this manager to FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds before sides are
        /// re-updated and studs are placed.
        /// </summary>
        public ProtectionZones ProtectionBounds = new ProtectionZones();

        public XYZ ProfileTopCenterPoint
        {
            get
            {
                // GetProfileTopCenterPoint can return null. The null check then lets every later
                // read try again until a point is produced.
                if (_profileTopCenterPoint == null)
                {
                    _profileTopCenterPoint = GetProfileTopCenterPoint();
                }

                return _profileTopCenterPoint;
            }
            set
            {
                // A locked centre ignores assignments. A projection failure stores the raw value
                // instead.
                if (ProfileTopCenterPointIsLocked == false)
                {
                    // Starts as null, so a projection that throws and is caught below leads to the
                    // raw assigned value being stored.
                    XYZ vProfileTopCenterPoint = null;
                    try
                    {
                        // The assigned point is projected onto the datum plane, so later reads
                        // return a point on the frame plane. FrameWall assigns the result of
                        // GetProfileTopCenterPoint here after rebuilding the side segments.
                        vProfileTopCenterPoint = DatumPlane.PointProjectionOnPlane(value);
                    }
                    catch
                    {
                    }
                    if (vProfileTopCenterPoint != null)
                    {
                        _profileTopCenterPoint = vProfileTopCenterPoint;
                    }
                    else
                    {
                        _profileTopCenterPoint = value;
                    }
                }
            }
        }

        /// <summary>
        /// Set by the constructor before TmpFrame is created, because TmpFrame is built from the
        /// top plate and vertical stud symbols. The opening analysis and both wall connection
        /// queries also read the vertical stud symbol.
        /// </summary>
        public Symbols.FrameSymbols FramingSymbols { get; internal set; }

        public FrameVectors FramesVectors
        {
            get
            {
                if (_framesVectors == null)
                {
                    // Built from ParentHost rather than DirectFrameHost. When the two differ, the
                    // directions come from the parent host. A value assigned through the setter
                    // replaces the cached one.
                    _framesVectors = new FrameVectors(FrameHost.ParentHost);
                }
                return _framesVectors;
            }
            set { _framesVectors = value; }
        }

        public ProfileCurveModel ModifiedByRotateBySlopeButNotByOffsets
        {
            // Null until FrameHostProfileCurveModel has been read and the curve fix has run on it.
            get { return _modifiedByRotateBySlopeButNotByOffsets; }
        }

        /// <summary>
        /// Set only by the FrameHostProfileCurveModel getter in current-layer profile mode.
        /// Otherwise it stays null, and both plate model calculators receive null for it.
        /// </summary>
        public ProfileEdgeCurvesWithSlopedFaceInfo ProfileCurvesWithJoinedSlopedFaceInfo { get; private set; }

        #region frame host

        public ProfileCurveModel FrameHostProfileCurveModel
        {
            get
            {
                if (_frameHostProfileCurveModel == null)
                {
                    // The raw split runs along FramesVectors.LeftToRight. FixHackProfileCurveModel
                    // then modifies this same object and returns it, so the field keeps one
                    // instance through the whole fix.
                    _frameHostProfileCurveModel = ProfileCurveModelUtils.GetProfileCurveModel(
                        FrameHost,
                        FrameHostProfile, FramesVectors.LeftToRight);

                    // Slope face info must be filled before the offset fix and before the top and
                    // bottom calculators, which take it as input.
                    if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
                    {
                        // Edge slope info is computed from the unshifted curves, against the frame
                        // plane, for the direct host rather than the parent host.
                        ProfileCurvesWithJoinedSlopedFaceInfo =
                            new ReintersectOnLayerByPlane().SetProfileModelEdgeSlopes(FrameHost.DirectFrameHost, FrameHostProfile.ProfilePlane.FramePlane,
                                _frameHostProfileCurveModel);

                        // When this switch is off in current-layer mode,
                        // ModifiedByRotateBySlopeButNotByOffsets keeps whatever value it already
                        // had.
                        if (AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile)
                        {
                            _frameHostProfileCurveModel = FixHackProfileCurveModel(_frameHostProfileCurveModel,
                                out _modifiedByRotateBySlopeButNotByOffsets);
                        }
                    }
                    else
                    {
                        // Outside current-layer mode, the fix runs whatever the static
                        // AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile switch
                        // holds.
                        _frameHostProfileCurveModel = FixHackProfileCurveModel(_frameHostProfileCurveModel,
                            out _modifiedByRotateBySlopeButNotByOffsets);
                    }
                }
                return _frameHostProfileCurveModel;
            }
            // Assigning null clears only this cache. ProfileCurvesWithJoinedSlopedFaceInfo keeps
            // its value until the getter rebuilds the model in current-layer mode.
            set { _frameHostProfileCurveModel = value; }
        }

        public ProfileCurveModel FrameHostWithOpeningsProfileCurveModel
        {
            get
            {
                if (_frameHostWithOpeningsProfileCurveModel == null)
                {
                    // Unlike the model without openings, this one is built by
                    // ProfileCurveModelAnalyzer from ProfileWithOpenings, with both LeftToRight
                    // and BottomToTop passed in.
                    _frameHostWithOpeningsProfileCurveModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(FrameHostProfile.ProfileWithOpenings, null,
                        FramesVectors.LeftToRight, FramesVectors.BottomToTop, true);

                    if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
                    {
                        ProfileCurveModel tmpProfileCurveModel;
                        // The snapshot output lands in a local that goes out of scope. Only
                        // ModifiedByRotateBySlopeButNotByOffsets keeps a snapshot, and that one
                        // belongs to the model without openings.
                        _frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel,
                            out tmpProfileCurveModel);
                    }
                    else
                    {
                        ProfileCurveModel tmpProfileCurveModel;
                        _frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel,
                            out tmpProfileCurveModel);
                    }
                }
                return _frameHostWithOpeningsProfileCurveModel;
            }
            set { _frameHostWithOpeningsProfileCurveModel = value; }
        }

        public TopProfileModel NeededTopProfileModel
        {
            get
            {
                if (_neededTopProfileModel == null)
                {
                    // Built with the default arguments, which means for the top plate symbol
                    // rather than the cover, and with no external width.
                    _neededTopProfileModel = GetNeededTopProfileModel();
                }
                return _neededTopProfileModel;
            }
            // Internal setter. Assigning null makes the next read rebuild the model from the
            // current profile model and centre point.
            internal set { _neededTopProfileModel = value; }
        }

        public BottomProfileModel NeededBottomProfileModel
        {
            get
            {
                if (_neededBottomProfileModel == null)
                {
                    // Built with the default arguments, which means for the bottom plate symbol
                    // rather than the pad.
                    _neededBottomProfileModel = GetNeededBottomProfileModel();
                }
                return _neededBottomProfileModel;
            }
            // Public setter. The opening callback assigns null here to force a rebuild after the
            // profile changed.
            set { _neededBottomProfileModel = value; }
        }

        public List<FrameOpening> FrameHostOpenings
        {
            get
            {
                if (_frameHostOpenings == null)
                {
                    // Opening analysis can change the profile. The callback compares sizes and
                    // clears every cached model, then reads the properties again so they are
                    // rebuilt from the changed profile before being handed back.
                    int profileSizePriorOpeningAnalysis = FrameHostProfile.Profile.Size;
                    // Both profile models are passed as arguments, so they are built before the
                    // analysis starts. The analysis also needs FramingSymbols, which the
                    // constructor sets. The last argument is a callback that returns the current
                    // pair of models, rebuilding them first when the profile size has changed.
                    _frameHostOpenings = FrameOpeningUtils.GetOpeningsForFraming(FrameHost,
                        FramingSymbols.VerticalStudSymbol.Symbol, Frame, FrameHostProfile, null, FrameHostProfileCurveModel, FrameHostWithOpeningsProfileCurveModel, modifiedProfile =>
                        {
                            // Example: a profile whose size is 4 before analysis and 6 inside the
                            // callback has all four cached models cleared and rebuilt. If the size
                            // is still 4, the cached models are returned as they are, even if the
                            // profile changed in some other way.
                            if (profileSizePriorOpeningAnalysis != FrameHostProfile.Profile.Size )
                            {
                                FrameHostProfileCurveModel = null;
                                FrameHostWithOpeningsProfileCurveModel = null;
                                NeededBottomProfileModel = null;
                                NeededTopProfileModel = null;
                                //reevaluates all after profile was changed during openings 
                                var reevaluatedProfileCurveModel = FrameHostProfileCurveModel;
                                var reevaluatedWithOpeningsProfileCurveModel = FrameHostWithOpeningsProfileCurveModel;
                            }

                            // The tuple order is the model without openings first, then the model
                            // with openings.
                            return new Tuple<ProfileCurveModel, ProfileCurveModel>(FrameHostProfileCurveModel,
                                FrameHostWithOpeningsProfileCurveModel);
                        });
              
                    // The size-limit filter sits behind null-conditional calls, so with missing
                    // settings the unfiltered list is kept.
                    _frameHostOpenings =
                        Frame?.CommonWallFrameInfo?.ToolsSettings?.OpeningSizeLimits?.Filter(_frameHostOpenings) ?? _frameHostOpenings;

                    // Persists identity info for each remaining opening. If one opening throws,
                    // the loop stops at that opening and the rest are not persisted.
                    SetOpeningExtendedDataForCopyFrameReasons(_frameHostOpenings);

                    // Runs on the filtered list, so openings dropped by the size limits are not
                    // considered here.
                    SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameHostOpenings, Frame);
                }
                return _frameHostOpenings;
            }
            // Internal setter. Assigning a list directly bypasses the analysis, the size filter
            // and the identity persistence in the getter.
            internal set { _frameHostOpenings = value; }
        }

        public Utils.CoreConnectionInfo WallConnectionInfoValidForLenthenAnalytical
        {
            get
            {
                // Non-wall hosts always get null here.
                if (_wallConnectionInfoValidForLenthenAnalytical == null && FrameHost.DirectFrameHost is Wall)
                {
                    // Queried with the vertical stud symbol's B and 0d, exactly as
                    // WallConnectionInfo is, except for the final true. A null result is not
                    // cached, so the query runs again on the next read.
                    _wallConnectionInfoValidForLenthenAnalytical = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(FrameHost.DirectFrameHost as Wall,
                        FrameHostProfile, Frame,  FramingSymbols.VerticalStudSymbol.B, 0d, true);
                }

                return _wallConnectionInfoValidForLenthenAnalytical;
            }
        }

        public Utils.CoreConnectionInfo WallConnectionInfo
        {
            get
            {
                if (_wallConnectionInfo == null && FrameHost.DirectFrameHost is Wall)
                {
                    // Read by GetFrameStartEndPointSimple for wall stud limits and by FrameWall
                    // when it recalculates the T-join splits. A null result is retried on the next
                    // read.
                    _wallConnectionInfo = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(FrameHost.DirectFrameHost as Wall,
                        FrameHostProfile, Frame,  FramingSymbols.VerticalStudSymbol.B, 0d, false);
                }

                return _wallConnectionInfo;
            }
        }

        public CurtainWallProfileCurveModelCalculator CurtainWallModel
        {
            get
            {
                if (_curtainWallModel == null)
                {
                    // Created once from the host, the datum plane and the frame.
                    // AddCurtainWallsShortStudsAsSupportStuds reads IsAtLeastOneVerticalNotStud
                    // from this instance.
                    _curtainWallModel = new CurtainWallProfileCurveModelCalculator(FrameHost, DatumPlane, Frame);
                }
                return _curtainWallModel;
            }
        }

        #endregion frame host

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Pass bottomPad to get the pad model built with the pad symbol and the external side
        /// width. Otherwise the model is built for the bottom plate.
        /// </summary>
        public BottomProfileModel GetNeededBottomProfileModel(bool bottomPad = false, double bottomWithExternal = 0)
        {
            // The second argument is null here, where the top calculator receives
            // ProfileTopCenterPoint, and no layer is passed. Both calculators get the current
            // layer width and the sloped face info, which is null outside current-layer mode.
            var calculator = new BottomProfileModelCalculator(DatumPlane, null, Frame, FrameHost,
                FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);
            if (bottomPad)
            {
                // bottomWithExternal is used only on the pad path. The plate path below ignores
                // it.
                return calculator.GetBottomProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, FramingSymbols.BottomPlatePadSymbol,
                    FramingSymbols.VerticalStudSymbol, bottomWithExternal);
            }
            // TmpFrame.Center is read here, so TmpFrame must exist. The constructor creates it
            // unless the user stopped progress before that point.
            return calculator.GetBottomProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, FramingSymbols.BottomPlateSymbol,
                FramingSymbols.VerticalStudSymbol);
        }

        /// <summary>
        /// Pass topCover to get the cover model built with the cover symbol. Otherwise the model is
        /// built for the top plate.
        /// </summary>
        public TopProfileModel GetNeededTopProfileModel(bool topCover = false, double topWithExternal = 0)
        {
            // Reading ProfileTopCenterPoint here may compute and cache the centre at this moment,
            // if no earlier read has done so.
            var calculator = new TopProfileModelCalculator(DatumPlane, ProfileTopCenterPoint,
                FrameHostProfile.GetCurrentLayer(), Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);
            if (topCover)
            {
                // topWithExternal is used only on the cover path. The plate path below ignores it.
                return calculator.GetTopProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, FramingSymbols.TopCoverSymbol,
                    FramingSymbols.VerticalStudSymbol, topWithExternal);
            }
            return calculator.GetTopProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, FramingSymbols.TopPlateSymbol,
                FramingSymbols.VerticalStudSymbol);
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Only curtain walls are handled here. Gap T-join boxes join the opening boxes, and
        /// noggings are added on verticals when at least one of them is not a stud. Errors are
        /// swallowed.
        /// </summary>
        internal void AddCurtainWallsShortStudsAsSupportStuds(List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater)
        {
            try
            {
                // Hosts that are not curtain walls return without any change.
                if (CurtainWallAnalyzer.IsCurtainWall(FrameHost))
                {
                    // Only the last of the four flags is true here, a combination that differs
                    // from CreateNoggings, GetOpeningBoxes and GetFramingUpdater. The gap T-join
                    // boxes are then added to this same list.
                    var openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, false, false, true);
                    openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
                    // The boxes come from the updater passed in. FrameWall passes the one returned
                    // by GetFramingUpdater, so these calls work on the shared updater's state.
                    var boundingBoxOfElements = reUpdater.GetOpeningBoxesFromElements();
                    reUpdater.UpdateAdditionalElements(Frame, this, openingBoxes, boundingBoxOfElements);
                    if (CurtainWallModel.IsAtLeastOneVerticalNotStud)
                    {
                        // Only the first horizontal nogging manager is used, with empty box lists
                        // and an empty element-box list. FirstOrDefault gives null when there are
                        // no managers, and the surrounding catch absorbs any failure from the
                        // call.
                        reUpdater.UpdateNoggings(
                            Frame.NoggingManagers.Managers.FirstOrDefault(),
                            Frame, this, new List<OrientedXYZBox>(), new List<OrientedXYZBox>(),
                            false, FramingSymbols.VerticalStudSymbol.Symbol, new List<OrientedBoundingBoxFromElements>()); //place noggings on vertical
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when details were configured and placed. Old details are deleted first
        /// so they are not duplicated.
        /// </summary>
        private bool CreateDetails(FramingUpdater updater)
        {
            try
            {
                // When adding details with the frame command is off, nothing happens and false is
                // returned.
                if (GLOBAL_SETTINGS.AddDetailsWithFrameCommand)
                {
                    var repository = FrameDetailsConfigurationRepository.GetRepository();
                    // The configuration is looked up by the frame's initial configuration name. A
                    // null result leaves the existing details untouched and returns false.
                    FrameDetailsConfiguration frameDetailsConfiguration =
                        repository.GetConfiguration(Frame.CommonWallFrameInfo.InitialConfigurationName);
                    if (frameDetailsConfiguration != null)
                    {
                        // Checks the configuration's types against the global static details
                        // before the configuration is assigned to the frame.
                        FrameDetailsConfigurationUtils.IsAllTypesValid(frameDetailsConfiguration,
                            GLOBAL_SETTINGS.GlobalDetailsStatic);
                        AddDetailsInFrame.AssignDetailsConfiguration(Frame, frameDetailsConfiguration);
                        // Placed after the assignment and before UpdateDetails, so the update
                        // starts from a frame without details.
                        FramingUpdater.DeleteAllDetails(Frame, FrameHost.Document, false, false);
                        // FrameWall returns true as soon as this method does. A successful detail
                        // update therefore ends FrameWall before the cut, marking, persisting and
                        // parts steps that follow the call there.
                        if (updater.UpdateDetails(true))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the user stops the progress; otherwise false. Vertical noggings
        /// go before or after the horizontal ones as configured, and horizontal noggings too close
        /// to plates are deleted before a late vertical pass.
        /// </summary>
        internal bool CreateNoggings(List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes)
        {
            // The empty list created here is replaced a few lines below by the opening boxes
            // requested with the vertical-nogging flags.
            var noggingVerticalBoxes = new List<OrientedXYZBox>();
            bool isWoodLog = false;
            // Read once, then used both to initialise the managers and to decide the order of the
            // vertical passes.
            DefaultFrameInfo defaultFrameInfo = Frame.GetDefaultFrameInfo();
            noggingVerticalBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, true, false, true, true);
            // The gap T-join boxes join the openings only in this list, which the horizontal and
            // cut-opening passes receive. The vertical passes use openingBoxes for both box
            // arguments instead.
            noggingVerticalBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
            isWoodLog = Frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType ==
                        Config.ConfigurationType.WoodLog;
            // FrameWall initialises the managers earlier with the same arguments. This call
            // repeats it before any nogging pass, now that openings and studs exist.
            NoggingsManagerUtils.InitAllNoggingsManagers(FrameHost, Frame, defaultFrameInfo,
                FrameHost.Document, false);
            var boundingBoxOfElements = new List<OrientedBoundingBoxFromElements>();
            bool verticalNoggingsBeforeHorNoggings =
                NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(defaultFrameInfo.VerticalNoggingsConfiguration);
            // The vertical stud symbol goes to every CreateUpdateNoggings call below.
            var vSymbol = FramingSymbols.VerticalStudSymbol.Symbol;
            // The cached polygon comes from GetFramingUpdater, not from the reUpdater argument.
            // The two match when the caller passes the shared updater, as FrameWall does.
            FramePolygon fp = GetFramePolygon();
            if (verticalNoggingsBeforeHorNoggings)
            {
                // Managers whose settings turn insertion off are skipped, and progress is checked
                // before each enabled manager runs.
                foreach (var noggingsManager in Frame.VerticalNoggingManagers.Managers)
                {
                    if (noggingsManager.Settings.Settings.InsertNoggings)
                    {
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        // Fetched again for each enabled manager rather than once before the loop,
                        // so each pass gets the boxes as they are at that moment.
                        var secondartyVStud = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondartyVerticalStud(Frame, FrameHost);
                        // Vertical noggings receive openingBoxes for both box arguments and the
                        // secondary-stud boxes as the protection list.
                        NoggingsUpdater.CreateUpdateNoggings(noggingsManager,
                            fp, FrameHost.Document, Frame,
                            FrameHost, FrameHostProfile, reUpdater, openingBoxes,
                            openingBoxes, false, vSymbol, secondartyVStud);
                    }
                }
            }

            // Fetched once, before the horizontal loop, and passed as the protection list of every
            // horizontal pass.
            var plateBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(Frame, FrameHost);
            foreach (var noggingsManager in Frame.NoggingManagers.Managers)
            {
                if (noggingsManager.Settings.Settings.InsertNoggings)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                    // Horizontal passes take noggingVerticalBoxes, which include the T-join gaps,
                    // as their second box list.
                    NoggingsUpdater.CreateUpdateNoggings(noggingsManager,
                        fp, FrameHost.Document, Frame,
                        FrameHost, FrameHostProfile, reUpdater, openingBoxes, noggingVerticalBoxes, false, vSymbol, plateBoxes);
                }
            }

            try
            {
                // Horizontal noggings closer to a plate than the minimum distance are removed. Any
                // failure here leaves all noggings in place.
                var delifering = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(Frame, FrameHost);
                // Only horizontal nogging beams are tested. Vertical noggings made in the early
                // pass stay even when they are near a plate.
                DocumentUtils.DeleteElements(Frame.GetHorizontalNoggingBeams(FrameHost.Document)
                    .Where(nogging => delifering.IsNoggingIntersectingPlate(nogging)).Select(x => x.Id).ToList(), FrameHost.Document);
            }
            catch
            {
            }

            // This mirrors the early vertical pass. Exactly one of the two runs, chosen by
            // verticalNoggingsBeforeHorNoggings.
            if (!verticalNoggingsBeforeHorNoggings)
            {
                foreach (var noggingsManager in Frame.VerticalNoggingManagers.Managers)
                {
                    if (noggingsManager.Settings.Settings.InsertNoggings)
                    {
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        var secondartyVStud = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondartyVerticalStud(Frame, FrameHost);
                        NoggingsUpdater.CreateUpdateNoggings(noggingsManager,
                            fp, FrameHost.Document, Frame,
                            FrameHost, FrameHostProfile, reUpdater, openingBoxes,
                            openingBoxes, false, vSymbol, secondartyVStud);
                    }
                }
            }

            // A single free vertical manager. It is switched on by the default frame info rather
            // than by its own settings, and its element-box list is the empty one created above.
            if (defaultFrameInfo.DefaultVerticalFreeNoggingInfo.InsertNoggings)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
                NoggingsUpdater.CreateUpdateNoggings(Frame.VerticalFreeNoggingManager,
                    fp, FrameHost.Document, Frame,
                    FrameHost, FrameHostProfile, reUpdater, openingBoxes,
                    openingBoxes, false, vSymbol , boundingBoxOfElements);
            }

            // Cut-opening managers are the only passes that get true for the flag just before the
            // symbol. They also take noggingVerticalBoxes as their second list.
            foreach (var noggingsManager in Frame.CutOpeningNoggingManagers.Managers)
            {
                if (noggingsManager.Settings.Settings.InsertNoggings)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                    NoggingsUpdater.CreateUpdateNoggings(noggingsManager,
                        fp, FrameHost.Document, Frame,
                        FrameHost, FrameHostProfile, reUpdater, openingBoxes, noggingVerticalBoxes, true, vSymbol, boundingBoxOfElements);
                }
            }

            // A final check, so that a stop during the last pass is still reported as true.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }

            return false;
        }

     
        /// <summary>
        /// Parts are created only when the parent host has no part maker yet. Hiding them needs a
        /// regenerate first.
        /// </summary>
        private void CreateParts()
        {
            try
            {
                // The part maker is looked up for the parent host, not for the direct host, and
                // parts are created for the parent host too.
                var pm = PartUtils.GetAssociatedPartMaker(FrameHost.Document, FrameHost.ParentHost.Id);
                if (pm == null)
                {
                    // With a part maker already present, nothing is created or hidden, so repeated
                    // runs create no new parts for the same host.
                    PartUtils.CreateParts(FrameHost.Document, new List<ElementId> {FrameHost.ParentHost.Id});
                    if (GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand)
                    {
                        DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
                        PartResetManager.HideParts(FrameHost);
                    }
                }
            }
            catch
            {
            }
        }

        public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
        {
            // The frame is passed as the external frame, so the constructor uses it as given and
            // neither loads nor creates one. The layer is the frame's main layer.
            return new WallFramingManager(frameHost, frame.LayerInfo.MainLayer,frame.DefaultFrameInfo, frame);
        }

        public static WallFramingManager GetFrameManager(TotalFrame frame, Document doc)
        {
            // Resolves the host from the frame's stored info in the given document before building
            // the manager.
            return GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame);
        }

        #endregion Internal methods

        public WallFramingManager(FramingHost frameHost, CompoundStructureLayerInfo layer,
            Classes.DataClasses.DefaultConfig.DefaultFrameInfo defaultSettings = null, TotalFrame totalWallFrameExternal = null)
            : base(frameHost, layer)
        {
            // An external frame is used as given. Otherwise a stored frame is loaded and
            // refreshed, or a new one is built from the given or current configuration.
            if (totalWallFrameExternal != null)
            {
                // An external frame keeps its current state. SetDefault and RefreshInfo are not
                // called on it.
                Frame = totalWallFrameExternal;
            }
            else
            {
                // A frame stored on the host for this layer is loaded. Null means none exists yet,
                // and a new frame is built.
                Frame = TotalFrameUtils.GetTotalFrameFromElement(frameHost, layer);
                if (Frame == null)
                {
                    // The new frame is tied to its host through the host's UniqueId.
                    Frame = new TotalFrame
                    {
                        CommonWallFrameInfo = new CommonFrameInfo {WallUID = frameHost.UniqueId}
                    };
                    if (defaultSettings == null)
                    {
                        // With no settings passed in, the current configuration is used.
                        defaultSettings = Config.DefaultConfigurationName.GetCurrentConfig();
                    }

                    Frame.LayerInfo = new HostObjectLayerForConfig(frameHost.Document, layer);
                    // New frames get SetDefault with both flags true, while loaded frames below
                    // get both flags false.
                    Frame.SetDefault(defaultSettings, true, true);
                    // Info is refreshed only for newly built frames.
                    TotalFrameUtils.RefreshInfo(Frame, frameHost, null);
                }
                else
                {
                    // A loaded frame is re-applied with its own default info.
                    Frame.SetDefault(Frame.GetDefaultFrameInfo(), false, false);
                }
            }

            // The symbols are built from this manager, so Frame must be set first. TmpFrame, the
            // opening analysis and the connection queries all read them.
            FramingSymbols = new Symbols.FrameSymbols(this);

            // If the user stops here, TmpFrame stays unset and Init is skipped.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return;
            }

            // TmpFrame takes the B of the top plate and vertical stud symbols, and whether any
            // corner ridges are set. DLR calculation is switched off when the top calculator
            // reports it disabled for this frame.
            TmpFrame = new FrameInfo(FramingSymbols.TopPlateSymbol.B, FramingSymbols.VerticalStudSymbol.B,
                Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyCornerRidges()) {DisableDLRCalculation = TopProfileModelCalculator.IsDlrCalculationDisabled(Frame)};
            XYZ leftDir, rightDir;
            // The returned directions are not used here. Init runs for its effect on TmpFrame.
            Init(out leftDir, out rightDir);
        }

        /// <summary>
        /// Right is always the negated left direction. The centre comes from the cached top centre
        /// point.
        /// </summary>
        public void Init(out XYZ leftDir, out XYZ rightDir)
        {
            leftDir = FramesVectors.LeftToRight;
            rightDir = leftDir.Negate();
            TmpFrame.Left = leftDir;
            TmpFrame.Right = rightDir;
            // Reading ProfileTopCenterPoint may run GetProfileTopCenterPoint, which reads
            // WallConnectionInfo and FrameHostProfileCurveModel. Both need Frame and
            // FramingSymbols, which the constructor sets before calling Init.
            TmpFrame.Center = ProfileTopCenterPoint;
        }

        /// <summary>
        /// Returns true when stopped by the user, by a cut warning, or by a step that reports a
        /// stop. Returns false on normal completion and on any exception.
        /// </summary>
        public bool FrameWall()
        {
            try
            {
                // Openings must be resolved first, because analysing them can reset the profile
                // models read below.
                Frame.FrameOpenings = FrameHostOpenings.ToList();

                // Joined openings are recalculated on the frame's copy of the list before each
                // opening's own info is updated.
                FrameOpeningUtils.RecalculateJoinedOpenings(Frame.FrameOpenings, Frame, FrameHost, DatumPlane);
                foreach (FrameOpening frameOpening in Frame.FrameOpenings)
                {
                    // Each opening is updated from its own profile, in list order.
                    frameOpening.UpdateInfo(FrameHost.Document, Frame, FrameHostProfile,
                        frameOpening.OpeningInfo.ProfileOfOpening);
                }

                // Reading this property builds the curtain wall model before the profile models
                // are taken.
                CurtainWallProfileCurveModelCalculator tmpCurtainWallModel = CurtainWallModel;

                // First read of NeededTopProfileModel. The model is built here unless it was set
                // earlier, and it reads TmpFrame.Center as copied by Init.
                Frame.TopProfileNodes = NeededTopProfileModel.ProfileNodes;
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // The left and right groups come from the same cached model as the nodes above.
                Frame.TopLeftProfileSegmentGroup = NeededTopProfileModel.LeftSegmentGroup;

                Frame.TopRightProfileSegmentGroup = NeededTopProfileModel.RightSegmentGroup;

                // The first read of NeededBottomProfileModel builds the bottom plate model.
                Frame.BottomLeftProfileSegmentGroup = NeededBottomProfileModel.LeftSegmentGroup;
                Frame.BottomRightProfileSegmentGroup = NeededBottomProfileModel.RightSegmentGroup;

                // The pad and cover models are built with the external side width, so they sit
                // outside the main plates.
                BottomProfileModel neededBottomPad = GetNeededBottomProfileModel(true,
                    TmpProfileSideDataUtils.GetProfileSideData(Frame,true).SideWidth);
                // GetProfileSideData is called with true. The same side width is used for the pad
                // here and for the cover just below.
                Frame.BottomPad.LeftSegmentGroup = neededBottomPad.LeftSegmentGroup;
                Frame.BottomPad.RightSegmentGroup = neededBottomPad.RightSegmentGroup;

                TopProfileModel neededTopCover = GetNeededTopProfileModel(true,
                    TmpProfileSideDataUtils.GetProfileSideData(Frame,true).SideWidth);

                // The cover and pad models are locals. They are not cached, and they are not
                // rebuilt when ridges clear the cached plate models further down.
                Frame.TopCover.LeftSegmentGroup = neededTopCover.LeftSegmentGroup;
                Frame.TopCover.RightSegmentGroup = neededTopCover.RightSegmentGroup;

                // Bottom nodes are taken from the cached model after the pad and cover were built.
                // All of these models read the same profile curve model.
                Frame.BottomProfileNodes = NeededBottomProfileModel.ProfileNodes;
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }
                // Stores the centre used so far, before it is recalculated from the side segments
                // below.
                Frame.CommonWallFrameInfo.TopProfileCenterPoint = new MideLia.Revit.Extentions.Serialization.XYZ(TmpFrame.Center);
                // Creates the shared updater on the first call. CreateNoggings and later steps
                // here use this same instance.
                FramingUpdater updater = GetFramingUpdater();

              
                // Managers are initialised with the frame's default info before the side segments
                // are rebuilt.
                NoggingsManagerUtils.InitAllNoggingsManagers(FrameHost, Frame, Frame.GetDefaultFrameInfo(),
                    FrameHost.Document, false);

                // Side segments are rebuilt before the top centre is recalculated, because the
                // centre depends on their end points.
                Frame.SideSegments = new List<EndFrameSegment>();
                // Side segments are rebuilt into the new empty list, with true passed to
                // UpdateSideSegments.
                updater.UpdateSideSegments(Frame, this, true);
                // Runs after the sides exist, on this manager.
                SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(this);

                // Goes through the property setter, so the point is projected onto the datum plane
                // unless the centre is locked. This assignment does not change TmpFrame.Center.
                ProfileTopCenterPoint = GetProfileTopCenterPoint();
                // Aligns this frame with the main frame using the shared updater.
                FrameAllignUtils.AllignWithMainFrame(this, updater);
                // Ridges change the profile, so both cached models are cleared and rebuilt on next
                // access.
                if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                {
                    // The fields are cleared directly. The next property read rebuilds them from
                    // the profile and the centre point set above.
                    _neededTopProfileModel = null;
                    _neededBottomProfileModel = null;
                }

                //align with unit grids
                AllignFramingByBasePointIfNeeded();

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // T-join splits must be known before the plate updaters are created, because they
                // are passed in by reference.
                updater._neededTJoinSplits = updater.RecalculateNeedSplits(WallConnectionInfo);
                // The plate splits and the top flange setter come from the shared updater. The
                // last argument is false for the plate updater and true for the cover updater
                // below.
                TopProfileUpdater updaterTop =
                    TopProfileUpdaterFactory.Create(this, updater.OpeningBoxes,
                        updater._neededTJoinSplits, updater._neededTopBottomPlateSplits, updater.SetFlangeForTop, false);
                TopProfileUpdater updaterTopCover =
                    TopProfileUpdaterFactory.Create(this, updater.OpeningBoxes,
                        updater._neededTJoinSplits, updater._neededTopBottomPlateSplits,
                        updater.SetFlangeForTop, true);

                // Takes the frame's current top plate model and the needed model. The needed model
                // is rebuilt on its first read after ridges cleared it.
                updaterTop.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // The cover is updated with the local cover model, which was built before the side
                // segments and ridges were handled.
                updaterTopCover.Update(Frame.GetCurrentTopCoverProfileModel(), neededTopCover);

                // The bottom factory receives the frame and the symbols explicitly, unlike the top
                // factory, which takes this manager instead.
                BottomProfileUpdater updaterBottom =
                    BottomProfileUpdaterFactory.Create(Frame, this, FramingSymbols,
                        updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits,
                        updater.SetFlangeForTop, false);
                BottomProfileUpdater updaterBottomPadd =
                    BottomProfileUpdaterFactory.Create(Frame, this, FramingSymbols,
                        updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits,
                        updater.SetFlangeForTop, true);

                updaterBottom.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(),
                    NeededBottomProfileModel);
                // The pad is updated with the local pad model built earlier.
                updaterBottomPadd.UpdateBottomSegments(Frame.GetCurrentBottomPadProfileModel(), neededBottomPad);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // V-join parameters are set once all four plate groups exist. They are set again
                // later, after the plates may have been rebuilt.
                updater.UpdateVJoinParameters(Frame);


                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // UpdateOpenings returns true to stop framing.
                if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document,
                    Frame.FrameOpenings,
                    FramingSymbols.VerticalStudSymbol.Symbol,
                    FrameHostLevel,
                    Frame, updater, FrameHostProfile, updater._frameManager, true))
                    return true;

                // Uses the side segments rebuilt above.
                Frame.RecalculateDGR1(FrameHost.Document, Frame.SideSegments, FrameHostProfile, Frame);
                // Real-width opening boxes. They seed the stud boxes here and go to CreateNoggings
                // later.
                List<OrientedXYZBox> openingBoxes = GetOpeningBoxes();
                // Collects the opening and wall-end boxes. It is later passed to
                // FixTJoinsAndExtendIfNeeded, which therefore does not receive the plate T-join
                // boxes.
                var tjoinAndFrameEdgeSecondaryStudBoxes = new List<OrientedXYZBox>();

                // Real opening boxes and protection bounds must be set before sides and plates are
                // shortened and studs are placed.
                FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(this);
                // Second grid alignment. The first one ran before the openings were framed.
                AllignFramingByBasePointIfNeeded();
                // Sides are updated again after alignment, and then both plate updaters trim to
                // them.
                updater.ReUpdateSides(Frame, this);
                updaterTop.ShorthenToSide(NeededTopProfileModel);
                updaterBottom.ShorthenToSide(NeededBottomProfileModel);
                tjoinAndFrameEdgeSecondaryStudBoxes.AddRange(openingBoxes);
                // Wall-end boxes are added only when the parent host is a wall. If that fails,
                // only the opening boxes remain.
                if (FrameHost.ParentHost is Wall)
                {
                    try
                    {
                        var endCoreBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(FrameHost.Document,
                            FrameHost.ParentHost as Wall, Frame.SideSegments, Frame, FrameHostProfile);
                        tjoinAndFrameEdgeSecondaryStudBoxes.AddRange(endCoreBoxes);
                    }
                    catch
                    {
                    }
                }

                // A separate list, so the T-join and ridge boxes added to it do not reach
                // tjoinAndFrameEdgeSecondaryStudBoxes.
                var studCreationBoxes = new List<OrientedXYZBox>();
                studCreationBoxes.AddRange(tjoinAndFrameEdgeSecondaryStudBoxes);

                //build tjoin intersection boxes
                var topAndBottomPlateTJoinBoxes = new List<OrientedXYZBox>();
                var tJoinCreator = new TJoinCreator(this);
                // Fills topAndBottomPlateTJoinBoxes through ref. A true result stops framing.
                if (tJoinCreator.CreateTJoins(studCreationBoxes, updater, ref topAndBottomPlateTJoinBoxes))
                {
                    return true;
                }

                studCreationBoxes.AddRange(topAndBottomPlateTJoinBoxes);
                if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                {
                    // Ridge studs see the opening, wall-end and T-join boxes. Profile nodes are
                    // refreshed afterwards.
                    var ridgeStudManger = new RidgeStudUpdater(this, studCreationBoxes);
                    ridgeStudManger.AutoCreateRidgeStuds(FrameHostProfile.Profile);
                    updater.UpateProfileNodes(Frame);
                }

                // Ridge boxes come from the top nodes, which the ridge step may just have changed.
                var topRidgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document,
                    Frame.TopProfileNodes, Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                    FramesVectors.Normal, FrameHost);
                studCreationBoxes.AddRange(topRidgeBoxes);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // Element boxes sized by the current layer width, with false as the last flag.
                List<OrientedBoundingBoxFromElements> boundingBoxOfElements =
                    OrientedXyzBoxUtils.GetBoxesFromElements(Frame, FrameHost.Document,
                        FrameHostProfile.GetCurrentLayerWidth(),false);

                // Studs receive a FrameBoxes object built for this manager, using only the T-join
                // boxes that are gaps.
                FrameBoxes studCreationBoxesObject =
                    FrameBoxes.GetBoxesForStudCreationBoxes(this,
                        topAndBottomPlateTJoinBoxes.FindAll(x => x.IsGap));
                // The factory picks the stud creator for this manager. A true result stops
                // framing.
                IStudsCreator studsCreator = StudCreatorFactory.Create(this,
                    studCreationBoxesObject);
                if (studsCreator.CreateStuds())
                {
                    return true;
                }
            

                // Regenerating lets the extension check and later geometry queries see the new
                // studs.
                DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);


                // After regeneration, checks whether any opening needs extension. This instance
                // works on the profile plane.
                bool hasExtendedOpenings = new ExtendOpeningUtils(Frame, FrameHostProfile.ProfilePlane, Frame.FrameOpenings,
                    FrameHost, updater).AtLeastOneOpeningRequiresExtension();

                // Openings are updated a second time when cripples follow studs or an opening
                // needs extension. Studs are then refitted to the extended openings.
                if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud || hasExtendedOpenings)
                {
                    if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document,
                        Frame.FrameOpenings,
                        FramingSymbols.VerticalStudSymbol.Symbol,
                        FrameHostLevel,
                        Frame, updater, FrameHostProfile, updater._frameManager, false))
                        return true;

                    if (hasExtendedOpenings)
                    {
                        // The boxes are rebuilt because the second opening pass may have changed
                        // the framing, and the studs are then updated with them.
                        studCreationBoxesObject =
                            FrameBoxes.GetBoxesForStudCreationBoxes(this,
                                topAndBottomPlateTJoinBoxes.FindAll(x => x.IsGap));
                        IStudsUpdater studsUpdater =
                            StudUpdaterFactory.Create(this, studCreationBoxesObject);
                        studsUpdater.UpdateStuds();
                        // Header and sill extension runs after the studs are refitted. This
                        // instance works on the datum plane.
                        new ExtendOpeningUtils(Frame, DatumPlane, Frame.FrameOpenings,
                            FrameHost, updater).ExtendHeaderSillIfNeeded(true);
                    }
                }

                // Gets the shared updater and the real-width opening boxes. A user stop during any
                // nogging pass ends framing.
                if (CreateNoggings(topAndBottomPlateTJoinBoxes, updater, openingBoxes))
                {
                    return true;
                }

                //2d miter

                MitterUtils.MitterTopBottomBeams(Frame, FrameHost.Document);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // When king studs intersect, the frame is saved and the method ends here with
                // false. Noggings exist, but splitting, marking and parts are skipped.
                if (OpeningUpdater.OverlayManagerSingelton != null &&
                    OpeningUpdater.OverlayManagerSingelton.IsKingIntersected(FrameHost.Document))
                {
                    // Persisted with false, the same flag as the normal save near the end of the
                    // method.
                    Frame.PersistOn(FrameHost, FrameLayer, false);
                    return false;
                }

                // Top cripples are updated for openings that have support noggings above them.
                var openingUpdaterSupportNoggingsOnTop = new OpeningUpdaterSupportNoggingsOnTop(Frame, FrameHost, this);
                openingUpdaterSupportNoggingsOnTop.UpdateTopCripplesIfHasSupportNoggingsAbove(Frame.FrameOpenings);

                // Returns extra splits requested by the frame end settings. An empty result keeps
                // the splits the updaters were created with.
                var frameEndMoreSplits = updater.ApplyFrameEndsSplitSettings();
                // Plates are rebuilt when frame ends ask for more splits or gaps lengthen plates.
                // The new splits replace the earlier ones.
                if (frameEndMoreSplits.Any() || HasGapsInLayerAndGapHasExtendTopBottomPlateSettings())
                {
                    if (frameEndMoreSplits.Any())
                    {
                        // The same list goes to both updaters, replacing the splits they were
                        // given when they were created.
                        updaterTop._neededTopBottomPlateSplits = frameEndMoreSplits;
                        updaterBottom._neededTopBottomPlateSplits = frameEndMoreSplits;
                    }

                    // Both plates are rebuilt from the frame's current models. The cover and the
                    // pad are not rebuilt here.
                    updaterTop.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel);
                    updaterBottom.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(),
                        NeededBottomProfileModel);
                }

                // Runs again because the plates may have been rebuilt above.
                updater.UpdateVJoinParameters(Frame);

                // Uses the opening and wall-end boxes, not the plate T-join boxes.
                new TJoinFrameExtensions(this).FixTJoinsAndExtendIfNeeded(updater, tjoinAndFrameEdgeSecondaryStudBoxes);
                var frameIntersector = new FrameIntersector(Frame, FrameHost.Document);

                // Start and end data are recalculated only when the frame has openings or ridges.
                if (Frame.HasFrameOpenings() || Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                {
                    frameIntersector.RecalculateStartEndData(false);
                }

                // Vertical elements are sorted before the marking step further down.
                new VerticalElementNumbering().SortVerticalElements(Frame, FrameHost.Document);

                // Fixes the section rotation parameter of horizontals on sloped floors, with the
                // flag false.
                BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(Frame, FrameHost.Document, false);

                // Does nothing for hosts that are not curtain walls.
                AddCurtainWallsShortStudsAsSupportStuds(topAndBottomPlateTJoinBoxes, updater);

                // Plate positions at triangular ends are fixed after all plates and studs exist.
                new TopBottomTriangleManager(this).FixTopBottomPlatesPositionsForTriangle();

                //update slope
                SlopeAngleCalculator.SetSlopeWithGround(this, FrameHost.Document);

                // Sets the build-in-place parameters of the frame elements to false.
                new NulifyBuildInPlaceParameters(Frame, FrameHost.Document).SetBuildInPlaceToFalse();

                // Regeneration runs before and after the formula filling, so the formulas read
                // updated geometry and later steps read the new values.
                DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);


                //recalculate f depends on distance from center
                BeamAutoParameterFiller.AutoCalculateFormulas(Frame, FrameHost.Document);
                DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);

                //recalculate layerwidth
                SetCurrentlayerWidthToVerticalBeams();

                // The placement direction is set after the layer widths have been written.
                new SetElementPlacementDirection(Frame, FrameHost.Document).SetPlacementDirection();
                if (CreateDetails(updater))
                {
                    return true;
                }

                // A true result from cutting means a warning. It stops framing before marking,
                // persisting and parts creation.
                bool warningAfterCut = new FrameCutter(Frame, FrameHost).CutFrame();
                if (warningAfterCut)
                {
                    return true;
                }

                //mark elements with frame mark
                var frameMarker = new FrameMarker(Frame, FrameHost, FrameHostProfile.NeededLayer);
                // Marks the elements using the needed layer of the profile, with the flag true.
                frameMarker.SetFramingMark(Frame, true);

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // The frame is persisted before parts are created, so the parts see the saved
                // frame.
                Frame.PersistOn(FrameHost, FrameLayer, false);
                // Parts are created after the frame is stored. See CreateParts for the cases where
                // this does nothing.
                CreateParts();

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return true;
                }

                // Every beam is flagged OK after a completed run.
                Frame.GetAllFrameBeams(FrameHost.Document, true)
                    .ForEach(x => x.SetParameterValue("OK", true));
                 
                OnLayerFrameFinishedOrUpdated();

                // The transaction is committed and parameters reset before auto splitting. Its
                // result becomes the method's result.
                if (GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand)
                {
                    // The open transaction is committed before the automatic splitting runs.
                    GlobalTransaction.CommitTransactionWallPlus();
                    GLOBAL_STATE.ResetParameterPersistor();
                    // The splitter receives this manager and false. Its result is returned as it
                    // is.
                    return AutoPlateSplitter.AutoSplitAndUpdate(this, false);
                }
            }
            catch
            {

            }

            // Reached with false after a completed run without automatic splitting, and also after
            // any caught exception.
            return false;
        }

        /// <summary>
        /// Uses the cached updater from FrameWall. If none exists, the exception is caught and
        /// false is returned.
        /// </summary>
        private bool HasGapsInLayerAndGapHasExtendTopBottomPlateSettings()
        {
            try
            {
                // Only splits with reason GapInLayer are checked. The first one whose T-join
                // settings give a non-zero lengthen distance returns true.
                foreach (var segmentSplitInfo in _reUpdater._neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer))
                {
                    // Settings are read under the T-join instance key. A null result skips that
                    // split.
                    var serializedData = segmentSplitInfo.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                    if (serializedData != null && !serializedData.LengthenDistance.IsZero())
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        public void OnLayerFrameFinishedOrUpdated()
        {
            // Runs in this order: parts are split or cut, elements are sorted and marked by the
            // numbering setup, stud parameters are copied to horizontal noggings, and analytical
            // curves are placed on the frame plane.
            SplitPartsAndCutIfNeeded(FrameHost, Frame);
            SortMarkSingleFrameByNumberingSetup.ProcessSingleFrameByNumberingSetup(this);
            new ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(Frame, FrameHost.Document).Copy();
            new FrameElementsAnalyticalLinesOnFramePlane(Frame, DatumPlane, FrameHost.Document).SetAnalyticalCurvesOnFramePlane();
        }

        /// <summary>
        /// Parts are split only for non-part hosts and cut only for part hosts, so at most one of
        /// the two applies.
        /// </summary>
        public static void SplitPartsAndCutIfNeeded(FramingHost frameHost, TotalFrame frame)
        {
            if (GLOBAL_SETTINGS.SplitPartsWithFrameCommand)
            {
                // Splitting applies only when the direct host is not a part.
                if (!(frameHost.DirectFrameHost is Part))
                {
                    // The split is labelled with the localized string for the key cSplitParts, and
                    // it covers only this host and frame.
                    new PartSplitter(frameHost.Document)
                        .SplitParts(FramingLocalizationUtils.GetString("cSplitParts"),
                            new List<WallAndFrames> { WallAndFrames.Get(frameHost, frame) });
                }
            }

            if (frame.CommonWallFrameInfo.ToolsSettings.CutPartHostWithFrameElements)
            {
                if (frameHost.DirectFrameHost is Part)
                {
                    // The part is cut with the frame beams, with false passed to GetAllFrameBeams.
                    PartSplitter.CutPartWithBeams(frameHost.DirectFrameHost as Part, frame.GetAllFrameBeams(frameHost.Document,false));
                }
            }
        }

        /// <summary>
        /// These are real-width opening boxes, unless asked otherwise, used for stud creation.
        /// </summary>
        public List<OrientedXYZBox> GetOpeningBoxes(bool calculateRealBoxWidth = true)
        {
            // Vertical-nogging mode is off, real width follows the argument, the third flag is
            // true and the last is false. CreateNoggings, AddCurtainWallsShortStudsAsSupportStuds
            // and GetFramingUpdater use other combinations.
            return OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false,
                calculateRealBoxWidth, true, false);
        }

        /// <summary>
        /// Every frame beam gets the current layer width and the distance from the external side to
        /// the layer centre.
        /// </summary>
        public void SetCurrentlayerWidthToVerticalBeams()
        {
            // The width and the distance are computed once and then written to every beam.
            double curentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();
            // Distance from the host's external side to the centre of this frame's layer.
            var distanceFromExternlaToLayerCenter = Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
            Frame.GetAllFrameBeams(FrameHost.Document, false)
                .ForEach(x =>
                {
                    SetLayerWidth(x, curentLayerWidth, distanceFromExternlaToLayerCenter);
                });
        }

        private static void SetLayerWidth(FamilyInstance x, double curentLayerWidth, double distanceFromExternlaToLayerCenter)
        {
            // Sets the current layer width through the extension, and the distance through the
            // parameter named "Distance To".
            x.SetCurentLayerWidth(curentLayerWidth);
            x.SetParameterValue("Distance To", distanceFromExternlaToLayerCenter);
        }

        /// <summary>
        /// Offset / cos(roof slope) / cos(pitch). Example: offset 0.1, roof slope 0 and pitch 60
        /// degrees give 0.2.
        /// </summary>
        public static double GetTopPlateAppliedOffset(ProfileSegment segment, double offset,
            bool rotateBySlope)
        {
            // With rotateBySlope the 3D pitch is kept. Otherwise the pitch measured on the Z plane
            // is used.
            double pitch = segment.Pitch;
            if (rotateBySlope == false)
            {
                pitch = segment.PitchOnZPlane;
            }

            // Example with roof slope: offset 0.1, roof slope 60 degrees and pitch 0 give 0.2.
            // With roof slope and pitch both at 60 degrees, the result is 0.4.
            offset = offset / segment.RoofSlope.SafeCos();
            double pitchOffset = offset / pitch.SafeCos();
            return pitchOffset;
        }

        /// <summary>
        /// Returns the insert curve of top plate number plateSubNumber, pushed down from the top
        /// profile edge and lengthened at its ends for the miter or DLR joint.
        /// </summary>
        public static Curve GetTopSegmentInsertCurve2(bool rotateBySlope, FrameVectors fv, ProfileSegment segment,
            int segmentNumber,
            int plateSubNumber,
            double topPlateB,
            Func<string, ProfileNode> topNodeSearch,
            FrameDatumPlane profilePlane, TotalFrame frame,
            double topOffset, bool useDlr = true, bool canAlterStartPoint = true, bool canAlterEndPoint = true)
        {
            // Arcs skip all the end adjustment below and are only pushed.
            bool isArc = segment.ProfileCurve.GetCurve() is Arc;
            // Top plates are pushed down from the top edge, against BottomToTop.
            var b = profilePlane.BottomToTop.Negate();

            // segV is the segment line's direction. d starts equal to it and is the direction
            // along which the end points move.
            XYZ segV = segment.ProfileCurve.GetLine().GetVectorOfCurve();
            XYZ d = segV;

            // The symbol's original B is kept for the ground-slope thickness and for the miter
            // calculator.
            double defaultTopPlateB = topPlateB;
            // B is recalculated when plates are not rotated by slope. Only this value feeds the
            // pitched half-thickness below.
            topPlateB = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(rotateBySlope, fv, segment, topPlateB);

            double pitch = segment.Pitch;
            if (!rotateBySlope)
            {
                pitch = segment.PitchOnZPlane;
            }

            // Example: offset 0.1 with roof slope 0 stays 0.1. With a pitch of 60 degrees,
            // pitchOffset then becomes 0.2.
            topOffset = topOffset / segment.RoofSlope.SafeCos();
            double pitchOffset = topOffset / pitch.SafeCos();

            bool isAngle90 = false;

            double subPlateNumber = plateSubNumber;
            double newBpitched = double.NaN;

            // Set only for non-zero host types without rotation by slope. It is the angle between
            // the curve's vector and that vector with Z set to 0.
            double pointChangeOffsetIfAnglesIsTiltedUp = 0;
            if ((int)GLOBAL_STATE.FRAME_HOST_TYPE != 0 && !rotateBySlope)
            {
                pointChangeOffsetIfAnglesIsTiltedUp =
                    segment.ProfileCurve.GetVector().GetMinAngle(segment.ProfileCurve.GetVector().GetXYZWithZ(0));
            }

            var patch = 0d;
            if (double.IsNaN(newBpitched))
            {
                // Half the plate thickness measured along the segment pitch. With B 0.15 and pitch
                // 0 this gives 0.075, the centre line of the first plate.
                double deltaofOffsets = (topPlateB/2 / segment.Pitch.SafeCos());
                // Converts the external offset into plate-count units. With pitchOffset 0.15 and
                // delta 0.075 the result is 1, so the plate moves by 2*0.075 = 0.15, exactly the
                // offset.
                double deltaOffsetsWithExternal = pitchOffset / deltaofOffsets / 2;

                // A zero plate thickness would make the division above infinite, so a fixed step
                // of one is used instead.
                if (DoubleUtilities.IsDoublesEqual(deltaofOffsets, 0))
                {
                    deltaOffsetsWithExternal = 1;
                }

                if (!rotateBySlope)
                {
                    double solidTinWithSlope =
                        defaultTopPlateB /2/ profilePlane.GetBottomToTopSlopeWithGround().SafeCos();
                    double deltaOffsetsWithExternalSlope = topOffset/ solidTinWithSlope / 2;
                    patch = plateSubNumber + deltaOffsetsWithExternalSlope;
                }
                else
                {
                    patch = subPlateNumber;
                }

                subPlateNumber = plateSubNumber + deltaOffsetsWithExternal;
                // Centre of plate number subPlateNumber counted from the profile edge. With delta
                // 0.075: sub 0 gives 0.075, sub 1 gives 0.225, and sub 1 plus an offset of one
                // unit gives 0.375.
                newBpitched = deltaofOffsets + subPlateNumber * 2 * (deltaofOffsets);


                // When the pitch cosine equals 1 but the pitch is not colinear, the push direction
                // is rebuilt from the curve and the frame normal, and the lengthening direction is
                // flipped. isAngle90 tells the miter calculator about this case.
                if (DoubleUtilities.IsDoublesEqual(segment.Pitch.SafeCos(), 1)
                    && !ProfileSegment.CurrentPitchIsColinear(segment.Pitch))
                {
                    b = segment.ProfileCurve.GetLine().GetVectorOfCurve().CrossProduct(fv.Normal);
                    d = d.Negate();
                    isAngle90 = true;
                }

                // With zero thickness the curve is pushed by the raw offset only. DLR lengthening
                // is switched off, because it is measured in plate widths.
                if (DoubleUtilities.IsDoublesEqual(deltaofOffsets, 0))
                {
                    newBpitched = pitchOffset;
                    subPlateNumber = 0;
                    useDlr = false;
                }
            }

            // Arcs are only pushed. No DLR lengthening or end-point changes are applied to them.
            if (isArc)
            {
                return segment.ProfileCurve.GetCurvePushed(b, newBpitched);
            }

            // This pushed line is the result when the side is neither left nor right. Both side
            // branches below replace it.
            var line = segment.ProfileCurve.GetCurvePushed(b, newBpitched) as Line;

            var segmentPitch = segment.Pitch;
            if (!rotateBySlope)
            {
                segmentPitch = segment.PitchOnZPlane;
            }

            // The first argument is false here and true in the bottom variant. The pitch passed in
            // follows the same rotateBySlope choice as the offset.
            ILengthenCurveToApplyMitterCalculator calculator =
                SegmentCurveCalculatorFactory.GetCurvesCalculator(false, frame, useDlr,
                    subPlateNumber,
                    pointChangeOffsetIfAnglesIsTiltedUp, topNodeSearch, segmentPitch, isAngle90, defaultTopPlateB, plateSubNumber);

            // A left segment runs from its profile start point, along its own vector, for its
            // length.
            if (segment.Side == FrameSide.Left)
            {
                // Both ends are pushed onto the profile plane before any offset is applied.
                XYZ startP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                // Example: start (0,0,3), segV (1,0,0) and length 4 give an end of (4,0,3) before
                // plane projection.
                XYZ endP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() + segV*segment.Length);

                if (canAlterEndPoint)
                {
                    // Only canAlterEndPoint gates the end point. The segment number does not.
                    double rightDlrOffset = calculator.GetRightDlrOffset(segment);
                    endP = profilePlane.PushPointsOnPlane(endP + d * rightDlrOffset);
                }

                // The start of segment 0 is never moved. Only later segments get the left DLR
                // offset at their start.
                if (segmentNumber != 0 & canAlterStartPoint)
                {
                    double leftDlrOffset = calculator.GetLeftDlrOffset(segment);
                    startP = profilePlane.PushPointsOnPlane(startP + d * leftDlrOffset);
                }

                // The final line is the adjusted ends moved by newBpitched along b. Example: with
                // newBpitched 0.075 and b pointing down, both ends drop by 0.075.
                line = LineUtils.NewLineBound(
                    startP + b * newBpitched,
                    endP + b * newBpitched);
            }
            else if (segment.Side == FrameSide.Right)
            {
                // Right segments are built from the end point backwards. The returned line is
                // therefore ordered endP to startP, so it keeps the same direction as the profile
                // curve.
                XYZ startP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());

                // endP is the start of the profile curve, reached backwards from the end point.
                XYZ endP =
                    profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() +
                                                   segV.Negate() * segment.Length);

                // On the right side, canAlterStartPoint gates the left DLR offset, which moves
                // endP, the profile start.
                if (canAlterStartPoint)
                {
                    double leftDlrOffset = calculator.GetLeftDlrOffset(segment);
                    // The offset is negated and then applied along -d, so the net shift is along
                    // +d.
                    leftDlrOffset = -leftDlrOffset;
                    endP = profilePlane.PushPointsOnPlane(endP + d.Negate() * leftDlrOffset);
                }

                // On the right side, segment 0 keeps its profile end, mirroring the fixed start on
                // the left side.
                if (segmentNumber != 0 & canAlterEndPoint)
                {
                    double rightDlrOffset = calculator.GetRightDlrOffset(segment);
                    // Same double negation as above: the right DLR offset ends up applied along
                    // +d.
                    rightDlrOffset = -rightDlrOffset;
                    startP = profilePlane.PushPointsOnPlane(startP + d.Negate() * rightDlrOffset);
                }

                line = LineUtils.NewLineBound(
                    endP + b * newBpitched,
                    startP + b * newBpitched);
            }

            return line;
        }

        /// <summary>
        /// Returns the insert curve of bottom plate number plateSubNumber, pushed up from the
        /// bottom profile edge. Start and end are adjusted as in the top variant.
        /// </summary>
        public static Curve GetBottomSegmentInsertCurve2(bool rotateBySlope, FrameVectors fv, ProfileSegment segment,
            int plateSubNumber,
            double bottomPlateB, Func<string, ProfileNode> topNodeSearch, FrameDatumPlane profilePlane,TotalFrame frame,
            double bottomOffset, bool useZeroOffset = false, bool useDlr = true, bool canAlterStartPoint = true, 
            bool canAlterEndPoint = true)
        {
            // Unlike the top variant, the segment number is read from the segment itself.
            int segmentNumber = segment.Number;

            double defaultBottomPlateB = bottomPlateB;

            // Uses the bottom form of the B recalculation.
            bottomPlateB = BeamCreator.RecalculateBIfNotRotateBySlope(rotateBySlope, fv, segment, bottomPlateB);

            bool isArc = segment.ProfileCurve.GetCurve() is Arc;
            XYZ segV = segment.ProfileCurve.GetLine().GetVectorOfCurve();

            XYZ d = segV;
            // Bottom plates are pushed up from the bottom edge along BottomToTop.
            XYZ b = profilePlane.BottomToTop;

            bool isAngle90 = false;

            // Only the pitch divides the offset here. The roof slope is not applied.
            double externalPitchOffsetIfIsSeg0ExternalPitch = GetBottomPlateAppliedOffset(segment, bottomOffset,
                rotateBySlope);

            double subNumber = plateSubNumber;

            var slopeOfZPlaneWithGround = 0d;
            // Same angle as in the top variant. Here it reaches the calculator as
            // slopeOfZPlaneWithGround.
            if ((int) GLOBAL_STATE.FRAME_HOST_TYPE != 0 && !rotateBySlope)
            {
                slopeOfZPlaneWithGround =
                    segment.ProfileCurve.GetVector().GetMinAngle(segment.ProfileCurve.GetVector().GetXYZWithZ(0));
            }

            double patch = 0d;
            double newBpitched = double.NaN;
            if (double.IsNaN(newBpitched))
            {
                // Half the bottom plate thickness along the pitch. Example: B 0.1 at pitch 0 gives
                // 0.05.
                double offsetsDelta = bottomPlateB/2/segment.Pitch.SafeCos();
                // Example: offset 0.1 and delta 0.05 give 1, so the plate shifts by 2*0.05 = 0.1.
                double deltaOffsetsWithExternal = externalPitchOffsetIfIsSeg0ExternalPitch / offsetsDelta / 2;

                if (DoubleUtilities.IsDoublesEqual(offsetsDelta, 0))
                {
                    deltaOffsetsWithExternal = 1;
                }

                // Example: B 0.1, pitch 0, no offset and plate 1 give subNumber 1, so the centre
                // lies 0.05 + 1*0.1 = 0.15 above the bottom edge.
                subNumber = plateSubNumber + deltaOffsetsWithExternal;

                // patch is the value passed to the bottom miter calculator. When the plate is not
                // rotated by slope, it uses the ground-sloped thickness instead of the pitched
                // one.
                if (!rotateBySlope)
                {
                    double solidTinWithSlope =
                        defaultBottomPlateB /2/ profilePlane.GetBottomToTopSlopeWithGround().SafeCos();
                    double deltaOffsetsWithExternalSlope = bottomOffset/ solidTinWithSlope / 2;
                    // Example: B 0.1, ground slope 0 and offset 0.1 give a half thickness of 0.05
                    // and one offset unit, so patch is plateSubNumber + 1.
                    patch = plateSubNumber + deltaOffsetsWithExternalSlope;
                }
                else
                {
                    patch = subNumber;
                }

                // Example with delta 0.05 and sub 0: the centre lies 0.05 above the bottom profile
                // edge.
                newBpitched = offsetsDelta + subNumber* 2 * (offsetsDelta);


                if (DoubleUtilities.IsDoublesEqual(segment.Pitch.SafeCos(), 1)
                    && !ProfileSegment.CurrentPitchIsColinear(segment.Pitch))
                {
                    // Negated relative to the top-plate variant, so the push still points into the
                    // frame.
                    b = segment.ProfileCurve.GetLine().GetVectorOfCurve().CrossProduct(fv.Normal).Negate();
                    d = d.Negate();
                    isAngle90 = true;
                }

                if (DoubleUtilities.IsDoublesEqual(offsetsDelta, 0))
                {
                    // As in the top variant, zero thickness pushes by the raw pitched offset, at
                    // plate 0, with DLR turned off.
                    newBpitched = externalPitchOffsetIfIsSeg0ExternalPitch;
                    subNumber = 0;
                    useDlr = false;
                }
            }

            if (isArc)
            {
                // Arcs are only pushed. No end point is changed for them.
                return segment.ProfileCurve.GetCurvePushed(b, newBpitched);
            }

            var line = segment.ProfileCurve.GetCurvePushed(b, newBpitched) as Line;

            var segmentPitch = segment.Pitch;
            if (!rotateBySlope)
            {
                segmentPitch = segment.PitchOnZPlane;
            }

            // The bottom calculator gets patch, not subNumber.
            ILengthenCurveToApplyMitterCalculator calculator = SegmentCurveCalculatorFactory.GetCurvesCalculator(true, frame,
                useDlr,
                patch, slopeOfZPlaneWithGround, topNodeSearch, segmentPitch, isAngle90, defaultBottomPlateB, plateSubNumber);

            if (segment.Side == FrameSide.Left)
            {
                XYZ startP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                // The direction is read again from the curve rather than from segV. Both describe
                // the same line.
                XYZ endP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() + 
                    segment.ProfileCurve.GetLine().GetVectorOfCurve() * segment.Length);

                if (canAlterEndPoint)
                {
                    double rightDlrOffset = calculator.GetRightDlrOffset(segment);
                    // On the bottom left, both DLR offsets are applied along -d.
                    endP = profilePlane.PushPointsOnPlane(endP + d.Negate()*rightDlrOffset);
                }

                // Segment 0 keeps its start point. Later segments get the left offset at their
                // start.
                if (segmentNumber != 0 & canAlterStartPoint)
                {
                    double leftDlrOffset = calculator.GetLeftDlrOffset(segment);
                    startP = profilePlane.PushPointsOnPlane(startP + d.Negate() * leftDlrOffset);

                }
                line = LineUtils.NewLineBound(
                    startP + b * newBpitched,
                    endP + b * newBpitched);
            }
            else if (segment.Side == FrameSide.Right)
            {
                XYZ startP = profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());

                // endP is the profile start, reached backwards from the end point.
                XYZ endP =
                    profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() +
                                                   segment.ProfileCurve.GetLine().GetVectorOfCurve().Negate() *
                                                   segment.Length);
                if (canAlterStartPoint)
                {
                    double leftDlrOffset = calculator.GetLeftDlrOffset(segment);
                    // On the bottom right, the left offset is not negated and is applied along -d.
                    endP = profilePlane.PushPointsOnPlane(endP + d.Negate() * leftDlrOffset);
                }

                // On the right side, segment 0 keeps its profile end.
                if (segmentNumber != 0 & canAlterEndPoint)
                {
                    double rightDlrOffset = calculator.GetRightDlrOffset(segment);
                    rightDlrOffset = -rightDlrOffset;
                    // The right offset is negated and applied along +d, so the net shift is along
                    // -d.
                    startP = profilePlane.PushPointsOnPlane(startP + d * rightDlrOffset);
                }

                // The line runs from the profile start side to the end side, like the top right
                // case.
                line = LineUtils.NewLineBound(
                    endP + b * newBpitched,
                    startP + b * newBpitched);
            }

            return line;
        }

        /// <summary>
        /// Unlike the top variant, only the pitch is applied. Example: 0.1 at 60 degrees gives 0.2.
        /// </summary>
        public static double GetBottomPlateAppliedOffset(ProfileSegment segment, double bottomOffset,
            bool rotateBySlope)
        {
            // With rotateBySlope the 3D pitch is kept. Otherwise the pitch on the Z plane is used,
            // as in the top offset.
            double pitch = segment.Pitch;
            if (rotateBySlope == false)
            {
                pitch = segment.PitchOnZPlane;
            }

            double pitchOffset = bottomOffset/pitch.SafeCos();
            return pitchOffset;
        }

        public bool IsStudInCenterNeeded(double distanceBetween, TotalFrame totalWallFrame, double distance)
        {
            // With FreeBoth, a centre stud comes either from alignment, or from the global switch
            // combined with an odd stud count.
            if (totalWallFrame.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth)
            {
                // An alignment request wins over the odd-count rule.
                if (totalWallFrame.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign)
                {
                    return true;
                }
                // With this switch off and no alignment request, control falls through. The final
                // test then fails because the type is FreeBoth, not Both, so the result is false.
                if (GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH)
                {
                   return IsAddStudOnCenter(distanceBetween, totalWallFrame, distance);
                }
            }

            // With Both spacing, only the odd-count rule decides. Every other spacing type never
            // gets a centre stud here.
            return (totalWallFrame.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.Both &&
                    IsAddStudOnCenter(distanceBetween, totalWallFrame, distance));
        }

        private bool IsAddStudOnCenter(double distanceBetween, TotalFrame totalWallFrame, double distance)
        {
            // Edge case: a lengthBetween of exactly 0 gives Ceiling(0) + 1 = 1 stud. That count is
            // odd, so the centre stud is added.
            bool isAddStudOnCenter = false;
            int studsBetweenCount;
            // The side distances include the side offsets and are then mapped onto the datum
            // surface. This keeps them in the same measure as distance.
            double dgl1 = totalWallFrame.CommonWallFrameInfo.DGL1 + totalWallFrame.GetSideOffset(FrameSide.Left);
            double dgr1 = totalWallFrame.CommonWallFrameInfo.DGR1+ totalWallFrame.GetSideOffset(FrameSide.Right);
            dgl1 = DatumPlane.GetDistanceOnSurface(dgl1);
            dgr1 = DatumPlane.GetDistanceOnSurface(dgr1);
            // A negative length means the side distances overlap. No studs fit between them, and a
            // centre stud is requested.
            var lengthBetween = distance - dgl1 - dgr1;
            // Example: distance 1.5, dgl1 1 and dgr1 1 give -0.5. The count is then 0, and the
            // centre stud is requested.
            if (lengthBetween < 0)
            {
                studsBetweenCount = 0;
            }
            else
            {
                // Rounding to 3 decimals first stops float noise such as 4.0000001 from being
                // raised to 5. Example: distance 10, dgl1 1, dgr1 1, spacing 2 gives 8/2 = 4
                // spaces, so 5 studs.
                studsBetweenCount =
                    (int)Math.Ceiling(Math.Round(lengthBetween / distanceBetween, 3)) + 1;
            }
           

            // An odd count has a middle stud, so the centre stud is added. With 5 studs this
            // returns true; with 4 it returns false.
            if (studsBetweenCount == 0 || studsBetweenCount % 2 == 1)
            {
                isAddStudOnCenter = true;
            }
            return isAddStudOnCenter;
        }

        public void GetFloorStartEndPointsWithNoOffset(TotalFrame totalWallFrame, XYZ leftDir,
                out XYZ leftP, out XYZ rightP)
        {
            // Both points are the start points of the side segments. If either side segment is
            // missing, Find returns null and this throws before the try block.
            leftP =
                totalWallFrame.SideSegments
                    .Find(x => x.Side == FrameSide.Left)
                    .ProfileCurve.GetStartPoint();

            rightP =
                totalWallFrame.SideSegments.Find(x => x.Side == FrameSide.Right)
                    .ProfileCurve.GetStartPoint();


            // Inside this try, a failure on the right side keeps any change already made to the
            // left point.
            try
            {
                // Each side is widened only when its end frame segment has a non-empty end config.
                if (!totalWallFrame.GetLeftEndFrameSegment().IsEmptyWallEndConfig())
                {
                    // The left side asks for the symbol of join type FTS, and the right side for
                    // join type F.
                    FamilySymbol lsym =
                        totalWallFrame.GetLeftEndFrameSegment()
                            .GetWallEndFramingSymbol(WallJoinType.FTS, FrameHost.Document,
                                FrameHostProfile, totalWallFrame);

                    // A null symbol leaves the side segment's start point unchanged.
                    if (lsym != null)
                    {
                        // The left point moves outward by half the end symbol width, so it marks
                        // the outer face rather than the stud centre.
                        leftP = leftP +
                                leftDir.Negate()*(lsym.GetB()/2);
                    }
                }

                if (!totalWallFrame.GetRightEndFrameSegment().IsEmptyWallEndConfig())
                {
                    FamilySymbol rsym = totalWallFrame.GetRightEndFrameSegment()
                        .GetWallEndFramingSymbol(WallJoinType.F, FrameHost.Document, FrameHostProfile,
                            totalWallFrame);
                    if (rsym != null)
                    {
                        // The right point moves outward along leftDir by half the end symbol
                        // width.
                        rightP = rightP + leftDir*(rsym.GetB()/2);
                       
                    }

                }
            }
            catch
            {
            }
        }

        public XYZ GetProfileTopCenterRecalculated(XYZ startP, XYZ leftDir)
        {
            try
            {
                if (ProfileTopCenterPointIsLocked == false)
                {
                    // A stored distance from the start only takes effect for FreeBoth spacing and
                    // positive values. Any other case, or a failure, falls back to the cached top
                    // centre.
                    if (Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart > 0 &&
                        Frame.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth)
                    {
                        // Example: a stored distance of 2 moves the point 2 times leftDir from
                        // startP, and the result is then projected onto the datum plane.
                        XYZ pmid = startP +
                                   leftDir * Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart;
                        return DatumPlane.PointProjectionOnPlane(pmid);
                    }
                }
            }
            catch
            {
            }
          
            // A locked centre skips the stored distance and uses the cached point.
            return DatumPlane.PointProjectionOnPlane(ProfileTopCenterPoint);
        }

        public static double GetDistanceFromCurentLayerCenterToExternalArcLastSheating(HostObjectProfileInLayer frameHostProfile)
        {
            // Link info is found by the parent host's object type. With no link info, the result
            // is 0.
            var hostObjectLinkInfo =
                Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo
                    .GetHostObjectLinkInfoUpdatedLightweightVersion(
                        HostObjectUtilities.GetHostObjectType(frameHostProfile.Host.ParentHost), null);
            if (hostObjectLinkInfo != null)
            {
                // Config of the current layer. A null config also gives 0.
                var layerConfig = hostObjectLinkInfo.FindInConfig(frameHostProfile.Host.Document,
                    frameHostProfile.GetCurrentLayer());
                if (layerConfig != null)
                {
                    // The result stays 0 when the current layer is not an arc, when no larger
                    // sheathing arc exists, or when the layer has no config.
                    double distanceFromCurentLayerCenterToExternalArcLastSheating = 0;
                    try
                    {
                        var primaryArk = frameHostProfile.GetCurrentLayer().CenterCurve as Arc;
                        if (primaryArk != null)
                        {
                            // The gap is measured from the midpoint of the current layer's centre
                            // arc.
                            var primaryArkMidPoint = primaryArk.GetMiddlePointOfCurve();

                            // Tracks the largest sheathing radius found so far. Starting at 0
                            // accepts the first outer sheathing arc. Example: around a current arc
                            // of radius 5.0, sheathing arcs of radius 5.2 and 5.4 leave 5.4, in
                            // either layer order.
                            double distanceFromCurentLayerCenterToExternalArcLastSheatingMaxRadius =
                                0;
                            // GetAllLayers is called with true. Each layer is checked for an arc
                            // centre curve.
                            foreach (var compoundStructureLayerInfo in frameHostProfile.GetAllLayers(true))
                            {
                                var externalArk =
                                    compoundStructureLayerInfo.CenterCurve as Arc;
                                if (externalArk != null)
                                {
                                    // Only layers with a larger radius than the current layer are
                                    // considered, which are the outer ones. The outermost
                                    // sheathing layer wins.
                                    if (externalArk.Radius > primaryArk.Radius)
                                    {
                                        if (externalArk.Radius > distanceFromCurentLayerCenterToExternalArcLastSheatingMaxRadius)
                                        {
                                            var externalLayerConfig =
                                                hostObjectLinkInfo.FindInConfig(frameHostProfile.Host.Document,
                                                    compoundStructureLayerInfo);
                                            if (externalLayerConfig != null)
                                            {
                                                if (externalLayerConfig.FramingLayerType
                                                    .IsSheathing())
                                                {
                                                    distanceFromCurentLayerCenterToExternalArcLastSheatingMaxRadius
                                                        = externalArk.Radius;
                                                    // The result is the radial gap from the current
                                                    // layer's arc midpoint to the sheathing arc, plus
                                                    // half the sheathing width. Example: a gap of 0.3
                                                    // and width 0.05 give 0.325, the sheathing centre.
                                                    distanceFromCurentLayerCenterToExternalArcLastSheating =
                                                        ProjectionUtils.GetPointProjected(externalArk, primaryArkMidPoint).GetDistance(
                                                            primaryArkMidPoint);
                                                    distanceFromCurentLayerCenterToExternalArcLastSheating +=
                                                        compoundStructureLayerInfo.Layer.Width/2;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    return distanceFromCurentLayerCenterToExternalArcLastSheating;
                }
            }


            return 0;
        }

        public void GetStartEndPointsForVerticalStudPlacement(TotalFrame frame, XYZ leftDir, ref XYZ leftP,
            ref XYZ rightP)
        {
            // Starts from the core or side points. Triangular ends below replace them with the
            // projected start of the end segment.
            GetFrameStartEndPointSimple(frame, leftDir, out leftP, out rightP);
            // The incoming ref values are overwritten by the out call above, so the caller's
            // starting values are not used.
            try
            {
                var lastEndSegmentRight =
                    frame.GetRightEndFrameSegment();
                // Only a triangular right end replaces rightP. Other ends keep the core or side
                // point.
                if (lastEndSegmentRight != null)
                {
                    // A triangular end has no vertical stud line at the core point, so the
                    // segment's start point is used as the placement limit.
                    if (lastEndSegmentRight.IsTriangle())
                    {
                        XYZ v1 = lastEndSegmentRight.ProfileCurve.GetStartPoint();
                        if (v1 != null)
                        {
                            // The replacement is projected onto the datum plane, like the core
                            // points.
                            rightP = DatumPlane.PointProjectionOnPlane(v1);
                        }
                    }
                }

                var lastEndSegmentLeft = frame.GetLeftEndFrameSegment();
                if (lastEndSegmentLeft != null)
                {
                    if (lastEndSegmentLeft.IsTriangle())
                    {
                        XYZ v1 = lastEndSegmentLeft.ProfileCurve.GetStartPoint();
                        if (v1 != null)
                        {
                            leftP = DatumPlane.PointProjectionOnPlane(v1);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void GetFrameStartEndPointSimple(TotalFrame frame, XYZ leftDir, out XYZ leftP, out XYZ rightP)
        {
            // The outputs stay null when neither branch succeeds. Callers get null points, not an
            // exception.
            leftP = null;
            rightP = null;
            try
            {
                // The direct host decides the source. A wall uses the core connection points.
                if (FrameHost.DirectFrameHost is Wall)
                {
                    // If WallConnectionInfo is null, the first read below throws and both points
                    // stay null.
                    try
                    {
                        // Walls take their limits from the core connection. Other hosts take them
                        // from the side segments, widened by the end symbols.
                        leftP = WallConnectionInfo.CoreStart;
                        rightP = WallConnectionInfo.CoreEnd;
                        leftP = DatumPlane.PointProjectionOnPlane(leftP);
                        rightP = DatumPlane.PointProjectionOnPlane(rightP);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Hosts that are not walls use the side segment start points, widened by
                        // the end symbols, and then projected.
                        GetFloorStartEndPointsWithNoOffset(frame, leftDir, out leftP, out rightP);
                        leftP = DatumPlane.PointProjectionOnPlane(leftP);
                        rightP = DatumPlane.PointProjectionOnPlane(rightP);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        internal VerticalFrameSegment GetAdditionalVerticalSupportStudFrameSegment(AdditionalVerticalAdditionalStudCreateData createData, Line insertCurve)
        {
            // Any failure, such as a missing start or end segment in the create data, returns
            // null.
            try
            {
                // The top UID comes from the end segment and the bottom UID from the start segment
                // of the create data.
                return new VerticalFrameSegment(insertCurve, 99, FrameSide.Left)
                {
                    TopUID = createData.EndSegment.SegmentUID,
                    BottomUID = createData.StartSegment.SegmentUID
                };
            }
            catch
            {
            }

            return null;
        }


        public VerticalFrameSegment GetAdditionalVerticalFrameSegment(TotalFrame frame, FamilySymbol framingSymbol, XYZ startPoint)
        {
            VerticalFrameSegment _tempSegment = null;
            try
            {
                try
                {
                    XYZ profileLeftDir, profileRightDir;
                    // Calling Init here resets TmpFrame's directions and centre from the current
                    // cached values.
                    Init(out profileLeftDir, out profileRightDir);
                    XYZ bottomDirection = DatumPlane.BottomToTop;
                    XYZ additionalPoint,ps;
                    // The additional point is used only for topPoint and the search distance. The
                    // vertical line itself goes through startPoint.
                    AdditionalStudInsertLineCalculator.GetStartPointForAdditionalVertical(this, out additionalPoint, out ps);
                    additionalPoint = DatumPlane.PointProjectionOnPlane(additionalPoint);

                    var intersectManage = new IntersectManager(FrameHostProfile.Profile, DatumPlane);
                    double maxAllowedDistance = 0;
                    // topPoint is the profile point closest to the additional point, found with
                    // the flag true.
                    var topPoint = ProfileUtilities.GetClosestPoint(FrameHostProfile.Profile, additionalPoint, true);
                    topPoint = DatumPlane.PointProjectionOnPlane(topPoint);
                    // The requested start is projected too, so the vertical line lies on the datum
                    // plane.
                    startPoint = DatumPlane.PointProjectionOnPlane(startPoint);

                    XYZ point1 = additionalPoint;

                    // The search distance is the 2D distance to the nearest top profile point,
                    // widened by 0.01 so that the closest hit is not lost to rounding.
                    maxAllowedDistance = PointUtils.Get2DDistance(topPoint, point1) + 0.01;

                    // This is an unbound vertical line through the requested point. It is
                    // intersected with the whole host profile.
                    var line = LineUtils.NewLineUnbound(startPoint, bottomDirection);

                    var xyzIntersect = intersectManage.Intersect(line, maxAllowedDistance);


                    XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(bottomDirection);
                    // Hits are ordered along BottomToTop and then pushed onto the plane.
                    if (xyzIntersect != null && xyzIntersect.Count > 0)
                    {
                        xyzIntersect.Sort(comparer);
                        xyzIntersect = DatumPlane.PushPointsOnPlane(xyzIntersect);
                    }
                    // At least two hits are needed. The lowest and highest along BottomToTop
                    // become the stud ends, and any inner hits are ignored.
                    if (xyzIntersect != null && xyzIntersect.Count >= 2)
                    {
                        // Sorted again after the push. Example: hits at heights 3, 0 and 1.2 sort
                        // to 0, 1.2 and 3, giving a stud from 0 to 3.
                        xyzIntersect.Sort(comparer);
                        List<XYZ> results = xyzIntersect;
                        var segment = new VerticalFrameSegment(LineUtils.NewLineBound(results.First(), results.Last()), 99,
                            FrameSide.Left, framingSymbol);

                        ConnectsToTopBottomProfileHelper connectsToTopBottomProfileHelper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame, maxAllowedDistance);
                        // Top and bottom UIDs are resolved from the plate segments touching each
                        // end, within the same search distance.
                        segment.TopUID = connectsToTopBottomProfileHelper.GetConnectedTopSegmentUid(results.Last());
                        segment.BottomUID = connectsToTopBottomProfileHelper.GetConnectedBottomSegmentUid(results.First());
                        _tempSegment = segment;
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }

            // Null when there are fewer than two hits, or on any failure.
            return _tempSegment;
        }

        /// <summary>
        /// Left segments are searched first, then right ones. The first segment the point lies on
        /// wins, and king studs are the fallback only when neither group matches.
        /// </summary>
        public static string FindJoinsToProfile<T>(XYZ point,
            LeftProfileSegmentGroup<T> leftSegmentGroup,
            RightProfileSegmentGroup<T> rightSegmentGroup,
            XYZ bottomToTop, out XYZ intersectionPoint, double lengthenDist = 0) where T : ProfileSegment
        {
            intersectionPoint = null;
            try
            {
                if (leftSegmentGroup != null)
                {
                    foreach (T segment in leftSegmentGroup.Segments)
                    {
                        // lengthenDist lets points just past a segment end still match that
                        // segment.
                        if (IsPointPerpendicularAndZeroDistanceToSegment(point, segment.ProfileCurve, out intersectionPoint,lengthenDist))
                        {
                            return segment.UID;
                        }
                    }
                }
                if (rightSegmentGroup != null)
                {
                    foreach (T segment in rightSegmentGroup.Segments)
                    {
                        if (IsPointPerpendicularAndZeroDistanceToSegment(point, segment.ProfileCurve, out intersectionPoint, lengthenDist))
                        {
                            return segment.UID;
                        }
                    }
                }
            }
            catch
            {
            }
            // Also reached after an exception in the loops. intersectionPoint is then set by the
            // king stud search.
            return FrameOpeningUtils.FindJoinsToKingStud(point, leftSegmentGroup, rightSegmentGroup, out intersectionPoint,
                bottomToTop, lengthenDist);
        }

        /// <summary>
        /// True only when the point lies on the curve within XYZ tolerance. With lengthenDist the
        /// curve is extended at both ends first, so end points just beyond the segment still match.
        /// </summary>
        private static bool IsPointPerpendicularAndZeroDistanceToSegment(XYZ point, ProfileCurve profileCurve, out XYZ projectionPoint, double lengthenDist = 0)
        {
            projectionPoint = null;
            try
            {
                if (profileCurve != null)
                {
                    var curve = profileCurve.GetCurve();
                    // A lengthen distance of zero leaves the curve as it is.
                    if (!DoubleUtilities.IsZero(lengthenDist))
                    {
                        // Example: a curve of length 2 lengthened by 0.1 at both ends has length
                        // 2.2.
                        curve = CurveUtils.LenthenCurve(curve, lengthenDist, lengthenDist);
                    }

                    // The projection is the nearest point on the possibly lengthened curve. The
                    // point matches only when it coincides with that projection.
                    var curveCenter = ProjectionUtils.GetPointProjected(curve, point);
                    if (curveCenter != null)
                    {
                        XYZ dir = VectorUtils.GetVector(point, curveCenter);

                        if (dir.IsAlmostEqualTo(XYZ.Zero))
                        {
                            projectionPoint = curveCenter;
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        public static void ShortehnTopToSide(Document doc, HostObjectProfileInLayer frameHostProfile,
            TopProfileModel neededTop, BottomProfileModel neededBottom, TotalFrame totalWallFrame,
            WallFramingManager frameManager)
        {
            try
            {
                // The left and right ends run in separate try blocks, so a failure on one side
                // still lets the other side be trimmed.
                FrameVectors fv = totalWallFrame.CommonWallFrameInfo.FrameV;
                // The roof flag is passed to each plate trim.
                bool isRoof = GLOBAL_STATE.IsRoof();
                try
                {
                    // Only the first left side segment is used.
                    EndFrameSegment leftEnd = totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
                    if (leftEnd != null && leftEnd is EndFrameSegment)
                    {
                        // First framing beam of that side. If there is none, the triangular path
                        // below runs instead.
                        FamilyInstance flInLeft = leftEnd.GetFirstFramingBeam(doc);
                        if (flInLeft != null)
                        {
                            // The plane passes through the start of the first end beam, with its
                            // normal perpendicular to the beam within the frame plane. The top
                            // segment is cut back to that beam.
                            var s = flInLeft.GetVectorOfElementLocationLine().CrossProduct(fv.Normal);
                            var vs = flInLeft.GetLocationCurve().GetEndPoint(0);

                            // Plane through the start point of the beam's location curve.
                            var plane = s.NewPlane(vs);
                            var left = neededTop.LeftSegmentGroup;
                            var right = neededTop.RightSegmentGroup;
                            // The closest segment is searched in both the left and the right
                            // group.
                            TopProfileSegment intersecting =
                                ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) as
                                    TopProfileSegment;
                            if (intersecting != null)
                            {
                                // Segments without analytical lengthening are trimmed to the beam
                                // plane. Lengthened ones only gain half the beam width, and
                                // V-joins keep their value unchanged.
                                if (intersecting.LengthenAnalyticalLines0.IsDoublesEqual(0))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, intersecting, false,
                                        false,
                                        null, isRoof);
                                }
                                else
                                {
                                    if (!leftEnd.JoinType.IsVJoin())
                                    {
                                        intersecting.LengthenAnalyticalLines0 = intersecting.LengthenAnalyticalLines0 +
                                                                                flInLeft.GetB() / 2;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A side without a framing beam trims only when its end is triangular.
                            ShorthenTopToBottom(fv, frameHostProfile,
                                neededTop, neededBottom, totalWallFrame, leftEnd, frameManager);
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    EndFrameSegment rightEnd =
                        totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
                    if (rightEnd != null && rightEnd is EndFrameSegment)
                    {
                        FamilyInstance flInRight = rightEnd.GetFirstFramingBeam(doc);
                        if (flInRight != null)
                        {
                            var s = flInRight.GetVectorOfElementLocationLine().CrossProduct(fv.Normal);
                            var vs = flInRight.GetLocationCurve().GetEndPoint(0);
                            var plane = s.NewPlane(vs);
                            var left = neededTop.LeftSegmentGroup;
                            var right = neededTop.RightSegmentGroup;
                            TopProfileSegment intersecting =
                                ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) as
                                    TopProfileSegment;
                            if (intersecting != null)
                            {
                                // The right end reads and lengthens LengthenAnalyticalLines1
                                // instead of LengthenAnalyticalLines0.
                                if (intersecting.LengthenAnalyticalLines1.IsDoublesEqual(0))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, intersecting, false,
                                        false,
                                        null, isRoof);
                                }
                                else
                                {

                                    if (!rightEnd.JoinType.IsVJoin())
                                    {
                                        intersecting.LengthenAnalyticalLines1 = intersecting.LengthenAnalyticalLines1 +
                                                                                flInRight.GetB() / 2;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ShorthenTopToBottom(fv, frameHostProfile,
                                neededTop, neededBottom, totalWallFrame, rightEnd, frameManager);
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        public static BottomProfileSegment GetBottomIntersectingSegmentTriangleSituation(EndFrameSegment wallEndSegment, TopProfileModel neededTop, BottomProfileModel neededBottom,
               FrameVectors frameVectors)
        {
            // Only triangular ends have a bottom segment meeting the top. Any other end returns
            // null.
            if (wallEndSegment.IsTriangle())
            {
                // The plane is vertical through the end segment's start point. The top segment
                // closest to it must exist before the bottom segment is searched.
                var s = frameVectors.BottomToTop.CrossProduct(frameVectors.Normal);
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);
                var leftTop = neededTop.LeftSegmentGroup;
                var rightTop = neededTop.RightSegmentGroup;
                var intersectingTop =
                      ProfileSegmentUtils.GetSegmentClosestToPlane(plane, leftTop.Segments, rightTop.Segments) as
                            TopProfileSegment;

                if (intersectingTop != null)
                {
                    var left = neededBottom.LeftSegmentGroup;
                    var right = neededBottom.RightSegmentGroup;
                    // Returns the bottom segment closest to the same plane, or null when the cast
                    // fails.
                    return ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) as
                            BottomProfileSegment;
                }
            }
            return null;
        }

        private static void ShorthenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile,
            TopProfileModel neededTop, BottomProfileModel neededBottom,
            TotalFrame frame, EndFrameSegment wallEndSegment,
            WallFramingManager frameManager)
        {
            // For a triangular end, the top and bottom insert lines are intersected, and the top
            // segment is then trimmed to a plane through that point.
            if (wallEndSegment.IsTriangle())
            {
                // The bottom segment may be null. The overload below checks it before doing
                // anything.
                var intersecting = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop,
                    neededBottom,
                    frameVectors);

                var s = frameVectors.BottomToTop.CrossProduct(frameVectors.Normal);
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);

                var left = neededTop.LeftSegmentGroup;
                var right = neededTop.RightSegmentGroup;

                IntersectableObjectBase intersectableObjectBase =
                    ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments);
                var intersectingStart = intersectableObjectBase as TopProfileSegment;
                if (intersectingStart != null)
                {
                    // The plane passed is the vertical plane through the end segment's start. The
                    // overload moves it to the insert line intersection.
                    ShorthenTopToBottom(frameVectors, frameHostProfile,
                        neededTop, neededBottom, frame, intersecting, intersectingStart, plane, wallEndSegment,
                        frameManager);
                }
            }
        }

        /// <summary>
        /// Sets the top segment's end slope and flange where it meets the bottom plate at a
        /// triangular end. With no bottom plates, the flange is zero.
        /// </summary>
        public static void SetSlopeTopTriangle(EndFrameSegment wallEndSegment,
            TotalFrame frame,
            TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors,Document doc)
        {

            if (wallEndSegment.IsTriangle())
            {
                // Uses the same bottom segment search as the trim step.
                var intersecting = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop,
                    neededBottom,
                    frameVectors);

                var s = frameVectors.BottomToTop.CrossProduct(frameVectors.Normal);
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);

                var left = neededTop.LeftSegmentGroup;
                var right = neededTop.RightSegmentGroup;
                ProfileSegment seg =
                    ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments);

                if (seg != null && intersecting != null)
                {
                    // The start slope comes from MitterByParameters, using the frame's
                    // rotate-by-slope choice for this top segment.
                    var newS = MitterByParameters.GetStartSlopeNewWay(
                        frame.IsTopRotateBySlope(seg), frame, seg, intersecting, frame.CommonWallFrameInfo.FrameV.BottomToTop);
                    if (wallEndSegment.Side == FrameSide.Left)
                    {
                        // Left ends set the start values, SlopeP0 and StartFlange. Right ends set
                        // SlopeP1 and EndFlange.
                        seg.SlopeP0 = newS;

                        // The slope on the Z plane is derived from the bottom and top curve
                        // directions.
                        seg.SlopeP0onZPlane = 
                            BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(
                                intersecting.ProfileCurve.GetVector()
                                , seg.ProfileCurve.GetVector()
                            );
                        if (intersecting.CurveFacePlane != null)
                        {
                            // Only the left end receives the lengthen plane. The right branch sets
                            // none.
                            seg.LeftLengthen = intersecting.CurveFacePlane ;
                        }

                        // The flange is taken from the last connectable bottom plate, so the top
                        // plate laps over the full bottom plate stack.
                        if (frame.GetBottomPlateCount() == 0)
                        {
                            seg.StartFlange = 0;
                        }
                        else
                        {
                            seg.StartFlange =
                                PlateFrameExtensionUtils.GetLastConnectableElementFlangeBottomPlate(
                                    frame, doc);
                        }

                        seg.StartFlangeType = StartFlangeType.External;
                    }
                    else
                    {
                        seg.SlopeP1 = newS;
                        seg.SlopeP1onZPlane =
                            BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(
                                intersecting.ProfileCurve.GetVector()
                                , seg.ProfileCurve.GetVector()
                            );
                        
                        if (frame.GetBottomPlateCount() == 0)
                        {
                            seg.EndFlange = 0;
                        }
                        else
                        {
                            seg.EndFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeBottomPlate(
                                 frame, doc);
                        }

                        seg.EndFlangeType = StartFlangeType.External;
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of SetSlopeTopTriangle for the bottom segment meeting the top plate. Here the
        /// plane normal is LeftToRight, negated on the right side.
        /// </summary>
        public static void SetSlopeBottomTriangle(EndFrameSegment wallEndSegment,
            Document doc,
            TotalFrame frame,
            TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors)
        {
            if (wallEndSegment.IsTriangle())
            {
                // The top segment is returned only if a bottom segment near the plane was found
                // first.
                var intersecting = GetTopIntersectingSegmentTriangleSituation(wallEndSegment, neededBottom,
                    neededTop,
                    frameVectors);

                // On the right side, the normal is the negated LeftToRight.
                var s = frameVectors.LeftToRight;
                if (wallEndSegment.Side == FrameSide.Right)
                {
                    s = frameVectors.LeftToRight.Negate();
                }
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);

                var left = neededBottom.LeftSegmentGroup;
                var right = neededBottom.RightSegmentGroup;

                IntersectableObjectBase intersectableObjectBase =
                    ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments);
                var intersectingEnd = intersectableObjectBase as ProfileSegment;
                if (intersectingEnd != null)
                {
                    // Direction of the bottom segment, reused for both slopes and for the
                    // neighbour angle.
                    var endVector = intersectingEnd.ProfileCurve.GetVector();
                    // The end slope uses the bottom segment's rotate-by-slope choice.
                    var newS = MitterByParameters.GetEndSlopeNewWay(frame.IsBottomRotateBySlope(intersectingEnd),
                        frame, intersectingEnd,
                        intersecting, frame.CommonWallFrameInfo.FrameV.BottomToTop);
                    if (wallEndSegment.Side == FrameSide.Right)
                    {
                        intersectingEnd.SlopeP1 = newS;

                        intersectingEnd.SlopeP1onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(
                                intersecting.ProfileCurve.GetVector()
                                , endVector
                            );

                        // With no top plates, the flange is 0. Otherwise it is the last
                        // connectable top plate's flange.
                        if (frame.GetTopPlateCount() == 0)
                        {
                            intersectingEnd.EndFlange = 0;
                        }
                        else
                        {
                            intersectingEnd.EndFlange =
                                PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(
                                     frame, doc);
                        }

                        intersectingEnd.EndFlangeType = StartFlangeType.External;
                    }
                    else
                    {
                        intersectingEnd.SlopeP0 = newS;
                        intersectingEnd.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(
                                intersecting.ProfileCurve.GetVector()
                                , endVector
                            );
                        if (frame.GetTopPlateCount() == 0)
                        {
                            intersectingEnd.StartFlange = 0;
                        }
                        else
                        {
                            intersectingEnd.StartFlange =
                                PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(
                                     frame, doc);
                        }

                        intersectingEnd.StartFlangeType = StartFlangeType.External;
                    }

                    // When plates are not mitred and the host type is 0, the joint between this
                    // bottom segment and its neighbour gets the angle between each segment and the
                    // other one's normal. The signs are opposite on the two sides.
                    if (!frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value && (int)GLOBAL_STATE.FRAME_HOST_TYPE == 0)
                    {
                        // The neighbour is the first other segment in the left group, or in the
                        // right group when the left group has no other segment.
                        var neighbourEnd = neededBottom.LeftSegmentGroup.Segments.Find(x => x.UID != intersectingEnd.UID);
                        if (neighbourEnd == null)
                            neighbourEnd = neededBottom.RightSegmentGroup.Segments.Find(x => x.UID != intersectingEnd.UID);
                        if (neighbourEnd != null)
                        {
                            var nVector = neighbourEnd.ProfileCurve.GetVector();
                            var nVectonNormal = nVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
                            var endVectonNormal = endVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
                            // Taking the minimum of the angle to the normal and to its negation
                            // keeps the angle within 0 to 90 degrees, whichever way the normal
                            // points.
                            var teta = Math.Min(nVectonNormal.GetRealAngle(endVector), nVectonNormal.Negate().GetRealAngle(endVector));
                            var teta1 = Math.Min(endVectonNormal.GetRealAngle(nVector), endVectonNormal.Negate().GetRealAngle(nVector));
                            // This writes the end opposite to the one set above, so that slope is
                            // kept. Example: with teta 20 and teta1 25, the right side gives
                            // SlopeP0 = -25 and the neighbour's SlopeP1 = 20. The left side gives
                            // SlopeP1 = 25 and the neighbour's SlopeP0 = -20.
                            if (wallEndSegment.Side == FrameSide.Right)
                            {
                                intersectingEnd.SlopeP0 = -teta1;
                                neighbourEnd.SlopeP1 = teta;
                            }
                            else
                            {
                                intersectingEnd.SlopeP1 = teta1;
                                neighbourEnd.SlopeP0 =- teta;
                            }
                        }
                    }

                }
            }
        }

        public static double GetSlopeBetweetTopAndBottomSegment(TotalFrame frame, bool rotateBySlope, ProfileSegment bottomSegment, ProfileSegment topSegment)
        {
            // If any vector call fails, the slope stays 0.
            double slope = 0;
            try
            {
                var bottomVector = bottomSegment.ProfileCurve.GetVector();
                var topVector = topSegment.ProfileCurve.GetVector();
                // Normal of the top segment within the frame plane.
                var topVectonNormal = topVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);

                // Without rotation by slope, both vectors are flattened to XY and the normal is
                // taken about Z. The angle is then measured in plan.
                if (!rotateBySlope)
                {
                    bottomVector = bottomVector.GetXYZWithZ(0);
                    topVector = topVector.GetXYZWithZ(0);
                    topVectonNormal = topVector.CrossProduct(XYZ.BasisZ);
                }

                // Example: a horizontal bottom meeting a vertical top gives 0. A bottom at 30
                // degrees gives 30.
                slope = Math.Min(topVectonNormal.GetRealAngle(bottomVector), topVectonNormal.Negate().GetRealAngle(bottomVector));
            }
            catch
            {
            }

            return slope;
        }

        /// <summary>
        /// Both segments are needed. The intersection of their insert lines moves the trim plane,
        /// so the top ends exactly on the bottom plate centre line.
        /// </summary>
        private static void ShorthenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile,
            TopProfileModel neededTop, BottomProfileModel neededBottom,
            TotalFrame frame, BottomProfileSegment bottomSegment,
            TopProfileSegment topSegment, Plane startPlane, EndFrameSegment wallEndSegment,
            WallFramingManager frameManager)
        {
            if (bottomSegment != null && topSegment != null)
            {
                // Both insert lines are taken at the last connectable beam centre, with 0 passed
                // to each calculator.
                var plateInsertLineType =
                    PlateInsertLineType.LastConnectableBeamCenter;
                Curve topLine = new TopProfileInsertLineCalculator(frameManager, 0)
                    .GetTopInsertCurve(topSegment, plateInsertLineType);

                Curve bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0)
                    .GetBottomSegmentInsertCurve2( bottomSegment, plateInsertLineType);


                if (topLine != null && bottomLine != null)
                {
                    // The unbound lines are intersected. Parallel lines give null, and nothing is
                    // trimmed.
                    XYZ intLeft = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topLine),
                        CurveUtils.MakeUnbound(bottomLine));
                    if (intLeft != null)
                    {
                        // The plane keeps its normal but passes through the intersection. The
                        // triangular end curve is then projected onto it so the side matches the
                        // trimmed plate.
                        startPlane = startPlane.Normal.NewPlane(intLeft);
                        // Only segments without analytical lengthening are trimmed. The others
                        // keep their stored lengthening.
                        if (topSegment.LengthenAnalyticalLines0.IsDoublesEqual(0))
                        {
                            // Trimming uses both flags false. The callback receives the segment
                            // and whether its start was the end that was lengthened.
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, topSegment, false, false,
                                (seg, startLengthened) =>
                                {
                                    // The callback records which end was lengthened, so that end
                                    // is marked as extended by the bottom plate face.
                                    if (startLengthened)
                                    {
                                        // The end lengthen holds the bottom face normal and the
                                        // bottom line's start point, marked as lengthened by other
                                        // elements.
                                        seg.LeftLengthen = new EndLengthen(
                                            (new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame))
                                            .GetNormal(bottomSegment),

                                            bottomLine.GetEndPoint(0)
                                            , EndLengthenType.ExternallyLengthenedByOtherElements);
                                    }
                                    else
                                    {
                                        seg.RightLengthen = new EndLengthen(
                                            (new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame))
                                            .GetNormal(bottomSegment),

                                            bottomLine.GetEndPoint(0)
                                            , EndLengthenType.ExternallyLengthenedByOtherElements
                                        );
                                    }
                                });

                            // The end curve is projected only when the top segment was trimmed.
                            if (wallEndSegment != null && wallEndSegment.IsTriangle())
                            {
                                wallEndSegment.ProfileCurve.SetCurve(MideLia.Geometry.ProjectionUtils.CurveProjectionOnPlane(wallEndSegment.ProfileCurve.GetCurve(), startPlane));
                            }
                        }
                    }
                }
            }
        }

        private static void ShorthentBottomToTop(FrameVectors frameVectors,
            HostObjectProfileInLayer frameHostProfile,
            BottomProfileModel neededBottom, TopProfileModel neededTop,
            TotalFrame frame,
            EndFrameSegment wallEndSegment, WallFramingManager frameManager)
        {
            if (wallEndSegment.IsTriangle())
            {
                var intersecting = GetTopIntersectingSegmentTriangleSituation(wallEndSegment, neededBottom,
                    neededTop,
                    frameVectors);

                // The plane normal here is LeftToRight, negated on the right side, unlike the
                // top-to-bottom trim.
                var s = frameVectors.LeftToRight;
                if (wallEndSegment.Side == FrameSide.Right)
                {
                    s = frameVectors.LeftToRight.Negate();
                }
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);

                var left = neededBottom.LeftSegmentGroup;
                var right = neededBottom.RightSegmentGroup;

                IntersectableObjectBase intersectableObjectBase =
                    ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments);
                var intersectingStart = intersectableObjectBase as BottomProfileSegment;
                if (intersectingStart != null)
                {
                    // The top segment may be null. The overload then does nothing.
                    ShorthentBottomToTop(frameHostProfile, neededBottom, neededTop,
                        frame, intersecting, intersectingStart, plane, wallEndSegment, frameManager);
                }
            }
        }

        private static TopProfileSegment GetTopIntersectingSegmentTriangleSituation(
            EndFrameSegment wallEndSegment,
            BottomProfileModel neededBottom,
            TopProfileModel neededTop,
            FrameVectors frameVectors)
        {
            if (wallEndSegment.IsTriangle())
            {
                var s = frameVectors.LeftToRight;
                if (wallEndSegment.Side == FrameSide.Right)
                {
                    s = frameVectors.LeftToRight.Negate();
                }
                var vs = wallEndSegment.ProfileCurve.GetStartPoint();

                var plane = s.NewPlane(vs);

                var left = neededBottom.LeftSegmentGroup;
                var right = neededBottom.RightSegmentGroup;

                IntersectableObjectBase intersectableObjectBase =
                    ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments);
                // The bottom segment must exist before the top segment is searched.
                var intersectingStart = intersectableObjectBase as BottomProfileSegment;
                if (intersectingStart != null)
                {
                    var leftTop = neededTop.LeftSegmentGroup;
                    var rightTop = neededTop.RightSegmentGroup;
                    var intersectingEnd =
                        ProfileSegmentUtils.GetSegmentClosestToPlane(plane, leftTop.Segments, rightTop.Segments) as
                            TopProfileSegment;
                    // The top segment closest to the same plane, or null when the cast fails.
                    return intersectingEnd;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of the top-to-bottom case: the bottom segment is trimmed to the top insert line.
        /// Without a top segment nothing happens.
        /// </summary>
        private static void ShorthentBottomToTop(HostObjectProfileInLayer frameHostProfile,
            BottomProfileModel neededBottom,
            TopProfileModel neededTop,
            TotalFrame frame,
            TopProfileSegment topSegment, BottomProfileSegment bottomSegment,
            Plane startPlane, EndFrameSegment wallEndSegment, WallFramingManager frameManager)
        {
            if (topSegment != null)
            {
                var plateInsertLineType =
                    PlateInsertLineType.LastConnectableBeamCenter;

                Curve topLine = new TopProfileInsertLineCalculator(frameManager, 0)
                    .GetTopInsertCurve(topSegment, plateInsertLineType);

                Curve bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0)
                   .GetBottomSegmentInsertCurve2(bottomSegment, plateInsertLineType);

                if (topLine != null && bottomLine != null)
                {
                    XYZ intLeft = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topLine),
                        CurveUtils.MakeUnbound(bottomLine));
                    if (intLeft != null)
                    {
                        startPlane = startPlane.Normal.NewPlane(intLeft);
                        // As in the top version, only LengthenAnalyticalLines0 decides whether
                        // trimming runs.
                        if (bottomSegment.LengthenAnalyticalLines0.IsDoublesEqual(0))
                        {
                            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(startPlane, bottomSegment, false,
                                false,
                                (seg, startLengthened) =>
                                {
                                    if (startLengthened)
                                    {
                                        // Mirror of the top case: the top face normal and the top
                                        // line's start point.
                                        seg.LeftLengthen = new EndLengthen(
                                            (new TopProfileSegmentsFacePlaneFiller(frameManager.Frame))
                                            .GetNormal(topSegment),

                                            topLine.GetEndPoint(0)
                                            , EndLengthenType.ExternallyLengthenedByOtherElements
                                        );
                                    }
                                    else
                                    {
                                        seg.RightLengthen = new EndLengthen(
                                            (new TopProfileSegmentsFacePlaneFiller(frameManager.Frame))
                                            .GetNormal(topSegment),

                                            topLine.GetEndPoint(0)
                                            , EndLengthenType.ExternallyLengthenedByOtherElements
                                        );
                                    }
                                });
                            if (wallEndSegment != null && wallEndSegment.IsTriangle())
                            {
                                wallEndSegment.ProfileCurve.SetCurve(MideLia.Geometry.ProjectionUtils.CurveProjectionOnPlane(wallEndSegment.ProfileCurve.GetCurve(), startPlane));
                            }
                        }
                    }
                }
            }
        }

        public static void ShortehnBottomToSide(Document doc, HostObjectProfileInLayer frameHostProfile,
            BottomProfileModel neededBottom, TopProfileModel neededTop,
            TotalFrame totalWallFrame, WallFramingManager frameManager)
        {
            try
            {
                try
                {
                    EndFrameSegment leftEnd =
                        totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
                    // Only the first left side segment is used.
                    if (leftEnd != null)
                    {
                        FamilyInstance flInLeft = leftEnd.GetFirstFramingBeam(doc);
                        if (flInLeft != null)
                        {
                            // Unlike the top case, the bottom plane normal is the frame's
                            // start-to-end direction, negated on the right.
                            var s = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            // Plane through the start point of the end beam's location curve.
                            var vs = flInLeft.GetLocationCurve().GetEndPoint(0);

                            var plane = s.NewPlane(vs);
                            var left = neededBottom.LeftSegmentGroup;
                            var right = neededBottom.RightSegmentGroup;
                            BottomProfileSegment intersecting =
                                ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) as
                                    BottomProfileSegment;
                            if (intersecting != null)
                            {
                                // After trimming the plate, the uncut bottom segment touching the
                                // same plane is trimmed too, so the pad and the plate end
                                // together.
                                if (intersecting.LengthenAnalyticalLines0.IsDoublesEqual(0))
                                {
                                    // The bottom trim passes no callback and no roof flag.
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, intersecting, false,
                                        false);

                                    // The pad is searched among the uncut bottom segments and must
                                    // touch the plane.
                                    BottomProfileSegment platePad =

                                        ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(plane,
                                            neededBottom.GetBottomPlateUnCutSegments(),
                                            intersecting) as BottomProfileSegment;

                                    if (platePad != null)
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, platePad, false,
                                            false);
                                    }
                                }
                                else
                                {
                                    
                                    if (!leftEnd.JoinType.IsVJoin())
                                    {
                                        intersecting.LengthenAnalyticalLines0 = intersecting.LengthenAnalyticalLines0 +
                                                                                flInLeft.GetB() / 2;
                                    }
                                   
                                }
                            }
                        }
                        else
                        {
                            // Without an end beam, a triangular end trims the bottom to the top
                            // plate instead.
                            ShorthentBottomToTop(totalWallFrame.CommonWallFrameInfo.FrameV, frameHostProfile,
                                neededBottom, neededTop,
                                totalWallFrame, leftEnd, frameManager);
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    EndFrameSegment rightEnd =
                        totalWallFrame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
                    if (rightEnd != null)
                    {
                        FamilyInstance flInRight = rightEnd.GetFirstFramingBeam(doc);
                        if (flInRight != null)
                        {
                            // On the right side, the normal points against the start-to-end
                            // direction.
                            var s = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();
                            var vs = flInRight.GetLocationCurve().GetEndPoint(0);
                            var plane = s.NewPlane(vs);
                            var left = neededBottom.LeftSegmentGroup;
                            var right = neededBottom.RightSegmentGroup;
                            BottomProfileSegment intersecting =
                                ProfileSegmentUtils.GetSegmentClosestToPlane(plane, left.Segments, right.Segments) as
                                    BottomProfileSegment;
                            if (intersecting != null)
                            {
                                // The right end reads and lengthens LengthenAnalyticalLines1.
                                if (intersecting.LengthenAnalyticalLines1.IsDoublesEqual(0))
                                {
                                    ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, intersecting, false,
                                        false);
                                    BottomProfileSegment platePad =

                                        ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(plane,
                                            neededBottom.GetBottomPlateUnCutSegments(),
                                            intersecting) as BottomProfileSegment;

                                    if (platePad != null)
                                    {
                                        ProfileSegmentUtils.ShothenLenghenSegmentToPlane(plane, platePad, false,
                                            false);
                                    }
                                }
                                else
                                {
                                    
                                    if (!rightEnd.JoinType.IsVJoin())
                                    {
                                        intersecting.LengthenAnalyticalLines1 = intersecting.LengthenAnalyticalLines1 +
                                                                                flInRight.GetB() / 2;
                                    }
                                }
                            }
                        }
                        else
                        {
                            ShorthentBottomToTop(totalWallFrame.CommonWallFrameInfo.FrameV, frameHostProfile,
                                neededBottom, neededTop, totalWallFrame, rightEnd, frameManager);
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        #region private methods

        private FramingUpdater GetFramingUpdater()
        {
            // The updater gets this manager and its frame as back references. FrameWall later
            // passes updater._frameManager to OpeningUpdater.
            if (_reUpdater == null)
            {
                // The updater is created once per manager. Its opening boxes are captured at that
                // time and are not refreshed by later openings.
                _reUpdater = new FramingUpdater(FrameHost.Document, FrameHost, Frame.GetConfigurationType(), FrameHostProfile)
                {
                    _frameManager = this,
                    _frame = Frame,
                    OpeningBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, true, false, true)
                };
            }
            return _reUpdater;
        }

        private FramePolygon GetFramePolygon()
        {
            if (_framePolygon == null)
            {
                // The polygon is cached on first use. It is built from the shared updater, so it
                // reflects the frame as it was at that point.
                _framePolygon = FramePolygon.GetFramePolygon(GetFramingUpdater());
            }
            return _framePolygon;
        }

        public void AllignFramingByBasePointIfNeeded()
        {
            // Grid alignment only applies to main frames with AllignWithGrid set. It is called
            // twice in FrameWall, before and after the openings.
            if (Frame.GetConfigurationType().IsMainFrame() &&  Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid  )
            {
                FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(this);
                
            }
        }

        public XYZ GetProfileTopCenterPoint()
        {
            try
            {
                try
                {
                    // StartToEndDirection serves as the left direction for the limits.
                    var startPG = Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                    XYZ leftP = null;
                    XYZ rightP = null;
                    // Passed in as nulls. The callee fills them from the core or side points.
                    GetStartEndPointsForVerticalStudPlacement(Frame, startPG,
                        ref leftP, ref rightP);
                    // Side offsets move both limits inward before the midpoint is taken, so the
                    // centre lies between the offset ends.
                    leftP = leftP + Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()*Frame.GetSideOffset(FrameSide.Left);
                    rightP = rightP + Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate()*Frame.GetSideOffset(FrameSide.Right);
                    // Example: limits at 0 and 10 along the direction, with side offsets 0.5 and
                    // 1, become 0.5 and 9, so the midpoint lies at 4.75.
                    var mid = DatumPlane.GetMiddlePoint(leftP, rightP,
                        Frame.CommonWallFrameInfo.FrameV.Normal);
                    // The midpoint is lifted to the top profile along BottomToTop. A failure there
                    // falls through to the max-Z fallback below.
                    mid = FrameHostProfileCurveModel.IntersectWithTop(mid, FramesVectors.BottomToTop, false);
                    return mid;
                }
                catch
                {
                }

                // The fallback tests ParentHost, while the limits above test DirectFrameHost.
                if (this.FrameHost.ParentHost is Wall)
                {
                    // These are the highest profile points. The midpoint of several of them is
                    // used.
                    var allPoints = FrameHostProfile.Profile.GetMaxZProfilePoints();
                    // With two or more max-Z points their midpoint is used, corrected for arcs. A
                    // single point is returned as it is, and an empty list throws into the outer
                    // catch, which returns null.
                    if (allPoints != null && allPoints.Count > 1)
                    {
                        return
                            DatumPlane.RecalculateMiddlePointIfArc(
                                allPoints.GetMiddlePoint(),
                                Frame.CommonWallFrameInfo.FrameV.Normal);
                    }
                    return allPoints[0];
                }
                else
                {
                    // Floors are moved into wall orientation to find their highest points. The
                    // midpoint is then brought back with the same transform.
                    Transform hostTransform = FloorUtils.GetFloorTransformToWallPossiton(this.DatumPlane.BottomToTop, this.DatumPlane.LeftToRight);
                    // The highest points are found in the transformed frame, so the result is
                    // transformed back.
                    var allPoints = BaseProfileManager.GetMaxZProfilePointsFloor(FrameHostProfile.Profile, hostTransform);

                    if (allPoints != null && allPoints.Count > 1)
                    {
                        var mid = allPoints.GetMiddlePoint();

                        mid = hostTransform.OfPoint(mid);


                        return
                            DatumPlane.RecalculateMiddlePointIfArc(
                                mid,
                                Frame.CommonWallFrameInfo.FrameV.Normal);
                    }
                    // A single point is transformed back and corrected for arcs too, unlike the
                    // wall branch.
                    return DatumPlane.RecalculateMiddlePointIfArc(
                        hostTransform.OfPoint(allPoints[0]),
                        Frame.CommonWallFrameInfo.FrameV.Normal);
                }
            }
            catch
            {
            }
            return null;
        }

        private void SetOpeningExtendedDataForCopyFrameReasons(List<FrameOpening> _frameHostOpenings)
        {
            try
            {
                // The parameter hides the field of the same name. The loop stops at the first
                // opening that throws.
                _frameHostOpenings.ForEach(x =>
                {
                    FrameOpeningidentityInfo.Persist(x.OpeningInfo.GetOpening(FrameHost.Document));
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the same model, modified in place when recalculation is needed.
        /// </summary>
        private ProfileCurveModel FixHackProfileCurveModel(ProfileCurveModel frameHostProfileCurveModel,
            out ProfileCurveModel modifiedByRotateBySlopeButNotByOffsets)
        {
            // The copy taken before any change is what the caller sees when no recalculation is
            // needed.
            modifiedByRotateBySlopeButNotByOffsets = new ProfileCurveModel 
            (
                frameHostProfileCurveModel.BottomCurves,
                frameHostProfileCurveModel.LeftSideCurves,
                frameHostProfileCurveModel.RightSideCurves,
                frameHostProfileCurveModel.TopCurves);

            // When no recalculation is needed, the model is returned unchanged, with the first
            // snapshot.
            if (IsProfileRecalculationRequred(frameHostProfileCurveModel))
            {
                // Shifts the plate curves and re-closes the corners before the second snapshot is
                // taken.
                ModifyProfileIfNotRotateBySlope(frameHostProfileCurveModel);


                // This snapshot is taken after the slope change but before the offset fixes, which
                // is what the out value promises.
                modifiedByRotateBySlopeButNotByOffsets =new ProfileCurveModel(frameHostProfileCurveModel);

                // The top offset is negated and the bottom one is not, because the two shift
                // toward opposite sides of the profile. Example: top offset 0.2 and sloped offset
                // 0.1 give -0.1.
                double horOffsetTop = Frame.GetTopOffset(false) - Frame.GetTopSlopedOffset();
                horOffsetTop = -horOffsetTop;
                // The rotation choice of the top plates, which may be overridden below.
                var isRotateBySlopeTop = Frame.IsTopRotateBySlope();
                // When plates follow the host face on the current layer profile, the offset fixer
                // treats them as not rotated by slope.
                if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
                      TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate((this.Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace)))
                {
                    isRotateBySlopeTop = false;
                }
               
                // One fixer serves all four calls.
                var offsetFixer = new FrameProfileRecalulatorDifferentSlopedOffsets(this);
                // Both the cut and the uncut curve lists are fixed, so split and unsplit plates
                // agree. The last flag marks the cut list.
                offsetFixer.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurves,
                    horOffsetTop, true, isRotateBySlopeTop, true);
                 
                offsetFixer.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurvesUnCut,
                    horOffsetTop, true, isRotateBySlopeTop, false);

                // Example: bottom offset 0.2 and sloped offset 0.1 give 0.1, not negated.
                double horOffsetBottom = Frame.GetBottomOffset(false) - Frame.GetBottomSlopedOffset();

                var isRotateBySlopeBottom = Frame.IsBottomRotateBySlope();
                if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
                    TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(this.Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace))
                {
                    isRotateBySlopeBottom = false;
                }

                // The fifth argument is false for the bottom calls and true for the top calls.
                offsetFixer.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurves,
                    horOffsetBottom,false, isRotateBySlopeBottom, true);
                offsetFixer.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurvesUnCut,
                    horOffsetBottom,false, isRotateBySlopeBottom, false);
            }

            
            return frameHostProfileCurveModel;
        }

        /// <summary>
        /// Shifts top and bottom curves that are not rotated by slope to this layer's position,
        /// then re-closes them with their neighbours and the side curves. Each stage swallows its
        /// own errors.
        /// </summary>
        private void ModifyProfileIfNotRotateBySlope(ProfileCurveModel frameHostProfileCurveModel)
        {
            try
            {
                if ((int)GLOBAL_STATE.FRAME_HOST_TYPE != 0)
                {
                    // For non-zero host types the whole profile is moved onto the datum plane. The
                    // move follows a 10-unit line through the first curve's start along the
                    // normal, so that start point is assumed to lie within 5 units of the plane.
                    XYZ startPointBottomPlateCoreProfile = frameHostProfileCurveModel.AllCurves[0].GetEndPoint(0);
                    Line startPointBottomPlateCoreProfileLine =
                        LineUtils.NewLineBound(
                            startPointBottomPlateCoreProfile + DatumPlane.Normal * 5,
                            startPointBottomPlateCoreProfile + DatumPlane.Normal.Negate() * 5
                        );
                    // Intersection of that line with the datum plane, used as the target point.
                    var initialPoint = DatumPlane.CurvePlaneIntersection(startPointBottomPlateCoreProfileLine, true);

                    // The translation is built from the direction from the start point to the
                    // plane point, scaled by their distance, and is applied to the whole model.
                    Transform transform = Transform.CreateTranslation(
                        VectorUtils.GetVector(startPointBottomPlateCoreProfile, initialPoint) *
                        startPointBottomPlateCoreProfile.DistanceTo(initialPoint));
                    frameHostProfileCurveModel.ApplyTransform(transform);
                }
            }
            catch
            {
            }


            // These flags record which branches ran, so only those corners are re-closed later.
            bool bottomtransformation = false,
                toptransformation = false,
                isPart = FrameHost.IsPart();
            // Side cut-out curves are captured before any shift, so they keep their position while
            // the plate curves move.
            var sideCutOutProfileProtector = new SideCutOutProfileProtectorFromTopBottomPlateChanges(
                frameHostProfileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray(),
                frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault(),
                frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault(), 
                Frame.CommonWallFrameInfo.FrameV.BottomToTop );

            try
            {
                // The current-layer mode with face rotation handles the bottom elsewhere, so here
                // it is left untouched.
                bool bottomPlateIsRecalculated =
                    !Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile ||
                    !TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace);
                // Bottoms that are not rotated use the layer-centre distance. Rotated bottoms
                // shift only for non-zero host types on hosts that are not parts.
                if (bottomPlateIsRecalculated)
                {
                    if (!Frame.IsBottomRotateBySlope())
                    {
                        bottomtransformation = true;
                        double distanceFromFrameHostExternalSideToCenterOfThisFrameLayer =
                            GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();
                        // Joins are recorded before shifting. CloseLines later needs the original
                        // topology to know which pairs to re-close.
                        List<ProfileCurvesJoins> areCurvesConnected0 = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.BottomCurves, this.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        // Protected side cut-out curves keep their place. Only the other curves
                        // are replaced.
                        for (int i = 0; i < frameHostProfileCurveModel.BottomCurves.Count; i++)
                        {
                            if (!sideCutOutProfileProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[i]))
                            {
                                var curve = frameHostProfileCurveModel.BottomCurves[i];
                                var curveCurrentVector = curve.GetVectorOfCurve();
                                // Horizontal shift = layer distance * tan(angle of the curve with
                                // the ground). Example: distance 0.2 at 45 degrees shifts 0.2, and
                                // a flat curve does not shift.
                                double hor = distanceFromFrameHostExternalSideToCenterOfThisFrameLayer
                                             * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(
                                                 this.Frame.CommonWallFrameInfo.FrameV, curveCurrentVector));
                                // The shift is perpendicular to the curve within the frame plane.
                                XYZ shiftDirection = curveCurrentVector.CrossProduct(DatumPlane.Normal);

                                // Each curve is replaced in the list by a translated copy.
                                frameHostProfileCurveModel.BottomCurves[i] = curve.CreateTransformed(
                                    Transform.CreateTranslation(shiftDirection * hor));
                            }
                        }

                        // Re-joins the shifted neighbours, using the joins recorded before the
                        // shift.
                        CloseLines(frameHostProfileCurveModel.BottomCurves,
                            areCurvesConnected0);
                    }
                    else if ((int)GLOBAL_STATE.FRAME_HOST_TYPE != 0 && !isPart)
                    {
                        bottomtransformation = true;
                        // Here the distance to the top of the layer is used instead of its centre.
                        double distanceFromFrameHostExternalSideToMeTopOfThisFrameLayer =
                            GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer();
                        List<ProfileCurvesJoins> areCurvesConnectedInital1 = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(
                                                 frameHostProfileCurveModel.BottomCurves,
                                                 this.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        for (int i = 0; i < frameHostProfileCurveModel.BottomCurves.Count; i++)
                        {
                            if (!sideCutOutProfileProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[i]))
                            {
                                var curve = frameHostProfileCurveModel.BottomCurves[i];
                                var curveCurrentVector = curve.GetVectorOfCurve();

                                // In the sloped-host case, curves along LeftToRight are not
                                // shifted.
                                if (!curveCurrentVector.IsVectorsEqualAnySide(FramesVectors.LeftToRight))
                                {
                                    // Example: in current-layer mode a width of 0.2 gives a
                                    // top-of-layer distance of -0.1. Where the angle's tangent is
                                    // 0.5, the shift is -0.05, against the cross-product
                                    // direction.
                                    double hor = distanceFromFrameHostExternalSideToMeTopOfThisFrameLayer
                                                 * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(
                                                     this.Frame.CommonWallFrameInfo.FrameV, curveCurrentVector));
                                    XYZ shiftDirection = curveCurrentVector.CrossProduct(DatumPlane.Normal);

                                    frameHostProfileCurveModel.BottomCurves[i] = curve.CreateTransformed(
                                        Transform.CreateTranslation(shiftDirection * hor));
                                }
                            }
                        }
                        CloseLines(frameHostProfileCurveModel.BottomCurves,
                            areCurvesConnectedInital1);
                    }
                }
            }
            catch
            {
            }

            try
            {
                bool topPlateIsRecalculated =
                    !Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile ||
                    !TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace);
                if (topPlateIsRecalculated)
                {
                    // Top plates that are not rotated use the centre distance, as the bottom does.
                    if (!Frame.IsTopRotateBySlope())
                    {
                        List<ProfileCurvesJoins> areCurvesConnectedInital9 = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(
                                                 frameHostProfileCurveModel.TopCurves,
                                                 this.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        toptransformation = true;
                        // Top curves that run along LeftToRight are shifted too. That is why this
                        // branch, unlike the sloped-host branch below it, has no horizontal-curve
                        // check.
                        double distanceFromFrameHostExternalSideToCenterOfThisFrameLayer =
                            GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();
                        for (int i = 0; i < frameHostProfileCurveModel.TopCurves.Count; i++)
                        {
                            if (!sideCutOutProfileProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[i]))
                            {
                                var curve = frameHostProfileCurveModel.TopCurves[i];
                                var curveCurrentVector = curve.GetVectorOfCurve();
                                double hor = distanceFromFrameHostExternalSideToCenterOfThisFrameLayer
                                             * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(
                                                 this.Frame.CommonWallFrameInfo.FrameV, curveCurrentVector));
                                XYZ shiftDirection = curveCurrentVector.CrossProduct(DatumPlane.Normal);

                                frameHostProfileCurveModel.TopCurves[i] = curve.CreateTransformed(
                                    Transform.CreateTranslation(shiftDirection * hor));
                            }
                        }

                        CloseLines(frameHostProfileCurveModel.TopCurves,
                            areCurvesConnectedInital9);

                    }
                    else if ((int)GLOBAL_STATE.FRAME_HOST_TYPE != 0 && !isPart)
                    {
                        List<ProfileCurvesJoins> areCurvesConnectedInital11 = FrameProfileRecalulatorDifferentSlopedOffsets.GetIsCurvesIsConnectedMatrix(
                                                 frameHostProfileCurveModel.TopCurves,
                                                 this.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        toptransformation = true;
                        // Mirrors the sloped-host bottom branch, with the bottom-of-layer
                        // distance. Example: width 0.2 in current-layer mode gives 0.1, and a
                        // tangent of 0.5 gives a shift of 0.05.
                        double distanceFromFrameHostExternalSideToMeBottomOfThisFrameLayer =
                            GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer();
                        for (int i = 0; i < frameHostProfileCurveModel.TopCurves.Count; i++)
                        {
                            if (!sideCutOutProfileProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[i]))
                            {
                                var curve = frameHostProfileCurveModel.TopCurves[i];
                                var curveCurrentVector = curve.GetVectorOfCurve();

                                if (!curveCurrentVector.IsVectorsEqualAnySide(FramesVectors.LeftToRight))
                                {
                                    double hor = distanceFromFrameHostExternalSideToMeBottomOfThisFrameLayer
                                                 * Math.Tan(BeamCreator.GetAnglePerpendicularyWithGround(
                                                     this.Frame.CommonWallFrameInfo.FrameV, curveCurrentVector));
                                    XYZ shiftDirection = curveCurrentVector.CrossProduct(DatumPlane.Normal);

                                    frameHostProfileCurveModel.TopCurves[i] = curve.CreateTransformed(
                                        Transform.CreateTranslation(shiftDirection * hor));
                                }
                            }
                        }
                        CloseLines(frameHostProfileCurveModel.TopCurves,
                            areCurvesConnectedInital11);
                    }
                }
            }
            catch
            {
            }

            try
            { 
                // Shifting moves the first and last plate curves off the side curves, so those
                // corners are re-intersected. Where a side is missing, top and bottom are closed
                // directly.
                if ((bottomtransformation | toptransformation))
                {
                    // First side curves. A list without curves gives null, and the else branch
                    // then closes top and bottom directly.
                    var leftCurve = frameHostProfileCurveModel.LeftSideCurves.FirstOrDefault();
                    var rightCurve = frameHostProfileCurveModel.RightSideCurves.FirstOrDefault();
                    if (leftCurve != null)
                    {
                        // The side curve is oriented bottom-to-top so the flags passed to
                        // CloseTwoLines refer to the right end.
                        if (
                            !VectorUtils.IsVectorsEqual(leftCurve.GetVectorOfCurve(), DatumPlane.BottomToTop)
                        )
                        {
                            leftCurve = leftCurve.ReverseCurve();
                        }

                        if (toptransformation)
                        {
                            var topCurve = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                            if (topCurve != null)
                            {
                                Line l, t;

                                // With both flags false, the side keeps its start and runs up to
                                // the corner, and the top keeps its end from the corner on.
                                CloseTwoLines(leftCurve, topCurve, out l, out t, false,
                                    false);
                                if (l != null && t != null)
                                {
                                   
                                    // The replacements are only written when both new lines are
                                    // valid. A degenerate corner keeps the old curves.
                                    frameHostProfileCurveModel.LeftSideCurves[0] = l;
                                    frameHostProfileCurveModel.TopCurves[0] = t;
                                }
                            }
                        }

                        if (bottomtransformation)
                        {
                            var bottomCurve = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
                            if (bottomCurve != null)
                            {
                                Line l, t;

                                // With firstOnRight true, the side runs from the corner to its
                                // original end, and the bottom keeps its end from the corner on.
                                CloseTwoLines(leftCurve, bottomCurve, out l, out t, false,
                                    true);
                                if (l != null && t != null)
                                {
                                    frameHostProfileCurveModel.LeftSideCurves[0] = l;
                                    frameHostProfileCurveModel.BottomCurves[0] = t;
                                }
                            }
                        }
                    }
                    else
                    {
                        var topCurve = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                        var bottomCurve = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
                        if (bottomCurve != null && topCurve != null)
                        {
                            Line l, t;

                            // Without a left side, the first top and bottom curves each run from
                            // their common point to their own ends.
                            CloseTwoLines(topCurve, bottomCurve, out l, out t, false,
                                true);
                            if (l != null && t != null)
                            {
                                frameHostProfileCurveModel.TopCurves[0] = l;
                                frameHostProfileCurveModel.BottomCurves[0] = t;
                            }
                        }
                    }

                    if (rightCurve != null)
                    {
                        if (
                           !VectorUtils.IsVectorsEqual(rightCurve.GetVectorOfCurve(), DatumPlane.BottomToTop)
                        )
                        {
                            rightCurve = rightCurve.ReverseCurve();
                        }

                        if (toptransformation)
                        {
                            var topCurve = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                            if (topCurve != null)
                            {
                                Line l, t;

                                // With onRight true, the right side runs from its start to the
                                // corner, and the last top curve from its start to the corner.
                                CloseTwoLines(rightCurve, topCurve, out l, out t,
                                    true, false);
                                if (l != null && t != null)
                                {
                                    frameHostProfileCurveModel.RightSideCurves[0] = l;
                                    frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] = t;
                                }
                            }

                        }

                        if (bottomtransformation)
                        {
                            var bottomCurve = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
                            if (bottomCurve != null)
                            {
                                Line l, t;
                                // With both flags true, the right side runs from the corner to its
                                // end, and the last bottom curve from its start to the corner.
                                CloseTwoLines(rightCurve, bottomCurve, out l, out t,
                                   true, true);
                                if (l != null && t != null)
                                {
                                    frameHostProfileCurveModel.RightSideCurves[0] = l;
                                    frameHostProfileCurveModel.BottomCurves[
                                        frameHostProfileCurveModel.BottomCurves.Count - 1] = t;
                                }
                            }
                        }
                    }
                    else
                    {
                        var topCurve = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                        var bottomCurve = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
                        if (bottomCurve != null && topCurve != null)
                        {
                            Line l, t;

                            // The last top and bottom curves each run from their start to their
                            // common point.
                            CloseTwoLines(topCurve, bottomCurve, out l, out t , true,
                                false);
                            if (l != null && t != null)
                            {
                                frameHostProfileCurveModel.TopCurves[
                                    frameHostProfileCurveModel.TopCurves.Count - 1] = l;
                                frameHostProfileCurveModel.BottomCurves[
                                    frameHostProfileCurveModel.BottomCurves.Count - 1] = t;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer()
        {
            if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
            {
                // In current-layer profile mode the profile already lies on this layer, so the
                // centre distance is 0 and the top and bottom distances are half the layer width.
                return 0;
            }
            else
            {
                return Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
            }
        }

        private double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer()
        {
            if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
            {
                // Negative half width, toward the external side. Example: a width of 0.2 gives
                // -0.1.
                return -Frame.GetCurrentLayerWidth()/2;
            }
            else
            {
                return Frame.GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FrameHost);
            }
         
        }

        private double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer()
        {
            if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
            {
                // Positive half width, the mirror of the top distance. Example: a width of 0.2
                // gives 0.1.
                return Frame.GetCurrentLayerWidth() / 2;
            }
            else
            {
                return Frame.GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FrameHost);
            }
        }


        /// <summary>
        /// Each consecutive pair that was joined is trimmed or extended to the intersection of its
        /// unbound lines. Pairs that were not joined go back to their original vertical end planes.
        /// </summary>
        public static void CloseLines(List<Curve> list,
            List<ProfileCurvesJoins> areConnected )
        {
            //for closing not perpendicular joins
            try
            {
                for (int i = 0; i < list.Count - 1; i++)
                {
                    // Example: (0,0)-(2,0) and (3,1)-(3,4) meet at (3,0), so the pair becomes
                    // (0,0)-(3,0) and (3,0)-(3,4).
                    XYZ intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(
                        CurveUtils.MakeUnbound(list[i]), 
                        CurveUtils.MakeUnbound(list[i + 1]) 
                        
                        );
                    if (intersectionPoint != null)
                    {
                        bool thisAndNextConnnects = true;
                        // A pair with no recorded join entry is treated as connected.
                        if (areConnected != null && areConnected.Count - 1 >= i)
                        {
                            thisAndNextConnnects = areConnected[i].IsThisAndNextConnected;
                        }

                        if (thisAndNextConnnects)
                        {
                            // The first line keeps its start and the second keeps its end. Both
                            // now meet at the shared point.
                            Line l = LineUtils.NewLineBound(
                                list[i].GetEndPoint(0),
                                intersectionPoint
                            );
                            Line l1 = LineUtils.NewLineBound(
                                intersectionPoint,
                                list[i + 1].GetEndPoint(1)
                            );

                            // NewLineBound yields null for a zero-length result. The other end
                            // point is used instead, keeping a valid line when a curve is
                            // reversed.
                            if (l == null)
                            {
                                l = LineUtils.NewLineBound(
                                    list[i].GetEndPoint(1),
                                    intersectionPoint
                                );
                            }
                            if (l1 == null)
                            {
                                l1 = LineUtils.NewLineBound(
                                    intersectionPoint,
                                    list[i + 1].GetEndPoint(0)
                                    
                                );
                            }

                            list[i] = l;
                            list[i + 1] = l1;
                        }
                        else
                        {
                            // A pair recorded as not joined goes back to its own end planes
                            // instead of meeting at the intersection.
                            if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null)
                            {
                                list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line,
                                    areConnected[i].OriginalEndPointVerticalPlane, 1, false);
                            }

                            if ( !areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null)
                            {
                                list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line,
                                    areConnected[i].OriginalStartPointVerticalPlane, 0, false);
                            }
                        }
                    }else if (areConnected != null && areConnected.Count - 1 >= i && !areConnected[i].IsThisAndNextConnected)
                    {
                        // Parallel pairs without an intersection are trimmed to their planes only
                        // when a join entry says they are not joined.
                        if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null)
                        {
                            list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line,
                                areConnected[i].OriginalEndPointVerticalPlane, 1, false);
                        }

                        if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null)
                        {
                            list[i] = LineUtils.TrimExtendLineEndPointToPlane(list[i] as Line,
                                areConnected[i].OriginalStartPointVerticalPlane, 0, false);
                        }
                    }
                }
                
                // The first and last curves have no neighbour on their outer side. They are
                // trimmed to their original planes, the last first, and with a single curve only
                // once.
                if (areConnected != null && areConnected.Any() && list.Any())
                {
                    // Example: a single curve gives lastIndex 0 and is closed once. Two curves
                    // close index 1 first, then index 0.
                    int lastIndex = list.Count - 1;


                    CloseToPlanes(list, areConnected, lastIndex);

                    if (lastIndex != 0)
                    {
                        CloseToPlanes(list, areConnected, 0);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Index is checked against the join list, so curves beyond it are left unchanged.
        /// </summary>
        private static void CloseToPlanes(List<Curve> list, List<ProfileCurvesJoins> areConnected, int lastIndex)
        {
            // lastIndex is whichever index the caller passes, 0 or the last one. The start plane
            // is applied before the end plane.
            if (areConnected.Count - 1 >= lastIndex)
            {
                if (!areConnected[lastIndex].IsThisAndPreviousConnected && areConnected[lastIndex].OriginalStartPointVerticalPlane != null)
                {
                    list[lastIndex] = LineUtils.TrimExtendLineEndPointToPlane(list[lastIndex] as Line,
                        areConnected[lastIndex].OriginalStartPointVerticalPlane, 0, false);
                }

                if (!areConnected[lastIndex].IsThisAndNextConnected && areConnected[lastIndex].OriginalEndPointVerticalPlane != null)
                {
                    list[lastIndex] = LineUtils.TrimExtendLineEndPointToPlane(list[lastIndex] as Line,
                        areConnected[lastIndex].OriginalEndPointVerticalPlane, 1, false);
                }
            }
        }

        /// <summary>
        /// Both curves are trimmed to their common intersection. firstOnRight keeps c's end instead
        /// of its start, and onRight keeps c1's start instead of its end.
        /// </summary>
        public static void CloseTwoLines(
            Curve c,
            Curve c1, out Line l, out Line l1, bool onRight = false, bool firstOnRight = false)
        {
            l = null;
            l1 = null;
            try
            {
                // If the lines are parallel or a curve is null, both outputs stay null and callers
                // keep their old curves.
                if (c != null && c1 != null)
                {
                    // The unbound forms are intersected, so the corner can lie beyond either
                    // curve's ends.
                    XYZ intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(
                        CurveUtils.MakeUnbound(c), 
                        CurveUtils.MakeUnbound(c1) 
                    );

                    if (intersectionPoint != null)
                    {
                        if (firstOnRight)
                        {
                            // Example: c from (0,0) to (0,3) and c1 from (-1,2) to (4,2) meet at
                            // (0,2). With both flags false, l is (0,0)-(0,2) and l1 is
                            // (0,2)-(4,2).
                            l = LineUtils.NewLineBound(intersectionPoint, c.GetEndPoint(1));
                        }
                        else
                        {
                            l = LineUtils.NewLineBound(c.GetEndPoint(0), intersectionPoint);
                        }

                        if (onRight)
                        {
                            l1 = LineUtils.NewLineBound(c1.GetEndPoint(0), intersectionPoint);
                        }
                        else
                        {
                            l1 = LineUtils.NewLineBound(intersectionPoint, c1.GetEndPoint(1));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public bool IsProfileRecalculationRequred(ProfileCurveModel frameHostProfileCurveModel)
        {

            // The offset and rotation checks run first. The host type is consulted only when they
            // find nothing.
            bool result = IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
                frameHostProfileCurveModel);
            // Hosts with a non-zero type always need recalculation, because the profile must be
            // moved onto the datum plane.
            if (!result && (int)GLOBAL_STATE.FRAME_HOST_TYPE != 0)
            {
                return true;
            }

            return result;
        }

        public bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
            ProfileCurveModel frameHostProfileCurveModel)
        {
            // Passes this manager's frame to the static check.
            return IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
                frameHostProfileCurveModel, Frame);
        }

        public static bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
            ProfileCurveModel frameHostProfileCurveModel, TotalFrame frame)
        {
           
            // The rotation check runs only when the offset check finds nothing.
            bool result = IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(frameHostProfileCurveModel, frame);
            if (result == false)
            {
                result = IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(frame);
            }
            return result;
        }

        private static bool IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(TotalFrame frame)
        {
            bool tr = frame.IsTopRotateBySlope();
            bool br = frame.IsBottomRotateBySlope();
            // Recalculation is needed when either the top or the bottom is not rotated by slope.
            bool result = !tr || !br;
            return result;
        }

        private static bool IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(ProfileCurveModel frameHostProfileCurveModel,
            TotalFrame frame)
        {
            bool result = false;
           
            try
            {
                // Offset differences only count when sloped top offsets are enabled and the
                // horizontal and sloped offsets differ.
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableTopSlopedOffset)
                {
                    try
                    {
                        // Bottom curves are examined only when the horizontal and sloped bottom
                        // offsets differ.
                        if (!frame.GetBottomOffset(false).IsDoublesEqual(frame.GetBottomSlopedOffset()))
                        {
                            // Each curve maps to whether it runs along LeftToRight, so Distinct
                            // leaves one or two values. Example: a flat curve and a sloped curve
                            // give two values, so recalculation is needed.
                            var bottomCurvesDir = frameHostProfileCurveModel.BottomCurves.Select(x => x.GetVectorOfCurve()
                                .IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct();
                            // Mixing horizontal and non-horizontal curves on one side requires
                            // recalculation. For host type 0, any non-horizontal curve is enough.
                            if (bottomCurvesDir.Count() > 1)
                            {
                                result = true;
                            }

                            if ((int) GLOBAL_STATE.FRAME_HOST_TYPE == 0 && !result)
                            {
                                // Example: host type 0 with one sloped curve gives a single
                                // distinct value, yet Any finds the sloped curve and the result is
                                // true.
                                result = frameHostProfileCurveModel.BottomCurves.Any(x =>
                                    !x.GetVectorOfCurve()
                                        .IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
                            }
                        }

                        // Top curves are checked the same way. A true result from the bottom check
                        // already stands.
                        if (!frame.GetTopOffset(false).IsDoublesEqual(frame.GetTopSlopedOffset()))
                        {
                            var topCurvesDir = frameHostProfileCurveModel.TopCurves.Select(x => x.GetVectorOfCurve()
                                .IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct();
                            if (topCurvesDir.Count() > 1)
                            {
                                result = true;
                            }

                            if ((int) GLOBAL_STATE.FRAME_HOST_TYPE == 0 && !result)
                            {
                                result = frameHostProfileCurveModel.TopCurves.Any(x =>
                                    !x.GetVectorOfCurve()
                                        .IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

             
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Static and shared by all managers. When false, current-layer profile mode skips the
        /// offset fix and leaves the snapshot property unset.
        /// </summary>
        public static bool AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile = true;

        #endregion private methods
    }
}
