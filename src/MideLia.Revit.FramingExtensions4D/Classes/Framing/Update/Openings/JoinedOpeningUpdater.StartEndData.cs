/*
 * Sets where sill, header and top-support beams of a joined opening start and end, beam segment by
 * beam segment. Each segment is bounded by the first and last in-between joins it spans. An
 * outermost join takes its reference element from the opening's main left or right trimmer
 * manager, or from its king manager. An inner join takes it from the matching in-between trimmer
 * group, chosen by Uid. The chosen element is passed to BeamCreator.SetStartData or SetEndData,
 * and when it is not null its parameters are copied onto every beam of the segment.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public partial class JoinedOpeningUpdater : InBetweenBase
	{
		/// <summary>
		/// Runs three passes over the opening's shared segments: sill, then header, then top
		/// support. Each segment has its own try block, so an exception leaves that segment's beams
		/// as they stand and the loop goes on to the next segment. The outer try around the sill
		/// loop lets the header and top-support passes still run if reading the sill pool itself
		/// throws.
		/// </summary>
		private void SetSillHeaderStartData(JoinedFrameOpening jOpening)
		{
			try
			{
				foreach (var sPool in jOpening.SillPool.SharedSegments)
				{
					try
					{

						// The first in-between decides the start (left) end of the segment and the
						// last decides the end (right) end; a segment touching a single join uses
						// it for both.
						var leftInB = sPool.SharedSegment.InBetweens.First();
						var rightInB = sPool.SharedSegment.InBetweens.Last();
						var lengthenLeft = 0.0;
						var lengthenRight = 0.0;
						// All sill beams of the segment get the same start and end data.
						var l = sPool.Sill.GetAllBeams(_doc);
						// For the outermost join, the main left trimmer and the left king manager
						// are used instead of an in-between group.
						if (leftInB.IsMostLeftInBetweenInJoinedOpening)
						{
							var left = jOpening.LeftTrimmerManager;
							var lastConnectedElementLeft = GetLastConnectedElementBottom(left, out lengthenLeft,
								jOpening.LeftKingManager);

							// SetStartData runs even when the element is null; only the parameter
							// copy below depends on a non-null element.
							l.ForEach(x => BeamCreator.SetStartData(x, lastConnectedElementLeft, connectEnds: true));
							if (lastConnectedElementLeft != null)
								l.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementLeft));
						}
						else
						{
							// List.Find returns null when no manager has this Uid; the helper then
							// throws on first access, and the catch skips the rest of this
							// segment.
							var left = jOpening.OtherTrimmerManagers.Find(x => x.Uid == leftInB.Uid);
							var lastConnectedElementLeft = GetLastConnectedElementBottomLeft(left, out lengthenLeft);
							l.ForEach(x => BeamCreator.SetStartData(x, lastConnectedElementLeft, connectEnds: true));
							if (lastConnectedElementLeft != null)
								l.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementLeft));
						}

						// The right end mirrors the left end, using the right managers and
						// SetEndData.
						if (rightInB.IsMostRightInBetweenInJoinedOpening)
						{
							var right = jOpening.RightTrimmerManager;
							var lastConnectedElementRight = GetLastConnectedElementBottom(right, out lengthenRight,
								jOpening.RightKingManager);
							l.ForEach(x => BeamCreator.SetEndData(x, lastConnectedElementRight, connectEnds: true));
							if (lastConnectedElementRight != null)
								l.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementRight, false));
						}
						else
						{
							var right = jOpening.OtherTrimmerManagers.Find(x => x.Uid == rightInB.Uid);
							var lastConnectedElementRight = GetLastConnectedElementBottomRight(right, out lengthenRight);
							l.ForEach(x => BeamCreator.SetEndData(x, lastConnectedElementRight, connectEnds: true));
							if (lastConnectedElementRight != null)
								l.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementRight, false));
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






			// Header and top-support pools differ only in the StudType passed, which selects the
			// pass-through check and the king-connection setting inside the helpers.
			try
			{




				foreach (var hPool in jOpening.HeaderPool.SharedSegments)
				{
					try
					{
						var leftInB = hPool.SharedSegment.InBetweens.First();
						var rightInB = hPool.SharedSegment.InBetweens.Last();

						var headerBeams = hPool.Header.GetAllBeams(_doc).ToList();

						SetHeaderStartEndData(jOpening, StudType.HeaderStud, leftInB, headerBeams, rightInB);
					}
					catch
					{
					}
				}


				foreach (var hPool in jOpening.TopSupportPool.SharedSegments)
				{
					try
					{
						var leftInB = hPool.SharedSegment.InBetweens.First();
						var rightInB = hPool.SharedSegment.InBetweens.Last();

						var headerBeams = hPool.Header.GetAllBeams(_doc).ToList();

						SetHeaderStartEndData(jOpening, StudType.TopSupportHeaderStud, leftInB, headerBeams, rightInB);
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
		/// <summary>
		/// Same left/right scheme as the sill, but it uses the top-level lookups and takes the
		/// header stud type. If the right-end lookup throws, the start data already written to the
		/// beams stays in place.
		/// </summary>
		private void SetHeaderStartEndData(JoinedFrameOpening jOpening, StudType headerStudType, JoinedOpening.InBetweenVerticalOpeningJoin leftInB, List<FamilyInstance> headerBeams, JoinedOpening.InBetweenVerticalOpeningJoin rightInB)
		{
			double lengthenLeft;
			double lengthenRight;
			if (leftInB.IsMostLeftInBetweenInJoinedOpening)
			{
				var left = jOpening.LeftTrimmerManager;
				var lastConnectedElementLeft = GetLastConnectedElementTop(left,
					out lengthenLeft, jOpening.LeftKingManager, headerStudType);
				headerBeams.ForEach(x => BeamCreator.SetStartData(x, lastConnectedElementLeft, connectEnds: true));
				if (lastConnectedElementLeft != null)
					headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementLeft));
			}
			else
			{
				// When this flag is set on an inner join, the header end is set without any
				// reference element, ignores trimmers and stays at header Z, so no trimmer lookup
				// or parameter copy happens for that side.
				if (leftInB.InBetween.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter)
				{
					lengthenLeft = 0;

					headerBeams.ForEach(x => BeamCreator.SetStartData(x, null, connectEnds: true, ignoreTrimmers: true, stayAtZHeader: true));
				}
				else
				{
					var left = jOpening.OtherTrimmerManagers.Find(x => x.Uid == leftInB.Uid);
					var lastConnectedElementLeft = GetLastConnectedElementTopLeft(left,
						out lengthenLeft, headerStudType);
					headerBeams.ForEach(x => BeamCreator.SetStartData(x, lastConnectedElementLeft, connectEnds: true));
					if (lastConnectedElementLeft != null)
						headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementLeft));
				}
			}


			if (rightInB.IsMostRightInBetweenInJoinedOpening)
			{
				var right = jOpening.RightTrimmerManager;
				var lastConnectedElementRight = GetLastConnectedElementTop(right,
					out lengthenRight, jOpening.RightKingManager, headerStudType);
				headerBeams.ForEach(x => BeamCreator.SetEndData(x, lastConnectedElementRight, connectEnds: true));
				if (lastConnectedElementRight != null)
					headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementRight, false));
			}
			else
			{
				if (rightInB.InBetween.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter)
				{
					lengthenRight = 0.0;
					headerBeams.ForEach(x => BeamCreator.SetEndData(x, null, connectEnds: true, ignoreTrimmers: true, stayAtZHeader: true));
				}
				else
				{
					var right = jOpening.OtherTrimmerManagers.Find(x => x.Uid == rightInB.Uid);
					var lastConnectedElementRight = GetLastConnectedElementTopRight(right,
						out lengthenRight, headerStudType);
					headerBeams.ForEach(x => BeamCreator.SetEndData(x, lastConnectedElementRight, connectEnds: true));
					if (lastConnectedElementRight != null)
						headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, lastConnectedElementRight, false));
				}
			}
		}
		/// <summary>
		/// Returns the element a sill end connects to for an outermost join. If the trimmer does
		/// not let the beam pass at the bottom, the trimmer reported by the check is returned. If
		/// it does, the first or last beam of the king manager's left segment is preferred. The
		/// king manager's left segment is read even when the right king manager is passed in.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementBottom(MainTrimmerStudManager leftInBetweenTrimmer, out double lengthen, KingStudManager kingManager)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast;
			if (leftInBetweenTrimmer
				.GetPassThroughDistanceBottom(_doc, out distance, out trimmerLast, FrameSide.Left))
			{
				FamilyInstance lastConnectedElement = null;
				try
				{
					// The setting is looked up with the standard header stud type, even though
					// this is the sill path.
					if ((bool)GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings, GLOBAL_SETTINGS.StandartHeaderStudType))

						lastConnectedElement = kingManager.GetLeftSegment().GetAllBeams(_doc).First();
					else
						lastConnectedElement = kingManager.GetLeftSegment().GetAllBeams(_doc).Last();
				}
				catch
				{
				}

				if (lastConnectedElement != null)
				{
					trimmerLast = lastConnectedElement;
				}
				else
				{
					// lengthen is set only when no king beam was found and the trimmer type allows
					// passing at sill level; it is left at 0 when a king beam is used.
					if (TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(leftInBetweenTrimmer.TrimmersType))
					{
						lengthen = trimmerLast.GetB();
					}
				}
			}
			else
			{
				// Even when pass-through fails, lengthen can be set from the blocking trimmer if
				// its type allows passing at sill level.
				if (TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(leftInBetweenTrimmer.TrimmersType))
				{
					lengthen = trimmerLast.GetB();
				}
			}

			return trimmerLast;
		}
		/// <summary>
		/// Header-level twin of GetLastConnectedElementBottom. Here the header stud type drives the
		/// pass-through check, the king-connection setting and the header-level trimmer rule.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementTop(MainTrimmerStudManager leftInBetweenTrimmer, out double lengthen, KingStudManager kingManager, StudType headerStudType)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast;
			if (leftInBetweenTrimmer
				.GetPassThroughDistanceTop(_doc, out distance, out trimmerLast, headerStudType, FrameSide.Left))
			{
				FamilyInstance lastConnectedElement = null;
				try
				{
					if ((bool)GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings, headerStudType))

						lastConnectedElement = kingManager.GetLeftSegment().GetAllBeams(_doc).First();
					else
						lastConnectedElement = kingManager.GetLeftSegment().GetAllBeams(_doc).Last();
				}
				catch
				{
				}

				if (lastConnectedElement != null)
				{
					trimmerLast = lastConnectedElement;
				}
				else
				{
					if (TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(leftInBetweenTrimmer.TrimmersType, headerStudType))
					{
						lengthen = trimmerLast.GetB();
					}
				}
			}
			else
			{
				if (TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(leftInBetweenTrimmer.TrimmersType, headerStudType))
				{
					lengthen = trimmerLast.GetB();
				}
			}

			return trimmerLast;
		}
		/// <summary>
		/// Walks the three trimmer groups of an inner join in the order Right, Middle, Left and
		/// stops at the first group that blocks at the bottom. That group's trimmer is returned.
		/// Example: Right passes and Middle blocks; if Middle has trimmers, trimmer2 is returned
		/// with lengthen 0. If Middle has none, trimmer3 is returned, and lengthen is
		/// trimmer3.GetB() when Right has trimmers.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementBottomLeft(InBetweenTrimmers leftInBetweenTrimmer, out double lengthen)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast, trimmer1, trimmer2, trimmer3;
			if (leftInBetweenTrimmer.Right.GetPassThroughDistanceBottom(_doc, out distance, out trimmer3, FrameSide.Left))
			{
				trimmerLast = trimmer3;
				if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceBottom(_doc, out distance, out trimmer2,
					FrameSide.Left))
				{
					trimmerLast = trimmer2;

					if (leftInBetweenTrimmer.Left.GetPassThroughDistanceBottom(_doc, out distance, out trimmer1,
						FrameSide.Left))
					{
						// All three groups pass, so the result is null unless Middle has trimmers
						// and Left has none; in that case trimmer2 is returned with its GetB as
						// lengthen.
						trimmerLast = null;

						if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Left.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
							trimmerLast = trimmer2;
						}
					}
					else
					{
						// Left blocks, so its trimmer is the connection, and lengthen comes from
						// the Middle trimmer when Middle has trimmers.
						trimmerLast = trimmer1;
						if (leftInBetweenTrimmer.Middle.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
						}
					}
				}
				else
				{
					if (!leftInBetweenTrimmer.Middle.HasTrimmers())
					{
						trimmerLast = trimmer3;
						if (leftInBetweenTrimmer.Right.HasTrimmers())
						{
							lengthen = trimmer3.GetB();
						}
					}
					else
					{
						trimmerLast = trimmer2;
					}
				}
			}
			else
			{
				// The very first group already blocks, so its trimmer is returned and lengthen
				// stays 0.
				trimmerLast = trimmer3;
			}

			return trimmerLast;
		}
		/// <summary>
		/// Top-level twin of GetLastConnectedElementBottomLeft, with the same Right, Middle, Left
		/// cascade and the same rules for lengthen, using GetPassThroughDistanceTop with the header
		/// stud type.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementTopLeft(InBetweenTrimmers leftInBetweenTrimmer, out double lengthen, StudType headerStudType)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast, trimmer1, trimmer2, trimmer3;
			if (leftInBetweenTrimmer.Right.GetPassThroughDistanceTop(_doc, out distance, out trimmer3, headerStudType, FrameSide.Left))
			{
				trimmerLast = trimmer3;
				if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceTop(_doc, out distance, out trimmer2, headerStudType,
					FrameSide.Left))
				{
					trimmerLast = trimmer2;

					if (leftInBetweenTrimmer.Left.GetPassThroughDistanceTop(_doc, out distance, out trimmer1, headerStudType,
						FrameSide.Left))
					{
						trimmerLast = null;

						if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Left.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
							trimmerLast = trimmer2;
						}
					}
					else
					{
						trimmerLast = trimmer1;
						if (leftInBetweenTrimmer.Middle.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
						}
					}
				}
				else
				{
					if (!leftInBetweenTrimmer.Middle.HasTrimmers())
					{
						trimmerLast = trimmer3;
						if (leftInBetweenTrimmer.Right.HasTrimmers())
						{
							lengthen = trimmer3.GetB();
						}
					}
					else
					{
						trimmerLast = trimmer2;
					}
				}
			}
			else
			{
				trimmerLast = trimmer3;
			}
			return trimmerLast;
		}
		/// <summary>
		/// Mirror of the bottom-left walk for a segment's right end: the groups are checked in the
		/// order Left, Middle, Right, and the HasTrimmers tests use the mirrored groups.
		/// FrameSide.Left is still passed to every pass-through check.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementBottomRight(InBetweenTrimmers leftInBetweenTrimmer, out double lengthen)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast, trimmer1, trimmer2, trimmer3;
			if (leftInBetweenTrimmer.Left.GetPassThroughDistanceBottom(_doc, out distance, out trimmer3, FrameSide.Left))
			{
				trimmerLast = trimmer3;
				if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceBottom(_doc, out distance, out trimmer2,
					FrameSide.Left))
				{
					trimmerLast = trimmer2;

					if (leftInBetweenTrimmer.Right.GetPassThroughDistanceBottom(_doc, out distance, out trimmer1,
						FrameSide.Left))
					{
						trimmerLast = null;

						if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Right.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
							trimmerLast = trimmer2;
						}
					}
					else
					{
						trimmerLast = trimmer1;
						if (leftInBetweenTrimmer.Middle.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
						}
					}
				}
				else
				{
					if (!leftInBetweenTrimmer.Middle.HasTrimmers())
					{
						trimmerLast = trimmer3;
						if (leftInBetweenTrimmer.Left.HasTrimmers())
						{
							lengthen = trimmer3.GetB();
						}
					}
					else
					{
						trimmerLast = trimmer2;
					}
				}
			}
			else
			{
				trimmerLast = trimmer3;
			}

			return trimmerLast;
		}
		/// <summary>
		/// Top-level twin of GetLastConnectedElementBottomRight, with the same Left, Middle, Right
		/// cascade, checked through GetPassThroughDistanceTop with the header stud type.
		/// </summary>
		private Autodesk.Revit.DB.FamilyInstance GetLastConnectedElementTopRight(InBetweenTrimmers leftInBetweenTrimmer, out double lengthen, StudType headerStudType)
		{
			lengthen = 0.0;
			double distance;
			Autodesk.Revit.DB.FamilyInstance trimmerLast, trimmer1, trimmer2, trimmer3;
			if (leftInBetweenTrimmer.Left.GetPassThroughDistanceTop(_doc, out distance, out trimmer3, headerStudType, FrameSide.Left))
			{
				trimmerLast = trimmer3;
				if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceTop(_doc, out distance, out trimmer2, headerStudType,
					FrameSide.Left))
				{
					trimmerLast = trimmer2;

					if (leftInBetweenTrimmer.Right.GetPassThroughDistanceTop(_doc, out distance, out trimmer1, headerStudType,
						FrameSide.Left))
					{
						trimmerLast = null;

						if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Right.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
							trimmerLast = trimmer2;
						}
					}
					else
					{
						trimmerLast = trimmer1;
						if (leftInBetweenTrimmer.Middle.HasTrimmers())
						{
							lengthen = trimmer2.GetB();
						}
					}
				}
				else
				{
					if (!leftInBetweenTrimmer.Middle.HasTrimmers())
					{
						trimmerLast = trimmer3;
						if (leftInBetweenTrimmer.Left.HasTrimmers())
						{
							lengthen = trimmer3.GetB();
						}
					}
					else
					{
						trimmerLast = trimmer2;
					}
				}
			}
			else
			{
				trimmerLast = trimmer3;
			}
			return trimmerLast;
		}
	}
}
