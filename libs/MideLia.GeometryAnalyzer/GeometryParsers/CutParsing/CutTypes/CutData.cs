using System.Collections.Generic;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>The geometry a cut was parsed from: the faces it leaves on the member.</summary>
    public class CutData
    {
        public CutData()
        {
            CutFaces = new List<CutFace>();
        }

        public List<CutFace> CutFaces { get; set; }
    }
}
