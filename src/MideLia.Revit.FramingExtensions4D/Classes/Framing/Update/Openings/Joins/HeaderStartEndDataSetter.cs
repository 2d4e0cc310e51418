using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	/// <summary>
	/// How the ends of an opening's header and sill meet the studs beside the opening. A header
	/// rests on the trimmers, so its ends reach over them to the king studs; a sill fits between
	/// the trimmers, so its ends stop at them.
	/// </summary>
	public static class HeaderStartEndDataSetter
	{
		public static HorOpeningElementConnectionData GetSideOffsetForHeaderLeft(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
		{
			return GetForHeader(fOpening, doc, true);
		}

		public static HorOpeningElementConnectionData GetSideOffsetForHeaderRight(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
		{
			return GetForHeader(fOpening, doc, false);
		}

		public static HorOpeningElementConnectionData GetSideOffsetForSillLeft(FrameOpening fOpening, Document doc, TotalFrame frame)
		{
			return GetForSill(fOpening, doc, true);
		}

		public static HorOpeningElementConnectionData GetSideOffsetForSillRight(FrameOpening fOpening, Document doc, TotalFrame frame)
		{
			return GetForSill(fOpening, doc, false);
		}

		/// <summary>
		/// The header end reaches over the trimmers on that side (its offset is their total width)
		/// and meets the king stud, whose width is the end's flange. Without trimmers it stops at
		/// the opening side against the king.
		/// </summary>
		private static HorOpeningElementConnectionData GetForHeader(FrameOpening fOpening, Document doc, bool left)
		{
			var result = new HorOpeningElementConnectionData();
			if (fOpening == null || doc == null)
			{
				return result;
			}
			List<FamilyInstance> trimmers = Beams(fOpening.TrimmerStudsManager, doc, left);
			List<FamilyInstance> kings = Beams(fOpening.KingStudsManager, doc, left);

			double overTrimmers = trimmers.Sum(x => x.GetB());
			result.Lengthen = overTrimmers;
			result.FinalOffset = overTrimmers;
			result.Flange = kings.Any() ? kings.First().GetB() : 0;
			result.Connection = kings.Any() || trimmers.Any() ? TwoElementsConnectionType.T : TwoElementsConnectionType.None;
			return result;
		}

		/// <summary>
		/// The sill end stops at the opening side against the trimmer on that side (its width is
		/// the end's flange), or against the king stud when there is no trimmer.
		/// </summary>
		private static HorOpeningElementConnectionData GetForSill(FrameOpening fOpening, Document doc, bool left)
		{
			var result = new HorOpeningElementConnectionData();
			if (fOpening == null || doc == null)
			{
				return result;
			}
			List<FamilyInstance> trimmers = Beams(fOpening.TrimmerStudsManager, doc, left);
			List<FamilyInstance> kings = Beams(fOpening.KingStudsManager, doc, left);
			FamilyInstance meets = trimmers.FirstOrDefault() ?? kings.FirstOrDefault();

			result.Lengthen = 0;
			result.FinalOffset = 0;
			result.Flange = meets != null ? meets.GetB() : 0;
			result.Connection = meets != null ? TwoElementsConnectionType.T : TwoElementsConnectionType.None;
			return result;
		}

		private static List<FamilyInstance> Beams(TrimmerStudManager manager, Document doc, bool left)
		{
			try
			{
				if (manager == null)
				{
					return new List<FamilyInstance>();
				}
				return (left ? manager.GetLeftBeams(doc) : manager.GetRightBeams(doc))?.Where(x => x != null).ToList()
				       ?? new List<FamilyInstance>();
			}
			catch
			{
				return new List<FamilyInstance>();
			}
		}
	}
}
