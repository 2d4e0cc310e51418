using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PreUpdate
{
    /// <summary>
    /// Keeps the settings of an opening's header, top support header and sill beams (their brace
    /// groups, vertical slope and rise settings) across an update that recreates those beams:
    /// PreUpdate takes them from every beam slot, PostUpdate gives each slot back the settings it
    /// lost. It also tells whether the header or sill is left to its header or sill frame.
    /// </summary>
    public class SlopedSillHeaderManager
    {
        private readonly bool _sillFrameExists;
        private readonly bool _headerFrameExists;
        private readonly FrameOpening _fOpening;
        private readonly List<KeyValuePair<ProfileCurve, List<Dictionary<string, object>>>> _savedSettings =
            new List<KeyValuePair<ProfileCurve, List<Dictionary<string, object>>>>();

        public SlopedSillHeaderManager(bool sillFrameExists, bool headerFrameExists, FrameOpening fOpening)
        {
            _sillFrameExists = sillFrameExists;
            _headerFrameExists = headerFrameExists;
            _fOpening = fOpening;
        }

        /// <summary>
        /// With a header frame the opening's top is framed by it, so the header's beams are
        /// removed instead of updated.
        /// </summary>
        public bool IsHeaderChagesAllowed()
        {
            return _headerFrameExists;
        }

        /// <summary>
        /// With a sill frame the opening's bottom is framed by it, so the sill's beams are removed
        /// instead of updated.
        /// </summary>
        public bool IsSillChagesAllowed()
        {
            return _sillFrameExists;
        }

        public void PreUpdate()
        {
            _savedSettings.Clear();
            foreach (var curve in GetProfileCurves())
            {
                var slots = curve.FramingBeamsMngr.FramingBeams
                    .Select(x => x?.Settings == null
                        ? new Dictionary<string, object>()
                        : x.Settings.ToDictionary(s => s.Key, s => s.Value))
                    .ToList();
                _savedSettings.Add(new KeyValuePair<ProfileCurve, List<Dictionary<string, object>>>(curve, slots));
            }
        }

        /// <summary>
        /// A setting the slot still has keeps its new value.
        /// </summary>
        public void PostUpdate()
        {
            foreach (var saved in _savedSettings)
            {
                var beams = saved.Key.FramingBeamsMngr?.FramingBeams;
                if (beams == null)
                {
                    continue;
                }

                for (int i = 0; i < beams.Count && i < saved.Value.Count; i++)
                {
                    if (beams[i] == null)
                    {
                        continue;
                    }

                    foreach (var setting in saved.Value[i])
                    {
                        if (!beams[i].HasSetting(setting.Key))
                        {
                            beams[i].SetSetting(setting.Key, setting.Value);
                        }
                    }
                }
            }
        }

        private IEnumerable<ProfileCurve> GetProfileCurves()
        {
            var curves = new[]
            {
                _fOpening?.OpeningHeader?.TopSegment?.ProfileCurve,
                _fOpening?.TopSupportHeader?.TopSegment?.ProfileCurve,
                _fOpening?.OpeningSill?.BottomSegment?.ProfileCurve
            };
            return curves.Where(x => x?.FramingBeamsMngr?.FramingBeams != null);
        }
    }
}
