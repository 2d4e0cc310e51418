using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MideLia.Utilities.SerializationUtils
{
    /// <summary>
    /// XML persistence through XmlSerializer: objects to files or strings and back, and deep
    /// copies made by a serialization round trip. The serializer is built from the object's own
    /// type, so a derived object keeps its derived type.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Writes the object to fullPath as UTF-8 XML, replacing any existing file. The folder
        /// must exist.
        /// </summary>
        public static void SerializeXml(object oSerializationObject, string fullPath)
        {
            var serializer = new XmlSerializer(oSerializationObject.GetType());
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, oSerializationObject);
            }
        }

        /// <summary>
        /// Returns the object as an XML string.
        /// </summary>
        public static string SerializeXml(object oSerializationObject)
        {
            var serializer = new XmlSerializer(oSerializationObject.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, oSerializationObject);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads an object of type oSerializationClass from the file at fullPath. With
        /// catchExceptions, a missing or unreadable file gives null instead of an exception.
        /// With useCanDeserializeToCheck, a file whose root element does not belong to that type
        /// gives null without being read.
        /// </summary>
        public static object DeserializeXml(Type oSerializationClass, string fullPath, bool catchExceptions, bool useCanDeserializeToCheck)
        {
            try
            {
                var serializer = new XmlSerializer(oSerializationClass);
                using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var reader = XmlReader.Create(stream))
                {
                    if (useCanDeserializeToCheck && !serializer.CanDeserialize(reader))
                    {
                        return null;
                    }
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                if (catchExceptions)
                {
                    return null;
                }
                throw;
            }
        }

        /// <summary>
        /// Reads an object of type oSerializationClass from an XML string made by
        /// SerializeXml(object). With catchExceptions, bad or empty text gives null.
        /// </summary>
        public static object DeserializeXml(string xml, Type oSerializationClass, bool catchExceptions)
        {
            try
            {
                var serializer = new XmlSerializer(oSerializationClass);
                using (var reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                if (catchExceptions)
                {
                    return null;
                }
                throw;
            }
        }

        /// <summary>
        /// A deep copy made by writing the object to XML and reading it back. Only what
        /// XmlSerializer writes (public read/write members) is copied. Null gives null.
        /// </summary>
        public static T CloneObjectByXmlSerialization<T>(T source)
        {
            if (source == null)
            {
                return default(T);
            }

            var type = source.GetType();
            var serializer = new XmlSerializer(type);
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
