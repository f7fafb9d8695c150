/*
 * Declares an empty class with no members.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace ImageSupport
{
    public class ImageSupportHost
    {
    }
}
