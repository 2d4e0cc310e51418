/*
 * A trimmer layered-type list for joined trimmers that adds nothing to TrimmerLayeredTypes<T>,
 * plus an extension method that tells whether any of its items has trimmers.
 */
using System.Linq;
using System.Xml.Serialization;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class JoinedTrimmerLayeredTypes<T> : TrimmerLayeredTypes<T> where T : SerializedType
    {

        #region Constructors

        public JoinedTrimmerLayeredTypes( )
        {

        }
        #endregion Constructors

    }

    public static class JoinedTrimmerLayeredTypesExtensionMethods
    {
        /// <summary>
        /// True when at least one item reports trimmers. An empty list gives false, and so does any
        /// exception, such as a null Types list.
        /// </summary>
        public static bool HasTrimmers(this JoinedTrimmerLayeredTypes<SerializedTrimmerItem>current)
        {
            try
            {
                return current.Types.Any(x => x.HasTrimmers());
            }
            catch
            {

            }
            return false;
        }
    }
}
