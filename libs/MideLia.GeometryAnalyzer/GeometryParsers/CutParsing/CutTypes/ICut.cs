using System;
using MideLia.GeometryAnalyzer.Enums;

namespace MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>One machining operation found on a member's geometry.</summary>
    public interface ICut
    {
        /// <summary>Identity of the cut, kept when cuts are merged or reordered.</summary>
        string GUID { get; }

        CutType Type { get; }

        /// <summary>The member face the cut is made from.</summary>
        CutPosition Position { get; }

        /// <summary>Distance from the member's start plane to where the cut starts.</summary>
        double DistanceFromStart1 { get; }

        CutData CutData { get; }
    }
}
