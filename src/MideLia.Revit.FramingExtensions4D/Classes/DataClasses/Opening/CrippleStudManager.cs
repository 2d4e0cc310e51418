using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The cripple studs above a header or below a sill: how many, how they are spaced along the
    /// opening, whether they are placed diagonally as a truss panel, and the placed studs.
    /// </summary>
    public class CrippleStudManager : TrimmerStudManager
    {
        private const double Tolerance = 1e-9;

        public CrippleStudManager()
        {
        }

        public CrippleStudManager(int count) : base(count)
        {
            StudCount = count;
        }

        public int StudCount { get; set; }

        public CrippleSpacingType SpacingType { get; set; } = CrippleSpacingType.Centered;

        /// <summary>
        /// Lay the studs out at the spacing (else StudCount studs evenly).
        /// </summary>
        public bool DistributeBySpacing { get; set; } = true;

        public bool DiagonalPlacingCripple { get; set; }

        public CrippleType CriplePanelType { get; set; } = CrippleType.Pratt;

        /// <summary>
        /// Offset of the first diagonal from the start of the line.
        /// </summary>
        public double TopCrippleDiagonalOffset { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }

        /// <summary>
        /// Length of the line the cripples were last laid out on.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// The opening's left side the cripples are measured from.
        /// </summary>
        public ProfileCurve OpeningLeftSideCurve { get; set; }

        /// <summary>
        /// Stud positions along a line of the given length (measured from its start, the ends
        /// left free) after the spacing type: from the start, from the end, centered, or evenly at
        /// no more than the spacing. Bottom cripples use the bottom spacing, top ones the top.
        /// </summary>
        public CripplePlacementData GetCripplePlacementData(double length, TotalFrame frame, Document doc,
            FrameOpening fOpening = null, bool isBottom = true)
        {
            double spacing = isBottom ? BottomCrippleStudSpacing : TopCrippleStudSpacing;
            var result = new CripplePlacementData { Length = length, Spacing = spacing };
            if (length <= Tolerance)
            {
                return result;
            }
            if (SpacingType == CrippleSpacingType.CenteredCripple)
            {
                result.Positions.Add(length / 2);
                return result;
            }
            if (!DistributeBySpacing || spacing <= Tolerance)
            {
                int count = Math.Max(0, StudCount);
                result.Spacing = length / (count + 1);
                for (int i = 1; i <= count; i++)
                {
                    result.Positions.Add(result.Spacing * i);
                }
                return result;
            }
            switch (SpacingType)
            {
                case CrippleSpacingType.FromStart:
                case CrippleSpacingType.OffsetFromStart:
                    double first = SpacingType == CrippleSpacingType.OffsetFromStart && TopCrippleDiagonalOffset > Tolerance
                        ? TopCrippleDiagonalOffset
                        : spacing;
                    for (double p = first; p < length - Tolerance; p += spacing)
                    {
                        result.Positions.Add(p);
                    }
                    break;
                case CrippleSpacingType.FromEnd:
                    for (double p = length - spacing; p > Tolerance; p -= spacing)
                    {
                        result.Positions.Insert(0, p);
                    }
                    break;
                case CrippleSpacingType.MaxSpacing:
                case CrippleSpacingType.CenteredMaxSpacing:
                    int bays = (int)Math.Ceiling(length / spacing - Tolerance);
                    result.Spacing = length / bays;
                    for (int i = 1; i < bays; i++)
                    {
                        result.Positions.Add(result.Spacing * i);
                    }
                    break;
                default:
                    // Centered: the studs keep the spacing and the rest is shared by both ends.
                    int inside = (int)Math.Floor(length / spacing - Tolerance);
                    if (inside <= 0)
                    {
                        break;
                    }
                    double span = (inside - 1) * spacing;
                    double start = (length - span) / 2;
                    for (int i = 0; i < inside; i++)
                    {
                        result.Positions.Add(start + i * spacing);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Lays diagonal cripples over a width: they start at the diagonal offset and take whole
        /// panels of the top spacing; the part left at the end is given out. Returns the index of
        /// the first diagonal (1 when an offset part comes before it).
        /// </summary>
        public int CalculateTopDiagonalData(double width, out double startPoint, out double endPointPartLength)
        {
            startPoint = Math.Max(0, Math.Min(TopCrippleDiagonalOffset, width));
            double spacing = TopCrippleStudSpacing;
            if (spacing <= Tolerance)
            {
                endPointPartLength = width - startPoint;
                return startPoint > Tolerance ? 1 : 0;
            }
            int panels = (int)Math.Floor((width - startPoint) / spacing + Tolerance);
            endPointPartLength = Math.Max(0, width - startPoint - panels * spacing);
            return startPoint > Tolerance ? 1 : 0;
        }
    }
}
