using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace BitmapConversion
{
    /// <summary>
    /// Summary description for Produce Image
    /// </summary>
    public class BitmapHelper
    {
        /// <summary>
        /// 判断传递参数是否为图片文件 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsValidImage(string filePath)
        {
            // Any failure to decode, including a missing or unreadable file, counts as not an
            // image; the decoded bitmap is disposed at once, so only the check remains.
            bool isImage = false;
            try
            {
                new Bitmap(filePath).Dispose();
                isImage = true;
            }
            catch
            {
                isImage = false;
            }
            return isImage;
        }

        /// <summary>
        /// Bitmap描く Get Image
        /// Bitmap描く Get Image
        /// </summary>
        /// <param name="filePath">画像的文件路径 Image file pass</param>
        /// <returns>Bitmap的实例 Instance of Bitmap</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bitmap LoadBitmap(string filePath)
        {
            // Image.FromFile keeps the file locked until the returned image is disposed, and the
            // cast throws if the file decodes to a non-bitmap image such as a metafile.
            return (Bitmap)System.Drawing.Image.FromFile(filePath);
        }

        /// <summary>
        /// 图像转换为Format24bppRgb格式
        /// </summary>
        /// <param name="bitmap">传入的Image对象</param>
        /// <returns>Bitmap格式的Image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap ConvertTo24bpp(System.Drawing.Bitmap bitmap)
        {
            return this.ConvertPixelFormat(bitmap, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }

        /// <summary>
        /// 图像转换为Format32bppArgb格式
        /// </summary>
        /// <param name="bitmap">传入的Image对象</param>
        /// <returns>Bitmap格式的Image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap ConvertTo32bpp(System.Drawing.Bitmap bitmap)
        {
            return this.ConvertPixelFormat(bitmap, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// 图像转换为指定格式
        /// </summary>
        /// <param name="bitmap">传入的Image对象</param>
        /// <param name="format">目标像素格式</param>
        /// <returns>Bitmap格式的Image</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap ConvertPixelFormat(System.Drawing.Bitmap bitmap, System.Drawing.Imaging.PixelFormat format)
        {
            Bitmap result = null;
            Graphics graphics;
            // When the format already matches, the same instance comes back, so disposing the
            // result also disposes the input.
            if (bitmap.PixelFormat == format)
                return bitmap;
            // The new bitmap fixes the target format; drawing into it converts the pixels.
            result = new Bitmap(bitmap.Width, bitmap.Height, format);
            graphics = System.Drawing.Graphics.FromImage(result);
            try
            {
                // An explicit pixel rectangle keeps the copy at the source pixel size whatever the
                // DPI of either bitmap.
                graphics.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            }
            finally
            {
                if (graphics != null)
                    graphics.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 生成实例的PNG二进制 convert image to byte[]
        /// </summary>
        /// <param name="bitmap">Bitmap的实例 Instance of the Bitmap</param>
        /// <returns>对象的二进制 byte array of the object</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ToPngBytes(Bitmap bitmap)
        {
            byte[] bytes = null;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                bytes = new byte[stream.Length];
                // Save leaves the position at the end of the stream, so it must be rewound before
                // the read.
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(bytes, 0, Convert.ToInt32(stream.Length));
                stream.Close();
            }
            return bytes;
        }

        /// <summary>
        /// 观察二进制转换为Image对象 byte[] convert to image
        /// </summary>
        /// <param name="bytes">二进制 Object's binary image to convert</param>
        /// <returns>成功返回对象的实例</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Drawing.Bitmap BitmapFromBytes(byte[] bytes)
        {
            System.IO.MemoryStream stream = null;
            try
            {
                stream = new System.IO.MemoryStream(bytes);
                // GDI+ needs the stream alive for as long as a bitmap read from it, and the stream
                // is closed in finally, so the outer Bitmap makes a copy that does not depend on
                // the stream; the bitmap read from the stream is disposed once copied.
                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(stream))
                    return new System.Drawing.Bitmap(decoded);
            }
            catch (System.ArgumentNullException nullException)
            {
                throw nullException;
            }
            catch (System.ArgumentException argumentException)
            {
                throw argumentException;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
    }
}
