using System.Collections.Generic;
using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Pools the ImageElements that UI images and text are drawn with. An element is a plain
	/// object built in code, so nothing is loaded; a restored element waits under the factory's
	/// node until it is retrieved again.
	/// </summary>
	public sealed class ImageElementFactory : AssetFactory
	{
		private string m_name = string.Empty;
		private Transform m_resourceNode = null;
		private List<ImageElement> m_imageElements = new List<ImageElement>();

		public ImageElementFactory(string name)
		{
			m_name = name;
		}

		public override int ResourceCount
		{
			get { return m_imageElements.Count; }
		}

		/// <summary>
		/// Kept across level loads, like the UI that uses the elements.
		/// </summary>
		private Transform ResourceNode
		{
			get
			{
				if (null == m_resourceNode)
				{
					GameObject node = new GameObject(m_name);
					Object.DontDestroyOnLoad(node);
					m_resourceNode = node.transform;
				}
				return m_resourceNode;
			}
		}

		/// <summary>
		/// The element gets the piece's mesh and material and is placed at the parent's origin.
		/// </summary>
		public ImageElement Retrieve(AtlasPiece atlasPiece, Transform parent)
		{
			m_imageElements.RemoveAll(rhs => null == rhs);

			ImageElement imageElement = m_imageElements.Find(rhs => ResourceState.Waiting == rhs.ResourceState);
			if (null == imageElement)
			{
				imageElement = CreateImageElement();
			}

			imageElement.OnInitialize(atlasPiece, parent);
			imageElement.Use();

			return imageElement;
		}

		public override void DestroyAllResource()
		{
			foreach (ImageElement imageElement in m_imageElements)
			{
				if (null != imageElement)
				{
					Object.Destroy(imageElement.gameObject);
				}
			}

			m_imageElements.Clear();
		}

		private ImageElement CreateImageElement()
		{
			GameObject instance = new GameObject(m_name);
			instance.EnsureHasComponent<MeshFilter>();
			instance.EnsureHasComponent<MeshRenderer>();

			ImageElement imageElement = instance.AddComponent<ImageElement>();
			imageElement.IsLoadedFromFile = true;
			imageElement.ResourceNode = ResourceNode;
			instance.transform.parent = ResourceNode;

			m_imageElements.Add(imageElement);
			return imageElement;
		}
	}
}
