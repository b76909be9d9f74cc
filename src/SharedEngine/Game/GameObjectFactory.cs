using System.Collections.Generic;
using Shared.UnityDebug;
using UnityEngine;

namespace SharedEngine.Game
{
	/// <summary>
	/// Pools instances of prefabs loaded from the factory's archive. Retrieve reuses a waiting
	/// instance of the same name before it instantiates a new one; an instance goes back to the
	/// pool when it is restored.
	/// </summary>
	public sealed class GameObjectFactory<T> : AssetFactory where T : CachedResource
	{
		private string m_name = string.Empty;
		private Transform m_resourceNode = null;
		private Dictionary<string, GameObject> m_originals = new Dictionary<string, GameObject>();
		private Dictionary<string, List<T>> m_resources = new Dictionary<string, List<T>>();

		public GameObjectFactory(string name) : base(name)
		{
			m_name = name;
		}

		public override int ResourceCount
		{
			get
			{
				int count = 0;
				foreach (List<T> list in m_resources.Values)
				{
					count += list.Count;
				}
				return count;
			}
		}

		/// <summary>
		/// Parent of every waiting instance. It is kept across level loads, so pooled objects
		/// survive until DestroyAllResource.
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
		/// The parameters go to the resource's OnInitialize, then the resource is put in use.
		/// Returns null when the prefab is missing or has no T component.
		/// </summary>
		public T Retrieve(string name, params object[] parameters)
		{
			T resource = FindWaitingResource(name);
			if (null == resource)
			{
				resource = CreateResource(name);
				if (null == resource)
				{
					return null;
				}
			}

			resource.OnInitialize(parameters);
			resource.Use();

			return resource;
		}

		/// <summary>
		/// Prefabs of one kind made for several groups are named "name_group", for example a
		/// character actor and its lower-case role.
		/// </summary>
		public T Retrieve(string name, string group, params object[] parameters)
		{
			return Retrieve(string.Format("{0}_{1}", name, group), parameters);
		}

		/// <summary>
		/// Puts every instance still in use back into the pool.
		/// </summary>
		public void RestoreAllResource()
		{
			foreach (List<T> list in m_resources.Values)
			{
				foreach (T resource in list.ToArray())
				{
					if (null != resource && ResourceState.Using == resource.ResourceState)
					{
						resource.Restore();
					}
				}
			}
		}

		/// <summary>
		/// Destroys every pooled instance, in use or not, and forgets the loaded prefabs so they
		/// can be unloaded.
		/// </summary>
		public override void DestroyAllResource()
		{
			foreach (List<T> list in m_resources.Values)
			{
				foreach (T resource in list)
				{
					if (null != resource)
					{
						Object.Destroy(resource.gameObject);
					}
				}
			}

			m_resources.Clear();
			m_originals.Clear();
		}

		private T FindWaitingResource(string name)
		{
			List<T> list;
			if (false == m_resources.TryGetValue(name, out list))
			{
				return null;
			}

			// Instances destroyed together with a scene are dropped from the pool here.
			list.RemoveAll(rhs => null == rhs);
			return list.Find(rhs => ResourceState.Waiting == rhs.ResourceState);
		}

		private T CreateResource(string name)
		{
			GameObject original;
			if (false == m_originals.TryGetValue(name, out original))
			{
				original = LoadInternal<GameObject>(name);
				if (null == original)
				{
					return null;
				}
				m_originals.Add(name, original);
			}

			GameObject instance = Object.Instantiate(original) as GameObject;
			instance.name = name;

			T resource = instance.GetComponent<T>();
			Log.Error(null != resource, string.Format("(GameObjectFactory.CreateResource) {0} has no {1}.", name, typeof(T).Name));
			if (null == resource)
			{
				Object.Destroy(instance);
				return null;
			}

			resource.IsLoadedFromFile = true;
			resource.ResourceNode = ResourceNode;
			instance.transform.parent = ResourceNode;

			List<T> list;
			if (false == m_resources.TryGetValue(name, out list))
			{
				list = new List<T>();
				m_resources.Add(name, list);
			}
			list.Add(resource);

			return resource;
		}
	}
}
