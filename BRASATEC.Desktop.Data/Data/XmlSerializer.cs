using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using Xs = System.Xml.Serialization.XmlSerializer;

namespace BRASATEC.Data.XmlSerializers.Core
{
    /// <summary>
    /// Reads and writes objects as XML. An empty root name keeps the type's own root element.
    /// </summary>
    public static class XmlSerializer<T>
    {
        // One serializer per root name: serializers made with a root attribute are not cached by the framework.
        private static readonly ConcurrentDictionary<string, Xs> Serializers = new ConcurrentDictionary<string, Xs>();

        private static Xs Get(string rootName)
        {
            return Serializers.GetOrAdd(rootName ?? string.Empty, name => name.Length == 0
                ? new Xs(typeof(T))
                : new Xs(typeof(T), new XmlRootAttribute(name)));
        }

        public static T ReadFromString(string xml, string rootName = "")
        {
            using (var reader = new StringReader(xml))
            {
                return (T)Get(rootName).Deserialize(reader);
            }
        }

        public static string WriteToString(T obj, string rootName = "")
        {
            using (var writer = new StringWriter())
            {
                Get(rootName).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T ReadFromFile(string file, string rootName)
        {
            using (var stream = File.OpenRead(file))
            {
                return (T)Get(rootName).Deserialize(stream);
            }
        }

        public static void WriteToFile(string file, T obj, string rootName)
        {
            using (var stream = File.Create(file))
            {
                Get(rootName).Serialize(stream, obj);
            }
        }
    }
}
