/*
 * Downloads an item's pictures, videos and page images to local files and records where they were
 * saved. Item pictures and group-value pictures get random 32-character hex names with a .tbi
 * extension, and those names are joined into an index string; a failed download is replaced by a
 * placeholder image. Page assets go into the shared ImageMoveDirectory, and their URLs in two text
 * buffers are rewritten to local paths or removed. Item pictures and page images both go through
 * DownloadImage, which re-encodes the bitmap when the FT7p5VxFIH option is set, and every download
 * uses the HttpSession given to the constructor.
 */
using telraRen.Shop_EvleRen.Properties;
using Assets;
using BitmapPipeline;
using Groups;
using Initialization;
using ItemScraper;
using Items;
using Profiles;
using Scraping;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

namespace ItemImages
{
    internal partial class ItemImageExporter
    {
        /// <summary>
        /// Kept in step with savedPaths: the URL at index i was saved to the path at index i, which
        /// lets DownloadAsset reuse a file when the same URL comes up again on this exporter.
        /// </summary>
        private List<string> downloadedUrls;
        private List<string> savedPaths;
        internal Web.Http.HttpSession browser;
        private RandomNames.RandomHexSource randomSource;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ItemImageExporter(Web.Http.HttpSession client)
        {
            downloadedUrls = new List<string>();
            savedPaths = new List<string>();
            randomSource = new RandomNames.RandomHexSource();
            browser = client;
            // The Referer is set once on the shared session, before any download is made through
            // it.
            browser.Referer = "https://item.taobao.com/item.htm";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DownloadItemVideos(Profile profile, string folder)
        {
            // Each video is saved as folder + "_ID" + ItemId + "_" + cleaned title + "_" + index +
            // ".mp4". For example, title "A/B: C", item 42 and index 0 give folder_ID42_ABC_0.mp4.
            // The folder is joined without a separator, so it must already end with one.
            for (int index = 0; index < profile.Videos.Count; index++)
            {
                string url = profile.Videos[index];
                string name = profile.Title;
                // Characters not allowed in Windows file names are stripped from the title, and so
                // are spaces.
                name = name.Replace("\\", string.Empty);
                name = name.Replace("/", string.Empty);
                name = name.Replace(":", string.Empty);
                name = name.Replace("*", string.Empty);
                name = name.Replace("?", string.Empty);
                name = name.Replace("\"", string.Empty);
                name = name.Replace("<", string.Empty);
                name = name.Replace(">", string.Empty);
                name = name.Replace("|", string.Empty);
                name = name.Replace(" ", string.Empty);
                string path = string.Concat(new string[] { folder, "_ID", profile.ItemId, "_", name, "_", index.ToString(), ".mp4" });
                browser.DownloadFile(url, path);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string BuildItemIndex(Profile profile, string folder)
        {
            // Each entry in the result ends with "|;". A picture entry is "name:0:position:", so
            // the third picture gives "name:0:2:|;".
            string result = "";
            string name = "";
            string url = "";
            string path = "";

            for (int position = 0; position < profile.Pictures.Count; position++)
            {
                name = CreateUniqueName(folder);
                url = profile.Pictures[position];
                path = string.Concat(folder, name, ".tbi");
                // A failed download still leaves a file at this path and an index entry, so no
                // picture position is skipped.
                if (!DownloadImage(url, path))
                {
                    SavePlaceholder(path);
                }

                result = string.Concat(new string[] { result, name, ":0:", position.ToString(), ":|;" });
            }

            // When the shared options are not initialized, group-value pictures are left out and
            // only the plain pictures are indexed.
            if (!ListingScraper.SharedOptions.Initialized)
            {
                return result;
            }

            foreach (EntryGroup group in profile.EntryGroups)
            {
                foreach (GroupItem item in group.GroupItems)
                {
                    // Items with an empty Picture have no image to fetch and get no entry.
                    if (item.Picture == "")
                    {
                        continue;
                    }

                    name = CreateUniqueName(folder);
                    string key = string.Concat(group.PropertyId, ":", item.ValueId);
                    url = item.Picture;
                    path = string.Concat(folder, name, ".tbi");
                    if (!DownloadImage(url, path))
                    {
                        SavePlaceholder(path);
                    }

                    // Group entries use "name:1:0:" followed by "PropertyId:ValueId", e.g.
                    // "name:1:0:Color:Red|;".
                    result = string.Concat(new string[] { result, name, ":1:0:", key, "|;" });
                }
            }

            return result;
        }

        private static void SavePlaceholder(string path)
        {
            // The placeholder is written in PNG format, even though the path ends in .tbi.
            using (FileStream file = File.Create(path))
            {
                Resources.NoPicture().Save(file, ImageFormat.Png);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateUniqueName(string folder)
        {
            // A new name is drawn until no .tbi file of that name exists in the folder. The name
            // is only checked here; a file appears only when the caller writes to the path.
            string name = randomSource.RandomString(32, "0123456789abcdef");
            while (File.Exists(string.Concat(folder, name, ".tbi")))
            {
                name = randomSource.RandomString(32, "0123456789abcdef");
            }

            return name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DownloadImage(string url, string path)
        {
            // Protocol-relative URLs ("//host/a.jpg") get an http scheme so the download can
            // resolve them.
            if (url.StartsWith("//"))
            {
                url = string.Concat("http:", url);
            }

            ImageProcessor processor = new ImageProcessor(browser);
            // Without the FT7p5VxFIH option, the file is saved as downloaded. Otherwise the image
            // is decoded, passed through ProcessBitmap and re-encoded.
            if (!ListingScraper.SharedOptions.FT7p5VxFIH)
            {
                return processor.TryDownloadFile(url, path);
            }

            Image source = new Bitmap(1, 1);
            // A zero from LoadImage means nothing is written, and the caller's fallback applies.
            if (processor.LoadImage(url, ref source) == 0L)
            {
                return false;
            }

            Bitmap processed = processor.ProcessBitmap((Bitmap)source);
            // The output keeps the source image's format. The encoder whose FormatID matches that
            // format's GUID is looked up so that EMhpFmmMyQ can be passed as the Quality
            // parameter. If no encoder matches, the image is saved by format alone and the quality
            // value is not applied.
            ImageFormat format = source.RawFormat;
            long quality = ListingScraper.SharedOptions.EMhpFmmMyQ;
            EncoderParameters parameters = new EncoderParameters();
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo encoder = null;
            for (int index = 0; index < encoders.Length; index++)
            {
                if (encoders[index].FormatID == format.Guid)
                {
                    encoder = encoders[index];
                    break;
                }
            }

            // A save failure returns false, so callers fall back as for a failed download.
            bool saved = true;
            try
            {
                // Saved through a managed stream, so a "\" path is mapped under Mono.
                using (FileStream file = File.Create(path))
                {
                    if (encoder == null)
                    {
                        processed.Save(file, format);
                    }
                    else
                    {
                        processed.Save(file, encoder, parameters);
                    }
                }
            }
            catch
            {
                saved = false;
            }

            source.Dispose();
            processed.Dispose();
            return saved;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadAsset(AssetEntry asset, bool isTag)
        {
            // A URL that was already saved reuses its earlier path instead of being downloaded
            // again. The index lookup relies on downloadedUrls and savedPaths always being
            // appended together.
            if (downloadedUrls.Contains(asset.Url))
            {
                int count = downloadedUrls.Count;
                for (int index = 0; index < count; index++)
                {
                    if (asset.Url == downloadedUrls[index])
                    {
                        asset.Name = savedPaths[index];
                        return;
                    }
                }
            }

            string url = asset.Url;
            // Asset files are named from DatedName(32) plus the current tick count, followed by
            // the asset's own extension, and are placed in ImageMoveDirectory.
            string fileName = string.Concat(CreateTimestampedName(), asset.Extension);
            string path = string.Concat(ListingScraper.SharedOptions.ImageMoveDirectory, fileName);
            // On failure nothing is recorded and asset.Name is left as it was, so a later call
            // with the same URL tries the download again.
            if (!DownloadImage(url, path))
            {
                return;
            }

            downloadedUrls.Add(asset.Url);
            savedPaths.Add(path);
            asset.Name = path;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TextBufferSet BuildDocument(TextBufferSet buffers, PageAssets assets)
        {
            foreach (string key in assets.Images.Keys)
            {
                AssetEntry asset = assets.Images[key];
                if (asset == null)
                {
                    continue;
                }

                if (asset.IsRejected || asset.IsCdnAsset)
                {
                    buffers.TextBuffer24 = buffers.TextBuffer24.Replace(asset.Url, "");
                    continue;
                }

                DownloadAsset(asset, false);
                if (asset.Name != "")
                {
                    buffers.TextBuffer24 = buffers.TextBuffer24.Replace(asset.Url, string.Concat("file:///", asset.Name));
                }
                else
                {
                    buffers.TextBuffer24 = buffers.TextBuffer24.Replace(asset.Url, "");
                }
            }

            foreach (string key in assets.ImageTags.Keys)
            {
                AssetEntry asset = assets.ImageTags[key];
                if (asset == null)
                {
                    continue;
                }

                if (asset.IsRejected || asset.IsCdnAsset)
                {
                    buffers.TextBuffer39 = buffers.TextBuffer39.Replace(asset.Url, "");
                    continue;
                }

                DownloadAsset(asset, true);
                if (asset.Name != "")
                {
                    buffers.TextBuffer39 = buffers.TextBuffer39.Replace(asset.Url, asset.Name);
                }
                else
                {
                    buffers.TextBuffer39 = buffers.TextBuffer39.Replace(asset.Url, "");
                }
            }

            return buffers;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CreateTimestampedName()
        {
            // DateTime.Now.Ticks counts 100-nanosecond intervals and is appended as decimal digits
            // after the result of DatedName.
            return string.Concat(randomSource.DatedName(32), DateTime.Now.Ticks.ToString());
        }
    }
}
