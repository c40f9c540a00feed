/*
 * Reads and writes configuration exports on disk as XML, JSON, an HTML page with embedded JSON, or
 * a semicolon-separated text format; the XML and semicolon methods can also gzip the file. One
 * shared instance is reached through a lazily created singleton. Every public method catches
 * exceptions, logs them and returns a failed Result instead of throwing. The gzip paths share
 * Compress, which writes a whole memory buffer into a new gzip file, and Decompress, which returns
 * a file's inflated bytes. The semicolon reader hands those bytes, or a plain file stream, to
 * ConfigPortationDeserializer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

using log4net;
using System.Reflection;
using System.Text;




using Jalterex.Functional;


namespace FMB.Portation
{
    public class FileStore
    {
        private static readonly ILog Log =
                LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object SyncObject = new object();

        private static FileStore _instance = null;

        /// <summary>
        /// The outer null test skips the lock once the instance exists. The inner test under
        /// SyncObject keeps two threads that both saw null from each creating an instance.
        /// </summary>
        public static FileStore Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new FileStore();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Prohibit makes any document carrying a DOCTYPE throw, which the callers turn into a
        /// failed Result, and a null resolver fetches no external resources.
        /// </summary>
        private static XmlReaderSettings SafeReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }

        /// <summary>
        /// With gzip set, the whole file is inflated into memory and parsed from a byte stream;
        /// otherwise the file is read directly. Any failure, such as a missing file or XML that
        /// does not match T, yields the same generic Fail, with details only in the log.
        /// </summary>
        public Result<T> XmlDeserialize<T>(string settingsFilePath, bool gzip = false)
        {
            try
            {
                if (gzip)
                {
                    var data = Decompress(settingsFilePath);
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (MemoryStream stream = new MemoryStream(data))
                    using (XmlReader xmlReader = XmlReader.Create(stream, SafeReaderSettings()))
                    {
                        return Result.Ok((T)serializer.Deserialize(xmlReader));
                    }
                }
                else
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    using (StreamReader reader = new StreamReader(settingsFilePath))
                    using (XmlReader xmlReader = XmlReader.Create(reader, SafeReaderSettings()))
                    {
                        return Result.Ok((T)serializer.Deserialize(xmlReader));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Deserialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);
                return Result.Fail<T>("Failed to deserialize");
            }
        }

        /// <summary>
        /// Writes T as XML to the path, replacing any existing file. With gzip, the XML is built in
        /// memory first, the old file is deleted, and Compress writes the gzip file from that
        /// buffer.
        /// </summary>
        public Result XmlSerialize<T>(T listOfItems, string settingsFilePath, bool gzip = false)
        {
            try
            {
                if (gzip)
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(memoryStream, listOfItems);

                        if (File.Exists(settingsFilePath))
                        {
                            File.Delete(settingsFilePath);
                        }
                        Compress(memoryStream, settingsFilePath);
                    }
                }
                else
                {
                    using (StreamWriter writer = new StreamWriter(settingsFilePath))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(writer, listOfItems);

                        return Result.Ok();
                    }
                }
                return Result.Ok();


            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);

                return Result.Fail("Failed to serialize");
            }

        }

        /// <summary>
        /// Produces indented JSON with null properties left out, then loads StatusesHtml.html from
        /// the Resources folder under the application base directory. It replaces the quoted
        /// placeholder, quotes included, so the page receives an object literal rather than a
        /// string. A template without the placeholder is written out unchanged.
        /// </summary>
        public Result HtmlSerialize<T>(T listOfItems, string settingsFilePath)
        {
            try
            {
                string json = JsonConvert.SerializeObject(listOfItems, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                var template = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "StatusesHtml.html")).Replace("\"__#JsonReplacement\"", json);
                File.WriteAllText(settingsFilePath, template);

                return Result.Ok();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);

                return Result.Fail("Failed to serialize json.");
            }
        }
        /// <summary>
        /// Same JSON settings as HtmlSerialize, written straight to the path with no template.
        /// </summary>
        public Result JsonSerialize<T>(T listOfItems, string settingsFilePath)
        {
            try
            {
                string json = JsonConvert.SerializeObject(listOfItems, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                File.WriteAllText(settingsFilePath, json);

                return Result.Ok();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);

                return Result.Fail("Failed to serialize json.");
            }
        }

        /// <summary>
        /// Creates or truncates targetFile and gzips the entire buffer into it. It rewinds first
        /// because the caller's writes leave the position at the end. The GZipStream is disposed
        /// before the file stream so the gzip trailer is flushed into the file.
        /// </summary>
        static private void Compress(MemoryStream memoryStream, string targetFile)
        {
            using (FileStream outFile = File.Create(targetFile))
            {
                using (GZipStream compressionStream = new GZipStream(outFile,
                           CompressionMode.Compress))
                {
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.CopyTo(compressionStream);
                }
            }
        }

        /// <summary>
        /// Inflates the whole file into a memory stream, then copies it into an array sized to its
        /// length. The rewind is needed because CopyTo leaves the position at the end.
        /// </summary>
        private byte[] Decompress(string fileToDecompress)
        {
            using (FileStream sourceStream = File.OpenRead(fileToDecompress))
            {
                using (Stream destinationStream = new MemoryStream())
                {
                    using (GZipStream decompressionStream = new GZipStream(sourceStream,
                        CompressionMode.Decompress))
                    {
                        decompressionStream.CopyTo(destinationStream);
                        var buffer = new byte[destinationStream.Length];
                        destinationStream.Seek(0, SeekOrigin.Begin);
                        destinationStream.Read(buffer, 0, buffer.Length);
                        return buffer;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the headers as name:value; pairs, then one id:value; pair per item. For example,
        /// Version 1.2 followed by item 10 with value abc gives ConfigurationVersion:1.2;…;10:abc;.
        /// Colons and semicolons in headers, and semicolons in item values, become underscores so
        /// the reader can split on them. Item values keep their colons, because the reader takes
        /// everything after the first colon. A null header field throws and returns Fail.
        /// </summary>
        public Result SemiColonSeparated(ConfigurationPortation portation, string fileName, bool gzip = false)
        {
            try
            {
                var strBuilder = new StringBuilder();
                strBuilder.AppendFormat("ConfigurationVersion:{0};", portation.Version.Replace(":", "_").Replace(";", "_"));
                strBuilder.AppendFormat("HwVersion:{0};", portation.HwVersion.Replace(":", "_").Replace(";", "_"));
                strBuilder.AppendFormat("Title:{0};", portation.Title.Replace(":", "_").Replace(";", "_"));
                strBuilder.AppendFormat("MinConfiguratorVersion:{0};", portation.MinConfiguratorVersion.Replace(":", "_").Replace(";", "_"));
                strBuilder.AppendFormat("FmType:{0};", portation.FmType.Replace(":", "_").Replace(";", "_"));

                foreach (var configurationPortationItem in portation.ConfigurationPortationItems)
                {
                    strBuilder.AppendFormat("{0}:{1};", configurationPortationItem.Id, configurationPortationItem.Value?.Replace(";", "_"));
                }

                if (gzip)
                {
                    using (var ms = new MemoryStream())
                    using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
                    {
                        sw.Write(strBuilder.ToString());
                        sw.Flush();

                        ms.Seek(0, SeekOrigin.Begin);
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        Compress(ms, fileName);
                    }
                }
                else
                {
                    using (StreamWriter writer = File.CreateText(fileName))
                    {
                        writer.Write(strBuilder.ToString());
                    }
                }

                return Result.Ok();

            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Inner : {0}", ex.InnerException);

                return Result.Fail("Failed to serialize");
            }
        }

        /// <summary>
        /// The gzip flag chooses between inflating the file into memory and streaming it. A
        /// non-numeric item id comes back as the deserializer's own Fail. Exceptions, such as a
        /// missing file or too few header fields, are caught and logged here.
        /// </summary>
        public Result<ConfigurationPortation> SemiColonSeparatedDeserialize(string settingsFilePath, bool gzip = false)
        {
            try
            {
                var deserializer = new Serialization.ConfigPortationDeserializer();

                if (gzip)
                {
                    var data = Decompress(settingsFilePath);
                    return deserializer.Deserialize(data);
                }

                using (StreamReader reader = new StreamReader(settingsFilePath))
                {
                    return deserializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Deserialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);
                return Result.Fail<ConfigurationPortation>("Failed to deserialize");
            }
        }

    }
}
