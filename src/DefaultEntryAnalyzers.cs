using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace UlsGump
{
    /// <summary>
    /// The analyzer pages of the entry detail pane (EntryViewerControl).
    /// </summary>
    public static class DefaultEntryAnalyzers
    {
        private static SelectedRichEdit CreateRichEdit(bool wordWrap)
        {
            SelectedRichEdit edit = new SelectedRichEdit();
            edit.ReadOnly = true;
            edit.BackColor = SystemColors.Window;
            edit.DetectUrls = false;
            edit.WordWrap = wordWrap;
            edit.ScrollBars = wordWrap ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.Both;
            return edit;
        }

        /// <summary>
        /// Shows the text in the edit. The formatting goes in first, because setting the text is
        /// what colours the matches of its Message filters.
        /// </summary>
        private static void Show(Control ctrl, string text, UlsFormatCollection formatting)
        {
            SelectedRichEdit edit = (SelectedRichEdit)ctrl;
            edit.Formatting = formatting;
            edit.Text = text;
        }

        /// <summary>
        /// The entry's fields on one line, then its message.
        /// </summary>
        public class Default : IEntryAnalyzer
        {
            public Control CreateControl()
            {
                return CreateRichEdit(true);
            }

            public string GetName()
            {
                return "Default";
            }

            public bool Fill(Control ctrl, UlsEntry entry, UlsFormatCollection formatting)
            {
                if (entry == null)
                {
                    Show(ctrl, "", null);
                    return false;
                }

                StringBuilder text = new StringBuilder();
                foreach (UlsGump.Column.UlsColumn column in Program.Gumplication.Columns)
                {
                    if (column.Name == "Message")
                    {
                        continue;
                    }
                    string value = entry.GetField(column);
                    if (value.Length == 0)
                    {
                        continue;
                    }
                    if (text.Length > 0)
                    {
                        text.Append("    ");
                    }
                    text.Append(column.Text).Append(": ").Append(value);
                }
                text.AppendLine();
                text.AppendLine();
                text.Append(entry.Message);

                Show(ctrl, text.ToString(), formatting);
                return true;
            }
        }

        /// <summary>
        /// For an entry whose message holds an exception ("SomeType.FooException: text at ..."),
        /// the message with each stack frame and inner exception on a line of its own. Log lines
        /// carry a stack flattened onto one line.
        /// </summary>
        public class ExceptionFormatter : IEntryAnalyzer
        {
            private static readonly Regex s_exceptionType = new Regex(@"\b[\w.]*Exception:");
            /// <summary>
            /// The white space before a frame ("at Type.Method("), an inner exception ("---> ")
            /// or the end of an inner stack ("--- End of ...").
            /// </summary>
            private static readonly Regex s_stackBreak = new Regex(@"\s+(?=at [^\s(]+\(|---> |--- End of )");

            public Control CreateControl()
            {
                return CreateRichEdit(false);
            }

            public string GetName()
            {
                return "Exception";
            }

            public bool Fill(Control ctrl, UlsEntry entry, UlsFormatCollection formatting)
            {
                string message = entry == null ? null : entry.Message;
                Match match = message == null ? Match.Empty : s_exceptionType.Match(message);
                if (!match.Success)
                {
                    Show(ctrl, "", null);
                    return false;
                }

                Show(ctrl, Format(message, match.Index), formatting);
                return true;
            }

            /// <summary>
            /// Any text before the exception stays on its own first line.
            /// </summary>
            private static string Format(string message, int exceptionStart)
            {
                string head = message.Substring(0, exceptionStart).Trim();
                string exception = s_stackBreak.Replace(message.Substring(exceptionStart).Trim(), Environment.NewLine + "   ");
                if (head.Length == 0)
                {
                    return exception;
                }
                return head + Environment.NewLine + exception;
            }
        }
    }
}
