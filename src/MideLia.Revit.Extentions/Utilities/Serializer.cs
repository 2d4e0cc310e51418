namespace MideLia.Revit.Extentions.Utilities
{
    /// <summary>
    /// XML text of objects the add-in stores on elements (in extensible storage). The text is
    /// the one MideLia.Utilities.SerializationUtils.Serializer writes and reads back.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// The object as XmlSerializer XML text.
        /// </summary>
        public static string SerializeXml(object oSerializationObject)
        {
            return MideLia.Utilities.SerializationUtils.Serializer.SerializeXml(oSerializationObject);
        }
    }
}
