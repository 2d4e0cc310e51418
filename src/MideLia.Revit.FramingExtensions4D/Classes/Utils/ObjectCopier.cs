using System.IO;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Deep copies of settings objects through XML serialization: the copy holds exactly what the
    /// object keeps in XML (members marked XmlIgnore start at their defaults).
    /// </summary>
    public static class ObjectCopier
    {
        public static T CloneXML<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }
            var serializer = new XmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
