using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Splits the top and bottom plates of a frame that are longer than the longest plate allowed
    /// (AutoSplitPlateData.MaxPlateLength). Each plate is walked from its left end: a split is put
    /// at the last stud within the allowed length of the previous cut (kept with the stud's UID, so
    /// it follows the stud), or, where no stud stands in that stretch, at the allowed length itself
    /// (a split at free distance, kept with its point). The splits are kept with the frame and the
    /// frame is updated, which builds the plates in pieces.
    /// </summary>
    public class AutoPlateSplitter : IAutoPlateSplitter
    {
        private const double Tolerance = 1e-6;

        private readonly WallFramingManager _frameManager;
        private readonly AutoSplitPlateData _settings;

        public AutoPlateSplitter(WallFramingManager frameManager, AutoSplitPlateData settings)
        {
            _frameManager = frameManager;
            _settings = settings;
        }

        /// <summary>
        /// Splits the frame's plates with the auto split settings the frame's earlier auto splits
        /// were made with, and updates the frame when a plate needed a new split. Returns the
        /// update's result (true when the user cancelled it); false when nothing was split.
        /// </summary>
        public static bool AutoSplitAndUpdate(WallFramingManager frameManager, bool startProgress)
        {
            var frame = frameManager?.Frame;
            var settings = GetFrameSettings(frame);
            if (settings == null || settings.MaxPlateLength <= Tolerance)
            {
                return false;
            }

            var splits = new AutoPlateSplitter(frameManager, settings).CalculateAutoSplitsOfPlates();
            if (!splits.Any())
            {
                return false;
            }

            frame.SplitsOfFrame.AddRange(splits);
            return FramingUpdater.GetUpdaterForFrame(frameManager.FrameHost, frame).UpdateFrame(frame, startProgress);
        }

        /// <summary>
        /// The settings of the frame's last auto plate split, or null when its plates were never
        /// split automatically.
        /// </summary>
        private static AutoSplitPlateData GetFrameSettings(TotalFrame frame)
        {
            var split = frame?.SplitsOfFrame?.Splits
                .LastOrDefault(x => x != null && x.HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings));
            return split?.GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
        }

        /// <summary>
        /// The splits the frame's top and bottom plates (as placed, so with their present splits)
        /// need to be no longer than the allowed length. A stud split shared by top and bottom
        /// plates is made once for both.
        /// </summary>
        public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates()
        {
            var res = new List<SegmentSplitInfo>();
            if (_settings == null || _settings.MaxPlateLength <= Tolerance)
            {
                return res;
            }

            var doc = _frameManager.FrameHost.Document;
            var frame = _frameManager.Frame;
            var studs = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(frame, doc)
                .Where(x => x.SegmentLine != null && x.SegmentBeam != null)
                .ToList();

            AddSplits(res, frame.GetAllTopPlateBeams(doc, false), studs, true);
            AddSplits(res, frame.GetAllBottomPlateBeams(doc, false), studs, false);
            return res;
        }

        private void AddSplits(List<SegmentSplitInfo> res, List<FamilyInstance> plates, List<LineBeamAndSegmentUID> studs, bool isTop)
        {
            XYZ leftToRight = _frameManager.DatumPlane.LeftToRight;
            double max = _settings.MaxPlateLength;

            foreach (var plate in plates)
            {
                if (!(plate?.GetLocationCurveCurve() is Line line))
                {
                    continue;
                }

                // The plate runs from its left end along the frame.
                XYZ start = line.GetEndPoint(0);
                XYZ end = line.GetEndPoint(1);
                if ((end - start).DotProduct(leftToRight) < 0)
                {
                    XYZ t = start;
                    start = end;
                    end = t;
                }

                XYZ direction = (end - start).Normalize();
                double length = start.DistanceTo(end);
                double cut = 0;
                while (length - cut > max + Tolerance)
                {
                    // The last stud over the plate within the allowed length of the previous cut.
                    LineBeamAndSegmentUID stud = null;
                    double studAt = 0;
                    foreach (var candidate in studs)
                    {
                        double at = (candidate.SegmentLine.GetEndPoint(0) - start).DotProduct(direction);
                        if (at > cut + Tolerance && at <= cut + max + Tolerance && at < length - Tolerance && at > studAt)
                        {
                            stud = candidate;
                            studAt = at;
                        }
                    }

                    if (stud != null)
                    {
                        AddSplit(res, stud.SegmentLine.GetEndPoint(0), stud.SegmentBeam.UniqueId, isTop);
                        cut = studAt;
                    }
                    else
                    {
                        cut += max;
                        AddSplit(res, start + direction * cut, null, isTop);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the split at the point (at the stud when its UID is given), or marks an existing
        /// split at the same place as splitting these plates too.
        /// </summary>
        private void AddSplit(List<SegmentSplitInfo> res, XYZ point, string studUid, bool isTop)
        {
            XYZ leftToRight = _frameManager.DatumPlane.LeftToRight;
            string key = isTop ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom;
            var existing = res.FirstOrDefault(x => System.Math.Abs((x.SplitPlane.FramePlane.Origin - point).DotProduct(leftToRight)) < Tolerance
                && x.GetSetting(SettingsConstants.SplitingStudUID) == studUid);
            if (existing != null)
            {
                existing.Settings[key] = true;
                return;
            }

            var split = new SegmentSplitInfo
            {
                SplitReason = SplitReasons.TopBottomPlateSplit,
                SplitPlateType = _settings.PlateNumber >= 0 ? SplitPlateTypes.OneWithNumber : SplitPlateTypes.All,
                SplitPlane = new FrameDatumPlane(_frameManager.FrameHost, PlaneUtils.NewPlane(leftToRight, point)),
            };
            split.Settings.Add(SettingsConstants.PlateNumber, _settings.PlateNumber >= 0 ? _settings.PlateNumber : -99);
            split.Settings.Add(SettingsConstants.SplitTop, isTop);
            split.Settings.Add(SettingsConstants.SplitBottom, !isTop);
            split.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
            if (studUid != null)
            {
                split.Settings.Add(SettingsConstants.SplitingStudUID, studUid);
            }
            else
            {
                split.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance, true);
                split.SetSerializedSetting(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint, new MideLia.Revit.Extentions.Serialization.XYZ(point));
            }
            split.SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, _settings);
            res.Add(split);
        }
    }
}
