using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    /// <summary>
    /// Extends the header and sill of an opening sideways to a common stud standing just beside
    /// it. When the free gap between the opening's outermost king (or trimmer) and the nearest
    /// common stud on a side is narrower than that stud, nothing can be framed in it, so the
    /// opening's offset on that side is widened by the gap: the header and sill get longer and the
    /// king comes to stand against the stud. How far each side was widened is kept in the
    /// opening's ExtensionInfo, so a later run replaces the widening instead of adding to it, and
    /// takes it back when the stud is no longer there. Only stand-alone openings whose sill
    /// settings allow it (ExtendSillHeaderIfAvailable) are extended.
    /// </summary>
    public class ExtendOpeningUtils
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _plane;
        private readonly List<FrameOpening> _openings;
        private readonly FramingHost _host;
        private readonly FramingUpdater _updater;

        public ExtendOpeningUtils(TotalFrame frame, FrameDatumPlane plane, List<FrameOpening> openings, FramingHost host, FramingUpdater updater)
        {
            _frame = frame;
            _plane = plane;
            _openings = openings ?? new List<FrameOpening>();
            _host = host;
            _updater = updater;
        }

        /// <summary>
        /// True when an opening's extension differs from the one it is framed with (a stud came to
        /// stand too near it, or the stud it was extended to is gone).
        /// </summary>
        public bool AtLeastOneOpeningRequiresExtension()
        {
            var studs = GetCommonStuds();
            return _openings.Any(x => GetNeededExtension(x, studs, out _, out _));
        }

        /// <summary>
        /// Sets the side offsets of every opening to its needed extension and returns true when one
        /// of them changed. With updateOpenings the openings are framed again at once, and that
        /// framing sets the offsets (OpeningUpdater extends them before it frames them); without it
        /// (called while the openings are being framed) only the offsets change.
        /// </summary>
        public bool ExtendHeaderSillIfNeeded(bool updateOpenings = false)
        {
            var studs = GetCommonStuds();
            bool update = updateOpenings && _updater != null;
            bool changed = false;
            foreach (var fOpening in _openings)
            {
                if (GetNeededExtension(fOpening, studs, out double left, out double right))
                {
                    // Set here too, the gap to the members not yet moved would be counted twice.
                    if (!update)
                    {
                        Apply(fOpening, left, right);
                    }
                    changed = true;
                }
            }

            if (changed && update)
            {
                OpeningUpdater.UpdateOpenings(_updater);
            }

            return changed;
        }

        /// <summary>
        /// The extension each side of the opening needs (left, right); true when it differs from
        /// the extension the opening has.
        /// </summary>
        private bool GetNeededExtension(FrameOpening fOpening, List<StudExtent> studs, out double left, out double right)
        {
            left = 0;
            right = 0;
            try
            {
                if (fOpening == null || fOpening.IsJoinedOpening()
                    || !fOpening.OpeningSettings.SillLayeredTypes.ExtendSillHeaderIfAvailable)
                {
                    return false;
                }

                var current = fOpening.OpeningInfo.ExtensionInfo ?? new OpeningOffsets();
                left = GetNeededSideExtension(fOpening, FrameSide.Left, current.LeftOffset, studs);
                right = GetNeededSideExtension(fOpening, FrameSide.Right, current.RightOffset, studs);
                return Math.Abs(left - current.LeftOffset) > Tolerance || Math.Abs(right - current.RightOffset) > Tolerance;
            }
            catch
            {
                left = 0;
                right = 0;
            }

            return false;
        }

        /// <summary>
        /// The side keeps its extension plus the gap to the nearest stud beside it when that total
        /// is narrower than the stud; otherwise the side needs no extension.
        /// </summary>
        private double GetNeededSideExtension(FrameOpening fOpening, FrameSide side, double currentExtension, List<StudExtent> studs)
        {
            var doc = _host.Document;
            var members = side == FrameSide.Left ? fOpening.GetLeftKingAndTrimmers(doc) : fOpening.GetRightKingAndTrimmers(doc);
            var extents = members.Where(x => x != null).Select(GetExtent).Where(x => x != null).ToList();
            if (!extents.Any())
            {
                return currentExtension;
            }

            // The outer face of the side's members and the direction away from the opening.
            bool isLeft = side == FrameSide.Left;
            double outerFace = isLeft ? extents.Min(x => x.Min) : extents.Max(x => x.Max);
            double sign = isLeft ? -1 : 1;
            double bottom = extents.Min(x => x.Bottom);
            double top = extents.Max(x => x.Top);

            StudExtent nearest = null;
            double nearestGap = double.MaxValue;
            foreach (var stud in studs)
            {
                // Only studs standing outside the opening beside its members count.
                if (stud.Top < bottom + Tolerance || stud.Bottom > top - Tolerance
                    || sign * (stud.Center - outerFace) <= Tolerance)
                {
                    continue;
                }

                double gap = Math.Max(0, isLeft ? outerFace - stud.Max : stud.Min - outerFace);
                if (gap < nearestGap)
                {
                    nearestGap = gap;
                    nearest = stud;
                }
            }

            if (nearest == null)
            {
                return 0;
            }

            double total = currentExtension + nearestGap;
            return total < nearest.Width - Tolerance ? total : 0;
        }

        /// <summary>
        /// Moves the opening's side offsets by the change of its extension. The offsets are copied
        /// first, because openings framed with the same settings share one offsets object.
        /// </summary>
        private static void Apply(FrameOpening fOpening, double left, double right)
        {
            var current = fOpening.OpeningInfo.ExtensionInfo ?? new OpeningOffsets();
            var offsets = new OpeningOffsets(fOpening.OpeningInfo.OffsetInfo ?? new OpeningOffsets());
            offsets.LeftOffset += left - current.LeftOffset;
            offsets.RightOffset += right - current.RightOffset;
            fOpening.OpeningInfo.OffsetInfo = offsets;
            fOpening.OpeningInfo.ExtensionInfo = new OpeningOffsets { LeftOffset = left, RightOffset = right };
        }

        private List<StudExtent> GetCommonStuds()
        {
            return TotalFrameUtils.GetFrameVerticalsForSplitPurposes(_frame, _host.Document)
                .Select(x => GetExtent(x.SegmentBeam))
                .Where(x => x != null)
                .ToList();
        }

        /// <summary>
        /// Where a member stands along the frame: its section's extent left to right around its
        /// location line, and its height range.
        /// </summary>
        private StudExtent GetExtent(FamilyInstance beam)
        {
            var curve = beam?.GetLocationCurveCurve();
            if (curve == null)
            {
                return null;
            }

            var box = new OrientedBoundingBoxFromElements(_plane.LeftToRight, _plane.BottomToTop, _plane.Normal);
            box.Add(new[] { beam }, false);
            double width = box.GetDistanceInVector(_plane.LeftToRight);
            double center = curve.Evaluate(0.5, true).DotProduct(_plane.LeftToRight);
            double z0 = curve.GetEndPoint(0).DotProduct(_plane.BottomToTop);
            double z1 = curve.GetEndPoint(1).DotProduct(_plane.BottomToTop);
            return new StudExtent
            {
                Center = center,
                Width = width,
                Min = center - width / 2,
                Max = center + width / 2,
                Bottom = Math.Min(z0, z1),
                Top = Math.Max(z0, z1),
            };
        }

        private class StudExtent
        {
            public double Center;
            public double Width;
            public double Min;
            public double Max;
            public double Bottom;
            public double Top;
        }
    }
}
