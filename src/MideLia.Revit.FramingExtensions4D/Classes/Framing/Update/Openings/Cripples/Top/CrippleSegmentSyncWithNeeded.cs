/*
 * Brings the left cripple segments of a CrippleStudManager into line with the segments the
 * calculator says are needed. Surplus existing segments lose their beams and are dropped, missing
 * ones are appended from the calculation, and the final list is written back to
 * LeftStuds.Segments.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
	public class CrippleSegmentSyncWithNeeded {
		private readonly CrippleStudManager _crippleStudManager;
		private readonly ICrippleSegmentsCalculator _calculator;
		private readonly Document _doc;

		public CrippleSegmentSyncWithNeeded(CrippleStudManager crippleStudManager, ICrippleSegmentsCalculator calculator, Document doc) {
			_crippleStudManager = crippleStudManager;
			_calculator = calculator;
			_doc = doc;
		}

		public void Sync(CripplePlacementData placementData) {
			List<VerticalFrameSegment> studSegmentsCalculated = _calculator.Calculate(placementData);
			List<VerticalFrameSegment> studSegments = _crippleStudManager.GetLeftSegments();

			// Example: with 5 existing and 3 calculated, existing segments 3 and 4 have their
			// beams removed and are then trimmed. With 2 existing and 3 calculated, calculated
			// segment 2 is appended.
			if (studSegments.Count > studSegmentsCalculated.Count) {
				studSegments.GetRange(studSegmentsCalculated.Count, studSegments.Count - studSegmentsCalculated.Count).ForEach(x => x.RemoveAllBeams(_doc));
				studSegments.RemoveRange(studSegmentsCalculated.Count, studSegments.Count - studSegmentsCalculated.Count);
			} else if (studSegments.Count < studSegmentsCalculated.Count) {
				studSegments.AddRange(studSegmentsCalculated.GetRange(studSegments.Count, studSegmentsCalculated.Count - studSegments.Count));
			}

			// Every position, whether kept or appended, becomes a CloneWithUID of the calculated
			// segment, made against the entry it replaces.
			for (int i = 0; i < studSegments.Count; i++) {
				studSegments[i] = studSegmentsCalculated[i].CloneWithUID(studSegments[i]);
			}

			_crippleStudManager.LeftStuds.Segments = studSegments;
		}
	}
}
