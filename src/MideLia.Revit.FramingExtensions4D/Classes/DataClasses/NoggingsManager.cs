/*
 * Holds two arrays of horizontal nogging segments, their splits and nogging settings, and collects
 * or refreshes beams across both arrays. Settings can be given directly or built on first read
 * from the NoggingInfo read from XML, which is never written back. Either array may be null, and a
 * failure on one segment is caught and skipped so the others are still processed.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class NoggingsManager
    {
        public List<HorizontalFrameSegment> Noggings { get; set; }

        /// <summary>
        /// Второй массив блокировок
        /// </summary>
        public List<HorizontalFrameSegment> Noggings2 { get; set; }

        /// <summary>
        /// Each manager starts with its own empty FrameSplits.
        /// </summary>
        public FrameSplits Splits { get; set; } = new FrameSplits();
        public NoggingsManager()
        {
        }

        public NoggingsManager(NoggingSettings noggingSettings)
        {
            // Assigns Settings directly, so the lazy build from NoggingSettings is not used.
            Settings = noggingSettings;
        }

        public bool IsNoggingsFromExternalSource = false;

        /// <summary>
        /// Read only when Settings is first accessed without having been set.
        /// </summary>
        public NoggingInfo NoggingSettings { get; set; }

        NoggingSettings _settings;

        public NoggingSettings Settings
        {
            get
            {
                // Built lazily from NoggingSettings (migrated to a block, no frame); once built, later
                // changes to NoggingSettings are ignored.
                if (_settings == null)
                {
                    _settings = new NoggingSettings(NoggingSettings);
                }
                return _settings;
            }

            set => _settings = value;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingSettings()
        {
            return false;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            // Array 1 beams come first, then array 2.
            result.AddRange(GetAllArray1Beams(doc));
            result.AddRange(GetAllArray2Beams(doc));
            return result;
        }

        public List<FamilyInstance> GetAllArray1Beams(Document doc)
        {
            var result = new List<FamilyInstance>();
            try
            {
                if (Noggings != null)
                {
                    foreach (var n in Noggings)
                    {
                        try
                        {
                            // A segment whose beam lookup throws is skipped; beams from the others
                            // are kept.
                            result.AddRange(n.GetAllBeams(doc));
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        public List<FamilyInstance> GetAllArray2Beams(Document doc)
        {
            var result = new List<FamilyInstance>();
            try
            {
                if (Noggings2 != null)
                {
                    foreach (var n in Noggings2)
                    {
                        try
                        {
                            result.AddRange(n.GetAllBeams(doc));
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Returns the segments of array 1 then array 2 in a new list without touching the
        /// document; null arrays add nothing.
        /// </summary>
        public List<HorizontalFrameSegment> GetAllSegments()
        {
            var result = new List<HorizontalFrameSegment>();
            if (Noggings != null)
            {
                result.AddRange(Noggings);
            }
            if (Noggings2 != null)
            {
                result.AddRange(Noggings2);
            }
            return result;
        }

        /// <summary>
        /// Обновить все инфы в блочных сегментах.
        /// </summary>
        public void RefreshB(Document doc)
        {
            try
            {
                if (Noggings != null)
                {
                    foreach (var n in Noggings)
                    {
                        try
                        {
                            // A segment that throws, including one with a null ProfileCurve, is
                            // skipped and the rest are still refreshed.
                            n.ProfileCurve.RefreshB(doc);
                        }
                        catch
                        {

                        }
                    }
                }

                if (Noggings2 != null)
                {
                    foreach (var n in Noggings2)
                    {
                        try
                        {
                            n.ProfileCurve.RefreshB(doc);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }

    }
}
