using System.Drawing;

namespace Cropping
{
    /// <summary>
    /// Cuts the given number of pixels off the left, top, right and bottom edges.
    /// </summary>
    public class Cropper
    {
        public Bitmap aW0Qv0T2Tf(Bitmap bitmap, int l, int t, int r, int b)
        {
            return bitmap.Clone(new Rectangle(l, t, bitmap.Width - l - r, bitmap.Height - t - b), bitmap.PixelFormat);
        }
    }
}
