using System.Collections.Generic;
using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Makes one ImageHTTP per URL and keeps it, so every user of the same URL shares one download.
	/// It loads nothing from an archive.
	/// </summary>
	public sealed class ImageCompositorHTTPFactory : AssetFactory
	{
		private Dictionary<string, ImageHTTP> m_images = new Dictionary<string, ImageHTTP>();

		public ImageCompositorHTTPFactory()
		{
		}

		public override int ResourceCount
		{
			get { return m_images.Count; }
		}

		/// <summary>
		/// The default image supplies the atlas piece shown until the download ends; it must be an
		/// ImageOne, and a missing one is replaced by the error image.
		/// </summary>
		public ImageCompositor Retrieve(string url, ImageCompositor defaultImage)
		{
			ImageHTTP image;
			if (m_images.TryGetValue(url, out image) && null != image)
			{
				return image;
			}

			if (null == defaultImage)
			{
				defaultImage = ImageCompositor.Error;
			}

			image = ScriptableObject.CreateInstance<ImageHTTP>();
			image.name = url;
			image.URL = url;
			image.Initialize(defaultImage);

			m_images[url] = image;
			return image;
		}

		public override void DestroyAllResource()
		{
			foreach (ImageHTTP image in m_images.Values)
			{
				if (null != image)
				{
					Object.Destroy(image);
				}
			}

			m_images.Clear();
		}
	}
}
