using Shared.UnityDebug;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// A region of the world that keeps the sector objects inside it, grouped by the tag they had
	/// when they entered. Subclasses register themselves with their manager in OnPostAwake.
	/// </summary>
	public abstract class Sector : MonoBehaviour
	{
		private Dictionary<string, List<SectorObject>> m_objects = new Dictionary<string, List<SectorObject>>();

		public void Awake()
		{
			OnPreAwake();
			OnPostAwake();
		}

		public void Start()
		{
			OnPreStart();
			OnPostStart();
		}

		/// <summary>
		/// Flattens the random offset onto the horizontal plane; it is not checked against
		/// anything, so the point can lie outside the walkable area.
		/// </summary>
		public virtual Vector3 GetRandomPosition(Vector3 origin, float range)
		{
			Vector3 randomPosition = Random.insideUnitSphere * range;
			randomPosition.y = 0;

			return origin + randomPosition;
		}

		/// <summary>
		/// The object needs a SectorObject component. An object that belongs to another sector
		/// leaves it first; entering the same sector twice does nothing.
		/// </summary>
		public void Enter(GameObject visitor)
		{
			SectorObject sectorObject = visitor.GetComponent<SectorObject>();
			Log.Error(null != sectorObject, string.Format("(Sector.Enter) {0} has no SectorObject.", visitor.name));
			if (null == sectorObject)
				return;

			if (this == sectorObject.BelongTo)
				return;

			sectorObject.LeaveSelf();

			List<SectorObject> list;
			if (false == m_objects.TryGetValue(sectorObject.tag, out list))
			{
				list = new List<SectorObject>();
				m_objects.Add(sectorObject.tag, list);
			}

			list.Add(sectorObject);
			sectorObject.BelongTo = this;
		}

		public void Leave(GameObject visitor)
		{
			SectorObject sectorObject = visitor.GetComponent<SectorObject>();
			if (null == sectorObject)
				return;

			Leave(sectorObject);
		}

		/// <summary>
		/// Searches every tag group, so an object whose tag changed after it entered is still
		/// removed. Leaving a sector the object is not in does nothing.
		/// </summary>
		public void Leave(SectorObject sectorObject)
		{
			foreach (List<SectorObject> list in m_objects.Values)
			{
				if (list.Remove(sectorObject))
					break;
			}

			if (this == sectorObject.BelongTo)
				sectorObject.BelongTo = null;
		}

		/// <summary>
		/// Returns a new list, so callers may change it freely; an unknown tag gives an empty list.
		/// Objects destroyed without leaving are dropped here.
		/// </summary>
		public List<SectorObject> GetAllObjectWithTag(string tag)
		{
			List<SectorObject> list;
			if (false == m_objects.TryGetValue(tag, out list))
				return new List<SectorObject>();

			list.RemoveAll(rhs => null == rhs);
			return new List<SectorObject>(list);
		}

		public abstract void OnPreAwake();
		public abstract void OnPostAwake();
		public abstract void OnPreStart();
		public abstract void OnPostStart();
	}

	/// <summary>
	/// Queries walk every sector in list order and merge their results.
	/// </summary>
	public abstract class SectorManager : MonoBehaviour
	{
		protected List<Sector> m_sectorList = new List<Sector>();

		/// <summary>
		/// Set by World.Instance on its first lookup.
		/// </summary>
		internal static SectorManager InternalInstance
		{
			get;
			set;
		}

		public int SectorCount
		{
			get
			{
				return m_sectorList.Count;
			}
		}

		public void ClearSectors()
		{
			m_sectorList.Clear();
		}

		public Sector GetFirstSector()
		{
			return GetSector(0);
		}

		public T GetFirstSector<T>() where T : Sector
		{
			return GetSector<T>(0);
		}

		/// <summary>
		/// Only the upper bound is checked; a negative index goes straight to the list indexer.
		/// </summary>
		public Sector GetSector(int index)
		{
			Log.Error(index < m_sectorList.Count, string.Format("(World.GetSector) Sector Index {0} 가 올바르지 않습니다.", index));
			return m_sectorList[index];
		}

		/// <summary>
		/// Returns null when the sector at index isn't a T.
		/// </summary>
		public T GetSector<T>(int index) where T : Sector
		{
			Log.Error(index < m_sectorList.Count, string.Format("(World.GetSector) Sector Index {0} 가 올바르지 않습니다.", index));
			return m_sectorList[index] as T;
		}

		public void AddSector(Sector sector)
		{
			m_sectorList.Add(sector);
		}

		public void RemoveSector(Sector sector)
		{
			m_sectorList.Remove(sector);
		}

		public List<SectorObject> GetAllObject(string tag)
		{
			List<SectorObject> list = new List<SectorObject>();
			foreach (Sector sector in m_sectorList)
			{
				List<SectorObject> allObjectWithTag = sector.GetAllObjectWithTag(tag);
				foreach (SectorObject item in allObjectWithTag)
				{
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// A tag listed twice adds its objects twice; no duplicates are removed.
		/// </summary>
		public List<SectorObject> GetAllObject(List<string> tags)
		{
			List<SectorObject> list = new List<SectorObject>();
			foreach (Sector sector in m_sectorList)
			{
				foreach (string tag in tags)
				{
					List<SectorObject> allObjectWithTag = sector.GetAllObjectWithTag(tag);
					foreach (SectorObject item in allObjectWithTag)
					{
						list.Add(item);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Range is inclusive, 3D distance. Example: origin (0,0,0), object at (3,4,0), range 5
		/// gives distance 5, so it is included.
		/// </summary>
		public List<SectorObject> GetAllObject(List<string> tags, Vector3 origin, float range)
		{
			List<SectorObject> list = new List<SectorObject>();
			foreach (Sector sector in m_sectorList)
			{
				foreach (string tag in tags)
				{
					List<SectorObject> allObjectWithTag = sector.GetAllObjectWithTag(tag);
					foreach (SectorObject item in allObjectWithTag)
					{
						if ((item.transform.position - origin).magnitude <= range)
						{
							list.Add(item);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// An Owner that isn't a T is added as a null entry.
		/// </summary>
		public List<T> GetAllObject<T>(List<string> tags, Vector3 origin, float range) where T : MonoBehaviour
		{
			List<T> list = new List<T>();
			foreach (Sector sector in m_sectorList)
			{
				foreach (string tag in tags)
				{
					List<SectorObject> allObjectWithTag = sector.GetAllObjectWithTag(tag);
					foreach (SectorObject item in allObjectWithTag)
					{
						if ((item.transform.position - origin).magnitude <= range)
						{
							list.Add(item.Owner as T);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns null on an empty result. Random.Range excludes its int maximum, so the index is
		/// always 0 to Count-1.
		/// </summary>
		public SectorObject GetRandomObjectWithTag(string tag)
		{
			List<SectorObject> allObject = GetAllObject(tag);
			if (allObject.Count == 0)
			{
				return null;
			}
			if (allObject.Count == 1)
			{
				return allObject[0];
			}
			int index = Random.Range(0, allObject.Count);
			return allObject[index];
		}
	}

	[AddComponentMenu("CalsaNex/World/World")]
	public class World : SectorManager
	{
		private static World s_world;

		public static World Instance
		{
			get
			{
				// Unity's null check also treats a destroyed World as missing. If no World exists,
				// the search repeats on every access.
				if (null == s_world)
				{
					Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");
					s_world = (Object.FindObjectOfType(typeof(World)) as World);
					SectorManager.InternalInstance = s_world;
				}
				Log.Error(null != s_world, "World isn't existed..!");
				return s_world;
			}
		}
	}
}
