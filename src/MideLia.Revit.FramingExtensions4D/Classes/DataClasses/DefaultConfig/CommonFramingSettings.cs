/*
 * Holds framing-wide settings: the configuration type, a separate type info for horizontal plates,
 * siding and panel flags, and an all-elements flag. Apart from defaults, the only logic is the
 * computed material type.
 */
using MideLia.Common.Bundling;
using MideLia.GlobalConstants;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FramingLayers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FramingLayers.Factories;
using MideLia.Revit.SortAndCope.Classes.AssemblyExtentions;
using MideLia.Revit.SortAndCope.Classes.FramingWallExtentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonFramingSettings : CommonTypeInfoBase
    {
        public ConfigurationType ConfigType { get; set; }

        
        public CommonTypeInfoBase HorizontalPlatesTypeInfo { get; set; } = new CommonTypeInfoBase();


        public bool UseHorizontalFaceForGenericSiding { get; set; } = true;
        public bool FramePanels { get; set; } = true;
        
        public CommonFramingSettings()
        {
            
        }

       
        /// <summary>
        /// Method used for backward compatibility.
        /// </summary>
        /// <returns></returns>
        public static CommonFramingSettings GetConfig()
        {
            // Returns a new default instance.
            var fo = new CommonFramingSettings();
            return fo;
        }
        [XmlIgnore]
        public StructuralMaterialType STR_TYPE =>  GLOBAL_STATE.GetCurrentStructuralMaterialType();

        public bool UseForAllFramingElements { get; set; }
    }
}
