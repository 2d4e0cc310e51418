/*
 * Resets the framing of selected framed hosts to default settings through the stored UI document.
 * It gathers hosts and frames from the current selection, rebuilds two global caches only when
 * something was found, then hands the result to the default-framing routine with a
 * structure-changed callback.
 */
using System.Linq;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Actions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes
{
    public class DefaultFrameSettignsApplyer
    {
        #region Fields (1)

        private readonly UIDocument _uiDoc;

        #endregion Fields

        #region Constructors (1)

        public DefaultFrameSettignsApplyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        #endregion Constructors

        #region Methods (1)

        public Result ChangeWallFramingToDefault()
        {
            var hostsAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(
                _uiDoc.Document

                , _uiDoc

                , ""

                , false
                , false
                , false
                , false, false
             );

            // The caches are rebuilt only when the selection found entries. An empty result skips
            // the rebuild, but the default-framing call below still runs with it.
            if (hostsAndFrames.Any())
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true, true);
                // This call differs from the one above only in its last flag: false here, true for
                // the beams cache.
                GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true, false);
            }

            return FrameDefaultUtilities.ChangeWallFramingToDefault(hostsAndFrames, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
        }

        #endregion Methods
    }
}
