using MideLia.ElementUtils.StorageClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	/// <summary>
	/// Where a cripple stud above an opening goes: its line from the header up to the top plate,
	/// what it meets at each end, and the flange widths at those ends (the stud is cut back by half
	/// of each).
	/// </summary>
	public class CrippleInsertLineData : IInsertLineData
	{
		public CrippleInsertLineData()
		{
		}

		public CrippleInsertLineData(Line insertLine)
		{
			InsertLine = insertLine;
		}

		public Line InsertLine { get; set; }

		/// <summary>Uid of the top plate segment the stud runs to (null when none was found).</summary>
		public string TopUID { get; set; }

		/// <summary>Uid of the header segment the stud stands on.</summary>
		public string BottomUID { get; set; }

		/// <summary>The point and member the stud meets at its top end.</summary>
		public PointAndElement TopIntersectCustom { get; set; }

		/// <summary>The point and member the stud stands on at its bottom end.</summary>
		public PointAndElement JoinsOnStart { get; set; }

		/// <summary>Flange width of the member at the top end.</summary>
		public double TopFlange { get; set; }

		/// <summary>Flange width of the member at the bottom end.</summary>
		public double BottomFlange { get; set; }

		/// <summary>
		/// A copy of this data with the line moved by the transform. The original is left as it is:
		/// the updater moves one base line to every item of a block and still uses the unmoved line
		/// afterwards.
		/// </summary>
		public IInsertLineData Transform(Transform t)
		{
			var moved = Clone();
			if (moved.InsertLine != null && t != null)
			{
				moved.InsertLine = moved.InsertLine.CreateTransformed(t) as Line;
			}
			return moved;
		}

		public CrippleInsertLineData Clone()
		{
			return new CrippleInsertLineData(InsertLine)
			{
				TopUID = TopUID,
				BottomUID = BottomUID,
				TopIntersectCustom = TopIntersectCustom,
				JoinsOnStart = JoinsOnStart,
				TopFlange = TopFlange,
				BottomFlange = BottomFlange
			};
		}
	}
}
