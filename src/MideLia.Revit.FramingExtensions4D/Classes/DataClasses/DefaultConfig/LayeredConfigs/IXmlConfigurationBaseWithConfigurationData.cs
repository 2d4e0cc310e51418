/*
 * Configuration contract that persists frame configuration data and returns a T; the out modifier
 * makes T covariant.
 */
using MideLia.Repository.Configuration;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    public interface IXmlConfigurationBaseWithConfigurationData<out T> : IXmlConfigurationBase
    {
        /// <summary>
        /// Both name and getPerisitedItemBack are optional arguments.
        /// </summary>
        T Persist(FrameConfigurationData confData,string name="",bool getPerisitedItemBack = false);
        StructuralMaterialType MeterialType { get; set; }
    }
}
