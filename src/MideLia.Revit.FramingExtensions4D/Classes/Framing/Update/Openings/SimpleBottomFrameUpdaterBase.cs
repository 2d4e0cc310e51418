/*
 * Base for bottom-frame updaters that keeps a Revit document and a frame level in protected fields
 * for subclasses to work against.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators.Openings.CreatorBase;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.RevitElements;
using MideLia.Revit.Extentions.UnitUtilities;
using Line = Autodesk.Revit.DB.Line;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public class SimpleBottomFrameUpdaterBase
	{
		protected Document Doc;

		protected Level FrameLevel;

		/// <summary>
		/// Stores both arguments as given with no null checks, so a missing document or level only
		/// shows up when a subclass uses the field.
		/// </summary>
		public SimpleBottomFrameUpdaterBase(Document doc, Level frameLevel)
		{
			Doc = doc;
			FrameLevel = frameLevel;
		}
	}
}
