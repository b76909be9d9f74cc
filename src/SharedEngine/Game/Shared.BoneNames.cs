/*
 * Component holding a serialized array of bone names, exposed through Names.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Bone/BoneNames")]
	
	public sealed class BoneNames : MonoBehaviour
	{
	public string[]	boneNames;

		public string[] Names
		{
			get { return boneNames; }
			set { boneNames = value; }
		}
	}

}
