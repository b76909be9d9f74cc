using System.Collections.Generic;
using SharedEngine.Tables;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// An equippable item: the parts named by its property, taken from the parts pool while the
	/// item is worn.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class ItemParts : MonoBehaviour
	{
		public ItemPartsProperty m_itemPartsProperty = null;

		private List<Parts> m_partsList = new List<Parts>();

		public ItemPartsProperty ItemPartsProperty
		{
			get { return m_itemPartsProperty; }
		}

		public List<Parts> PartsList
		{
			get { return m_partsList; }
		}

		/// <summary>
		/// Takes one part from the pool for each part name, in order. Parts already taken are put
		/// back first, so calling this twice does not hold two sets.
		/// </summary>
		public void RetrieveParts()
		{
			RestoreParts();

			foreach (string partsName in m_itemPartsProperty.PartsArray)
			{
				Parts parts = AssetManager.Parts.Retrieve(partsName);
				if (null != parts)
				{
					m_partsList.Add(parts);
				}
			}
		}

		public void RestoreParts()
		{
			foreach (Parts parts in m_partsList)
			{
				if (null != parts)
				{
					parts.Restore();
				}
			}

			m_partsList.Clear();
		}
	}
}
