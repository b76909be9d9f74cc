/*
 * Singleton meant to pair each ImageSequence with an ImageElement through a dictionary.
 */
using System.Collections.Generic;
using Shared.Helper;
using UnityEngine;

namespace SharedEngine.UI
{
	public class SequenceManager : SingleTon<SequenceManager>
	{
		/// <summary>
		/// Dictionary keys allow at most one element per sequence.
		/// </summary>
		private Dictionary<ImageSequence, ImageElement> m_sequenceMap = new Dictionary<ImageSequence, ImageElement>();

		/// <summary>
		/// A private constructor blocks creation with new from outside.
		/// </summary>
		private SequenceManager()
		{
		}

		public void AddSequnceImageElement(ImageSequence image, ImageElement imageElement)
		{
		}

		public void Update()
		{
		}
	}
}
