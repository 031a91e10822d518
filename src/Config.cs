/*
 * Holds the application's XML settings document and the well-known paths around it. Load must run
 * first: it resolves Settings.xml under the roaming application data folder, copying over a legacy
 * folder if needed, and parses the file. When the file is missing or unreadable it starts a fresh
 * document with a single Settings root instead. The typed properties read and write child elements
 * of that root through FindElement, each supplying a default when its element is absent. Save
 * writes the document back to the path Load chose. Static members derive the default formatting,
 * filter and notification file names and the user's documents subfolder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Xml;


namespace UlsGump
{
    public class Config
    {
        /// <summary>
        /// Element tag names for the settings document. The typed properties below look up their
        /// elements by literal tags that match ShowTreeView, EnableTreeView and
        /// RealTimeDurationInMinutes.
        /// </summary>
        internal static class Elements
        {
            internal const string Top = "Settings";
            internal const string Addins = "Addins";
            internal const string Addin = "Addin";
            internal const string ShowTreeView = "ShowCorrelationTreeView";
            internal const string EnableTreeView = "EnableCorrelationTreeView";
            internal const string RealTimeDurationInMinutes = "RealTimeDuration";
            internal const string Columns = "Columns";
            internal const string Column = "Column";
        }

        /// <summary>
        /// XML attribute names kept as constants so every reader and writer of the settings uses
        /// the same spelling.
        /// </summary>
        internal static class Attributes
        {
            internal const string Name = "Name";
            internal const string Assembly = "Assembly";
            internal const string Type = "TypeName";
            internal const string Enabled = "Enabled";
        }

        internal static class ColumnAttributes
        {
            internal const string Name = "Name";
            internal const string Width = "Width";
            internal const string Visible = "Visible";
        }

        /// <summary>
        /// File extensions without the leading dot; the Default...File properties join a base name
        /// and one of these with a dot.
        /// </summary>
        internal static class Extensions
        {
            internal const string Format = "ulsformat";
            internal const string Filter = "ulsfilter";
            internal const string Notifications = "ulsnfilter";
            internal const string Workspace = "ulsworkspace";
        }

        

        /// <summary>
        /// Minutes returned when the RealTimeDuration element is absent or does not hold an
        /// integer.
        /// </summary>
        private const int m_defaultRealTimeDuration = 120;

        internal Config()
        {
        }

        public static string DefaultFormattingFileName
        {
            get
            {
                return "Default";
            }
        }

        /// <summary>
        /// Returns the default filename (last part of the filepath) for the default formating file
        /// </summary>
        public static string DefaultFormattingFile
        {
            get
            {
                // Example: "Default" plus "ulsformat" gives "Default.ulsformat".
                return DefaultFormattingFileName + "." + Extensions.Format;
            }
        }

        public static string DefaultNotificationFilterFileName
        {
            get
            {
                return "DefaultNotifications";
            }
        }

        public static string DefaultNotificationFilterFile
        {
            get
            {
                return DefaultNotificationFilterFileName + "." + Extensions.Notifications;
            }
        }

        public static string DefaultFilterFileName
        {
            get
            {
                return "DefaultFilters";
            }
        }

        public static string DefaultFilterFile
        {
            get
            {
                // Example: "DefaultFilters" plus "ulsfilter" gives "DefaultFilters.ulsfilter".
                return DefaultFilterFileName + "." + Extensions.Filter;
            }
        }

        /// <summary>
        /// Gets the user's settings directory in the documents folder, creating it if needed
        /// </summary>
        public static string MyGumpDirectory
        {
            get
            {
                // The path is rebuilt on every get, so any read may create the folder and run the
                // legacy copy below.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyUlsViewer");

                //This may in fact be the same as our configuration file, lets check for this case
                if (File.Exists(dir))
                {
                    // A file already occupying that name blocks creating a folder there, so the
                    // documents folder itself is used instead.
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                // Legacy settings are copied only at the moment the folder is first created, so an
                // existing folder is never overwritten from the old one.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);

                    string legacyDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyGump");
                    if (System.IO.Directory.Exists(legacyDir))
                    {
                        DirectoryInfo oldDirInfo = new DirectoryInfo(legacyDir);
                        DirectoryInfo newDirInfo = new DirectoryInfo(dir);
                        CopyAllLegacySettings(oldDirInfo, newDirInfo);
                    }
                }
                return dir;
            }
        }

        /// <summary>
        /// Recursively copies every file and subfolder of source into target. It creates target
        /// when missing and overwrites files that already exist there, leaving source as it was.
        /// </summary>
        private static void CopyAllLegacySettings(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(System.IO.Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAllLegacySettings(diSourceSubDir, nextTargetSubDir);
            }
        } 

        /// <summary>
        /// Returns the exe location for the currently executing directory
        /// </summary>
        public static string ExeLocation
        {
            get
            {
                // Directory of the running assembly's file, not the process's current directory.
                return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// Returns the configuration XmlDocument
        /// </summary>
        public XmlDocument Document
        {
            get
            {
                return m_doc;
            }
        }

        /// <summary>
        /// Returns the configuration top element
        /// </summary>
        public XmlElement Top
        {
            get
            {
                return m_doc.DocumentElement;
            }
        }

        /// <summary>
        /// Finds a configuration element with an xpath selector, for example .FindElement("/Settings/ShowCorrelationTreeView")
        /// </summary>
        /// <param name="path">The xpath selector</param>
        /// <returns>An XmlElement if found, else null</returns>
        public XmlElement FindElement(string path)
        {
            // The path is evaluated with Top as context, so a bare name such as "RealTimeDuration"
            // matches a direct child of Settings. A matching node that is not an element yields
            // null.
            return Top.SelectSingleNode(path) as XmlElement;
        }

        /// <summary>
        /// Forces the creation of an element if it is not found
        /// </summary>
        /// <param name="tag">The tag of the element to create</param>
        /// <returns>An XmlElement</returns>
        public XmlElement ForceTopElement(string tag)
        {
            return XmlUtils.ForceElement(Top, tag);
        }


        /// <summary>
        /// Resolves Settings.xml under the roaming application data folder and, as a side effect,
        /// makes sure that folder exists.
        /// </summary>
        string ConfigFile
        {
            get
            {
                // This part of the code checks to see if we need to transfer over configuration elements from the old UlsGump directory
                string myDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UlsViewer");
                string myLegacyDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UlsGump");
                // The legacy folder is copied only when the new folder does not exist yet, so
                // later runs never overwrite current settings with old ones. Otherwise
                // CreateDirectory runs, which does nothing if the folder is already there.
                if (System.IO.Directory.Exists(myLegacyDir) && !System.IO.Directory.Exists(myDir))
                {
                    DirectoryInfo oldDirInfo = new DirectoryInfo(myLegacyDir);
                    DirectoryInfo newDirInfo = new DirectoryInfo(myDir);
                    CopyAllLegacySettings(oldDirInfo, newDirInfo);
                }
                else
                {
                    System.IO.Directory.CreateDirectory(myDir);
                }

                myDir = System.IO.Path.Combine(myDir, "Settings.xml");
                return myDir;
            }
        }

        internal void Load()
        {
            // A fresh document on each call discards anything not yet saved from a previous load.
            m_doc = new XmlDocument();

            // Kept so that Save writes back to the same file.
            m_fileName = ConfigFile;

            bool loaded = false;
            if (File.Exists(m_fileName))
            {
                try
                {
                    m_doc.Load(m_fileName);
                    loaded = true;
                }
                catch (Exception)
                {
                    // Any read or parse error is reported and then handled the same way as a
                    // missing file.
                    MessageBox.Show("Your configuration file could not be loaded - a new one will be generated. Sorry 'bout that. ");                    
                }
            }

            if (!loaded)
            {
                // An empty document gets a Settings root so Top and FindElement work; nothing
                // reaches disk until Save is called.
                Document.AppendChild(Document.CreateElement(Elements.Top));
                loaded = true;
            }
        
        }

        /// <summary>
        /// Defaults to true when the element is missing. Otherwise it is true only for text equal
        /// to "True" ignoring case, so "yes" or "1" read as false.
        /// </summary>
        internal bool EnableCorrelationTree
        {
            get
            {
                XmlElement elem = FindElement("EnableCorrelationTreeView");

                if (elem != null)
                {
                    if (elem.InnerText != null)
                    {
                        if (elem.InnerText.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                        return false;
                    }

                }
                return true;
            }
            set
            {
                XmlElement elem = FindElement("EnableCorrelationTreeView");

                if (elem == null)
                {
                    elem = this.Document.CreateElement("EnableCorrelationTreeView");
                    // A missing element is appended under the root. bool.ToString writes "True" or
                    // "False", which the getter accepts.
                    Top.AppendChild(elem);
                }

                elem.InnerText = value.ToString();   
            }
        }

        /// <summary>
        /// Same rules as EnableCorrelationTree, except that a missing element means false.
        /// </summary>
        internal bool ShowCorrelationTree
        {
            get
            {
                XmlElement elem = FindElement("ShowCorrelationTreeView");

                if (elem != null)
                {
                    if (elem.InnerText != null)
                    {
                        if (elem.InnerText.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                        return false;
                    }
                   
                }
                return false;
            }
            set
            {
                XmlElement elem = FindElement("ShowCorrelationTreeView");

                if (elem == null)
                {
                    elem = this.Document.CreateElement("ShowCorrelationTreeView");
                    Top.AppendChild(elem);
                }


                elem.InnerText = value.ToString();
            }
        }

        /// <summary>
        /// Read examples: no element gives 120, "30" gives 30, "-5" is clamped to 0, and "abc"
        /// gives 120.
        /// </summary>
        internal int RealTimeDurationInMinutes
        {
            get
            {
                int value = m_defaultRealTimeDuration;
                XmlElement elem = FindElement("RealTimeDuration");

                if (elem != null)
                {
                    if (elem.InnerText != null)
                    {
                        if (int.TryParse(elem.InnerText, out value))
                        {
                            if (value < 0)
                            {
                                value = 0;
                            }
                        }
                        else
                        {
                            // TryParse sets value to zero on failure, so the default is put back
                            // here.
                            value = m_defaultRealTimeDuration;
                        }
                    }
                }

                return value;
            }
            set
            {
                XmlElement elem = FindElement("RealTimeDuration");
                if (elem == null)
                {                    
                    elem = this.Document.CreateElement(Elements.RealTimeDurationInMinutes);
                    Top.AppendChild(elem);
                }
                // Any integer is stored as given; a negative one is only clamped when read back.
                elem.InnerText = value.ToString();              
            }
        }

        internal void Save()
        {            
            // Writes to the path chosen by Load, so Load must have run first.
            this.m_doc.Save(m_fileName);
        }

        private XmlDocument m_doc;
        private string m_fileName;
    }
}
