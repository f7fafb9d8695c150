using System.Drawing;

namespace Cropping
{
    /// <summary>
    /// Cuts the given number of pixels off the left, top, right and bottom edges.
    /// </summary>
    public class Cropper
    {
        public Bitmap Crop(Bitmap bitmap, int left, int top, int right, int bottom)
        {
            return bitmap.Clone(new Rectangle(left, top, bitmap.Width - left - right, bitmap.Height - top - bottom), bitmap.PixelFormat);
        }
    }
}
