/*
 * Turns a cripple placement into the vertical stud segments above an opening. GetStartPoints
 * yields base points, either the start points of the supplied vertical segments or the placement's
 * positions stepped along the header from its left end. Calculate hands each point to the line
 * provider, which moves it onto the header and finds the top, and drops points that get no line.
 * Kept segments are numbered in order, all on the left side, with empty uids where none was found.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	/// <summary>
	/// The top cripple segments of an opening: one per position of the placement data, measured
	/// along the header from its left end, or, when given, at the supplied vertical segments
	/// (used to line the cripples up with other studs).
	/// </summary>
	public class TopCrippleSegmentsCalculator : ICrippleSegmentsCalculator
	{
		private readonly TotalFrame _frame;
		private readonly TopCrippleInsertLineProvider _lineProvider;
		private readonly bool _useVerticalSegments;
		private readonly List<VerticalFrameSegment> _verticalSegments;

		public TopCrippleSegmentsCalculator(TotalFrame frame, TopCrippleInsertLineProvider lineProvider,
			bool useVerticalSegments = false, List<VerticalFrameSegment> verticalSegments = null)
		{
			_frame = frame;
			_lineProvider = lineProvider;
			_useVerticalSegments = useVerticalSegments;
			_verticalSegments = verticalSegments;
		}

		public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
		{
			var result = new List<VerticalFrameSegment>();
			if (_lineProvider == null)
			{
				return result;
			}

			foreach (XYZ point in GetStartPoints(placementData))
			{
				XYZ position = point;
				CrippleInsertLineData insertLine = _lineProvider.GetTopCrippleInsertLineData(ref position);
				if (insertLine?.InsertLine == null)
				{
					continue;
				}
				// The index is the count so far, so dropped points leave no gaps: if the second of
				// three points gets no line, the third segment gets index 1.
				var segment = new VerticalFrameSegment(insertLine.InsertLine, result.Count, FrameSide.Left)
				{
					TopUID = insertLine.TopUID ?? "",
					BottomUID = insertLine.BottomUID ?? ""
				};
				result.Add(segment);
			}
			return result;
		}

		private IEnumerable<XYZ> GetStartPoints(CripplePlacementData placementData)
		{
			// Given segments replace the placement entirely, even a null one; segments whose curve
			// start can't be read are skipped.
			if (_useVerticalSegments && _verticalSegments != null)
			{
				foreach (var segment in _verticalSegments)
				{
					XYZ start = null;
					try
					{
						start = segment?.ProfileCurve?.GetStartPoint();
					}
					catch
					{
					}
					if (start != null)
					{
						yield return start;
					}
				}
				yield break;
			}

			if (placementData?.Positions == null)
			{
				yield break;
			}

			Curve headerLine = _lineProvider.GetHeaderLine();
			if (headerLine == null)
			{
				yield break;
			}

			// Positions run from the header's left end, whichever way its curve was drawn.
			XYZ start0 = headerLine.GetEndPoint(0);
			XYZ end0 = headerLine.GetEndPoint(1);
			XYZ leftToRight = _frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
			// A header drawn right to left gives a negative dot product, so its ends swap and
			// position 0 is still the left end.
			if (leftToRight != null && (end0 - start0).DotProduct(leftToRight) < 0)
			{
				XYZ swap = start0;
				start0 = end0;
				end0 = swap;
			}
			XYZ direction = (end0 - start0).Normalize();
			foreach (double position in placementData.Positions)
			{
				// The direction is normalized, so a position of 2 lands two model units from the
				// header's left end.
				yield return start0 + direction * position;
			}
		}
	}
}
