/*
 * Reuses the corner settings type for wall ends that are not joined to another wall. It keeps the
 * L/butt and first/second-layer slots but gives them new captions and image keys.
 * InitDisplayAttributes first resets each of the four groups through the corner-level
 * InitDisplayAttributes(false), which also empties every secondary image. It then overwrites
 * captions and primary images. In the two start/end groups, the L slots carry start captions with
 * images S1/S2 and the butt slots carry end captions with E1/E2. In the two free-end groups, the L
 * slots carry inner-sheathing captions with I1/I2 and the butt slots carry outer-sheathing
 * captions with O1/O2. The reset must come before each group's overrides, otherwise the generic
 * corner captions would replace them.
 */
using System.ComponentModel;
using System.Net.Security;
using System.Text;
using Ac.Mui;
using MideLia.Repository;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class FreeEndConnectionSet
    {
        /// <summary>
        /// Each group starts as a new CornerConnectionSettings so InitDisplayAttributes can write
        /// into it without null checks, unless a setter has stored null.
        /// </summary>
        private CornerConnectionSettings _freeEndConnectionSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _freeEndEndConnectionSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _startEndConnectionInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _startEndConnectionOuterSheatingSettings = new CornerConnectionSettings();

        public CornerConnectionSettings FreeEndConnectionSheatingSettings
        {
            get => _freeEndConnectionSheatingSettings;
            set
            {
                _freeEndConnectionSheatingSettings = value;
            }
        }
        
        public CornerConnectionSettings FreeEndEndConnectionSheatingSettings
        {
            get => _freeEndEndConnectionSheatingSettings;
            set
            {
                _freeEndEndConnectionSheatingSettings = value;
            }
        }
        
        public CornerConnectionSettings StartEndConnectionInnerSheatingSettings
        {
            get => _startEndConnectionInnerSheatingSettings;
            set
            {
                _startEndConnectionInnerSheatingSettings = value;
            }
        }
        
        public CornerConnectionSettings StartEndConnectionOuterSheatingSettings
        {
            get => _startEndConnectionOuterSheatingSettings;
            set
            {
                _startEndConnectionOuterSheatingSettings = value;
            }
        }

        /// <summary>
        /// Only labels are changed here; connection values already stored in the entries are left
        /// untouched, so this can be called again to refresh captions.
        /// </summary>
        public void InitDisplayAttributes()
        {
            // Resets this group to the generic L/butt captions and clears the secondary images.
            // The lines that follow then replace the captions and images of all four slots.
            StartEndConnectionInnerSheatingSettings.InitDisplayAttributes(false);
            StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeStartInnerSheathing");
            StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeStartInnerSheathingSecondLayer");
            StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

            // In the start/end groups the butt slots stand for the wall's end side, and the L
            // slots above stand for its start side.
            StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing");
            StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer");
            StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";



            // Same pattern for the outer-sheathing group: start captions on the L slots, end
            // captions on the butt slots, with the same S and E image keys as the inner group.
            StartEndConnectionOuterSheatingSettings.InitDisplayAttributes(false);
            StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayName = Localization.GetString("globalCaptionFreeStartOuterSheathing");
            StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayName = Localization.GetString("globalCaptionFreeStartOuterSheathingSecondLayer");
            StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";


            StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing");
            StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer");
            StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";


            // In the free-end groups the L slots hold inner sheathing and the butt slots hold
            // outer sheathing, not L and butt joins.
            FreeEndConnectionSheatingSettings.InitDisplayAttributes(false);
            FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing");
            FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer");
            FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
            FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

            FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing");
            FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer");
            FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
            FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";

            // Gets exactly the same captions and image keys as the group above, so the two can
            // only be told apart by which property holds them.
            FreeEndEndConnectionSheatingSettings.InitDisplayAttributes(false);
            FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathing");
            FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndInnerSheathingSecondLayer");
            FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
            FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

            FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathing");
            FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndOuterSheathingSecondLayer");
            FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
            FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";
        }
    }
}
