/*
 * Checks the Internet Explorer version recorded under the local-machine registry and stores a
 * browser-emulation value for the running executable under the current user's FeatureControl key.
 * GetInstalledIeVersion feeds both ShouldApplyEmulation and TryRegisterEmulation.
 * TryRegisterEmulation reads the existing value, writes a new one only when none exists or it is
 * higher, and then deletes it if the command is "del".
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BrowserEmulation
{
    public partial class EmulationSetup
    {
        /// <summary>
        /// Major version that ShouldApplyEmulation compares against; the parameterless constructor
        /// sets it to 8.
        /// </summary>
        private int requiredMajorVersion;

        public EmulationSetup()
        {
            this.requiredMajorVersion = 8;
        }

        public EmulationSetup(int requiredMajorVersion)
        {
            this.requiredMajorVersion = requiredMajorVersion;
        }

        /// <summary>
        /// Returns true only when a version string was found and its major part reaches
        /// requiredMajorVersion; for example, "11.0.9600" with the default 8 gives 11 &gt;= 8, so
        /// true.
        /// </summary>
        public bool ShouldApplyEmulation()
        {
            bool result = false;
            string installedVersion = this.GetInstalledIeVersion();
            if (installedVersion != "")
            {
                if (new Version(installedVersion).Major >= this.requiredMajorVersion)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the first non-empty value from svcVersion, then svcUpdateVersion, then Version. An
        /// exception, such as the null key when the key is missing, leaves the string empty.
        /// </summary>
        public string GetInstalledIeVersion()
        {
            string version = "";
            try
            {
                string keyPath = @"SOFTWARE\Microsoft\Internet Explorer";
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);

                object svcVersion = key.GetValue("svcVersion");
                if (svcVersion != null)
                {
                    version = svcVersion.ToString();
                }

                if (version == "")
                {
                    object svcUpdateVersion = key.GetValue("svcUpdateVersion");
                    if (svcUpdateVersion != null)
                    {
                        version = svcUpdateVersion.ToString();
                    }
                }

                if (version == "")
                {
                    object plainVersion = key.GetValue("Version");
                    if (plainVersion != null)
                    {
                        version = plainVersion.ToString();
                    }
                }
            }
            catch
            {
            }
            return version;
        }

        public bool TryRegisterEmulation(string command)
        {
            bool result = true;
            string appName = Application.ExecutablePath;
            // Keeps only the file name as the registry value name; for "C:\App\Tool.exe" the last
            // backslash is at 6, so Substring(7, 15 - 6 - 1 = 8) gives "Tool.exe".
            int separatorIndex = appName.LastIndexOf("\\");
            if (separatorIndex > -1)
            {
                appName = appName.Substring(separatorIndex + 1, appName.Length - separatorIndex - 1);
            }
            string keyPath = "SOFTWARE\\Microsoft\\Internet Explorer\\MAIN\\FeatureControl\\FEATURE_BROWSER_EMULATION";

            try
            {
                string currentValue = this.ReadEmulationValue(keyPath, appName);
                int emulationValue = 0;
                int majorVersion = new Version(this.GetInstalledIeVersion()).Major;

                // Maps the major version to a value: 8 gives 8888, 9 gives 9999, 10 gives 10001,
                // and 11 or above gives 11001; any other major leaves 0.
                if (majorVersion == 8)
                {
                    emulationValue = 8888;
                }
                if (majorVersion == 9)
                {
                    emulationValue = 9999;
                }
                if (majorVersion == 10)
                {
                    emulationValue = 10001;
                }
                if (majorVersion == 11)
                {
                    emulationValue = 11001;
                }
                if (majorVersion > 11)
                {
                    emulationValue = 11001;
                }

                // Writes only when nothing is stored or the new value is larger, so a higher
                // existing value is kept; an existing "9999" with version 11 is replaced by 11001.
                if (currentValue == "")
                {
                    this.WriteEmulationValue(keyPath, appName, emulationValue);
                }
                else if (emulationValue > Convert.ToInt32(currentValue))
                {
                    this.WriteEmulationValue(keyPath, appName, emulationValue);
                }

                // The case-insensitive "del" check runs after the write, so the value just written
                // is removed again.
                if (command.ToLower() == "del")
                {
                    this.DeleteEmulationValue(keyPath, appName);
                }
            }
            catch
            {
                // Any exception ends with false, for example a non-numeric stored value or an
                // empty version string.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the key or the value is missing, which TryRegisterEmulation
        /// treats as no stored value.
        /// </summary>
        private string ReadEmulationValue(string keyPath, string valueName)
        {
            string value = "";
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true);
            if (key == null)
            {
                return value;
            }
            object data = key.GetValue(valueName);
            if (data != null)
            {
                value = data.ToString();
            }
            return value;
        }

        private void WriteEmulationValue(string keyPath, string valueName, int value)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true);
            if (key == null)
            {
                // Creates the FeatureControl key under the current user when it does not exist
                // yet.
                key = Registry.CurrentUser.CreateSubKey(keyPath);
            }
            key.SetValue(valueName, value);
            key.Close();
        }

        private void DeleteEmulationValue(string keyPath, string valueName)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true);
            key.DeleteValue(valueName);
            key.Close();
        }
    }
}
