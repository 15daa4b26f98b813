/*
 * Turns a HereImage into a HERE SDK Image and its size, loading the bitmap either from inline
 * bytes or from an http or https download. Decoded bitmaps go into a process-wide concurrent
 * dictionary keyed by IconFile, so IconFile is the cache key even when the bytes come from
 * IconData. Only non-null bitmaps are cached, so a failed load is retried on the next call.
 */
using System;
using Android.Content;
using Android.Graphics;
using Com.Here.Android.Mpa.Common;
using ObviVik.Here.Models;
using HereImage = ObviVik.Here.Models.HereImage;
using System.Net;
using System.Collections.Concurrent;

namespace ObviVik.Here.Droid.Extensions
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Shared by all threads; TryAdd keeps the first bitmap stored when two callers race for
        /// the same key.
        /// </summary>
        static readonly ConcurrentDictionary<string, Bitmap> _loadedBitmaps = new ConcurrentDictionary<string, Bitmap>();
       
        public static (Com.Here.Android.Mpa.Common.Image image, System.Drawing.SizeF size) ToImage(
                        this HereImage hereImage)
        {
            Com.Here.Android.Mpa.Common.Image image = new Image();
            image.SetBitmap(GetImage(hereImage));
            return (image, new System.Drawing.SizeF(image.Width, image.Height));
        }

        private static Bitmap GetImage(HereImage hereImage)
        {
            // Without IconFile there is no cache key, so nothing is loaded even when IconData is
            // present.
            if (hereImage.IconFile == null)
            {
                return null;
            }

            // A hit returns the cached bitmap even if this HereImage carries different IconData
            // under the same IconFile.
            if (_loadedBitmaps.TryGetValue(hereImage.IconFile, out Bitmap bitmap))
            {
                return bitmap;
            }

            // Inline bytes take priority over downloading, even when IconFile is also a URL.
            if (hereImage.IconData != null)
            {
                bitmap = BitmapFactory.DecodeByteArray(hereImage.IconData, 0, hereImage.IconData.Length);
                if (bitmap != null)
                {
                    _loadedBitmaps.TryAdd(hereImage.IconFile, bitmap);
                }
                return bitmap;
            }
            // Any other IconFile value, such as a local path, yields null.
            if (hereImage.IconFile.StartsWith("http://") || hereImage.IconFile.StartsWith("https://"))
            {
                bitmap = hereImage.IconFile.BitmapFromUrl();
                if(bitmap != null)
                {
                    _loadedBitmaps.TryAdd(hereImage.IconFile, bitmap);
                }
                return bitmap;
            }
            return null;
        }

        /// <summary>
        /// Downloads synchronously on the calling thread. Any network or decode exception is
        /// swallowed and yields null, and so does an empty body.
        /// </summary>
        private static Bitmap BitmapFromUrl(this string uri)
        {
            Bitmap bitmap = null;
            using (WebClient webClient = new WebClient())
            {
                try
                {
                    webClient.Headers.Add("User-Agent: Other");
                    byte[] imageBytes = webClient.DownloadData(uri);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                catch { }
                return bitmap;
            }
        }
    }
}
