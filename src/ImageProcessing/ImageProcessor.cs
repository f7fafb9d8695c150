/*
 * Produces derived images with System.Drawing: thumbnails that are stretched, scaled to one side
 * or center-cropped according to a mode string, per-pixel inversion, red removal and grayscale, a
 * bicubic resize, a fixed 100x125 JPEG at quality 100, and one JPEG per frame of a multi-frame
 * image. The public methods do their work through small static helpers that take object, cast to
 * the GDI+ type and make one Image, Graphics, Bitmap or string call. No state is shared between
 * calls. On the normal path each method disposes what it loads or draws with, and returned bitmaps
 * belong to the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace ImageProcessing
{
    public class ImageProcessor
    {
        /// <summary>
        /// Saves the image at originalImagePath as a JPEG thumbnail. Mode "W" keeps width and
        /// derives height, "H" keeps height and derives width, and "Cut" fills exactly width x
        /// height by cropping a centered source region. "HW" stretches the whole source to width x
        /// height, and any other mode, null included, does the same because no branch changes the
        /// defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            Image originalImage = (Image)LoadImage(originalImagePath);
            int toWidth = width;
            int toHeight = height;
            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            // ow and oh start as the full source size, so the source rectangle is the whole image
            // unless the Cut branch narrows it.
            int oh = GetHeight(originalImage);

            if (!AreStringsEqual(mode, "HW"))
            {
                if (mode == "W")
                {
                    // Integer arithmetic, truncated: an 800x600 source with width 200 gives
                    // toHeight = 600*200/800 = 150.
                    toHeight = GetHeight(originalImage) * width / GetWidth(originalImage);
                }
                else if (mode == "H")
                {
                    // An 800x600 source with height 300 gives toWidth = 800*300/600 = 400.
                    toWidth = originalImage.Width * height / GetHeight(originalImage);
                }
                else if (mode == "Cut")
                {
                    // Aspect ratios are compared as doubles so integer division cannot hide the
                    // difference. When the source is wider than the target, full height is kept
                    // and the width is cropped. For an 800x600 source and a 200x200 target: 1.33 >
                    // 1, ow = 600*200/200 = 600 and x = (800-600)/2 = 100.
                    if ((double)originalImage.Width / (double)originalImage.Height > (double)toWidth / (double)toHeight)
                    {
                        oh = GetHeight(originalImage);
                        ow = GetHeight(originalImage) * toWidth / toHeight;
                        y = 0;
                        x = (originalImage.Width - ow) / 2;
                    }
                    else
                    {
                        // When the source is as tall or taller than the target, full width is kept
                        // and the height is cropped. In this mode height still equals toHeight. A
                        // 600x800 source and a 200x200 target give oh = 600 and y = 100.
                        ow = GetWidth(originalImage);
                        oh = GetWidth(originalImage) * height / toWidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                }
            }

            Image bitmap = new Bitmap(toWidth, toHeight);
            Graphics graphics = (Graphics)CreateGraphics(bitmap);
            graphics.InterpolationMode = InterpolationMode.High;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.Clear(GetTransparentColor());
            // The scaling or cropping happens here: source rectangle (x, y, ow, oh) is mapped onto
            // the whole toWidth x toHeight canvas.
            graphics.DrawImage(originalImage, new Rectangle(0, 0, toWidth, toHeight), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);

            // Only the save is inside the try. The finally disposes the source image, the canvas
            // and the Graphics whether the save succeeds or throws.
            try
            {
                SaveImage(bitmap, thumbnailPath, GetJpegFormat());
            }
            catch (Exception e) { throw e; }
            finally
            {
                DisposeImage(originalImage);
                DisposeImage(bitmap);
                DisposeGraphics(graphics);
            }
        }

        /// <summary>
        /// width and height come from the caller, not from source, and must not exceed the source
        /// size or GetPixel throws. MakeColor builds an opaque color, so alpha is dropped. Example:
        /// (10, 200, 255) becomes (245, 55, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap InvertColors(Bitmap source, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Color pixel = source.GetPixel(x, y);
                    int r = 255 - pixel.R;
                    int g = 255 - pixel.G;
                    int b = 255 - pixel.B;
                    result.SetPixel(x, y, MakeColor(r, g, b));
                }
            }
            return result;
        }

        /// <summary>
        /// Any failure, including a zero or negative size passed to the Bitmap constructor, is
        /// caught and returns null, so callers must check for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap ResizeBitmap(Bitmap source, int newWidth, int newHeight)
        {
            try
            {
                Bitmap result = new Bitmap(newWidth, newHeight);
                object graphics = CreateGraphics(result);
                SetInterpolationMode(graphics, InterpolationMode.HighQualityBicubic);
                DrawImageRect(graphics, source, new Rectangle(0, 0, newWidth, newHeight), new Rectangle(0, 0, GetWidth(source), GetHeight(source)), GraphicsUnit.Pixel);
                ((Graphics)graphics).Dispose();
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same bounds rule as InvertColors. Green and blue are copied, red is set to 0, and the
        /// result is opaque.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap ZeroRedChannel(Bitmap source, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Color pixel = GetPixelColor(source, x, y);
                    SetPixelColor(result, x, y, MakeColor(0, pixel.G, pixel.B));
                }
            }
            return result;
        }

        /// <summary>
        /// Stretches the whole source to a fixed 100x125 regardless of aspect ratio and writes it
        /// with JPEG quality 100. Any exception returns false. If no encoder matches, nothing is
        /// written and the method still returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryCompressJpeg(string sourcePath, string destinationPath)
        {
            try
            {
                Image image = (Image)LoadImage(sourcePath);

                Size size = new Size(100, 125);
                Bitmap thumbnail = new Bitmap(size.Width, size.Height);

                object graphics = CreateGraphics(thumbnail);
                SetCompositingQuality(graphics, CompositingQuality.HighQuality);
                ((Graphics)graphics).SmoothingMode = SmoothingMode.HighQuality;
                SetInterpolationMode(graphics, InterpolationMode.HighQualityBicubic);
                DrawImagePart(graphics, image, new Rectangle(0, 0, size.Width, size.Height), 0, 0, GetWidth(image), GetHeight(image), GraphicsUnit.Pixel);
                DisposeGraphics(graphics);

                // The parameterless EncoderParameters holds a one-element Param array, which is
                // why slot 0 is the only one filled.
                EncoderParameters encoderParams = new EncoderParameters();
                long[] quality = new long[1];
                quality[0] = 100L;
                EncoderParameter qualityParam = new EncoderParameter(Encoder.Quality, quality);
                ((EncoderParameter[])GetEncoderParams(encoderParams))[0] = qualityParam;

                ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
                ImageCodecInfo jpegCodec = null;
                // An encoder is matched by a case-sensitive exact comparison of its
                // FormatDescription with "JPEG", and the first match wins.
                for (int index = 0; index < encoders.Length; index++)
                {
                    if (IsFormatNamed(encoders[index].FormatDescription, "JPEG"))
                    {
                        jpegCodec = encoders[index];
                        break;
                    }
                }
                // The source can be released before saving because its pixels were already drawn
                // into thumbnail.
                image.Dispose();

                if (jpegCodec != null)
                {
                    thumbnail.Save(destinationPath, jpegCodec, encoderParams);
                }
                DisposeImage(thumbnail);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Weighted luma: the weights sum to 1, so the result stays within 0 to 255. ToInt rounds
        /// rather than truncates, so (200, 100, 0) gives 60 + 59 + 0 = 119.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Color ToGrayColor(Color color)
        {
            int gray = ToInt(0.3 * color.R + 0.59 * color.G + 0.11 * color.B);
            return MakeColor(gray, gray, gray);
        }

        /// <summary>
        /// An integer mean that truncates: (10, 20, 31) gives 61/3 = 20. The same bounds rule as
        /// InvertColors applies, and the output is opaque.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap ToAverageGrayscale(Bitmap source, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    Color pixel = GetPixelColor(source, x, y);
                    int gray = (pixel.R + pixel.G + pixel.B) / 3;
                    SetPixelColor(result, x, y, Color.FromArgb(gray, gray, gray));
                }
            }
            return result;
        }

        /// <summary>
        /// Writes each frame to outputFolder with a literal backslash separator as frame_0.jpg,
        /// frame_1.jpg and so on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExtractFrames(string imagePath, string outputFolder)
        {
            Image image = (Image)LoadImage(imagePath);
            // Only the first dimension in FrameDimensionsList is used, so frames along any other
            // dimension are not extracted.
            FrameDimension dimension = new FrameDimension(((Guid[])GetFrameDimensions(image))[0]);
            int frameCount = image.GetFrameCount(dimension);
            for (int frame = 0; frame < frameCount; frame++)
            {
                // The active frame must be selected before each save, because Save writes
                // whichever frame is currently active.
                image.SelectActiveFrame(dimension, frame);
                SaveImage(image, ConcatObjects(new object[] { outputFolder, "\\frame_", frame, ".jpg" }), ImageFormat.Jpeg);
            }
            // Disposing the image releases the source file and its GDI+ resources.
            DisposeImage(image);
        }

        /// <summary>
        /// Each helper below casts its object arguments to the expected type, so an argument of the
        /// wrong type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadImage(object path) { return Image.FromFile((string)path); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetHeight(object image) { return ((Image)image).Height; }

        /// <summary>
        /// String == is ordinal and accepts null on either side without throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreStringsEqual(object first, object second) { return (string)first == (string)second; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWidth(object image) { return ((Image)image).Width; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateGraphics(object image) { return Graphics.FromImage((Image)image); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetTransparentColor() { return Color.Transparent; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJpegFormat() { return ImageFormat.Jpeg; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveImage(object image, object path, object format) { ((Image)image).Save((string)path, (ImageFormat)format); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeImage(object image) { ((Image)image).Dispose(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeGraphics(object graphics) { ((Graphics)graphics).Dispose(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color MakeColor(int red, int green, int blue) { return Color.FromArgb(red, green, blue); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInterpolationMode(object graphics, InterpolationMode mode) { ((Graphics)graphics).InterpolationMode = mode; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawImageRect(object graphics, object image, Rectangle destRect, Rectangle srcRect, GraphicsUnit unit) { ((Graphics)graphics).DrawImage((Image)image, destRect, srcRect, unit); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetPixelColor(object bitmap, int x, int y) { return ((Bitmap)bitmap).GetPixel(x, y); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPixelColor(object bitmap, int x, int y, Color color) { ((Bitmap)bitmap).SetPixel(x, y, color); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCompositingQuality(object graphics, CompositingQuality quality) { ((Graphics)graphics).CompositingQuality = quality; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawImagePart(object graphics, object image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit unit) { ((Graphics)graphics).DrawImage((Image)image, destRect, srcX, srcY, srcWidth, srcHeight, unit); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEncoderParams(object encoderParams) { return ((EncoderParameters)encoderParams).Param; }

        /// <summary>
        /// Unlike AreStringsEqual, this calls Equals on description, so a null description throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFormatNamed(object description, object name) { return ((string)description).Equals((string)name); }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, whereas a cast would
        /// truncate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ToInt(double value) { return Convert.ToInt32(value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFrameDimensions(object image) { return ((Image)image).FrameDimensionsList; }

        /// <summary>
        /// string.Concat turns null elements into empty text and formats numbers such as the frame
        /// index with their ToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object parts) { return string.Concat((object[])parts); }
    }
}
