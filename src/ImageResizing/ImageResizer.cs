using System;
using System.IO;
using System.Drawing;

namespace ImageResizing
{
    /// <summary>
    /// Image resizing tool
    /// </summary>
    public class ImageResizer
    {
        /// <summary>
        /// 在图片超过了最大值的情况下,设定图片的尺寸
        /// Sets the size of the image when over the max size supported.
        /// </summary>
        /// <param name="bitmap">Bitmap的实例 Instance of the Bitmap</param>
        /// <returns>画像 Image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bitmap ShrinkToPixelLimit(Bitmap bitmap)
        {
            int pixelCount = bitmap.Width * bitmap.Height;
            int maxPixels = 4000000;
            if (pixelCount > maxPixels)
            {
                // The percent is applied to each side, so it is the square root of the pixel
                // ratio. For 5000x4000 (20,000,000 pixels), percent is 44, giving 2200x1760 =
                // 3,872,000 pixels.
                int percent = (int)(Math.Sqrt((double)maxPixels / pixelCount) * 100);
                int width = bitmap.Width * percent / 100;
                int height = bitmap.Height * percent / 100;
                return new Bitmap(bitmap, width, height);
            }
            return bitmap;
        }

        /// <summary>
        /// 读取图片文件,失败时返回null
        /// Loads an image file, returns null on failure.
        /// </summary>
        /// <param name="filePath">object image file pass</param>
        /// <returns>画像 Image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Image LoadImageSafe(string filePath)
        {
            // This placeholder is replaced on success. A Bitmap built from a path keeps the file
            // locked until disposed.
            System.Drawing.Image image = new Bitmap(1, 1);
            try
            {
                image = new Bitmap(filePath);
            }
            catch
            {
                image.Dispose();
                return null;
            }
            return image;
        }

        /// <summary>
        /// 对传递的图片按指定的宽度和高度进行等比缩放 Scale image to fit width and height
        /// </summary>
        /// <param name="image">来效果图 Image to resize</param>
        /// <param name="maxWidth">幅 width</param>
        /// <param name="maxHeight">高度 height</param>
        /// <returns>結果画像 result image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Image ScaleImage(Image image, decimal maxWidth, decimal maxHeight)
        {
            decimal originalWidth = image.Width;
            decimal originalHeight = image.Height;
            decimal newWidth = originalWidth;
            decimal newHeight = originalHeight;
            // Width is fitted first and height is then checked against that result. Both ratios
            // use the original size, so the aspect ratio is kept. For 1000x500 in a 400x300 box,
            // the result is 400x200.
            if (image.Width > maxWidth)
            {
                newWidth = maxWidth;
                decimal widthRatio = maxWidth / originalWidth;
                newHeight = originalHeight * widthRatio;
            }
            if (newHeight > maxHeight)
            {
                newHeight = maxHeight;
                decimal heightRatio = maxHeight / originalHeight;
                newWidth = originalWidth * heightRatio;
            }
            return new Bitmap(image, Convert.ToInt32(newWidth), Convert.ToInt32(newHeight));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ResizeFile(string filePath, int maxLength, int percent)
        {
            // The result overwrites the source file.
            return this.ResizeFileToPath(filePath, filePath, maxLength, percent);
        }

        /// <summary> 
        /// 生成缩略图并保存 
        /// nCreate the thumbnail and save 
        /// </summary> 
        /// <param name="sourceFile">源文件 Source file</param> 
        /// <param name="destinationFile">目标文件 destination file</param> 
        /// <param name="maxLength">文件大小上限(字节) maximum file length in bytes</param> 
        /// <param name="percent">每次缩小的百分比 percent of the size kept per step</param> 
        /// <returns>ture or false</returns> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ResizeFileToPath(string sourceFile, string destinationFile, int maxLength, int percent)
        {
            bool result = true;
            Image image = System.Drawing.Image.FromFile(sourceFile);
            MemoryStream stream = this.EncodeToStream(image, maxLength, percent);
            // FromFile locks the source, so it is disposed before the destination is opened; the
            // destination may be the same path.
            image.Dispose();
            FileStream file = new FileStream(destinationFile, System.IO.FileMode.Create);
            stream.WriteTo(file);
            file.Close();
            stream.Close();
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MemoryStream EncodeToStream(System.Drawing.Image image, int maxLength, int percent)
        {
            MemoryStream stream = new MemoryStream();
            // The format is read before the loop because the scaled Bitmaps do not carry the
            // original encoding.
            System.Drawing.Imaging.ImageFormat format = image.RawFormat;
            System.Drawing.Image original = image;
            // The image is encoded as it is first, so one already small enough is not shrunk.
            image.Save(stream, format);
            int length = Convert.ToInt32(stream.Length);
            while (length >= maxLength)
            {
                stream = new MemoryStream();
                // Each pass scales the previous result. With percent 90, a 1000-pixel side becomes
                // 900, then 810. The loop only ends once a stream is shorter than maxLength.
                System.Drawing.Image previous = image;
                image = this.ScaleByPercent(image, percent);
                // Each scaled Bitmap is disposed once the next is made from it; the caller's is not.
                if (previous != original) previous.Dispose();
                image.Save(stream, format);
                length = Convert.ToInt32(stream.Length);
            }
            if (image != original) image.Dispose();
            return stream;
        }

        /// <summary> 
        /// 按百分比缩小图片直到文件大小低于上限 Shrink the image until its encoded length is below the limit
        /// </summary> 
        /// <param name="image">Image to compress</param> 
        /// <param name="maxLength">文件大小上限(字节) maximum length in bytes</param> 
        /// <param name="percent">每次缩小的百分比 percent of the size kept per step</param> 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Image CompressImage(System.Drawing.Image image, int maxLength, int percent)
        {
            MemoryStream stream = new MemoryStream();
            System.Drawing.Imaging.ImageFormat format = image.RawFormat;
            System.Drawing.Image original = image;
            image.Save(stream, format);
            int length = Convert.ToInt32(stream.Length);
            while (length >= maxLength)
            {
                stream = new MemoryStream();
                System.Drawing.Image previous = image;
                image = this.ScaleByPercent(image, percent);
                if (previous != original) previous.Dispose();
                image.Save(stream, format);
                length = Convert.ToInt32(stream.Length);
            }
            return image;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Drawing.Image ScaleByPercent(System.Drawing.Image image, int percent)
        {
            // Integer division truncates, so 999 at 50 percent becomes 499.
            int width = image.Width * percent / 100;
            int height = image.Height * percent / 100;
            return new Bitmap(image, width, height);
        }
    }
}
