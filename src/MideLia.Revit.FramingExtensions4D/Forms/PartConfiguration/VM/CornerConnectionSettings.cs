/*
 * Holds the four part-connection settings of one corner: first and second layer for the L
 * connection and for the butt connection. Init replaces all four with new objects that carry
 * placeholder names, then calls InitDisplayAttributes, which overwrites those names with localized
 * captions and image keys. As a result the names "1" to "4" are never left in place after Init
 * returns. GetSettings is how callers reach the entry for one part join, choosing by join kind and
 * layer.
 */
using System.ComponentModel;
using System.Net.Security;
using System.Text;
using Ac.Mui;
using MideLia.Repository;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class CornerConnectionSettings
    {
        /// <summary>
        /// All four entries start as default instances, so GetSettings can return a non-null object
        /// even if Init is never called.
        /// </summary>
        private PartConnectionSettings _lConnectionFirstLayerSettings = new PartConnectionSettings();
        private PartConnectionSettings _lConnectionSecondLayerSettings = new PartConnectionSettings();
        private PartConnectionSettings _buttConnectionFirstLayerSettings = new PartConnectionSettings();
        private PartConnectionSettings _buttConnectionSecondLayerSettings = new PartConnectionSettings();
        public PartConnectionSettings LConnectionFirstLayerSettings
        {
            get => _lConnectionFirstLayerSettings;
            set
            {
                _lConnectionFirstLayerSettings = value;
            }
        }
        
        public PartConnectionSettings LConnectionSecondLayerSettings
        {
            get => _lConnectionSecondLayerSettings;
            set
            {
                _lConnectionSecondLayerSettings = value;
            }
        }
        
        public PartConnectionSettings ButtConnectionFirstLayerSettings
        {
            get => _buttConnectionFirstLayerSettings;
            set
            {
                _buttConnectionFirstLayerSettings = value;
            }
        }
        
        public PartConnectionSettings ButtConnectionSecondLayerSettings
        {
            get => _buttConnectionSecondLayerSettings;
            set
            {
                _buttConnectionSecondLayerSettings = value;
            }
        }

        /// <summary>
        /// Assigns new instances through the setters. Any values configured on the previous objects
        /// are dropped, and references other code still holds to the old objects no longer match
        /// what this class returns.
        /// </summary>
        public void Init()
        {

            LConnectionFirstLayerSettings = new PartConnectionSettings()
            {
                DisplayName = "1"
                
            };

            LConnectionSecondLayerSettings = new PartConnectionSettings()
            {
                DisplayName = "2"

            };

            ButtConnectionFirstLayerSettings = new PartConnectionSettings()
            {
                DisplayName = "3"

            };

            ButtConnectionSecondLayerSettings = new PartConnectionSettings()
            {
                DisplayName = "4"

            };


            // Without this call the new entries would keep their numeric placeholder names.
            // Passing false gives L captions, not V captions.
            InitDisplayAttributes(false);
        }

        /// <summary>
        /// Gives each entry a caption, an image key and an empty secondary image. The flag only
        /// affects the captions of the two L entries; their images stay L1 and L2, and the butt
        /// entries are the same either way.
        /// </summary>
        public void InitDisplayAttributes(bool isVConnection)
        {
            ButtConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWall");
            ButtConnectionFirstLayerSettings.DisplayImage = "B1";
            ButtConnectionFirstLayerSettings.DisplayImageSecondary = "";

            ButtConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionButtConnectedWallSecondLayer");
            ButtConnectionSecondLayerSettings.DisplayImage = "B2";
            ButtConnectionSecondLayerSettings.DisplayImageSecondary = "";

            LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWall");
            LConnectionFirstLayerSettings.DisplayImage = "L1";
            LConnectionFirstLayerSettings.DisplayImageSecondary = "";
            // The L caption has already been set just above, so the V caption replaces it only
            // when the flag is true.
            if (isVConnection)
            {
                LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWall");
                
            }
            LConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionLConnectedWallSecondLayer");
            LConnectionSecondLayerSettings.DisplayImage = "L2";
            LConnectionSecondLayerSettings.DisplayImageSecondary = "";
            if (isVConnection)
            {
                LConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionVConnectedWallSecondLayer");

            }
        }

        /// <summary>
        /// getButtConnected chooses between the butt pair and the L pair, and IsFirst chooses the
        /// layer. For example, getButtConnected false with IsFirst false returns
        /// LConnectionSecondLayerSettings. Both branches read IsFirst, so a null partJoinInfo
        /// throws.
        /// </summary>
        internal PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool getButtConnected)
        {
            if (getButtConnected)
            {
                if (partJoinInfo.IsFirst)
                {
                    return ButtConnectionFirstLayerSettings;
                }
                return ButtConnectionSecondLayerSettings;
            }

            if (partJoinInfo.IsFirst)
            {
                return LConnectionFirstLayerSettings;
            }
            return LConnectionSecondLayerSettings;
        }
    }
}
