/*
 * Reads and writes user settings under a per-user registry key, opening or creating the named
 * subkey on every call and closing it afterwards. Strings are stored as they are and booleans as
 * the integers 1 and 0. A most-recently-used list of up to MruSize strings is kept as numbered
 * values, newest at index 0. Forms can tag control fields with RegistrySettingAttribute so their
 * check state or text is loaded from or saved to the registry in one call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.ComponentModel;

namespace UlsGump
{
    static class RegistryConfig
    {
        const string MruKey = "Mru";
        const int MruSize = 10;

        static RegistryKey GetBaseKey(string name)
        {
            // A null or empty name opens the base key itself; any other name becomes a subkey
            // after a backslash.
            if (!string.IsNullOrEmpty(name)) {
                name = '\\' + name;
            }
            return Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\UlsViewer" + name);
        }

        internal static class Options {
            internal const string Key = @"Options";
            internal const string AllowLargeFilesValue = @"AllowLargeFiles";
            internal const string TempDirectoryValue = @"TempDirectory";
            internal const string NotificationFileValue = @"NotificationFile";
            internal const string NotificationsEnabledValue = @"NotificationsEnabled";
            internal const string HighlightEntireRowValue = @"HighlightEntireRow";
            internal const string AllowCodeFilter = @"AllowCodeFilter";
        }

        internal static class UlsDump {
            internal const string Key = @"UlsDumpExe";
            internal const string LogDirValue = @"LogDir";
            internal const string UseLogsValue = @"UseLogs";
        }

        internal static string GetValue(string key, string valueName, string defaultValue) {
            using (RegistryKey regKey = GetBaseKey(key)) {
                // A value stored with a non-string type also falls back to the default, because
                // the as cast yields null.
                string result = regKey.GetValue(valueName, defaultValue) as string;
                if (result == null) {
                    return defaultValue;
                }

                return result;
            }
        }

        internal static void SetValue(string key, string valueName, string value) {
            using (RegistryKey regKey = GetBaseKey(key)) {
                regKey.SetValue(valueName, value);
            }
        }

        internal static bool GetValue(string key, string valueName, bool defaultValue) {
            using (RegistryKey regKey = GetBaseKey(key)) {
                // Passing the default as 1 or 0 lets a missing value go through the same
                // comparison; a stored value that is not an int makes the cast throw.
                object result = regKey.GetValue(valueName, (defaultValue ? 1 : 0));
                if (result == null) {
                    return defaultValue;
                }
                return (int)result == 1;
            }
        }

        internal static void SetValue(string key, string valueName, bool value) {
            using (RegistryKey regKey = GetBaseKey(key)) {
                regKey.SetValue(valueName, value ? 1 : 0);
            }
        }

        internal static void AddMru(String ru)
        {
            // Only add if it is not in the list already.
            string[] lru = GetMruList();
            // The duplicate check ignores case, so a path that differs only in case is not added
            // again and does not move to the front.
            foreach (string s in lru) {
                if (s.Equals(ru, StringComparison.InvariantCultureIgnoreCase)) {
                    return;
                }
            }

            using (RegistryKey regKey = GetBaseKey(MruKey)) {
                // Shifts entries down one slot starting from the back: value 8 moves to 9 first,
                // so nothing is overwritten before it is copied, and the old value 9 is dropped.
                for (int i = MruSize - 2; i >= 0; i--) {
                    string prevValue = (string)regKey.GetValue(MruKey + i, null);
                    if (!String.IsNullOrEmpty(prevValue)) {
                        // key exists change it
                        regKey.SetValue(MruKey + (i + 1), prevValue);
                    }
                }
                regKey.SetValue(MruKey + '0', ru);
            }
        }

        internal static string[] GetMruList()
        {
            List<string> l = new List<string>();
            using (RegistryKey regKey = GetBaseKey(MruKey)) {
                for (int i = 0; i < MruSize; ++i) {
                    string prevValue = (string)regKey.GetValue(MruKey + i, null);
                    // Reading stops at the first missing or empty slot, so values after a gap are
                    // not returned.
                    if (String.IsNullOrEmpty(prevValue)) {
                        break; // from the for.
                    }
                    l.Add(prevValue);
                }
                String[] result = new string[l.Count];
                l.CopyTo(result);
                return result;
            }
        }

        internal static void FillFormFromRegistry(Form form)
        {
            ReadWriteRegistrySettings(form, true);
        }

        internal static void FillRegistryFromForm(Form form)
        {
            ReadWriteRegistrySettings(form, false);
        }

        static void ReadWriteRegistrySettings(Form form, bool read)
        {
            // All non-public fields.
            FieldInfo[] fields = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Only fields that carry the attribute and hold a Control are handled; all others are
            // skipped.
            foreach (FieldInfo fi in fields) {
                RegistrySettingAttribute rsa = (RegistrySettingAttribute)
                    Attribute.GetCustomAttribute(fi, typeof(RegistrySettingAttribute));
                if (rsa == null) {
                    continue;
                }
                Control control = fi.GetValue(form) as Control;
                if (control == null) {
                    continue;
                }

                // The exact-type check sends CheckBox subclasses to the text branch; for check
                // boxes DefaultValue must be a bool, and for other controls a string or null, or
                // the casts throw.
                if (control.GetType() == typeof(CheckBox)) {
                    CheckBox cb = (CheckBox)control;
                    if (read) {
                        cb.Checked = RegistryConfig.GetValue(rsa.Key, rsa.ValueName, (bool)rsa.DefaultValue);
                    }
                    else {
                        RegistryConfig.SetValue(rsa.Key, rsa.ValueName, cb.Checked);
                    }
                } else {
                    // All other controls are handled as text.
                    if (read) {
                        control.Text = RegistryConfig.GetValue(rsa.Key, rsa.ValueName, (string)rsa.DefaultValue);
                    }
                    else {
                        RegistryConfig.SetValue(rsa.Key, rsa.ValueName, control.Text);
                    }
                } 
            }
        }
    }
}
