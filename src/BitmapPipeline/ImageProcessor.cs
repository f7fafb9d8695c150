/*
 * Normalises a bitmap to 32bpp and shrinks it, then applies watermark, grayscale, invert and crop
 * steps picked by flags in shared settings. It also fetches images or files through an HTTP
 * session, making up to five attempts. The constructor builds one helper per step and keeps the
 * caller's session, which both download methods use.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.IO;
using ImageResizing;
using PictureFilters;
using Watermarking;
using Cropping;
using BitmapConversion;
using Web.Http;
using Configuration;
using ItemScraper;
using ActivationStatus;

namespace BitmapPipeline
{
    public partial class ImageProcessor
    {
        #region MyRegion

        private ImageResizer resizer;
        private PictureFilter filter;
        private Watermarker watermarker;
        private Cropper cropper;
        private BitmapHelper converter;
        private HttpSession apiClient;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageProcessor(HttpSession client)
        {
            resizer = new ImageResizer();
            filter = new PictureFilter();
            watermarker = new Watermarker();
            cropper = new Cropper();
            converter = new BitmapHelper();
            // The session comes from the caller and is stored as given.
            apiClient = client;
        }

        #endregion

        #region 이미지 처리

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bitmap ProcessBitmap(Bitmap bitmap)
        {
            // Settings are read once per call from a shared static, and every flag below comes
            // from this one object.
            ConfigurationLoader settings = ListingScraper.SharedOptions;
            try
            {
                bitmap = converter.ConvertTo32bpp(bitmap);
                bitmap = resizer.ShrinkToPixelLimit(bitmap);
                // When Completed is false, only the conversion and the shrink apply.
                if (!settings.Completed)
                {
                    return bitmap;
                }
                if (settings.Cancelled)
                {
                    bitmap = watermarker.Watermark(bitmap);
                }
                if (settings.Retried)
                {
                    bitmap = filter.ToGrayscale(bitmap);
                }
                if (settings.Locked)
                {
                    bitmap = filter.Invert(bitmap);
                }
                // Crop runs if either value is nonzero; with both at zero the bitmap is left
                // uncropped.
                if (settings.RetryCount != 0 || settings.MaxRetries != 0)
                {
                    bitmap = cropper.Crop(bitmap, settings.RetryCount, settings.RetryCount, settings.RetryCount, settings.MaxRetries);
                }
            }
            catch (Exception)
            {
            }
            // Any exception is swallowed, and the last bitmap assigned is returned; for example,
            // if Invert throws, the grayscale result comes back.
            return bitmap;
        }

        #endregion

        #region 이미지 정보

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long LoadImage(string url, ref Image image)
        {
            long length = 0;
            int attempt = 0;
            // Both an empty download and a decode failure use up one of the five attempts; after
            // five failures it returns 0 and does not assign image.
            while (attempt < 5)
            {
                ActivationInfo result = new ActivationInfo { Stream = apiClient.DownloadBytes(url) };
                // The flag is set to 1 only when the downloaded stream is nonempty; the cast
                // expects a MemoryStream.
                result.k53uJmbdhq = ((MemoryStream)result.Stream).Length > 0 ? 1 : 0;
                if (result.k53uJmbdhq != 0)
                {
                    MemoryStream stream = (MemoryStream)result.Stream;
                    // The stream is rewound so decoding starts at the first byte.
                    stream.Position = 0;
                    try
                    {
                        image = Image.FromStream(stream);
                        length = stream.Length;
                    }
                    catch
                    {
                        length = 0;
                        attempt++;
                        continue;
                    }
                    // The stream stays open: GDI+ reads from it for as long as the image lives.
                    result.Stream = null;
                    result = null;
                    return length;
                }
                attempt++;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryDownloadFile(string url, string path)
        {
            int attempt = 0;
            // Retries immediately, with no delay, while the download result's flag stays zero.
            while (attempt < 5)
            {
                if (apiClient.DownloadFile(url, path).k53uJmbdhq != 0)
                {
                    return true;
                }
                attempt++;
            }
            return false;
        }

        #endregion
    }
}
