/*
 * Holds the connection settings for the free ends of a single layer: one settings object for each
 * free end, plus a corner pair used for start and end connections. All fields start as new
 * objects, so the getters return non-null values unless a setter assigns null.
 * InitDisplayAttributes fills in localized captions and image keys for the form. The corner class
 * stores an L-connection and a butt-connection setting and hands one of them out according to a
 * flag.
 */
using Ac.Mui;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class SingleLayerFreeEndConnectionSet
    {
        /// <summary>
        /// Created eagerly so that InitDisplayAttributes can set captions without a null check.
        /// </summary>
        private PartConnectionSettings _freeEndConnectionSheatingSettings = new PartConnectionSettings();

        private PartConnectionSettings _freeEndEndConnectionSheatingSettings = new PartConnectionSettings();

        private SingleLayerCornerConnectionSettings _startEndConnectionSheatingSettings = new SingleLayerCornerConnectionSettings();

        public PartConnectionSettings FreeEndConnectionSheatingSettings
        {
            get => _freeEndConnectionSheatingSettings;
            set => _freeEndConnectionSheatingSettings = value;
        }

        public PartConnectionSettings FreeEndEndConnectionSheatingSettings
        {
            get => _freeEndEndConnectionSheatingSettings;
            set => _freeEndEndConnectionSheatingSettings = value;
        }

        public SingleLayerCornerConnectionSettings StartEndConnectionSheatingSettings
        {
            get => _startEndConnectionSheatingSettings;
            set => _startEndConnectionSheatingSettings = value;
        }

        /// <summary>
        /// The corner call must run first. It writes the L and butt captions and clears their
        /// secondary images, and the next lines then replace those captions with the start and end
        /// captions. Reversing the order would lose the start and end captions.
        /// </summary>
        public void InitDisplayAttributes()
        {
            this.StartEndConnectionSheatingSettings.InitDisplayAttributes(false);
            this.StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayName = MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionStartConnection", "");
            this.StartEndConnectionSheatingSettings.LConnectionLayerSettings.DisplayImage = "S1";
            this.StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayName = MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
            this.StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.DisplayImage = "E1";
            // Both free ends share the same end-connection caption and the same image key.
            this.FreeEndConnectionSheatingSettings.DisplayName = MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
            this.FreeEndConnectionSheatingSettings.DisplayImage = "I1";
            this.FreeEndEndConnectionSheatingSettings.DisplayName = MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionEndConnection", "");
            this.FreeEndEndConnectionSheatingSettings.DisplayImage = "I1";
        }
    }

    /// <summary>
    /// Pairs the settings for a layer that meets another wall in an L (or V) connection with those
    /// for a butt connection.
    /// </summary>
    public class SingleLayerCornerConnectionSettings
    {
        private PartConnectionSettings _lConnectionLayerSettings = new PartConnectionSettings();

        private PartConnectionSettings _buttConnectionLayerSettings = new PartConnectionSettings();

        public PartConnectionSettings LConnectionLayerSettings
        {
            get => _lConnectionLayerSettings;
            set => _lConnectionLayerSettings = value;
        }

        public PartConnectionSettings ButtConnectionLayerSettings
        {
            get => _buttConnectionLayerSettings;
            set => _buttConnectionLayerSettings = value;
        }

        /// <summary>
        /// Replaces both settings objects, so any values they held are dropped. The "1" and "3"
        /// names are overwritten at once by InitDisplayAttributes.
        /// </summary>
        public void Init()
        {
            LConnectionLayerSettings = new PartConnectionSettings() { DisplayName = "1" };
            ButtConnectionLayerSettings = new PartConnectionSettings() { DisplayName = "3" };
            InitDisplayAttributes(false);
        }

        /// <summary>
        /// isVJoin changes only the L caption. Its image key stays the same as for an L join.
        /// </summary>
        public void InitDisplayAttributes(bool isVJoin)
        {
            this.ButtConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
            this.ButtConnectionLayerSettings.DisplayImage = "B1";
            this.ButtConnectionLayerSettings.DisplayImageSecondary = "";
            this.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWall");
            this.LConnectionLayerSettings.DisplayImage = "L1";
            this.LConnectionLayerSettings.DisplayImageSecondary = "";
            if (isVJoin)
            {
                this.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWall");
            }
        }

        /// <summary>
        /// partJoinInfo does not affect the result. The choice rests on getButtConnected alone:
        /// true gives the butt settings, false gives the L settings.
        /// </summary>
        internal PartConnectionSettings GetSettings(MideLia.Revit.FramingExtensions4D.Classes.Parts.Sheathing.PartJoinInfo partJoinInfo, bool getButtConnected)
        {
            if (getButtConnected)
            {
                return this.ButtConnectionLayerSettings;
            }
            else
            {
                return this.LConnectionLayerSettings;
            }
        }
    }
}
