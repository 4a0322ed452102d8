/*
 * Reads and writes data files in several formats through one lazily created shared instance: XML
 * (optionally gzip-compressed), indented JSON, JSON spliced into an HTML template, and a
 * semicolon-separated text form of ConfigurationPortation. It also zips a folder tree, with an
 * optional password, and saves raw bytes or text after creating the parent directory. Most public
 * methods catch every exception and report failure as a Result or false rather than throwing;
 * XmlDeserializeUnsafe lets exceptions through. The gzip paths share the private Compress and
 * Decompress helpers, and parsing of the semicolon form is handed to ConfigPortationDeserializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using FMB.Portation.Serialization;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Jalterex.Functional;

namespace FMB.Portation
{
    public class FileStore
    {
        private static FileStore _instance;
        
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object SyncObject = new object();
        /// <summary>
        /// Double-checked locking: the unlocked check skips the lock once the instance exists, and
        /// the second check inside the lock stops two threads that both saw null from each creating
        /// an instance.
        /// </summary>
        public static FileStore Instance
        {
            get 
            {
                if (_instance != null) 
                    return _instance;

                lock (SyncObject)
                {
                    if (_instance == null)
                    {
                        _instance = new FileStore();
                    }
                }
                return _instance; 
            }
        }

        /// <summary>
        /// Deserializes the stream as T from its current position. Any failure, such as a root
        /// element that does not match T, is logged and returned as a failed Result with a fixed
        /// message. The stream is neither rewound nor disposed, so the caller keeps ownership of
        /// it.
        /// </summary>
        public Result<T> XmlDeserialize<T>(Stream stream)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                var result = (T)serializer.Deserialize(stream);
                return Result.Ok(result);
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Failed deserialize {0}", e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail<T>("Failed to deserialize");
            }
        }

        /// <summary>
        /// Does the same as the Result overload but lets XmlSerializer exceptions, usually an
        /// InvalidOperationException wrapping the cause, reach the caller.
        /// </summary>
        public T XmlDeserializeUnsafe<T>(Stream stream)
        {
            var serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Expects gzip-compressed bytes, which are inflated in memory and then parsed. Any error,
        /// including input that is not gzip, is swallowed without logging: result becomes
        /// default(T) and the method returns false.
        /// </summary>
        public bool XmlDeserialize<T>(byte[] data, out T result)
        {
            try
            {
                var decompress = Decompress(data);
                var xmlSerializer = new XmlSerializer(typeof(T));
                using (var memoryStream = new MemoryStream(decompress))
                {
                    result = (T)xmlSerializer.Deserialize(memoryStream);
                    return true;
                }

            }
            catch (Exception)
            {
                result = default(T);
                return false;
            }
        }

        /// <summary>
        /// The gzip flag must match the one used when writing. With gzip, the whole file is
        /// inflated into memory before parsing. Without it, the file is read through a
        /// StreamReader, which picks the encoding from a byte order mark if one is present.
        /// </summary>
        public Result<T> XmlDeserialize<T>(string settingsFilePath, bool gzip = false)
        {
            try
            {
                if (gzip)
                {
                    var decompress = Decompress(settingsFilePath);
                    var xmlSerializer = new XmlSerializer(typeof(T));
                    using (var memoryStream = new MemoryStream(decompress))
                    {
                        return Result.Ok((T)xmlSerializer.Deserialize(memoryStream));
                    }
                }

                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new StreamReader(settingsFilePath))
                {
                    return Result.Ok((T)serializer.Deserialize(reader));
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Deserialize {0} : {1}", settingsFilePath, e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail<T>("Failed to deserialize");
            }
        }

        /// <summary>
        /// Writes T as XML to the path and replaces any existing file in both modes. Errors are
        /// logged and returned as a failed Result.
        /// </summary>
        public Result XmlSerialize<T>(T listOfItems, string settingsFilePath, bool gzip = false)
        {
            try
            {
                if (gzip)
                {
                    // In gzip mode the XML is built completely in memory first, so a serialization
                    // exception happens before the existing file is deleted and leaves that file
                    // in place.
                    using (var ms = new MemoryStream())
                    {
                        var serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(ms, listOfItems);
                        if (File.Exists(settingsFilePath))
                        {
                            File.Delete(settingsFilePath);
                        }
                        Compress(ms, settingsFilePath);
                    }
                    return Result.Ok();
                }

                // The StreamWriter writes UTF-8 without a byte order mark, and it overwrites any
                // existing file.
                using (var writer = new StreamWriter(settingsFilePath))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, listOfItems);
                    return Result.Ok();
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail("Failed to serialize");
            }
        }

        /// <summary>
        /// Serializes to indented JSON, leaving out null members. KeyValueStringPairConverter
        /// writes each string-keyed pair as a one-property object. The resulting JSON is then
        /// embedded into the HTML template and written as UTF-8.
        /// </summary>
        public Result HtmlSerialize<T>(T listOfItems, string settingsFilePath)
        {
            try
            {
                var json = JsonConvert.SerializeObject(listOfItems, Formatting.Indented,
                    new JsonSerializerSettings()
                    {
                        Converters = new List<JsonConverter> { new KeyValueStringPairConverter() },
                        NullValueHandling = NullValueHandling.Ignore,
                    });

                // The placeholder is matched together with its quotes, so the template receives a
                // bare JSON literal instead of a string. The relative template path is resolved
                // against the process's current working directory.
                var statusesHtml = File.ReadAllText("Resources/StatusesHtml.html", Encoding.UTF8).Replace("\"__#JsonReplacement\"", json);
                File.WriteAllText(settingsFilePath, statusesHtml, Encoding.UTF8);
                return Result.Ok();
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail("Failed to serialize json.");
            }
        }

        /// <summary>
        /// Unlike HtmlSerialize, this method registers no pair converter, so KeyValuePair values
        /// get Json.NET's default Key/Value object shape.
        /// </summary>
        public Result JsonSerialize<T>(T listOfItems, string settingsFilePath)
        {
            try
            {
                var json = JsonConvert.SerializeObject(listOfItems, Formatting.Indented,
                    new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                File.WriteAllText(settingsFilePath, json);
                return Result.Ok();
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail("Failed to serialize json.");
            }
        }

        /// <summary>
        /// The stream is rewound first, so callers may pass it with the position at the end, as
        /// XmlSerialize does. The nested usings dispose the GZipStream before the FileStream, which
        /// lets the gzip trailer be flushed into the file before the file closes.
        /// </summary>
        private static void Compress(MemoryStream memoryStream, string targetFile)
        {
            using (FileStream targetStream = File.Create(targetFile))
            using (GZipStream zipStream = new GZipStream(targetStream, CompressionMode.Compress))
            {
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.CopyTo(zipStream);
            }
        }

        /// <summary>
        /// Inflates a whole gzip file into memory. After copying, the buffer is rewound and read
        /// into an array of its exact length. A single Read is enough here because MemoryStream
        /// returns every requested byte it holds.
        /// </summary>
        private byte[] Decompress(string fileToDecompress)
        {
            using (FileStream fileToDecompressStream = File.OpenRead(fileToDecompress))
            using (Stream stream = new MemoryStream())
                using (GZipStream decompressionStream = new GZipStream(fileToDecompressStream, CompressionMode.Decompress))
                {
                    decompressionStream.CopyTo(stream);
                    // Convert the data to a byte array
                    var writeData = new byte[stream.Length];
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.Read(writeData, 0, writeData.Length);
                    return writeData;
                }
        }
        /// <summary>
        /// Does the same from an in-memory gzip blob. ToArray copies the full buffer regardless of
        /// position, so no rewind is needed.
        /// </summary>
        private byte[] Decompress(byte[] data)
        {
            using (MemoryStream fileToDecompressStream = new MemoryStream(data))
            using (GZipStream decompressionStream = new GZipStream(fileToDecompressStream, CompressionMode.Decompress))
            using (MemoryStream stream = new MemoryStream())
            {
                decompressionStream.CopyTo(stream);
                // Convert the data to a byte array
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes name:value; records in a fixed order: ConfigurationVersion, HwVersion, Title,
        /// MinConfiguratorVersion, FmType and SpecId, then one Id:Value; record per item. In header
        /// values every ':' and ';' becomes '_', so that the text cannot split records; for
        /// example, Title "A;B:C" is written as Title:A_B_C;. A null header string throws inside
        /// the try, and the method then returns a failure.
        /// </summary>
        public Result SemiColonSeparatedSerialize(ConfigurationPortation portation, string fileName, bool gzip = false)
        {
            try
            {
                var builder = new StringBuilder();
                builder.AppendFormat("ConfigurationVersion:{0};", portation.Version.Replace(":", "_").Replace(";", "_"));
                builder.AppendFormat("HwVersion:{0};", portation.HwVersion.Replace(":", "_").Replace(";", "_"));
                builder.AppendFormat("Title:{0};", portation.Title.Replace(":", "_").Replace(";", "_"));
                builder.AppendFormat("MinConfiguratorVersion:{0};", portation.MinConfiguratorVersion.Replace(":", "_").Replace(";", "_"));
                builder.AppendFormat("FmType:{0};", portation.FmType.Replace(":", "_").Replace(";", "_"));
                builder.AppendFormat("SpecId:{0};", portation.SpecId);
                foreach (var item in portation.ConfigurationPortationItems)
                {
                    // Item values only need ';' replaced, because the reader splits each item on
                    // its first ':' only. A null Value writes "Id:;" with nothing after the colon.
                    // The trailing ';' leaves an empty final token, which the reader skips.
                    builder.AppendFormat("{0}:{1};", item.Id, item.Value?.Replace(";", "_"));
                }

                if (gzip)
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        // The text is encoded as UTF-8 without a byte order mark. Compress is
                        // called inside this using on purpose: disposing the StreamWriter would
                        // also dispose the memory stream. The writer is flushed first so that all
                        // the text is in the buffer.
                        using (var writer = new StreamWriter(memoryStream, new UTF8Encoding(false)))
                        {
                            writer.Write(builder.ToString());
                            writer.Flush();
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            if (File.Exists(fileName))
                            {
                                File.Delete(fileName);
                            }
                            Compress(memoryStream, fileName);
                        }
                    }
                }
                else
                {
                    // File.CreateText overwrites any existing file and writes UTF-8 without a byte
                    // order mark.
                    using (var writer = File.CreateText(fileName))
                    {
                        writer.Write(builder.ToString());
                    }
                }

                return Result.Ok();
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail("Failed to serialize");
            }
        }

        /// <summary>
        /// The gzip flag must match the one used by SemiColonSeparatedSerialize. A malformed record
        /// comes back as the deserializer's own failed Result. Exceptions from reading,
        /// decompressing or parsing are logged here and turned into a failed Result.
        /// </summary>
        public Result<ConfigurationPortation> SemiColonSeparatedDeserialize(string settingsFilePath, bool gzip = false)
        {
            try
            {
                var configPortationDeserializer = new ConfigPortationDeserializer();
                
                if (gzip)
                {
                    var decompress = Decompress(settingsFilePath);
                    return configPortationDeserializer.Deserialize(decompress);
                }

                using (var reader = new StreamReader(settingsFilePath))
                {
                    return configPortationDeserializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("Deserialize {0} : {1}", settingsFilePath, e.Message);
                Log.ErrorFormat("Inner : {0}", e.InnerException);
                return Result.Fail<ConfigurationPortation>("Failed to deserialize");
            }
        }

        /// <summary>
        /// Creates a zip of every file under folderName, subfolders included, with entry names
        /// relative to that folder. Level 3 sits low on SharpZipLib's 0 to 9 scale. A non-null
        /// password makes SharpZipLib encrypt the entries. On any error the method logs it and
        /// returns false.
        /// </summary>
        public bool CompressFolder(string outPathname, string password, string folderName)
        {
            try
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(outPathname)))
                {
                    zipStream.SetLevel(3);
                    zipStream.Password = password; 

                    // The offset is the length of the root prefix plus its separator. For C:\data
                    // it is 7 + 1 = 8, so C:\data\a\b.txt becomes the entry a\b.txt, which
                    // CleanName turns into a/b.txt. Only a trailing backslash counts as an
                    // existing separator.
                    int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);

                    CompressFolder(folderName, zipStream, folderOffset);

                    // With IsStreamOwner set, Close also closes the FileStream that File.Create
                    // opened.
                    zipStream.IsStreamOwner = true;
                    zipStream.Close();
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Error("Failed to compress", e);
                return false;
            }
        }

        /// <summary>
        /// Adds the files in path first and then recurses into each subfolder, all into the same
        /// open stream. The offset stays the root's, so entry names keep their full relative path.
        /// Folders that contain no files produce no entries.
        /// </summary>
        private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {

            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);
                string entryName = filename.Substring(folderOffset);
                entryName = ZipEntry.CleanName(entryName);
                ZipEntry newEntry = new ZipEntry(entryName);
                newEntry.DateTime = fi.LastWriteTime;
                newEntry.Size = fi.Length;

                zipStream.PutNextEntry(newEntry);

                // StreamUtils.Copy moves the file into the current entry in 4 KB chunks through
                // this buffer.
                var buffer = new byte[4096];
                using (FileStream fileStream = File.OpenRead(filename))
                {
                    StreamUtils.Copy(fileStream, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }

            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }

        /// <summary>
        /// Creates any missing parent directories, then creates or overwrites the file.
        /// GetDirectoryName returns an empty string for a bare file name, and the file then goes to
        /// the current directory. On any failure the method logs it and returns false.
        /// </summary>
        public bool Save(string filePath, byte[] fileBytes)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                using (FileStream stream = File.Create(filePath))
                {
                    stream.Write(fileBytes, 0, fileBytes.Length);
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Failed to save bytes", e);
            }

            return false;
        }

        /// <summary>
        /// Handles directories the same way as the byte overload. File.WriteAllText writes the text
        /// as UTF-8 without a byte order mark, replacing any existing file.
        /// </summary>
        public bool Save(string filePath, StringBuilder stringBuilder)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                File.WriteAllText(filePath, stringBuilder.ToString());
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Failed to save text", e);
            }

            return false;
        }
    }
}
