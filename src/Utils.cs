/*
 * Shared helpers for the viewer: building an HTML clipboard stream, listing opaque named colors,
 * XML load and save for format and filter files, correlation and server-name extraction from log
 * entries and file names, and small text and color conversions. Each method is static, and none of
 * them keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UlsGump
{
    static class Utils
    {
        #region constants
        /// <summary>
        /// The fraction part "ff" gives hundredths of a second.
        /// </summary>
        public const string UlsTimeFormat = "MM/dd/yyyy HH:mm:ss.ff";
        public const string FormatFileDocumentElement = "FormatFile";
        public const string FilterFileDocumentElement = "FilterFile";
        public const string CorrelationEventID = "77a3"; // User action eventID.
        public const string CorrelationMsgStartingPrefix = "Starting correlation"; // Correlation starting message prefix.
        #endregion

        #region GetHtmlClipboardMemoryStream
        /// <summary>
        /// Builds the Windows HTML clipboard format: a header of byte offsets followed by the HTML.
        /// Offsets are counted in UTF-8 bytes because the result is written as UTF-8.
        /// </summary>
        public static MemoryStream GetHtmlClipboardMemoryStream(string htmlBody)
        {
            Encoding utf8 = Encoding.UTF8;
            int bytes;

            const string header =
@"Version:0.9
StartHTML:{0:00000000}
EndHTML:{1:00000000}
StartFragment:{2:00000000}
EndFragment:{3:00000000}
";
            // The header's numbers are padded to eight digits, so measuring it with zeros gives
            // the same byte count as with the real offsets.
            bytes = utf8.GetByteCount(string.Format(header, 0, 0, 0, 0));

            int startHTML = bytes;

            const string htmlAroundBodyBegin = @"<html><body>
";
            bytes += utf8.GetByteCount(htmlAroundBodyBegin);
            // StartFragment points at the start-fragment comment, not after it; EndFragment adds
            // the comment and the body plus newline.
            int startFragment = bytes;

            const string htmlAroundBodyFragmentStart = @"<!--StartFragment -->
";

            string htmlFragment = htmlBody + @"
";
            int endFragment = startFragment + utf8.GetByteCount(htmlAroundBodyFragmentStart) + utf8.GetByteCount(htmlFragment);

            const string htmlAroundBodyFragmentEnd = @"<!--EndFragment-->
</body></html>";
            int endHTML = endFragment + utf8.GetByteCount(htmlAroundBodyFragmentEnd);

            StringBuilder builder = new StringBuilder();
            // The parts are appended in the same order their lengths were summed above, so the
            // offsets match the bytes written.
            builder.AppendFormat(header, startHTML, endHTML, startFragment, endFragment);
            builder.Append(htmlAroundBodyBegin);
            builder.Append(htmlAroundBodyFragmentStart);
            builder.Append(htmlBody);
            builder.Append(@"
");
            builder.Append(htmlAroundBodyFragmentEnd);

            return new MemoryStream(utf8.GetBytes(builder.ToString()));
        }
        #endregion
        #region GetColors
        /// <summary>
        /// Returns Color's public static properties of type Color whose alpha is 255, so
        /// Transparent is left out. Values are produced lazily as the caller enumerates.
        /// </summary>
        public static IEnumerable<Color> GetColors()
        {
            PropertyInfo[] properties = typeof(Color).GetProperties(BindingFlags.Public | BindingFlags.Static);
            foreach (PropertyInfo info in properties)
            {
                if (info.PropertyType != typeof(Color))
                {
                    continue;
                }
                Color c = (Color)info.GetValue(null, null);
                if (c.A != 255)
                {
                    continue;
                }
                yield return c;
            }
        }
        #endregion
        /// <summary>
        /// Matches a GUID-shaped run of 8-4-4-4-12 word characters anywhere in the text.
        /// </summary>
        public static Regex TransferStringPattern = new Regex(
            @"\w{8}-\w{4}-\w{4}-\w{4}-\w{12}",
            RegexOptions.Compiled);

        /// <summary>
        /// Takes everything before a trailing "-digits8-digits4" with an optional letter as the
        /// name group: "HOST-12345678-1234a" gives "HOST".
        /// </summary>
        public static Regex LogFileNamePattern = new Regex(
            @"(?<name>.*)-[0-9]{8}-[0-9]{4}[A-Za-z]?$",
            RegexOptions.Compiled);
        #region Loading and Saving
        #region LoadFormatFile
        public static void LoadFormatFile(string filename, UlsFormatCollection format)
        {
            XmlDocument doc = new XmlDocument();
            // The format collection is read from the child of the root whose name is the
            // collection's own element name, the counterpart of SaveFormatFile.
            doc.Load(filename);
            XmlElement formatsElement =
                doc.DocumentElement.SelectSingleNode(format.XmlElementName) as XmlElement;
            format.Load(formatsElement);
        }
        #endregion
        #region SaveFormatFile
        public static void SaveFormatFile(string filename, UlsFormatCollection formatCollection)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(Utils.FormatFileDocumentElement);
            doc.AppendChild(root);
            XmlElement child = doc.CreateElement(formatCollection.XmlElementName);
            root.AppendChild(child);
            formatCollection.Save(child);
            doc.Save(filename);
        }
        #endregion
        #region LoadFilterFile
        public static FilterBase LoadFilterFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            // The first child of the root is the filter; its tag name picks the filter type and
            // then that object loads itself from the element.
            XmlElement filterElement = doc.DocumentElement.FirstChild as XmlElement;
            // the value is saved in there
            FilterBase result = FilterBase.FilterFromTag(filterElement.Name);
            result.Load(filterElement);
            return result;
        }
        #endregion
        #region SaveFilterFile
        public static void SaveFilterFile(string filename, FilterBase filter)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(Utils.FilterFileDocumentElement);
            doc.AppendChild(root);
            // Writes the filter under its own element name inside a FilterFile root, which is the
            // tag LoadFilterFile passes to FilterFromTag.
            XmlElement child = doc.CreateElement(filter.XmlSerializationElement);
            root.AppendChild(child);
            filter.Save(child);

            doc.Save(filename);
        }
        #endregion
        #endregion

        public static DialogResult MessageBox(IWin32Window parent, string message,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(parent, message,
                "ULS Viewer", buttons, icon);
        }

        /// <summary>
        /// Hours are total hours, so spans over a day do not wrap: one day, 2 h, 3 min, 4.005 s
        /// gives "26:03:04.005".
        /// </summary>
        public static String TimeSpanToString(TimeSpan span)
        {
            return String.Format("{0}:{1:D2}:{2:D2}.{3:D3}",
                (int)span.TotalHours, span.Minutes, span.Seconds, span.Milliseconds);
        }

        /// <summary>
        /// Weights green most and blue least (the weights sum to 1000, so white scores 255). Pure
        /// red: 255*222/1000 = 56, under 128, so light text is used.
        /// </summary>
        public static bool UseLightForeground(Color color)
        {
            int brightness = (color.R * 222 + color.G * 707 + color.B * 071) / 1000;
            return (brightness < 128);
        }

        /// <summary>
        /// Accepts an integer percentage with or without '%': "150%" gives 1.5. Decimals such as
        /// "1.5" fail Int32 parsing, returning false with zoom 0.
        /// </summary>
        public static bool TryParseZoom(string str, out double zoom)
        {
            zoom = 0;
            if (str.EndsWith("%"))
                str = str.Substring(0, str.Length - 1);
            bool success = false;
            int intZoom;
            if (Int32.TryParse(str, out intZoom))
            {
                zoom = intZoom / 100.0;
                success = true;
            }
            return success;
        }
        /// <summary>
        /// Truncates rather than rounds, so 0.999 becomes "99%".
        /// </summary>
        public static string ZoomToString(double d)
        {
            return String.Format("{0}%", (int)(d * 100));
        }

        public static string GetColumnName(UlsGump.Column.UlsColumn currentColumn)
        {
            string result;
            // A null column stands for all columns.
            if (currentColumn == null)
            {
                result = "[All]";
            }
            else
            {
                result = currentColumn.Name;
            }
            return result;
        }

        //Resolve cross process correlation. get correlation starting entry.
        public static bool IsCorrelationStarting(UlsEntry ulsEntry)
        {
            // Both parts must hold: the event id equals the constant ignoring case, and the
            // message begins with the starting prefix ignoring case.
            if (ulsEntry.EventId.Equals(CorrelationEventID, StringComparison.OrdinalIgnoreCase)
                && ulsEntry.Message.StartsWith(CorrelationMsgStartingPrefix,
                StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first GUID-shaped text in the message of a correlation-starting entry, or
        /// null for any other entry or when none is found.
        /// </summary>
        public static string GetParentID(UlsEntry ulsEntry)
        {
            string parentId = null;
            if (IsCorrelationStarting(ulsEntry))
            {
                Match correMatch = TransferStringPattern.Match(ulsEntry.Message);
                if (correMatch.Success)
                {
                    parentId = correMatch.Value;
                }
            }
            return parentId;
        }

        /// <summary>
        /// get server name from a log file's name
        /// </summary>
        /// <param name="logFileName"></param>
        /// <returns>The server name, as a string</returns>
        public static string GetServerFromFileName(string logFileName)
        {
            // Returns an empty string for a null or empty name, or when the file name lacks the
            // trailing number pattern.
            string server = "";
            if (!string.IsNullOrEmpty(logFileName))
            {
                // Strips the directory and extension before matching, since the pattern is
                // anchored at the end of the name.
                string fileName = Path.GetFileNameWithoutExtension(logFileName);
                Match nameMatch = LogFileNamePattern.Match(fileName);
                if (nameMatch.Success)
                {
                    server = nameMatch.Groups["name"].Value;
                }
            }
            return server;
        }
    }
}
