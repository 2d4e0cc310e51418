using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	/// <summary>
	/// Insert line plus a transform that returns the same instance, so calls can be chained.
	/// </summary>
	public interface IInsertLineData
	{
		/// <summary>
		/// The actual Revit.Line where the Stud or any other family instance will be inserted
		/// </summary>
		Line InsertLine { get; set; }

		/// <summary>
		/// Transform the InsertLine to another orientation or position from its dirrect ancestor, 
		/// for example to go from the standard cripple store location, and transform it to freeCripple
		/// store location 
		/// </summary>
		/// <param name="t">Revit.Transform</param>
		/// <returns>Itself</returns>
		IInsertLineData Transform(Transform t);
	}
}
