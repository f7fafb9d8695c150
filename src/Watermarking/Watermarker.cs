using System.Drawing;

namespace Watermarking
{
    /// <summary>
    /// Marks a picture with a half-transparent white band over its bottom tenth.
    /// </summary>
    public class Watermarker
    {
        public Bitmap Watermark(Bitmap bitmap)
        {
            Bitmap result = new Bitmap(bitmap);
            using (Graphics graphics = Graphics.FromImage(result))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(128, Color.White)))
            {
                int height = result.Height / 10 + 1;
                graphics.FillRectangle(brush, 0, result.Height - height, result.Width, height);
            }
            return result;
        }
    }
}
