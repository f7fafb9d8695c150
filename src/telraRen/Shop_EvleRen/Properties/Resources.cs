using System.Drawing;
using System.Globalization;
using System.Resources;
namespace telraRen.Shop_EvleRen.Properties {
    internal class Resources {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;
        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("telraRen.Shop_EvleRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        /// <summary>The program icon, used when no icon file sits beside the program.</summary>
        internal static Icon icon {
            get {
                return (Icon)ResourceManager.GetObject("icon", resourceCulture);
            }
        }
        /// <summary>The picture saved in place of one that can't be downloaded.</summary>
        internal static Image NoPicture() {
            return (Image)ResourceManager.GetObject("nopic", resourceCulture);
        }
    }
}
