/*
 * Converts objects to and from XML with an XmlSerializer built for the type argument T. It writes
 * to a file path, a Stream or a StreamWriter and reads from a file path, a Stream, a StreamReader
 * or a byte array. Which overloads close what they are given differs, so callers must know who
 * owns each stream. Language assigns byte values to four languages and is not used by these
 * methods.
 */
using System.IO;
using System.Xml.Serialization;
using Shared.UnityDebug;


namespace Shared.Data
{
    public enum Language : byte
    {
        Korean = 0,
        English = 1,
        Japanese = 2,
        Chinese = 3,
    }
    public sealed class TableSerializer
    {
        /// <summary>
        /// Skips a null instance or an empty filename; FileMode.Create truncates an existing file,
        /// and closing the writer also closes the file stream.
        /// </summary>
        public static void Serialize<T>(string filename, object instance)
        {
            if (null == instance)
                return;
            if (filename.Length == 0)
                return;

            FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
            if (null == stream)
                return;

            StreamWriter streamWriter = new StreamWriter(stream);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(streamWriter, instance);
            streamWriter.Close();
        }
        /// <summary>
        /// The writer wrapped around stream is neither closed nor disposed here, so stream stays
        /// open for the caller.
        /// </summary>
        public static void Serialize<T>(Stream stream, object instance)
        {
            if (null == instance)
                return;

            StreamWriter streamWriter = new StreamWriter(stream);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(streamWriter, instance);
        }
        public static void Serialize<T>(StreamWriter streamWriter, object instance)
        {
            if (null == instance)
                return;

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(streamWriter, instance);
        }

        /// <summary>
        /// Opens the file read-only, closes it in finally whether deserializing succeeds or throws,
        /// and casts the result to T.
        /// </summary>
        public static T Derialize<T>(string filename)
        {
            Shared.UnityDebug.Log.Info("Table Derialize : " + typeof(T) + " Filename : " + filename);

            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                if (null == stream)
                    return default(T);

                XmlSerializer serializer = new XmlSerializer(typeof(T));
                object obj = serializer.Deserialize(stream);
                return (T)obj;
            }
            finally
            {
                stream.Close();
            }

        }
        public static T Derialize<T>(Stream stream)
        {
            Shared.UnityDebug.Log.Info("Table Derialize : " + typeof(T));

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            object obj = serializer.Deserialize(stream);
            return (T)obj;

        }
        /// <summary>
        /// Unlike the Stream overload, this overload closes the reader it was given after
        /// deserializing.
        /// </summary>
        public static T Derialize<T>(StreamReader streamReader)
        {
            Shared.UnityDebug.Log.Info("Table Derialize : " + typeof(T));

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            object obj = serializer.Deserialize(streamReader);
            streamReader.Close();
            return (T)obj;

        }
        /// <summary>
        /// Wraps the bytes in a MemoryStream and hands it to the Stream overload, which leaves it
        /// open.
        /// </summary>
        public static T Derialize<T>(byte[] stream)
        {
            MemoryStream memoryStream = new MemoryStream(stream);
            return Derialize<T>(memoryStream);
        }
    }
}
