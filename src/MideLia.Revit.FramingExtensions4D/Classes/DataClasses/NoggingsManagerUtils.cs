using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Keeps the nogging managers of a frame in step with its configuration and finds managers
    /// and settings by their beams.
    /// </summary>
    public static class NoggingsManagerUtils
    {
        /// <summary>
        /// Makes sure the frame has its nogging managers: one per configured nogging, and the
        /// vertical, free vertical and cut opening managers, with the configuration's settings.
        /// Existing managers keep their settings (and beams) unless resetSettings is set.
        /// </summary>
        public static void InitAllNoggingsManagers(FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultFrameInfo,
            Document doc, bool resetSettings)
        {
            if (frame == null)
            {
                return;
            }
            defaultFrameInfo = defaultFrameInfo ?? frame.GetDefaultFrameInfo();
            if (defaultFrameInfo == null)
            {
                return;
            }

            SyncCount(doc, frame);
            if (resetSettings)
            {
                var configured = defaultFrameInfo.NoggingsConfiguration?.Noggings ?? new List<NoggingSettings>();
                var managers = frame.NoggingManagers.Managers ?? new List<NoggingsManager>();
                for (var i = 0; i < managers.Count && i < configured.Count; i++)
                {
                    if (managers[i] != null)
                    {
                        managers[i].Settings = configured[i];
                    }
                }
            }

            if (frame.VerticalNoggingManager == null || resetSettings)
            {
                var settings = defaultFrameInfo.VerticalNoggingsConfiguration?.Noggings?.FirstOrDefault()
                               ?? new NoggingSettings(defaultFrameInfo.DefaultVerticalNoggingInfo, frame);
                frame.VerticalNoggingManager = Keep(frame.VerticalNoggingManager, settings);
                frame.VerticalNoggingManagers = null;
            }
            if (frame.VerticalFreeNoggingManager == null || resetSettings)
            {
                frame.VerticalFreeNoggingManager = Keep(frame.VerticalFreeNoggingManager,
                    new NoggingSettings(defaultFrameInfo.DefaultVerticalFreeNoggingInfo, frame));
            }
            if (frame.CutOpeningsManager == null || resetSettings)
            {
                var settings = defaultFrameInfo.CutOpeningsConfiguration?.Noggings?.FirstOrDefault()
                               ?? new NoggingSettings(defaultFrameInfo.DefaultCutOpeningsInfo, frame);
                frame.CutOpeningsManager = Keep(frame.CutOpeningsManager, settings);
                frame.CutOpeningNoggingManagers = null;
            }
        }

        /// <summary>
        /// Makes the number of standard nogging managers match the configured noggings: missing
        /// managers are added with the configured settings; managers beyond the configuration
        /// lose their beams (deleted from the document) and are dropped.
        /// </summary>
        public static void SyncCount(Document doc, TotalFrame frame)
        {
            var configured = frame?.GetDefaultFrameInfo()?.NoggingsConfiguration?.Noggings;
            if (configured == null)
            {
                return;
            }
            var managers = frame.NoggingManagers;
            if (managers.Managers == null)
            {
                managers.Managers = new List<NoggingsManager>();
            }
            var list = managers.Managers;
            for (var i = 0; i < configured.Count; i++)
            {
                if (i >= list.Count)
                {
                    list.Add(new NoggingsManager(configured[i]));
                }
                else if (list[i] == null)
                {
                    list[i] = new NoggingsManager(configured[i]);
                }
            }
            while (list.Count > configured.Count)
            {
                var extra = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                DeleteBeams(doc, extra);
            }
        }

        /// <summary>
        /// The manager (standard, vertical or cut opening) that holds the beam, or null.
        /// </summary>
        public static NoggingsManager GetNoggingManagerByBeam(TotalFrame frame, Element beam)
        {
            if (frame == null || beam == null)
            {
                return null;
            }
            var doc = beam.Document;
            return frame.GetNoggingManagers(true, true, true, false)
                .Where(x => x != null)
                .FirstOrDefault(x => x.GetAllBeams(doc).Any(b => b != null && b.Id.IntegerValue == beam.Id.IntegerValue));
        }

        /// <summary>
        /// The settings of the row array the beam belongs to (first or second array of the
        /// manager), or null when the manager does not hold it.
        /// </summary>
        public static ArrayNoggings GetArraySettingsByBeam(NoggingsManager manager, Element beam)
        {
            if (manager == null || beam == null)
            {
                return null;
            }
            var doc = beam.Document;
            var settings = manager.Settings?.Settings ?? manager.NoggingSettings;
            if (manager.GetAllArray1Beams(doc).Any(b => b != null && b.Id.IntegerValue == beam.Id.IntegerValue))
            {
                return settings?.Array1;
            }
            if (manager.GetAllArray2Beams(doc).Any(b => b != null && b.Id.IntegerValue == beam.Id.IntegerValue))
            {
                return settings?.Array2;
            }
            return null;
        }

        /// <summary>
        /// Adds the axis line of every nogging beam of the manager, with its segment, to
        /// horizontal.
        /// </summary>
        public static void GetHozizontalLinesFromNoggingManager(NoggingsManager manager, Document doc,
            ref List<LineBeamAndSegmentUID> horizontal)
        {
            if (manager == null)
            {
                return;
            }
            if (horizontal == null)
            {
                horizontal = new List<LineBeamAndSegmentUID>();
            }
            var studType = manager.Settings?.Settings?.StudsType ?? StudType.NoggingStud;
            foreach (var segments in new[] { manager.Noggings, manager.Noggings2 })
            {
                if (segments == null)
                {
                    continue;
                }
                foreach (var segment in segments.Where(x => x != null))
                {
                    foreach (var beam in segment.GetAllBeams(doc))
                    {
                        if ((beam?.Location as LocationCurve)?.Curve is Line line)
                        {
                            horizontal.Add(new LineBeamAndSegmentUID(line, segment.UID, beam, studType));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The manager has segments in its first row array.
        /// </summary>
        public static bool HasNoggings(NoggingsManager manager)
        {
            return manager?.Noggings != null && manager.Noggings.Count > 0;
        }

        /// <summary>
        /// The manager has segments in its second row array.
        /// </summary>
        public static bool HasNoggings2(NoggingsManager manager)
        {
            return manager?.Noggings2 != null && manager.Noggings2.Count > 0;
        }

        private static NoggingsManager Keep(NoggingsManager existing, NoggingSettings settings)
        {
            if (existing == null)
            {
                return new NoggingsManager(settings);
            }
            existing.Settings = settings;
            return existing;
        }

        private static void DeleteBeams(Document doc, NoggingsManager manager)
        {
            if (doc == null || manager == null)
            {
                return;
            }
            foreach (var beam in manager.GetAllBeams(doc))
            {
                if (beam != null && beam.IsValidObject)
                {
                    StudInfo.Remove(beam);
                    doc.Delete(beam.Id);
                }
            }
        }
    }
}
