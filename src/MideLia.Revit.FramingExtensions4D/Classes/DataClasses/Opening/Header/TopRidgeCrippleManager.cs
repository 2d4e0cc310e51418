/*
 * Keeps the vertical cripple ridge segments at the top of an opening header and gathers their
 * beams into one flat list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class TopRidgeCrippleManager
    {
        private List<VerticalFrameSegment> _crippleRidges = new List<VerticalFrameSegment>();
        public List<VerticalFrameSegment> CrippleRidges { get => _crippleRidges; set => _crippleRidges = value; }

        public TopRidgeCrippleManager()
        {
        }

        /// <summary>
        /// Gets all beams
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetAllBeams(Autodesk.Revit.DB.Document doc)
        {
            // Passes true to each profile curve's GetAllBeams. A null entry or a null list makes
            // this throw.
            return _crippleRidges.SelectMany(x => x.ProfileCurve.GetAllBeams(doc, true)).ToList();
        }

    }
}
