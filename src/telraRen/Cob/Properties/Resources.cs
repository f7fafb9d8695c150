// Stand-in: the resource su (an empty array) stands in for the outside updater program that
// UpdaFm writes out and starts, which is not part of the project.
using System.Globalization;
using System.Resources;
namespace telraRen.Cob.Properties {
    internal class Resources {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;
        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("telraRen.Cob.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        /// <summary>The updater program UpdaFm writes out and starts (not part of the project: empty).</summary>
        internal static byte[] su {
            get {
                return (byte[])ResourceManager.GetObject("su", resourceCulture);
            }
        }
    }
}
