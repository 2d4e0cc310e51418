namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
	public static class BetweenOpeningsStudAlignmentTypeExtensions
	{
		/// <summary>
		/// True when the studs between openings are aligned with the kings (their side or their axis),
		/// so they can only be placed once the kings exist.
		/// </summary>
		public static bool IsKingsDependant(this BetweenOpeningsStudAlignmentType alignmentType)
		{
			return alignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningKingSides ||
			       alignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxis;
		}
	}
}
