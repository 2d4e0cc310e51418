using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	/// <summary>
	/// Fits the ends of an opening's members to what they meet: the header and sill ends to the
	/// studs beside the opening, and the trimmers' tops to the header.
	/// </summary>
	public class StartEndDataSetter
	{
		private readonly TotalFrame _frame;
		private readonly WallFramingManager _frameManager;

		public StartEndDataSetter(TotalFrame frame, WallFramingManager frameManager = null)
		{
			_frame = frame;
			_frameManager = frameManager;
		}

		/// <summary>
		/// Header and sill members get, at each end, the slope and join of the nearest stud beside
		/// the opening on that side and that stud's width as their flange.
		/// </summary>
		public void SetStartEndData(FrameOpening fOpening, Document doc)
		{
			if (fOpening == null || doc == null)
			{
				return;
			}
			var left = new List<FamilyInstance>();
			var right = new List<FamilyInstance>();
			try
			{
				left = fOpening.GetLeftKingAndTrimmers(doc) ?? left;
				right = fOpening.GetRightKingAndTrimmers(doc) ?? right;
			}
			catch
			{
			}

			foreach (FamilyInstance beam in HorizontalMembers(fOpening, doc))
			{
				Curve curve = beam.GetLocationCurveCurve();
				if (curve == null)
				{
					continue;
				}
				// The member's start is the end nearer the left studs when it was drawn left to right.
				XYZ start = curve.GetEndPoint(0);
				XYZ end = curve.GetEndPoint(1);
				bool drawnLeftToRight = IsLeftToRight(start, end);
				XYZ leftEnd = drawnLeftToRight ? start : end;
				XYZ rightEnd = drawnLeftToRight ? end : start;

				FamilyInstance atLeft = Nearest(left, leftEnd);
				FamilyInstance atRight = Nearest(right, rightEnd);
				FamilyInstance atStart = drawnLeftToRight ? atLeft : atRight;
				FamilyInstance atEnd = drawnLeftToRight ? atRight : atLeft;

				beam.SetStartData(atStart, connectEnds: atStart != null);
				beam.SetEndData(atEnd, connectEnds: atEnd != null);
				if (atStart != null)
				{
					CopyParameters(beam, atStart);
				}
				if (atEnd != null)
				{
					CopyParameters(beam, atEnd, false);
				}
			}

			SetForTrimmers(fOpening, doc);
		}

		/// <summary>
		/// The same fitting for every opening of a joined opening (their members meet the studs
		/// between them).
		/// </summary>
		public void SetFromJoins(JoinedFrameOpening jOpening, Document doc)
		{
			foreach (FrameOpening opening in jOpening?.OpeningsInJoin ?? new List<FrameOpening>())
			{
				try
				{
					SetStartEndData(opening, doc);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The trimmers' tops meet the header: each trimmer takes the header member straight above
		/// it as its end element and that member's width as its end flange.
		/// </summary>
		public void SetForTrimmers(FrameOpening fOpening, Document doc)
		{
			if (fOpening?.TrimmerStudsManager == null || doc == null)
			{
				return;
			}
			List<FamilyInstance> headers;
			try
			{
				headers = fOpening.OpeningHeader?.GetAllBeams(doc, false) ?? new List<FamilyInstance>();
			}
			catch
			{
				headers = new List<FamilyInstance>();
			}
			if (!headers.Any())
			{
				return;
			}

			List<FamilyInstance> trimmers;
			try
			{
				trimmers = fOpening.TrimmerStudsManager.GetAllBeams(doc) ?? new List<FamilyInstance>();
			}
			catch
			{
				return;
			}
			foreach (FamilyInstance trimmer in trimmers.Where(x => x != null))
			{
				Curve curve = trimmer.GetLocationCurveCurve();
				if (curve == null)
				{
					continue;
				}
				FamilyInstance header = Nearest(headers, curve.GetEndPoint(1));
				if (header == null)
				{
					continue;
				}
				trimmer.SetEndData(header, connectEnds: true);
				CopyParameters(trimmer, header, false);
			}
		}

		/// <summary>
		/// Takes over at the member's start (or end) the flange of the element met there, so the
		/// member is cut to that element's face.
		/// </summary>
		public static void CopyParameters(FamilyInstance beam, Element connectedElement, bool isStart = true)
		{
			if (beam == null || connectedElement == null)
			{
				return;
			}
			double flange = connectedElement.GetB();
			if (isStart)
			{
				beam.SetStartFlange(flange);
			}
			else
			{
				beam.SetEndFlange(flange);
			}
		}

		private IEnumerable<FamilyInstance> HorizontalMembers(FrameOpening fOpening, Document doc)
		{
			var result = new List<FamilyInstance>();
			try
			{
				result.AddRange(fOpening.OpeningHeader?.GetAllBeams(doc, false) ?? new List<FamilyInstance>());
			}
			catch
			{
			}
			try
			{
				result.AddRange(fOpening.OpeningSill?.GetAllBeams(doc, false) ?? new List<FamilyInstance>());
			}
			catch
			{
			}
			return result.Where(x => x != null);
		}

		private bool IsLeftToRight(XYZ start, XYZ end)
		{
			XYZ leftToRight = _frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
			return leftToRight == null || (end - start).DotProduct(leftToRight) >= 0;
		}

		/// <summary>The element whose line passes nearest the point (null for none).</summary>
		private static FamilyInstance Nearest(IEnumerable<FamilyInstance> elements, XYZ point)
		{
			FamilyInstance best = null;
			double bestDistance = double.MaxValue;
			foreach (var element in elements ?? Enumerable.Empty<FamilyInstance>())
			{
				Curve curve = element?.GetLocationCurveCurve();
				if (curve == null)
				{
					continue;
				}
				double distance;
				try
				{
					distance = curve.Distance(point);
				}
				catch
				{
					continue;
				}
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = element;
				}
			}
			return best;
		}
	}
}
