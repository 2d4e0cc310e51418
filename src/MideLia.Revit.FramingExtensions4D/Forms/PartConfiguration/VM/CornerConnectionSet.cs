/*
 * Groups four corner settings objects, one for each pairing of outer or inner corner with inner or
 * outer sheathing. All four are created when the object is built, so the getters return usable
 * instances unless a caller assigns null through a setter. InitDisplayAttributes passes one
 * V-connection flag to every group, so their captions switch together.
 */
using System.Net.Security;
using Ac.Mui;
using MideLia.Repository;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class CornerConnectionSet
    {
        /// <summary>
        /// Each backing field starts as a fresh CornerConnectionSettings rather than null;
        /// InitDisplayAttributes depends on that.
        /// </summary>
        private CornerConnectionSettings _outerCornerInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _outerCornerOuterSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _innerCornerInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _innerCornerOuterSheatingSettings = new CornerConnectionSettings();

        public CornerConnectionSettings OuterCornerInnerSheatingSettings
        {
            get => _outerCornerInnerSheatingSettings;
            set
            {
                _outerCornerInnerSheatingSettings = value;
            }
        }

        public CornerConnectionSettings OuterCornerOuterSheatingSettings
        {
            get => _outerCornerOuterSheatingSettings;
            set
            {
                _outerCornerOuterSheatingSettings = value;
            }
        }

        public CornerConnectionSettings InnerCornerInnerSheatingSettings
        {
            get => _innerCornerInnerSheatingSettings;
            set
            {
                _innerCornerInnerSheatingSettings = value;
            }
        }

        public CornerConnectionSettings InnerCornerOuterSheatingSettings
        {
            get => _innerCornerOuterSheatingSettings;
            set
            {
                _innerCornerOuterSheatingSettings = value;
            }
        }

        /// <summary>
        /// Calls through the current property values, so a null stored by any setter makes this
        /// throw. The same flag reaches all four groups, and inside each group it only changes the
        /// L-connection captions.
        /// </summary>
        public void InitDisplayAttributes(bool isVConnection)
        {
            OuterCornerInnerSheatingSettings.InitDisplayAttributes(isVConnection);
            OuterCornerOuterSheatingSettings.InitDisplayAttributes(isVConnection);
            InnerCornerInnerSheatingSettings.InitDisplayAttributes(isVConnection);
            InnerCornerOuterSheatingSettings.InitDisplayAttributes(isVConnection);
        }
    }
}
