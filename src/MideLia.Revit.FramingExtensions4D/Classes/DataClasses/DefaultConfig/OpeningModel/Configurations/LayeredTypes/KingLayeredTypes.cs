/*
 * A king-stud subclass of LayeredTypes<T> that adds no members and keeps a separate type name for
 * king stud layers.
 */
using System.Xml.Serialization;

using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes

{
    public class KingLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        #region Constructors

        public KingLayeredTypes()
        { }
        #endregion Constructors
    }
}
