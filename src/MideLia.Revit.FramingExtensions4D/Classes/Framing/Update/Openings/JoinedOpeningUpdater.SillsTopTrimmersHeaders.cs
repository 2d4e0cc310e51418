/*
 * Builds and updates the shared sills, top trimmers and headers of a joined opening, where several
 * openings share one bottom or top segment. Sill and header pools are first recomputed by the
 * calculation model. They are then reconciled with the pools already stored on the joined opening,
 * by index, so that existing framing objects and their beams are reused, surplus trailing entries
 * lose their beams, and missing entries are appended. The header pool must be settled before top
 * trimmers are built, because two top trimmer managers are kept per header segment. Diagonal brace
 * headers read that stored pool too. The long-running steps check the progress bar and return true
 * when the user cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public partial class JoinedOpeningUpdater : InBetweenBase
{
	/// <summary>
	/// Settings for each segment come from the biggest opening among those that share it. When the
	/// joined opening already holds a non-empty sill pool, that pool is returned instead of the
	/// fresh one, after the fresh geometry and settings are copied into it.
	/// </summary>
	private SharedSills GetNewOrUpdatedSharedSills(JoinedFrameOpening jOpening)
	{
		SharedSegmentDatabase sharedSegmentDatabase = _calculationModel.CalculateSillPool(_doc);
		SharedSills sharedSills = new SharedSills();
		foreach (SharedOpeningSegmentWithInBetweens item in sharedSegmentDatabase.SharedSegments)
		{
			FrameOpening frameOpening = jOpening.FindBiggestOpening(item.SharedSegment.SharedBetween);
			DefaultOpeningFrameInfoBase openingSettings = frameOpening.OpeningSettings;
			sharedSills.AddSharedSegment(item, null, openingSettings, _doc, _frameVectors, _coreLayerWidth);
		}

		// Reconciliation is by position. If 3 sills are stored and 2 are computed, the beams of
		// entry 2 are deleted and one entry is removed. If 1 is stored and 3 are computed,
		// computed entries 1 and 2 are appended.
		if (jOpening.SillPool != null && jOpening.SillPool.SharedSegments.Any())
		{
			if (jOpening.SillPool.SharedSegments.Count != sharedSills.SharedSegments.Count)
			{
				if (jOpening.SillPool.SharedSegments.Count > sharedSills.SharedSegments.Count)
				{
					int index = sharedSills.SharedSegments.Count;
					int count = jOpening.SillPool.SharedSegments.Count - sharedSills.SharedSegments.Count;
					for (int i = index; i < jOpening.SillPool.SharedSegments.Count; i++)
					{
						// Beams are deleted before the entries are removed from the list, because
						// after RemoveRange nothing in the pool refers to those beams.
						DocumentUtils.DeleteElements(jOpening.SillPool.SharedSegments[i].Sill.GetAllBeams(_doc, true), _doc);
					}
					jOpening.SillPool.SharedSegments.RemoveRange(index, count);
				}
				else
				{
					int index2 = jOpening.SillPool.SharedSegments.Count;
					int count2 = sharedSills.SharedSegments.Count - jOpening.SillPool.SharedSegments.Count;
					jOpening.SillPool.SharedSegments.AddRange(sharedSills.SharedSegments.GetRange(index2, count2));
				}
			}
			// Both lists now have the same length, so index j pairs each kept sill with its
			// freshly computed counterpart. The sill's bottom profile curve is reset to the new
			// shared segment line.
			for (int j = 0; j < jOpening.SillPool.SharedSegments.Count; j++)
			{
				jOpening.SillPool.SharedSegments[j].SharedSegment = sharedSills.SharedSegments[j].SharedSegment;
				jOpening.SillPool.SharedSegments[j].Sill.BottomSegment.ProfileCurve.SetCurve(jOpening.SillPool.SharedSegments[j].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
				jOpening.SillPool.SharedSegments[j].Doc = sharedSills.SharedSegments[j].Doc;
				jOpening.SillPool.SharedSegments[j].Fv = sharedSills.SharedSegments[j].Fv;
				jOpening.SillPool.SharedSegments[j].SetSillSettings(sharedSills.SharedSegments[j].SillSettings);
			}

			sharedSills = jOpening.SillPool;
		}

		return sharedSills;
	}

	/// <summary>
	/// Frames one shared sill. If it cannot reach the profile below, its framing is deleted
	/// instead. Any exception is swallowed, so a failing sill leaves the rest of the update
	/// running.
	/// </summary>
	public void CreateUpdateOpeningSill(SharedSegmentAndSill openingSill, string openingUid)
	{
		try
		{
			BottomFrameOpeningSegment bottomSegment = openingSill.Sill.BottomSegment;
			if (bottomSegment?.ProfileCurve != null)
			{
				XYZ vectorToBottom = _frameVectors.BottomToTop.Negate();
				bool flag = IsJoinedSillBottomValid(openingSill, _intersectManager, vectorToBottom);
				if (flag)
				{
					// The connection lengthening is twice the absolute stored value, so a
					// LeftLengthened of -0.1 gives 0.2.
					double lengthen = Math.Abs(openingSill.SharedSegment.LeftLengthened * 2.0);
					double lengthen2 = Math.Abs(openingSill.SharedSegment.RightLengthened * 2.0);
					XYZ startPoint = bottomSegment.ProfileCurve.GetStartPoint();
					XYZ endPoint = bottomSegment.ProfileCurve.GetEndPoint();
					HorOpeningElementConnectionData firstElementConnectionData = new HorOpeningElementConnectionData
					{
						Lengthen = lengthen,
						Connection = openingSill.SharedSegment.LeftConnection
					};
					HorOpeningElementConnectionData secondElementConnectionData = new HorOpeningElementConnectionData
					{
						Lengthen = lengthen2,
						Connection = openingSill.SharedSegment.RightConnection
					};
					// The segment's beams are brought to the total beam count of the custom
					// connection before the framer places them.
					UtilsWallPlus.RemoveAddSegmentFramingBeams(bottomSegment, openingSill.SillSettings.CustomConnection.Definition.GetTotalBeamCount(), _wallFramingManager.FrameHost.Document);
					CustomSillFramer customSillFramer = new CustomSillFramer(_wallFramingManager);
					customSillFramer.CreateUpdateCustomSill(openingSill.SillSettings.CustomConnection, startPoint, vectorToBottom, endPoint, bottomSegment, _frameVectors.BottomToTop, firstElementConnectionData, secondElementConnectionData, openingUid, true);
				}
				else
				{
					FrameDeleter.Delete(openingSill.Sill, _doc);
				}
			}
		}
		catch
		{
			// ignored
		}
	}

	/// <summary>
	/// A missing sill or bottom curve counts as valid. Otherwise the midpoint and both ends of the
	/// bottom curve are tested for whether they can connect to the profile along vectorToBottom.
	/// </summary>
	public static bool IsJoinedSillBottomValid(SharedSegmentAndSill openingSill, ProfileIntersectionProvider intersectManager, XYZ vectorToBottom)
	{
		BottomFrameOpeningSegment bottomSegment = openingSill?.Sill?.BottomSegment;
		if (bottomSegment?.ProfileCurve != null)
		{
			XYZ startPoint = bottomSegment.ProfileCurve.GetStartPoint();
			XYZ endPoint = bottomSegment.ProfileCurve.GetEndPoint();
			bool flag = FrameOpeningUtils.CanPointsConnectToProfileByDirection(intersectManager, PointUtils.GetMiddlePoint(startPoint, endPoint), startPoint, endPoint, vectorToBottom);
			return flag;
		}
		return true;
	}

	/// <summary>
	/// Keeps two top trimmer managers per header segment, at even indexes for the left side and odd
	/// indexes for the right. Existing managers are reused in order and only surplus ones are
	/// deleted. It returns true only when the user cancels; completion and swallowed exceptions
	/// both return false. HeaderPool must already be set.
	/// </summary>
	public bool CreateUpdateTopTrimmers(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols, bool doNotPlaceShorterTopTrimmerInSegmentsJoin)
	{
		try
		{
			if (jOpening.TopTrimmerManagers == null)
			{
				jOpening.TopTrimmerManagers = new List<TopTrimmerStudManagerWithCustomBlock>();
			}
			else
			{
				// With 2 header segments, 4 managers are allowed. If 6 are stored, the beams of
				// managers 4 and 5 are deleted and both are removed.
				int num = jOpening.HeaderPool.SharedSegments.Count * 2;
				if (jOpening.TopTrimmerManagers.Count > num)
				{
					int index = num;
					int count = jOpening.TopTrimmerManagers.Count - index;
					for (int i = index; i < jOpening.TopTrimmerManagers.Count; i++)
					{
						DocumentUtils.DeleteElements(jOpening.TopTrimmerManagers[i].GetAllBeams(_doc, null), _doc);
					}
					jOpening.TopTrimmerManagers.RemoveRange(index, count);
				}
			}
			int num2 = 0;
			foreach (SharedSegmentAndHeader sharedSegment2 in jOpening.HeaderPool.SharedSegments)
			{
				SharedSegmentAndHeader openingHeader = sharedSegment2;
				Line originalHeaderLine = sharedSegment2.SharedSegment.GetOriginalLine(_frameVectors);
				// The left trimmer takes its settings from the first opening in SharedBetween, and
				// the right trimmer takes them from the last.
				FrameOpening frameOpening = jOpening.FindFrameOpening(sharedSegment2.SharedSegment.SharedSegment.SharedBetween.First());
				FrameOpening frameOpening2 = jOpening.FindFrameOpening(sharedSegment2.SharedSegment.SharedSegment.SharedBetween.Last());
				TopTrimmerStudManagerWithCustomBlock topTrimmerStudManagerWithCustomBlock;
				if (jOpening.TopTrimmerManagers.Count > num2)
				{
					topTrimmerStudManagerWithCustomBlock = jOpening.TopTrimmerManagers[num2];
					// When a manager is reused, CreateTopTrimmerManager changes it in place and
					// its return value is discarded.
					CreateTopTrimmerManager(originalHeaderLine, frameOpening.OpeningSettings, left: true, topTrimmerStudManagerWithCustomBlock);
				}
				else
				{
					topTrimmerStudManagerWithCustomBlock = CreateTopTrimmerManager(originalHeaderLine, frameOpening.OpeningSettings, left: true);
					jOpening.TopTrimmerManagers.Add(topTrimmerStudManagerWithCustomBlock);
				}
				num2++;
				topTrimmerStudManagerWithCustomBlock.AttachedToUid = sharedSegment2.Uid;
				TopTrimmerStudManagerWithCustomBlock topTrimmerStudManagerWithCustomBlock2;
				if (jOpening.TopTrimmerManagers.Count > num2)
				{
					topTrimmerStudManagerWithCustomBlock2 = jOpening.TopTrimmerManagers[num2];
					CreateTopTrimmerManager(originalHeaderLine, frameOpening2.OpeningSettings, left: false, topTrimmerStudManagerWithCustomBlock2);
				}
				else
				{
					topTrimmerStudManagerWithCustomBlock2 = CreateTopTrimmerManager(originalHeaderLine, frameOpening2.OpeningSettings, left: false);
					jOpening.TopTrimmerManagers.Add(topTrimmerStudManagerWithCustomBlock2);
				}
				num2++;
				topTrimmerStudManagerWithCustomBlock2.AttachedToUid = sharedSegment2.Uid;
				// The checks read the _jOpening field, not the jOpening parameter. If the segment
				// does not include the most-left opening, the left trimmer's beam count is
				// nullified. Only when the segment does include it is the right side checked
				// against the most-right opening.
				if (PlaceTopTrimmersOnlyOnMostLeftAndRightOpening)
				{
					bool flag = sharedSegment2.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostLeftOpening().OpeningInfo.OpeningUID);
					bool flag2 = sharedSegment2.SharedSegment.SharedSegment.SharedBetween.Contains(_jOpening.GetMostRightOpening().OpeningInfo.OpeningUID);
					if (!flag)
					{
						topTrimmerStudManagerWithCustomBlock.CustomTopTrimmerType.NullifyBeamCount(FrameSide.Left);
					}
					else if (!flag2)
					{
						topTrimmerStudManagerWithCustomBlock2.CustomTopTrimmerType.NullifyBeamCount(FrameSide.Right);
					}
				}
				if (Progress.IsShown && Progress.WasTerminatedByUser)
				{
					return true;
				}
				// Each manager holds its single segment in LeftStuds, so GetLeftSegment is used
				// for both sides. The right trimmer is pushed along the reversed LeftToRight
				// vector and uses the Right custom type.
				new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager).Update(topTrimmerStudManagerWithCustomBlock.GetLeftSegment(), topTrimmerStudManagerWithCustomBlock.CustomTopTrimmerType.Left, _frameVectors.LeftToRight, 0.0, jOpening.OpeningUid, openingHeader);
				if (Progress.IsShown && Progress.WasTerminatedByUser)
				{
					return true;
				}
				new TopTrimmerJoinedOpeningUpdaterCustom(_wallFramingManager, _intersectManager).Update(topTrimmerStudManagerWithCustomBlock2.GetLeftSegment(), topTrimmerStudManagerWithCustomBlock2.CustomTopTrimmerType.Right, _frameVectors.LeftToRight.Negate(), 0.0, jOpening.OpeningUid, openingHeader);
			}
		}
		catch
		{
			// ignored
		}
		return false;
	}

	/// <summary>
	/// Builds a manager with one vertical segment on a temporary line under one end of the header.
	/// The segment's side is the opposite of the stud group side: for a left trimmer the group is
	/// Left and the segment is Right. The symbol always comes from the Left definition of the
	/// custom type.
	/// </summary>
	private TopTrimmerStudManagerWithCustomBlock CreateTopTrimmerManager(Line originalHeaderLine, DefaultOpeningFrameInfoBase topTrimmerSettings, bool left, TopTrimmerStudManagerWithCustomBlock existing = null)
	{
		Line tempTopTrimmerLine = GetTempTopTrimmerLine(originalHeaderLine, left);
		FrameSide frameSide = FrameSide.Left;
		FrameSide side = FrameSide.Right;
		if (!left)
		{
			frameSide = FrameSide.Right;
			side = FrameSide.Left;
		}
		VerticalFrameSegment item = new VerticalFrameSegment(tempTopTrimmerLine, 0, side, topTrimmerSettings.CustomTopTrimmerType.Left.Definition.GetFirstSymbol(_doc, _coreLayerWidth));
		TopTrimmerStudManagerWithCustomBlock topTrimmerStudManagerWithCustomBlock = new TopTrimmerStudManagerWithCustomBlock(0, topTrimmerSettings.CustomTopTrimmerType);
		topTrimmerStudManagerWithCustomBlock.LeftStuds.Segments.Add(item);
		topTrimmerStudManagerWithCustomBlock.LeftStuds.Side = frameSide;
		if (existing != null)
		{
			existing.CustomTopTrimmerType = topTrimmerSettings.CustomTopTrimmerType;
			// Handing the existing beams manager to the new segment lets the beams already placed
			// for this trimmer be updated rather than recreated.
			item.ProfileCurve.FramingBeamsMngr = existing.GetLeftSegment().ProfileCurve.FramingBeamsMngr;
			existing.LeftStuds.Side = frameSide;
			existing.LeftStuds.Segments.Clear();
			existing.LeftStuds.Segments.Add(item);
		}
		return topTrimmerStudManagerWithCustomBlock;
	}

	/// <summary>
	/// Start point 0 of the header line is used for the left trimmer and point 1 for the right. The
	/// line runs from 2.0 internal units below that point, against BottomToTop, up to the point
	/// itself.
	/// </summary>
	private Line GetTempTopTrimmerLine(Line originalHeaderLine, bool left)
	{
		XYZ xYZ = CurveUtils.GetEndPoint(originalHeaderLine, 0);
		if (!left)
		{
			xYZ = CurveUtils.GetEndPoint(originalHeaderLine, 1);
		}
		Line result = LineUtils.NewLineBound(xYZ + _frameVectors.BottomToTop.Negate() * 2.0, xYZ);
		return result;
	}

	/// <summary>
	/// Only configurations with a non-blank name are considered. A WindowToWindow join is
	/// preferred, then any join whose type is not the enum's zero value. Null is returned when
	/// nothing matches or an exception occurs.
	/// </summary>
	private static JoinedBottomTrimmer PickBottomTrimmerSettingsForSillIfToPlaceBottomCripples(IEnumerable<JoinedOpeningConfig> allConfigsInJoin)
	{
		try
		{
			JoinedOpeningConfig joinedOpeningConfig = allConfigsInJoin.Where((JoinedOpeningConfig x) => !string.IsNullOrWhiteSpace(x.ConfigurationName)).FirstOrDefault((JoinedOpeningConfig x) => x.JoinType == OpeningOpeningJoinType.WindowToWindow);
			if (joinedOpeningConfig != null)
			{
				return joinedOpeningConfig.BottomTrimmer;
			}
			JoinedOpeningConfig joinedOpeningConfig2 = allConfigsInJoin.Where((JoinedOpeningConfig x) => !string.IsNullOrWhiteSpace(x.ConfigurationName)).FirstOrDefault((JoinedOpeningConfig x) => x.JoinType != 0);
			if (joinedOpeningConfig2 != null)
			{
				return joinedOpeningConfig2.BottomTrimmer;
			}
		}
		catch
		{
			// ignored
		}
		return null;
	}

	/// <summary>
	/// Sloped header and sill data are set before the update so the trimmer follows them.
	/// isMainRight selects the right custom trimmer type instead of the left one, and the offsets
	/// passed are always a new default OpeningOffsets.
	/// </summary>
	public void UpdateSingleTrimmerLayer(VerticalFrameSegment segment, SingleTrimmerStudManager trimmerLayerManager, SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill, XYZ pushVector, string openingUid, double offset = 0.0, bool rotate90 = false, bool isMainRight = false)
	{
		TrimmerUpdater obj = new TrimmerUpdater(_wallFramingManager, _frameHost, Frame, _frameHostLevel, _intersectManager);
		obj.SetSlopedData(SlopedHeaderSillData.GetSlopedData(openingHeader, openingSill, _frameHost.Fv));
		if (isMainRight)
		{
			obj.CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeRight, trimmerLayerManager, segment, openingHeader, openingSill, pushVector, offset, openingUid, new OpeningOffsets());
		}
		else
		{
			obj.CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeLeft, trimmerLayerManager, segment, openingHeader, openingSill, pushVector, offset, openingUid, new OpeningOffsets());
		}
	}

	/// <summary>
	/// headerStudType only affects how the pool is calculated; each header is framed as
	/// StudType.HeaderStud. If the user cancels, the method returns true before HeaderPool is
	/// assigned.
	/// </summary>
	private bool CreateUpdateOpeningHeader(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols, StudType headerStudType)
	{
		try
		{
			SharedHeaders headers = GetNewOrUpdatedSharedHeaders(jOpening, headerStudType);
			foreach (SharedSegmentAndHeader sharedSegment in headers.SharedSegments)
			{
				CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.HeaderStud, sharedSegment.Header, sharedSegment);
				if (Progress.IsShown && Progress.WasTerminatedByUser)
				{
					return true;
				}
			}
			// Storing the pool here is what later calls to CreateUpdateTopTrimmers and
			// CreateUpdateOpeningHeaderDiagonalBraces read.
			jOpening.HeaderPool = headers;
		}
		catch
		{
			// ignored
		}
		return false;
	}

	/// <summary>
	/// Runs the header framing again, but only for stored headers whose custom connection has a
	/// diagonal brace group item, and only when the calculation model reports a valid top.
	/// </summary>
	private bool CreateUpdateOpeningHeaderDiagonalBraces(JoinedFrameOpening jOpening)
	{
		try
		{
			if (_calculationModel.IsTopValid())
			{
				foreach (SharedSegmentAndHeader sharedSegment in jOpening.HeaderPool.SharedSegments)
				{
					if (!sharedSegment.HeaderSettings.CustomConnection.Definition.Items.Any((CustomJoinItemWithType x) => x.JoinItemDefinition.IsDiagonalBraceGroup))
					{
						continue;
					}
					CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.HeaderStud, sharedSegment.Header, sharedSegment);
					if (Progress.IsShown && Progress.WasTerminatedByUser)
					{
						return true;
					}
				}
			}
		}
		catch
		{
			// ignored
		}
		return false;
	}

	/// <summary>
	/// Header settings come from the joined opening's header configuration for each computed
	/// segment. When a stored pool exists, it is reconciled in place and returned in place of the
	/// fresh pool.
	/// </summary>
	private SharedHeaders GetNewOrUpdatedSharedHeaders(JoinedFrameOpening jOpening, StudType headerStudType)
	{
		SharedSegmentDatabase sharedSegmentDatabase = _calculationModel.CalculateHeaderPool(_doc, headerStudType);
		SharedHeaders sharedHeaders = new SharedHeaders();
		foreach (SharedOpeningSegmentWithInBetweens item in sharedSegmentDatabase.SharedSegments)
		{
			DefaultOpeningFrameInfoBase headerConfiguration = jOpening.GetHeaderConfiguration(item, _frame, _frameHost);
			sharedHeaders.AddSharedSegment(item, null, headerConfiguration, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
		}
		if (jOpening.HeaderPool != null && jOpening.HeaderPool.SharedSegments.Any())
		{
			sharedHeaders = CreateUpdateOpeningHeader(jOpening, jOpening.HeaderPool.SharedSegments, sharedHeaders);
			sharedHeaders = jOpening.HeaderPool;
		}
		return sharedHeaders;
	}

	/// <summary>
	/// sharedSegments is the stored pool's own list, so the resizing and copying below change the
	/// joined opening's header pool directly. With an empty list, the computed headers are returned
	/// unchanged.
	/// </summary>
	private SharedHeaders CreateUpdateOpeningHeader(JoinedFrameOpening jOpening, List<SharedSegmentAndHeader> sharedSegments, SharedHeaders needed)
	{
		if (sharedSegments.Any())
		{
			if (sharedSegments.Count() != needed.SharedSegments.Count)
			{
				if (sharedSegments.Count > needed.SharedSegments.Count)
				{
					int index = needed.SharedSegments.Count;
					int count = sharedSegments.Count - needed.SharedSegments.Count;
					// Trailing surplus headers lose their beams before their entries are removed,
					// matching how the sill pool is reconciled.
					for (int i = index; i < sharedSegments.Count; i++)
					{
						DocumentUtils.DeleteElements(sharedSegments[i].Header.GetAllBeams(_doc, true), _doc);
					}
					sharedSegments.RemoveRange(index, count);
				}
				else
				{
					int index2 = sharedSegments.Count;
					int count2 = needed.SharedSegments.Count - sharedSegments.Count;
					sharedSegments.AddRange(needed.SharedSegments.GetRange(index2, count2));
				}
			}
			for (int j = 0; j < sharedSegments.Count; j++)
			{
				sharedSegments[j].SharedSegment = needed.SharedSegments[j].SharedSegment;
				// Each kept header's top profile curve is reset to its new shared segment line,
				// and its layer width and settings are copied from the computed entry at the same
				// index.
				sharedSegments[j].Header.TopSegment.ProfileCurve.SetCurve(sharedSegments[j].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
				sharedSegments[j].Doc = needed.SharedSegments[j].Doc;
				sharedSegments[j].Fv = needed.SharedSegments[j].Fv;
				sharedSegments[j].CurrentLayerWidth = needed.SharedSegments[j].CurrentLayerWidth;
				sharedSegments[j].SetHeaderSettings(needed.SharedSegments[j].HeaderSettings);
			}
			needed = jOpening.HeaderPool;
		}
		return needed;
	}
}
