namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
	/// <summary>
	/// How one end of a horizontal opening member (header or sill) meets the member beside the
	/// opening: the kind of join, how far the member is lengthened past the opening side, the
	/// flange of the member it meets, and the resulting offset of its end from the opening side.
	/// </summary>
	public class HorOpeningElementConnectionData
	{
		public TwoElementsConnectionType Connection { get; set; } = TwoElementsConnectionType.None;

		/// <summary>How far the end is lengthened past the opening side.</summary>
		public double Lengthen { get; set; }

		/// <summary>Flange width of the member met at this end (0 when none).</summary>
		public double Flange { get; set; }

		/// <summary>
		/// Offset of the end from the opening side along the frame's left to right axis, positive
		/// outwards. Unless set, it is the lengthening.
		/// </summary>
		public double FinalOffset
		{
			get => _finalOffset ?? Lengthen;
			set => _finalOffset = value;
		}

		private double? _finalOffset;
	}
}
