/*
 * A header-specific subclass of LayeredTypes<T> that adds no members. The XmlInclude attribute
 * registers the non-generic LayeredTypes with XmlSerializer when it handles this type.
 */
using System.Xml.Serialization;

using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes

{
    [XmlInclude(typeof(LayeredTypes))]
    public class HeaderLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        #region Constructors

        public HeaderLayeredTypes()
        { }
        #endregion Constructors
    }

}
