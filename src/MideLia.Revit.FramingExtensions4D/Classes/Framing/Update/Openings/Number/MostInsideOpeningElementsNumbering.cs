/*
 * Writes the SIDING_NUMBER parameter across the framing of one opening. The innermost left and
 * right trimmers or king studs, the topmost sill beam and the bottommost header beam get 101. For
 * a joined opening, the first beam on each side of every in-between trimmer also gets 101. Every
 * other beam of the opening, except the top and bottom cripples, is reset to 0. Number reads the
 * opening through the document given to the constructor, and any exception ends it quietly,
 * keeping whatever values were already written.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using DefaultTemplatesExtentions;
using static MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number
{
    public class MostInsideOpeningElementsNumbering
    {
        readonly FrameOpening _fOpening;
        readonly Document _doc;

        public MostInsideOpeningElementsNumbering(FrameOpening fOpening, Document doc)
        {
            _fOpening = fOpening;
            _doc = doc;
        }

        public void Number()
        {
            try
            {
                var innerMostLeftTrimmer = _fOpening.GetMostInsideTrimmerOrKingStud(_doc, FrameSide.Left);
                var innerMostRightTrimmer = _fOpening.GetMostInsideTrimmerOrKingStud(_doc, FrameSide.Right);
                var mostTopSillBeam = _fOpening.GetMostTopSillBeam(_doc);
                var mostBottomHeaderBeam = _fOpening.GetMostBottomHeaderBeam(_doc);

                var mostLeftRightOpeningBeams = new List<FamilyInstance>
                {
                    innerMostLeftTrimmer, innerMostRightTrimmer, mostTopSillBeam, mostBottomHeaderBeam
                };
                
                
                if (_fOpening.IsJoinedOpening())
                {
                    // OtherTrimmerManagers may be null, and a side may have no beams; such gaps
                    // add null entries, which the next step drops.
                    _fOpening.JoinedOpening.OtherTrimmerManagers?.ForEach(inBetweenTrimmer =>
                    {
                        mostLeftRightOpeningBeams.Add(inBetweenTrimmer?.Left?.GetAllBeams(_doc)?.FirstOrDefault());
                        mostLeftRightOpeningBeams.Add(inBetweenTrimmer?.Right?.GetAllBeams(_doc)?.FirstOrDefault());
                    });
                }

                // Nulls are removed before numbering, and before this list is reused below as part
                // of the exclusion set.
                mostLeftRightOpeningBeams.RemoveAll(x => x == null);

                var value = 101;
                
                mostLeftRightOpeningBeams.ForEach(beam=>
                {
                    SetParameterValue(beam, GLOBAL_PARAMETERS.SIDING_NUMBER, value);
                });


                var allBeams = _fOpening.GetAllBeams(_doc);
                var allBeams2 = _fOpening.GetBottomCrippleBeams(_doc);
                allBeams2.AddRange(_fOpening.GetTopCrippleBeams(_doc));
                allBeams2.AddRange(mostLeftRightOpeningBeams);
                // Cripples and the beams just numbered 101 are excluded, so only the remaining
                // opening beams are reset to 0; the comparer decides which elements count as the
                // same.
                allBeams.Except(allBeams2, new ElementComparer<FamilyInstance>()).ForEachExt(
                    e =>
                    {
                        SetParameterValue(e, GLOBAL_PARAMETERS.SIDING_NUMBER, 0);
                    });
            }
            catch
            {
            }
        }
    }
}
