using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using Xs = System.Xml.Serialization.XmlSerializer;

namespace BRASATEC.Data.XmlSerializers.Core
{
    /// <summary>
    /// Reads and writes objects as XML; the string argument is the default XML namespace (017 checks the type-named root).
    /// </summary>
    public static class XmlSerializer<T>
    {
        // One serializer per namespace.
        private static readonly ConcurrentDictionary<string, Xs> Serializers = new ConcurrentDictionary<string, Xs>();

        private static Xs Get(string rootName)
        {
            return Serializers.GetOrAdd(rootName ?? string.Empty, name => new Xs(typeof(T), name));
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
