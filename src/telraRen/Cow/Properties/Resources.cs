/*
 * Gives typed access to the assembly's embedded "telraRen.Cow.Properties.Resources" resources and
 * returns the two action images as Bitmaps. One ResourceManager is created on first use and shared
 * by every lookup. Whatever culture is set through the Culture property is passed to each lookup.
 * While that culture is null, the manager falls back to the current UI culture.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
namespace telraRen.Cow.Properties {
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources {
        static ResourceManager resourceMan;
        static CultureInfo resourceCulture;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Resources() {
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Created lazily on first access, and every later call returns this same instance.
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("telraRen.Cow.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Bitmap ActionNoIcon() {
            // The result is cast to Bitmap, so a resource of another type throws
            // InvalidCastException, while a missing name returns null.
            return (Bitmap)ResourceManager.GetObject("Action_No", resourceCulture);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Bitmap ActionYesIcon() {
            return (Bitmap)ResourceManager.GetObject("Action_Yes", resourceCulture);
        }
    }
}
