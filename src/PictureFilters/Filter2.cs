using System.Drawing;

namespace PictureFilters
{
    /// <summary>
    /// The two picture filters: A turns the picture gray, B inverts its colours.
    /// </summary>
    public class Filter2
    {
        private ImageProcessing.ImageProcessor pixels = new ImageProcessing.ImageProcessor();

        public Bitmap rVsQHMB0wF(Bitmap bitmap)
        {
            return pixels.ToAverageGrayscale(bitmap, bitmap.Width, bitmap.Height);
        }

        public Bitmap PZoQkSAoaX(Bitmap bitmap)
        {
            return pixels.InvertColors(bitmap, bitmap.Width, bitmap.Height);
        }
    }
}
