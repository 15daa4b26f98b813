/*
 * Builds native map images from HereImage, caching each loaded image by its IconFile string so
 * later calls reuse the same NMAImage.
 */
using ObviVik.Here.Models;
using NMAKit;
using System.Collections.Concurrent;
using Foundation;

namespace ObviVik.Here.iOS.Extensions {
	internal static class ImageExtensions
	{
		private static readonly ConcurrentDictionary<string, NMAImage> _loadedImages = new ConcurrentDictionary<string, NMAImage>();

		public static NMAImage ToImage(this HereImage hereImage)
		{
			return GetImage(hereImage);
		}

		private static NMAImage GetImage(HereImage hereImage)
		{
			// Without an IconFile there is no cache key, so any embedded data is ignored too.
			if (hereImage.IconFile is null) return null;

			if (_loadedImages.TryGetValue(hereImage.IconFile, out var image))
				return image;

			// Embedded bytes take priority over a URL; if the SDK cannot decode them, UIKit
			// decoding is tried next.
			if (hereImage.IconData is not null)
			{
				var data = NSData.FromArray(hereImage.IconData);
				image = NMAImage.ImageWithData(data); 
				
				if (image is null)
					image = NMAImage.ImageWithUIImage(UIKit.UIImage.LoadFromData(data));
				
				// Failed loads are not cached, so they are retried on the next call; if two
				// threads race, TryAdd keeps the first image.
				if (image != null) _loadedImages.TryAdd(hereImage.IconFile, image);
				
				return image;
			}
			
			// Any other IconFile, such as a plain file name without data, gives null.
			if(hereImage.IconFile.StartsWith("http://") || hereImage.IconFile.StartsWith("https://"))
			{
				image = NMAImage.ImageWithURL(hereImage.IconFile);
				if (image != null) _loadedImages.TryAdd(hereImage.IconFile, image);
			}

			return image;
		}
	}
}
