namespace MideLia.Revit.FramingExtensions4D.Classes.Parts
{
	/// <summary>
	/// None is the default and the unset value, which leads to asking the user; the other three
	/// values decide how parts that have structural framing are handled.
	/// </summary>
	public enum ResetPartWithFrameConflictResolution
	{
		/// <summary>
		/// Not set value that makes things go ask user
		/// </summary>
		None,
		/// <summary>
		/// Skip reset for those where Model`s Structural Framing is not null and then continue on all others
		/// </summary>
		Skip,
		/// <summary>
		/// Cancel the whole process
		/// </summary>
		Cancel,
		/// <summary>
		/// Delete structural framing of items where part has structural framing and continue
		/// with other parts
		/// </summary>
		DeleteFrameAndContinue
	}
}
