/*
 * Converts objects of type T to and from XML, either as strings or as files. The conversion uses
 * one System.Xml.Serialization serializer per default namespace. Each serializer is built on first
 * use and kept in a thread-safe cache, and each closed type T has its own cache.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using Xs = System.Xml.Serialization.XmlSerializer;

namespace BRASATEC.Data.XmlSerializers.Core
{
    /// <summary>
    /// Reads and writes objects as XML; the string argument is the default XML namespace (HBRegProject checks the type-named root).
    /// </summary>
    public static class XmlSerializer<T>
    {
        // One serializer per namespace.
        private static readonly ConcurrentDictionary<string, Xs> Serializers = new ConcurrentDictionary<string, Xs>();

        private static Xs Get(string defaultNamespace)
        {
            // A null namespace is stored under the empty string, so null and "" share one
            // serializer. If two threads ask for the same new namespace at once, the factory may
            // run twice, but only one instance is kept.
            return Serializers.GetOrAdd(defaultNamespace ?? string.Empty, name => new Xs(typeof(T), name));
        }

        public static T ReadFromString(string xml, string defaultNamespace = "")
        {
            using (var reader = new StringReader(xml))
            {
                // The cast throws if the XML holds something other than a T.
                return (T)Get(defaultNamespace).Deserialize(reader);
            }
        }

        public static string WriteToString(T obj, string defaultNamespace = "")
        {
            using (var writer = new StringWriter())
            {
                Get(defaultNamespace).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Unlike the string methods, the file methods take the namespace with no default.
        /// </summary>
        public static T ReadFromFile(string file, string defaultNamespace)
        {
            using (var stream = File.OpenRead(file))
            {
                return (T)Get(defaultNamespace).Deserialize(stream);
            }
        }

        public static void WriteToFile(string file, T obj, string defaultNamespace)
        {
            // File.Create replaces any existing file of that name before writing starts.
            using (var stream = File.Create(file))
            {
                Get(defaultNamespace).Serialize(stream, obj);
            }
        }
    }
}
