using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// One thing placed in a stage: a character, a trigger, the party's start position, a way
	/// point or a wave position.
	/// </summary>
	[Serializable]
	public class SpawnInfo
	{
		public SpawnObjectType type = SpawnObjectType.Character;
		public string name = "";
		public int id;
		public string role = "";
		public string aiName = "";
		public string extraData = "";
		public Vector3 position = Vector3.zero;
		/// <summary>
		/// Euler angles in degrees.
		/// </summary>
		public Vector3 rotation = Vector3.zero;
	}

	/// <summary>
	/// What a stage spawns in its scene, kept as an asset per stage.
	/// </summary>
	public sealed class SpawnData : ScriptableObject
	{
		public string m_sceneName = "";
		public List<SpawnInfo> m_spawnList = new List<SpawnInfo>();

		/// <summary>
		/// Takes the first start position in the list. Returns false and the origin when the data
		/// has none.
		/// </summary>
		public bool GetStartPos(out Vector3 startPos)
		{
			SpawnInfo info = m_spawnList.Find(rhs => SpawnObjectType.StartPosition == rhs.type);
			if (null == info)
			{
				startPos = Vector3.zero;
				return false;
			}

			startPos = info.position;
			return true;
		}

		/// <summary>
		/// Way points in list order; an empty array when the data has none.
		/// </summary>
		public void GetWayPoints(out Vector3[] wayPoints)
		{
			List<SpawnInfo> infos = m_spawnList.FindAll(rhs => SpawnObjectType.WayPoint == rhs.type);
			wayPoints = infos.ConvertAll(rhs => rhs.position).ToArray();
		}
	}
}
