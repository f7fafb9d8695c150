using System.Drawing;

namespace PictureFilters
{
    /// <summary>
    /// The two picture filters: ToGrayscale turns the picture gray, Invert inverts its colours.
    /// </summary>
    public class PictureFilter
    {
        private ImageProcessing.ImageProcessor pixels = new ImageProcessing.ImageProcessor();

        public Bitmap ToGrayscale(Bitmap bitmap)
        {
            return pixels.ToAverageGrayscale(bitmap, bitmap.Width, bitmap.Height);
        }

        public Bitmap Invert(Bitmap bitmap)
        {
            return pixels.InvertColors(bitmap, bitmap.Width, bitmap.Height);
        }
    }
}
