using System;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// What every parsed cut has: identity, type, face, start distance and the faces it was
    /// parsed from. Lengths are in feet and angles in radians, as the host measures them.
    /// </summary>
    public abstract class CutBase : ICut
    {
        protected CutBase(CutType type)
        {
            Type = type;
            GUID = Guid.NewGuid().ToString();
            CutData = new CutData();
        }

        public string GUID { get; set; }
        public CutType Type { get; set; }
        public CutPosition Position { get; set; }
        public double DistanceFromStart1 { get; set; }
        public CutData CutData { get; set; }
    }
}
