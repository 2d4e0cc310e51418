/*
 * Stores a width and a length that can be read swapped, and tests whether a d1 by d2 piece fits
 * the sheet in either orientation.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using MideLia.Utilities;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
	public class SheetDimensions: UiGroupCaption
	{
		private double width;
		private double length;
		/// <summary>
		/// Set only through Flip; while true, the Width and Length getters return each other's
		/// stored value, and the setters still write their own field.
		/// </summary>
		private bool dimensionsFliped;

		public double Width
		{
			get {
				if (dimensionsFliped)
					return length;
				return width;
			
			}
			set { width = value; }
		}

		/// <summary>
		/// XmlIgnore keeps Height out of XML serialization, so it is not restored with Width and
		/// Length.
		/// </summary>
		[XmlIgnore]
		public double Height
		{
			get;
			set;
		}

		public double  Length
		{
			get
			{
				if (dimensionsFliped)
					return width;
				return length;
			}
			set { length = value; }
		}

		internal void Flip(bool flip)
		{
			dimensionsFliped = flip;
		}

		/// <summary>
		/// Tries d1 against Length, then d1 against Width. Example: Length 2500, Width 1250 and a
		/// piece (1250, 2500) fails the first test (2500 &gt; 1250) but passes the second, so it
		/// returns true.
		/// </summary>
		internal bool AllowsDimensions(double d1, double d2)
		{
			if (d1.IsLessOrEqual(Length) && d2.IsLessOrEqual(Width))
				return true;
			
			if (d1.IsLessOrEqual(Width) && d2.IsLessOrEqual(Length))
				return true;
			return false;
		}
	}
}
