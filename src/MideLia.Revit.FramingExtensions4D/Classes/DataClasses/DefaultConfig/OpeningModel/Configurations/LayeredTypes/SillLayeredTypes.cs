/*
 * A sill subclass of LayeredTypes<T> with one extra setting, whether the sill header is extended
 * when available; that setting defaults to true.
 */
using System.Xml.Serialization;

using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes

{
    public class SillLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        #region Fields

        /// <summary>
        /// A public field, so XmlSerializer writes and reads it with the layered types.
        /// </summary>
        public bool ExtendSillHeaderIfAvailable = true;

        #endregion Fields   

        #region Constructors

        public SillLayeredTypes()
        { }
        #endregion Constructors
    }

}
