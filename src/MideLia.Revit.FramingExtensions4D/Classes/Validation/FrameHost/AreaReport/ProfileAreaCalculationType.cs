namespace MideLia.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport
{
	/// <summary>
	/// Select cause we can calculate area with and without inner loop.
	/// </summary>
	public enum ProfileAreaCalculationType
	{
		/// <summary>
		/// Area counted with the inner loops or without them.
		/// </summary>
		WithInnerLoops,
		WithoutInnerLoops
	}
}
