using Pridania.Miriro.Common.Logging;

namespace Pridania.Miriro.Common.Model
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Xml.Linq;
    using Base;


    /// <summary>
    /// Provides functionality to deserialize PowerPoint table layouts.
    /// IDisposable to avoid a permanent handler, which would pollute memory with all deserializer objects created.
    /// </summary>
    public class PridaniaPptTableLayoutDeserializer : IDisposable
    {
        /// <summary>
        /// Each instance registers its own TypeResolve handler on the app domain. That keeps the
        /// instance referenced until Dispose removes the handler.
        /// </summary>
        public PridaniaPptTableLayoutDeserializer()
        {
            AppDomain.CurrentDomain.TypeResolve += OnTypeResolve;
        }

        /// <summary>
        /// Chooses the read path in Deserialize. True hands the raw text to the layout constructor.
        /// False parses the XML and reads the model and ID elements.
        /// </summary>
        private static bool _usePrettifiedXml = true;

        /// <summary>
        /// Loads a table layout by name and deserializes it. Also sets the ID of the layout.
        /// </summary>
        public PridaniaPptTableLayout Deserialize(string fileName)
        {
            PridaniaPptTableLayout layout = null;

            // A missing file throws rather than returning null. Null comes back only when the XML
            // path fails on both attempts.
            if (File.Exists(fileName))
            {
                if (_usePrettifiedXml)
                {
                    string content = TryReadText(fileName, true);
                    layout = new PridaniaPptTableLayout(Path.GetFileName(fileName), content);
                }
                else
                {
                    XElement root = TryReadXml(fileName, true);
                    if (root != null)
                    {
                        // Expects the root to contain both the model element and the ID element.
                        layout = root.Element(XmlTableLayoutConstants.ModelString).Deserialize<PridaniaPptTableLayout>();
                        layout.ID = root.Element(XmlTableLayoutConstants.IDString).Value;
                    }
                }
            }
            else
            {
                throw new FileNotFoundException(fileName);    
            }

            return layout;
        }
        
        public void DeserializeToInstance(PridaniaPptTableLayout layout, string fileContent)
        {
            // the ID is not part of the deserialized string. So we store the ID and restore it after the platform agnostic 
            // deserialization did overwrite the object's proerties.

            string name = layout.Name;
            XElement root = layout.DeserializeToInstance(fileContent);
            layout.Name = name;
            layout.ID = root.Element(XmlTableLayoutConstants.IDString).Value;
        }

        /// <summary>
        /// This overload is used to deserialize a table layout from an XML element.
        /// </summary>
        public PridaniaPptTableLayout FromXElement(XElement node)
        {
            PridaniaPptTableLayout layout = node.Element(XmlTableLayoutConstants.ModelString).Deserialize<PridaniaPptTableLayout>();
            layout.ID = node.Element(XmlTableLayoutConstants.IDString).Value;
            return layout;
        }

        /// <summary>
        /// Reads the XML file as text
        /// </summary>
        /// <param name="fileName"> path to the XML file</param>
        /// <param name="retryOnFail">false if this is a retry</param>
        /// <returns>the content of fileName as a string</returns>
        private string TryReadText(string fileName, bool retryOnFail)
        {
            string text = null;
            try
            {
                // Reading the length throws for a missing or unreadable file, which leads to the
                // retry before any read is attempted.
                GetFormattedFileSize(fileName);
                text = File.ReadAllText(fileName);
            }
            catch (Exception ex)
            {
                // Only the first call retries, once, after a one second pause. If the retry also
                // fails, null is returned. A warning is logged for every failed attempt, even when
                // the retry succeeds.
                if (retryOnFail)
                {
                    Thread.Sleep(1000);
                    text = TryReadText(fileName, false);
                }

                PridaniaFactory.GetInstance<ILogger>().LogWarning(ex);
            }

            return text;
        }

        /// <summary>
        /// Reads the XML file as a <code>XELement</code>
        /// </summary>
        /// <param name="fileName"> path to the XML file</param>
        /// <param name="retryOnFail">false if this is a retry</param>
        /// <returns>the parsed element of fileName as a XML element</returns>
        private XElement TryReadXml(string fileName, bool retryOnFail)
        {
            XElement root = null;
            try
            {
                GetFormattedFileSize(fileName);
                root = XElement.Load(fileName);
            }
            catch (Exception ex)
            {
                // Same single retry as TryReadText. Null is returned when both attempts fail.
                if (retryOnFail)
                {
                    Thread.Sleep(1000);
                    root = TryReadXml(fileName, false);
                }

                PridaniaFactory.GetInstance<ILogger>().LogWarning(ex);
            }

            return root;
        }

        static string GetFormattedFileSize(string file)
        {
            String[] sizes = { "B", "KB", "MB", "GB", "TB" };
            double len = new FileInfo(file).Length;
            int order = 0;
            // Stops at TB, so larger files are still shown in TB.
            while (len >= 1024 && order < sizes.Length - 1)
            {
                order++;
                len = len / 1024;
            }

            // For example, 1536 bytes gives "1.5 KB" and 500 bytes gives "500 B".
            return String.Format("{0:0.##} {1}", len, sizes[order]);
        }

        
        private Assembly OnTypeResolve(object sender, ResolveEventArgs args)
        {
            // A null result from TryResolve leaves the type unresolved.
            OfficeAssemblyResolver resolver = PridaniaFactory.GetInstance<OfficeAssemblyResolver>(); // map to another office version if existing
            return resolver.TryResolve(args.Name);
        }


        public void Dispose()
        {
            // Removing a handler that is not attached does nothing, so calling Dispose twice has
            // no further effect.
            AppDomain.CurrentDomain.TypeResolve -= OnTypeResolve;
        }
    }
}
