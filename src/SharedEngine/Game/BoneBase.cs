using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// The skeleton of a character. Parts hang on its bones by name, and skinned parts are bound to
	/// the bones of the same names. The base name is the first part of the character's animation
	/// names.
	/// </summary>
	[AddComponentMenu("CalsaNex/Bone/BoneBase")]
	public sealed class BoneBase : MonoBehaviour
	{
		public string m_boneBaseName = "";

		public string BoneBaseName
		{
			get { return m_boneBaseName; }
		}

		/// <summary>
		/// Searches the whole skeleton under this object; null when no bone has the name.
		/// </summary>
		public Transform FindBone(string boneName)
		{
			return Util.FindBone(transform, boneName);
		}

		/// <summary>
		/// The parts' BoneNames lists the bones of its skinned mesh in order; the mesh is rebound
		/// to this skeleton's bones of those names. Parts without BoneNames or a skinned mesh are
		/// left alone.
		/// </summary>
		public void ConnectBone(GameObject parts)
		{
			BoneNames boneNames = parts.GetComponent<BoneNames>();
			SkinnedMeshRenderer skin = parts.GetComponentInChildren<SkinnedMeshRenderer>();
			if (null == boneNames || null == skin)
			{
				return;
			}

			string[] names = boneNames.Names;
			Transform[] bones = new Transform[names.Length];
			for (int i = 0; i < names.Length; ++i)
			{
				bones[i] = FindBone(names[i]);
				Log.Error(null != bones[i], string.Format("(BoneBase.ConnectBone) {0} has no bone {1}.", name, names[i]));
			}

			skin.bones = bones;
		}
	}
}
