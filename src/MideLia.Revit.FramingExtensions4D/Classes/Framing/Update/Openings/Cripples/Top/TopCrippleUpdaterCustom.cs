/*
 * Creates and updates the top cripple studs that stand above an opening's header.
 * CreateUpdateTopCripples either deletes the opening's top cripples when they are not allowed, or
 * builds placement data, optionally realigns, and calls CreateUpdateTopCrippleBySide. That method
 * first syncs the manager's left segments with the calculated ones. For each unlocked segment it
 * then resolves an insert line from the header upward and places one beam per item of the
 * connection block, reusing, creating or removing family instances. The base insert lines are
 * returned, and the caller appends them to a shared list used for bottom cripple alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingElementPlacer.Elements.Openings.Frames.Custom.Modes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using FramingBeam = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam;
using Line = Autodesk.Revit.DB.Line;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
	public class TopCrippleUpdaterCustom : ITopCrippleUpdater {
		private WallFramingManager _frameManager;
		private readonly TotalFrame _frame;
		private readonly Document _doc;
		private readonly Level _frameHostLevel;
		private readonly FramingHost _frameHost;
		/// <summary>
		/// Connection block whose analyzed items each yield one beam per segment. It starts as the
		/// frame's default vertical stud block and may be replaced by a trimmer-typed copy in the
		/// constructor.
		/// </summary>
		private readonly CustomConnectionBase _block;
		private readonly string _openingUid;
		private readonly double _topOffset;
		private readonly List<VerticalFrameSegment> _verticalSegments;
		private readonly bool _useVerticalSegments;
		/// <summary>
		/// Built once in the constructor and queried by GetInsertLine. CreateUpdateTopCrippleBySide
		/// builds a separate provider for each segment's base line.
		/// </summary>
		private readonly TopCrippleInsertLineProvider _topCrippleLineProvider;
		
		private Action<FamilyInstance, FramingBeam> _customRotate;
		private readonly SharedSegmentAndHeader _openingHeader;
		private readonly OpeningOverlayManager _overlayManagerSingleton;
		protected readonly CrippleStudManager _topCrippleStudsManager;
		private readonly DataClasses.Opening.FrameOpening _fOpening;
		protected readonly Classes.Intersect.IProfileIntersectionProvider _intersectManager;
		/// <summary>
		/// List supplied by the caller; CreateUpdateTopCrippleStuds appends to it the base insert
		/// line of every processed segment.
		/// </summary>
		protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;
		private readonly RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;

		/// <summary>
		/// Replaces the line's InsertLine with the slope-and-side recalculation for the given Y
		/// shift and joined profile segments, then returns the same object it was given.
		/// </summary>
		protected CrippleInsertLineData ReCalculateYTranslatedLine(CrippleInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment) {
			line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment, joinsToBottomSegment);
			return line;
		}
		

		public TopCrippleUpdaterCustom(WallFramingManager frameManager, OpeningOverlayManager overlayManagerSingleton, DataClasses.Opening.FrameOpening fOpening, Classes.Intersect.IProfileIntersectionProvider intersectManager, SharedSegmentAndHeader openingHeader,
			CrippleStudManager topCrippleStudsManager, string openingUid, double topOffset, List<VerticalFrameSegment> verticalSegments = null,
			bool useVerticalSegments = false, List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign = null, SerializedTypeByDepth topBottomTrimmerSymbol=null) {

			_frameManager = frameManager;
			_frame = _frameManager.Frame;
			_frameHost = _frameManager.FrameHost;
			_frameHostLevel = _frameManager.FrameHostLevel;
			_doc = _frameHost.Document;
			_topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);
			TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
			_openingUid = openingUid;
			_topOffset = topOffset;
			_verticalSegments = verticalSegments;
			_useVerticalSegments = useVerticalSegments;
			_openingHeader = openingHeader;
			_overlayManagerSingleton = overlayManagerSingleton;
			_fOpening = fOpening;
			_topCrippleStudsManager = topCrippleStudsManager;
			_intersectManager = intersectManager;
			_topCrippleLineProvider = GetLineProvider(_openingUid, _topOffset);
			_block = _frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block;
			
			// The block is replaced only when the manager asks for trimmer families; otherwise the
			// default block is used unchanged.
			if (_topCrippleStudsManager.UseTrimmerFamilyForTopCripples) {
				 _block=SetTrimmerTypesForStudBlock(_block, topBottomTrimmerSymbol);
			}
		}

		/// <summary>
		/// Returns a deep copy of the block made by XML serialization, with every item's type
		/// definition set to a new SerializedTypeByDepth built from the trimmer type, so the
		/// frame's default block is left unmodified. The original block is returned when the
		/// trimmer type is null, when it yields no symbol for the current layer width, or when any
		/// step throws.
		/// </summary>
		private CustomConnectionBase SetTrimmerTypesForStudBlock(CustomConnectionBase block, SerializedTypeByDepth topBottomTrimmerType) {
			try {
				FamilySymbol symbol=topBottomTrimmerType?.GetSymbol(_doc, _frame.GetCurrentLayerWidth());
				if (symbol!=null) {
					CustomConnectionBase newblock = MideLia.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(block);
					newblock.Definition.Items.ForEachExt(x => x.TypeDefinition = new SerializedTypeByDepth(topBottomTrimmerType));
					return newblock;
				}
				
			}
			catch {
				
			}

			return block;
		}

		public virtual List<VerticalFrameSegment> CreateUpdateTopCrippleBySide(CripplePlacementData placementData) {
			var topCrippleLineProvider = GetLineProvider(_openingUid, _topOffset);
			CrippleSegmentSyncWithNeeded sync = new CrippleSegmentSyncWithNeeded(_topCrippleStudsManager,
				new TopCrippleSegmentsCalculator(_frame, topCrippleLineProvider, _useVerticalSegments, _verticalSegments), _doc);
			// The sync runs first so that LeftStuds.Segments holds the calculated number of
			// segments before the loop below reads it.
			sync.Sync(placementData);

			if (CrippleUpdaterBase.IsSideProfileOpeningSideCrippleTogetherWithMainCripples(_fOpening)) {
				VerticalFrameSegment rightStud = _topCrippleStudsManager.GetRightSegment();
				// For side-profile openings whose side cripple is placed together with the main
				// cripples, the right segment receives one empty framing beam if it has none.
				if (!rightStud.ProfileCurve.FramingBeamsMngr.FramingBeams.Any()) {
					rightStud.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
				}
			}

			List<VerticalFrameSegment> segments = new List<VerticalFrameSegment>();
			// Any exception stops the loop, and the lines collected so far are returned.
			try {
				_topCrippleStudsManager.Length = placementData.Length;
				foreach (VerticalFrameSegment segment in _topCrippleStudsManager.LeftStuds.Segments) {
					if (segment?.ProfileCurve != null) {
						if (segment.ProfileCurve.IsAnyBeamLocked(_doc)) {
							// A segment with a locked beam is left as it is; the later segments
							// are still placed.
							continue;
						}
						
						segment.TopUID = "";
						// The segment always hangs from the header's top segment. Its top UID is
						// cleared and is set again only if the line provider reports one.
						segment.BottomUID = _openingHeader.Header.TopSegment.UID; 
						XYZ originalPosition = segment.ProfileCurve.GetStartPoint();
						// GetTopCrippleInsertLineData takes the position by ref, so this copy
						// keeps the unmodified start point for the per-item translations below.
						var originalStartPointOnOpeningProfile = originalPosition;
						var insertLine = topCrippleLineProvider.GetTopCrippleInsertLineData(ref originalPosition);
						
						if (insertLine.TopUID != null) {
							segment.TopUID = insertLine.TopUID;
						}
						
						var line = insertLine;
						int atIndex = 0;
						

						// This is called with the block's total beam count before the item loop
						// indexes FramingBeams by atIndex.
						UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
						//перебор всех бимов
						foreach (var item in GetItemsToPlace(_doc)) {
							var fBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[atIndex];
							fBeam.RemoveSetting("SideCutOutCripple");

							var existingBeam = fBeam.GetBeam(_doc) as FamilyInstance;
							// A beam deleted by its delete setting, or an existing beam that is
							// locked, is left as it is.
							if (DeleteStudService.DeleteStudIfHasDeleteSetting(fBeam, _doc, segment.ProfileCurve, true)) {
							} else if (BeamCreator.IsBeamLocked(existingBeam)) {
							} else {
								// Each item is first shifted along the wall by its offset from the
								// block origin. The Y offset is applied only after the top and
								// bottom joins have been resolved.
								Transform translation = Transform.CreateTranslation(item.TranslationFromZeroXAxis);

								var insertLineTranslated = (CrippleInsertLineData) line.Transform(translation);

								insertLineTranslated.InsertLine = MoveStudService.MoveStudLineIfHasSettings(insertLineTranslated.InsertLine, fBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);

							
								XYZ originalStartPointOnOpeningProfileMoved = translation.OfPoint(originalStartPointOnOpeningProfile);

								ProfileSegment joinsToTopSegment, joinsToBottomSegment;
								// The line is resolved again at the shifted start point, so each
								// item meets the header and top profile at its own position. A
								// null result removes the beam at this index.
								insertLineTranslated = (CrippleInsertLineData) GetInsertLine(segment, insertLineTranslated, originalStartPointOnOpeningProfileMoved, out joinsToTopSegment, out joinsToBottomSegment);
								if (insertLineTranslated == null) {
									fBeam?.RemoveAll(_doc);
									atIndex++;
								} else {
									// The join targets come from the line resolved at the shifted
									// start point, before the Y shift is applied.
									fBeam.JoinstoOnEnd = insertLineTranslated.TopIntersectCustom;
									fBeam.JoinstoOnStart = insertLineTranslated.JoinsOnStart;
									

									//move to Y
									insertLineTranslated = (CrippleInsertLineData)insertLineTranslated.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));

									//re-calculate inclination by side
									insertLineTranslated = ReCalculateYTranslatedLine(insertLineTranslated, item.TranslationFromXAxisToYAxis, joinsToTopSegment, joinsToBottomSegment);

									if (IsAllowedToPlace(insertLineTranslated, item.Symbol.Symbol) && IsCutLengthValid(segment, insertLineTranslated)) {
										// An existing instance is moved onto the new line.
										// Otherwise a new instance is created and wrapped in a
										// FramingBeam built from the old entry, which replaces the
										// entry at atIndex.
										if (existingBeam != null) {
											UtilsWallPlus.AssignLocationCurve(existingBeam, insertLineTranslated.InsertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr,
												_frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
										} else {
											existingBeam = CreateBeam(item, insertLineTranslated);
											segment.ProfileCurve.FramingBeamsMngr.FramingBeams[atIndex] = new FramingBeam(existingBeam, fBeam);
										}

										if (existingBeam != null) {
											UpdateParameters(existingBeam, item, segment, joinsToTopSegment, joinsToBottomSegment, fBeam);
										}
									} else {
										fBeam?.RemoveAll(_doc);
									}
									
									atIndex++;

									if (existingBeam != null) {
										// The beam is registered with the same overlay manager
										// that IsAllowedToPlace consults, under TopCrippleStud and
										// this opening's UID.
										_overlayManagerSingleton.Add(existingBeam, Mark.StudType.TopCrippleStud, _openingUid, segment.TMP_TAG);
									}
								}

							}
						}

						// The base line, before any item offset, is returned even when every beam
						// of the segment was removed; skipped locked segments add nothing.
						segments.Add(new VerticalFrameSegment(line.InsertLine, 0, FrameSide.Undefined));
					 
					 
						CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _block);
					}
				}
			}
			catch {
			}

			return segments;
		}

		/// <summary>
		/// Applies the common stud parameters first, then the top slope and flange taken from the
		/// opening header. Nothing happens when the beam is null.
		/// </summary>
		public void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb) {
			if (beam != null) {
					StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb, false);
					OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(_openingHeader, beam, fb, _frame, true);
			}
		}

		public TopCrippleInsertLineProvider GetLineProvider(string openingUid, double topOffset) {
			TopCrippleInsertLineProvider lineProvider = new TopCrippleInsertLineProvider(_frame, _doc, _openingHeader, _overlayManagerSingleton, _intersectManager, openingUid, _fOpening,
				topOffset);
			return lineProvider;
		}
		/// <summary>
		/// Queries the constructor's line provider at the given start point, then looks up the
		/// frame's top and bottom profile segments using the UIDs on the result.
		/// </summary>
		public IInsertLineData GetInsertLine(VerticalFrameSegment segment, IInsertLineData line, XYZ originalStartPointOnOpeningProfile, out ProfileSegment joinsToTopSegment,
			out ProfileSegment joinsToBottomSegment) {
			XYZ originalPosition = originalStartPointOnOpeningProfile;
			var insertLineTranslated = _topCrippleLineProvider.GetTopCrippleInsertLineData(ref originalPosition);
			joinsToTopSegment = _frameManager.Frame.SearchTopProfileSegment(insertLineTranslated.TopUID);
			joinsToBottomSegment = _frameManager.Frame.SearchBottomProfileSegment(insertLineTranslated.BottomUID);

			return insertLineTranslated;
		}

		/// <summary>
		/// Analyzes the block at the origin using the host's left-to-right and normal directions
		/// with a zero Z normal. Each returned item carries its symbol and its offsets from the
		/// block origin along X and toward Y.
		/// </summary>
		public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc) {
			XYZ planePoint = XYZ.Zero;
			double znormal = 0;


			CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc);

			var items = analyzer.AnalyzeT(planePoint, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal, _frameHost.Fv.Normal, znormal);

			return items;
		}

		public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine) {
			var beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _frameHostLevel, insertLine.InsertLine, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value,
				false, _openingUid);

			return beam;
		}

		/// <summary>
		/// A line qualifies only if it points bottom to top, the header exists and the overlay
		/// manager accepts it. If HeaderExists throws, the header counts as existing. Because &amp;
		/// binds tighter than &amp;&amp;, CanAddElement runs only when both earlier conditions
		/// hold.
		/// </summary>
		public bool IsAllowedToPlace(CrippleInsertLineData insertLine, FamilySymbol fs) {
			bool headerExists = true;
			try {
				headerExists = _openingHeader.Header.HeaderExists(_doc);
			}
			catch {
			}
			return insertLine.InsertLine.Direction.IsAlmostEqualTo(_frame.CommonWallFrameInfo.FrameV.BottomToTop) &
			       headerExists &&
			       _overlayManagerSingleton.CanAddElement(insertLine.InsertLine, fs, insertLine.TopIntersectCustom, Mark.StudType.TopCrippleStud, _openingUid, _frame.Get180());
		}

		/// <summary>
		/// Half of each flange is taken off the line length. Example: a 2.0 line with a top flange
		/// of 0.1 and a bottom flange of 0.2 gives 2.0 - 0.05 - 0.1 = 1.85, which must strictly
		/// exceed the TopCrippleStud minimal distance.
		/// </summary>
		public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, CrippleInsertLineData insertLine) {
			double cutLength = insertLine.InsertLine.GetLength() - insertLine.TopFlange / 2 - insertLine.BottomFlange / 2;
			return cutLength > _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(Mark.StudType.TopCrippleStud);
		}
		
		public void CreateUpdateTopCripples(bool headerFrameExists) { //Top
			// When OpeningUpdater.IsTopCripplesAllowed rejects the opening, the elements of its
			// top cripple manager are deleted and nothing is placed.
			if (!OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists)) {
				// в случае, если не создано header, то нужно удалять топ криппли
				FramingServices.FrameDeleter.Delete(_fOpening.TopCrippleStudsManager, _doc);
				return;
			}
			CreateUpdateTopCrippleStuds();
		}

		private void CreateUpdateTopCrippleStuds() {
			try {
				if (_fOpening?.TopCrippleStudsManager != null) {
					CrippleStudManager topCrippleStudsManager = _fOpening.TopCrippleStudsManager;
					// If there is an opening above, diagonal placing is turned off before the
					// placement data is built.
					if (_overlayManagerSingleton.IsAnyOpeningAbove(_fOpening)) {
						topCrippleStudsManager.DiagonalPlacingCripple = false;
					}

					double placementDataLength = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
					CripplePlacementData placementData = topCrippleStudsManager.GetCripplePlacementData(placementDataLength, _frame, _doc, _fOpening, false);

					//Top cripples allignment to studs
					if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value) {
						List<VerticalFrameSegment> topCripples = CreateUpdateTopCrippleBySide(placementData);
						TopCripplesFroBottomCrippleAlign.AddRange(topCripples);
					} else {
						if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud) {
							OpeningCripplesFreeAlligner alligner = new OpeningCripplesFreeAlligner(_frame, _doc);
							alligner.Allign(topCrippleStudsManager, _fOpening);
							// Placement data is rebuilt after alignment because the aligner works
							// on the same manager the data is built from.
							placementData = topCrippleStudsManager.GetCripplePlacementData(placementDataLength, _frame, _doc, _fOpening, false);
						} else {
							// When neither alignment option is set, offset-from-start spacing is
							// switched to centered before placing.
							if (topCrippleStudsManager.SpacingType == CrippleSpacingType.OffsetFromStart) {
								topCrippleStudsManager.SpacingType = CrippleSpacingType.Centered;
							}
						}
						List<VerticalFrameSegment> topCripples = CreateUpdateTopCrippleBySide(placementData);
						TopCripplesFroBottomCrippleAlign.AddRange(topCripples);
					}
				}
			}
			catch {
			}
		}

	}
}
