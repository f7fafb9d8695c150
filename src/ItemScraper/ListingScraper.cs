using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Windows.Forms;
using ActivationStatus;
using BrowserLauncherApp;
using Configuration;
using Settings;
using Web.Http;

namespace ItemScraper
{
    /// <summary>
    /// Holds the download options and fetches an item's page and mobile description.
    /// </summary>
    public static class ListingScraper
    {
        public static ConfigurationLoader SharedOptions = new ConfigurationLoader();

        /// <summary>Reads the options from the settings file (section = product name).</summary>
        public static void LoadOptions()
        {
            ConfigStore store = PathHelper.M8anrdbUAV;
            if (store == null)
            {
                return;
            }
            foreach (FieldInfo field in typeof(ConfigurationLoader).GetFields())
            {
                string text = store.ReadString(Application.ProductName, KeyOf(field));
                if (text != "")
                {
                    field.SetValue(SharedOptions, Convert.ChangeType(text, field.FieldType));
                }
            }
        }

        /// <summary>Writes the options to the settings file in one save.</summary>
        public static void SaveOptions()
        {
            ConfigStore store = PathHelper.M8anrdbUAV;
            if (store == null)
            {
                return;
            }
            bool autoSave = store.AutoSave;
            store.AutoSave = false;
            foreach (FieldInfo field in typeof(ConfigurationLoader).GetFields())
            {
                store.WriteString(Application.ProductName, KeyOf(field), Convert.ToString(field.GetValue(SharedOptions)));
            }
            store.AutoSave = autoSave;
            store.Save();
        }

        private static string KeyOf(FieldInfo field)
        {
            return field.Name == "Prefix" ? "shop" : field.Name;
        }

        /// <summary>Creates the picture-move folder; false when it can't be made.</summary>
        public static bool EnsureTempDirectory()
        {
            try
            {
                Directory.CreateDirectory(SharedOptions.ImageMoveDirectory);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The item page, decoded as GBK.</summary>
        public static ActivationInfo FetchItemPage(string id)
        {
            return new HttpSession(Encoding.GetEncoding("GBK")).Get("https://item.taobao.com/item.htm?id=" + id);
        }

        /// <summary>The mobile description JSON; "" when it can't be had.</summary>
        public static string FetchItemDescription(string id)
        {
            string data = HttpUtility.UrlEncode("{\"id\":\"" + id + "\",\"type\":\"1\"}", Encoding.UTF8);
            ActivationInfo info = new HttpSession(Encoding.UTF8).Get("https://h5api.m.taobao.com/h5/mtop.taobao.detail.getdesc/6.0/?data=" + data);
            return info.k53uJmbdhq == 1 ? info.aEXuW0LsOg : "";
        }
    }
}
