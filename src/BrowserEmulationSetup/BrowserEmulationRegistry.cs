/*
 * Reports whether the installed Internet Explorer is at major version 8 or later by reading the
 * machine-wide Internet Explorer key, and manages a per-user FEATURE_BROWSER_EMULATION value named
 * after the running executable. ApplyBrowserEmulation makes sure that value exists under
 * HKEY_CURRENT_USER, removes it again when asked with "del", and returns a text log of the steps
 * it took. The static helpers at the end each wrap one registry or string call behind object
 * parameters, and of these the shown code calls StringEquals.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace BrowserEmulationSetup
{
    public partial class BrowserEmulationRegistry
    {
        
        /// <summary>
        /// Returns true when either the "Version" value or the "svcVersion" value of the key parses
        /// to a major version of 8 or more, checked in that order, and false otherwise; for example
        /// "9.11.19041.0" gives major 9 and so true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInternetExplorer8OrLater()
        {
            bool result = false;
            string pLocal;

            pLocal = "SOFTWARE\\Microsoft\\Internet Explorer";

            using RegistryKey rkLocal = (RegistryKey)Registry.LocalMachine.OpenSubKey(pLocal);

            // A missing key, a missing value, or a string that Version cannot parse (such as a
            // bare "11" with no minor part) lands in the empty catch, so the method moves on to
            // the next check instead of failing.
            try
            {
                object oLocal = rkLocal.GetValue("Version");
                if (oLocal != null)
                {
                    if (new Version(oLocal.ToString()).Major >= 8)
                    {
                        return true;
                    }
                }
            }
            catch { }

            // Reached when "Version" was absent, below 8 or unreadable, and "svcVersion" gets the
            // same test.
            try
            {
                object osLocal = rkLocal.GetValue("svcVersion");
                if (osLocal != null)
                {
                    if (new Version(osLocal.ToString()).Major >= 8)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return result;
        }

        #region 本地方法
        /// <summary>
        /// Uses the file name of the running executable as the value name; for example
        /// "C:\Apps\Tool.exe" gives LastIndexOf 7 and Substring(8, 16 - 7 - 1 = 8), which is
        /// "Tool.exe". The returned string starts with that name and appends " 通过x86" if the value
        /// already existed, " 注册x86" if it was written, and " 删除x86" if it was then deleted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ApplyBrowserEmulation(string pEmulation)
        {
            string sPath;
            string result = "";
            int iEnd;
            string policy8000 = @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION";

            sPath = Application.ExecutablePath;
            iEnd = sPath.LastIndexOf("\\");
            if (iEnd > -1)
                sPath = sPath.Substring(iEnd + 1, sPath.Length - iEnd - 1);
            result += sPath;

            // Presence is checked under HKEY_CURRENT_USER, so each user gets their own value, and
            // the machine key read by IsInternetExplorer8OrLater is not touched.
            if (HaveKey(policy8000, sPath))
            {
                result += " 通过x86";
            }
            else
            {
                AddBrowserKey(policy8000, sPath);
                result += " 注册x86";
            }

            // The argument is lowered first, so the match ignores case. Deletion runs after the
            // add branch, so the value exists when DeleteValue is called, and a "del" request ends
            // with no value whichever branch ran above.
            if (StringEquals(pEmulation.ToLower(), "del"))
            {
                DelBrowserKey(policy8000, sPath);
                result += " 删除x86";
            }

            return result;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Opens the key for writing, creating the whole FeatureControl path if it is absent, and
        /// stores the integer 8000 under the given name, replacing any earlier value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBrowserKey(string pKey, string pName)
        {
            RegistryKey rkLocal = Registry.CurrentUser.OpenSubKey(pKey, true);
            if (rkLocal == null)
                rkLocal = (RegistryKey)Registry.CurrentUser.CreateSubKey(pKey);
            rkLocal.SetValue(pName, 8000);
            rkLocal.Close();
        }

        /// <summary>
        /// RegistryKey.DeleteValue throws if the named value is absent; ApplyBrowserEmulation
        /// avoids this by creating the value before it deletes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DelBrowserKey(string pKey, string pName)
        {
            RegistryKey rkLocal = Registry.CurrentUser.OpenSubKey(pKey, true);
            rkLocal.DeleteValue(pName);
            rkLocal.Close();
        }

        /// <summary>
        /// True only when the user key exists and holds a value with that name; a missing key
        /// yields false rather than an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HaveKey(string pKey, string pName)
        {
            bool result = false;
            RegistryKey rkLocal;

            rkLocal = (RegistryKey)Registry.CurrentUser.OpenSubKey(pKey, true);

            if (rkLocal != null && rkLocal.GetValue(pName) != null)
                result = true;

            return result;
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BrowserEmulationRegistry()
        {
        }

        #region 代替运算符方法
        /// <summary>
        /// Each helper casts its object arguments to the concrete type and forwards them to one
        /// call, so an argument of any other type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object OpenSubKeyOf(object key, object name) { return ((global::Microsoft.Win32.RegistryKey)key).OpenSubKey((global::System.String)name); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetRegistryValue(object key, object name) { return ((global::Microsoft.Win32.RegistryKey)key).GetValue((global::System.String)name); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetMajorVersion(object version) { return ((global::System.Version)version).Major; }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetStringLength(object text) { return ((global::System.String)text).Length; }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSubstring(object text, int startIndex, int length) { return ((global::System.String)text).Substring(startIndex, length); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ConcatStrings(object first, object second) { return ((global::System.String)first) + ((global::System.String)second); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ToLowerText(object text) { return ((global::System.String)text).ToLower(); }
        /// <summary>
        /// Uses string equality, which compares characters ordinally and treats two nulls as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool StringEquals(object first, object second) { return ((global::System.String)first) == ((global::System.String)second); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object CreateSubKeyOf(object key, object name) { return ((global::Microsoft.Win32.RegistryKey)key).CreateSubKey((global::System.String)name); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetRegistryValue(object key, object name, object value) { ((global::Microsoft.Win32.RegistryKey)key).SetValue((global::System.String)name, (global::System.Object)value); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void CloseKey(object key) { ((global::Microsoft.Win32.RegistryKey)key).Close(); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void DeleteRegistryValue(object key, object name) { ((global::Microsoft.Win32.RegistryKey)key).DeleteValue((global::System.String)name); }
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object OpenSubKeyWithWrite(object key, object name, bool writable) { return ((global::Microsoft.Win32.RegistryKey)key).OpenSubKey((global::System.String)name, (global::System.Boolean)writable); }
        #endregion
    }
}
