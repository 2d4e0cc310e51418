/*
 * Combines a parsed beam and its list of cuts into one new ParsedBeamWithCuts, behind the
 * IParsedBeamCutsFactory interface.
 */
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using System.Collections.Generic;

namespace MideLia.CncWood.Service.DataService
{
	public class ParsedBeamCutsFactory : IParsedBeamCutsFactory
	{
		/// <summary>
		/// Each call creates a new instance holding the given beam and cuts list.
		/// </summary>
		public IParsedBeamWithCuts Create(IParsedBeam beamM, List<ICut> cuts) =>
			new ParsedBeamWithCuts()
			{
				ParsedBeam = beamM,
				Cuts = cuts,
			};
	}
}
