/*
 * Caches one off-screen render setup per actor and role: a camera prefab chosen by role,
 * instantiated under a root node kept across scene loads, paired with a 256 by 256 render texture
 * image. GetRenderedActor returns the cached entry or creates it, the visibility methods switch
 * entries on and off, and DestroyAll destroys each entry's material, atlas, image and camera
 * object and empties the cache.
 */
using System.Collections.Generic;

using Shared.Helper;

using UnityEngine;

using SharedEngine.Tables;

internal class RenderActorManager : SingleTon<RenderActorManager>
{
	private GameObject m_textureNode;

	private List<RenderActor> m_renderedActors = new List<RenderActor>();

	private RenderActorManager()
	{
	}

	public RenderActor GetRenderedActor(BaseCharacterProperty property)
	{
		// The cache key is actor plus lowercased role, so actor "a" with role "Character" is
		// stored as "a_character"; roles differing only in case share one entry.
		string imageName = string.Format("{0}_{1}", property.actor, property.role.ToLower());
		RenderActor ret = m_renderedActors.Find(rhs => rhs.name == imageName);
		if (ret == null)
		{
			ret = CreateRenderedActor(imageName, property);
		}

		return ret;
	}

	public void DestroyAll()
	{
		foreach (RenderActor actor in m_renderedActors)
		{
			Object.Destroy(actor.image.ImageAtlas.m_atlasPieceList[0].material);
			Object.Destroy(actor.image.ImageAtlas);
			Object.Destroy(actor.image);
			Object.Destroy(actor.camera.gameObject);
		}

		m_renderedActors.Clear();
	}

	public void SetVisible(List<ActorData> datas)
	{
		// Hides every cached actor first so only the listed ones end up visible; null entries are
		// skipped here, unlike in the other overloads.
		SetAllInvisible();

		foreach (ActorData data in datas)
		{
			if (data != null)
			{
				data.RenderedActor.SetVisible(true);
			}
		}
	}

	public void SetAllInvisible()
	{
		foreach (RenderActor actor in m_renderedActors)
		{
			actor.SetVisible(false);
		}
	}

	public void SetVisible(ActorData data)
	{
		SetAllInvisible();
		data.RenderedActor.SetVisible(true);
	}

	public void SetVisible(params ActorData[] datas)
	{
		SetAllInvisible();
		foreach (ActorData data in datas)
		{
			data.RenderedActor.SetVisible(true);
		}
	}

	/// <summary>
	/// Shows the actor without hiding the others, adding it to whatever is already visible.
	/// </summary>
	public void SetVisibleAdditional(ActorData data)
	{
		data.RenderedActor.SetVisible(true);
	}

	public void SetVisibleAdditional(params ActorData[] datas)
	{
		foreach (ActorData data in datas)
		{
			data.RenderedActor.SetVisible(true);
		}
	}

	/// <summary>
	/// Clears only the actor reference on each entry; cameras, images and cache entries stay.
	/// </summary>
	public void ResetAllRenderActor()
	{
		foreach (RenderActor actor in m_renderedActors)
		{
			actor.actor = null;
		}
	}

	private void EnsureTextureNode()
	{
		if (null == m_textureNode)
		{
			m_textureNode = new GameObject("RenderActor");
			m_textureNode.transform.position = Vector3.zero;
			m_textureNode.transform.rotation = Quaternion.identity;

			/// 종종 RenderTexture가 Scene전환하면서 사라지더군요 ㅠ_ㅠ..
			Object.DontDestroyOnLoad(m_textureNode);
		}
	}

	private RenderActor CreateRenderedActor(string name, BaseCharacterProperty property)
	{
		EnsureTextureNode();

		RenderActor ret = new RenderActor();

		GameObject obj = null;
		// Role matching here is exact and case-sensitive: anything other than "Character" or
		// "Cardmon" gets the monster camera.
		if ("Character" == property.role)
		{
			obj = Resources.Load("Global/RenderCharacterCamera") as GameObject;
		}
		else if ("Cardmon" == property.role)
		{
			obj = Resources.Load("Global/RenderCardmonCamera") as GameObject;
		}
		else
		{
			obj = Resources.Load("Global/RenderMonsterCamera") as GameObject;
		}

		GameObject spawnObject = Object.Instantiate(obj) as GameObject;
		spawnObject.transform.parent = m_textureNode.transform;
		spawnObject.transform.position = GetPosition();

		ret.name = name;
		ret.camera = spawnObject.GetComponent<RenderTextureCamera>();
		ret.image = MRUtil.CreateRenderTexture(spawnObject.camera, name, 256, 256);
		ret.characterProperty = property;

		m_renderedActors.Add(ret);

		return ret;
	}

	private Vector3 GetPosition()
	{
		// Each new camera sits 30 units further along negative x, counted from existing entries:
		// the first at (-1000, 0, 3), the third at (-1060, 0, 3).
		return new Vector3((1000 + m_renderedActors.Count * 30) * -1, 0, 3);
	}
}
