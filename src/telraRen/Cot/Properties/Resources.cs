using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
namespace telraRen.Cot.Properties {
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;
        internal Resources() {
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("telraRen.Cot.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// The picture of the listing dialog.
        /// </summary>
        internal static Image ListingPicture() {
            return (Bitmap)ResourceManager.GetObject("ocdytZDgV5", resourceCulture);
        }
    }
}
