namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	/// <summary>
	/// The flag tells whether a header frame exists, which the placement takes into account.
	/// </summary>
	public interface ITopCrippleUpdater
	{
		/// <summary>
		/// Creates top cripples by ordered placementData from left to right
		/// </summary>
		void CreateUpdateTopCripples(bool headerFrameExists);

	}
}
