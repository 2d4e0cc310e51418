/*
 * Delegate type for an extra step on an opening's header and sill beams; its ref parameters let
 * the handler change which beams the start and end join to.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
	public delegate void AdditionalActionForHeaderSillBeamsByRef(
		FrameOpening fOpening,
		List<FamilyInstance> headerSillBeams,
		StudType studType,
		bool setStartData,
		bool setEndDat,
		ref FamilyInstance joinsToOnStart,
		ref FamilyInstance joinsToOnEnd);
}
