/*
 * Keeps one registry of asset factories, keyed by AssetType, behind a singleton, and exposes each
 * through a typed static property. The private constructor fills the table once, so every property
 * reads the same factory objects for the life of the instance. The Music factory sits in its own
 * field instead of the table. RestoreAllResource walks a subset of the factories in two passes and
 * then asks Unity to unload unreferenced assets.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.UI;
using Shared.Helper;
using UnityEngine;

namespace SharedEngine.Game
{
	public sealed class AssetManager : SingleTon<AssetManager>
	{
		private Dictionary<AssetType, AssetFactory> m_assetFactories = new Dictionary<AssetType, AssetFactory>();
		private MusicAssetFactory m_musicAssetFactory = new MusicAssetFactory();

		private AssetManager()
		{
			Initialize();
		}
		
		public delegate void LoadingCallback(float progress, string currentResource, bool isDone);

		/// <summary>
		/// Passes the actor and the lowercased role to the Character factory, so roles "Warrior"
		/// and "warrior" reach Retrieve identically.
		/// </summary>
		public static BaseCharacter RetrieveCharacter(BaseCharacterProperty characterProperty, params object[] parmeters)
		{
			return Character.Retrieve(characterProperty.actor, characterProperty.role.ToLower(), parmeters);
		}

		public static GameObjectFactory<BaseCharacter> Character
		{
			// The as cast returns null rather than throwing if the registered factory has another
			// type, so each property's cast must match the type registered in Initialize.
			get { return Instance[AssetType.Character] as GameObjectFactory<BaseCharacter>; }
		}
		
		public static GameObjectFactory<Parts> Parts
		{
			get { return Instance[AssetType.Parts] as GameObjectFactory<Parts>; }
		}

		public static ArtAssetFactory<AnimationClip> Animation
		{
			get { return Instance[AssetType.Animation] as ArtAssetFactory<AnimationClip>; }
		}

		public static ArtAssetFactory<TextAsset> Table
		{
			get { return Instance[AssetType.Table] as ArtAssetFactory<TextAsset>; }
		}

		public static GameObjectFactory<Effect> Effect
		{
			get { return Instance[AssetType.Effect] as GameObjectFactory<Effect>; }
		}
		
		public static GameObjectFactory<Trigger> Trigger
		{
			get { return Instance[AssetType.Trigger] as GameObjectFactory<Trigger>; }
		}

		public static GameObjectFactory<TargetTrigger> TargetTrigger
		{
			get { return Instance[AssetType.TargetTrigger] as GameObjectFactory<TargetTrigger>; }
		}

		public static GameObjectFactory<TimeTrigger> TimeTrigger
		{
			get { return Instance[AssetType.TimeTrigger] as GameObjectFactory<TimeTrigger>; }
		}

		public static ScriptableObjectFactory<ImageCompositor> ImageCompositor
		{
			get { return Instance[AssetType.ImageCompositor] as ScriptableObjectFactory<ImageCompositor>; }
		}		
		
		public static ImageCompositorHTTPFactory ImageCompositorHTTP
		{
			get { return Instance[AssetType.ImageCompositorHTTP] as ImageCompositorHTTPFactory; }
		}

		public static ImageElementFactory ImageElement
		{
			get { return Instance[AssetType.ImageElement] as ImageElementFactory; }
		}		
		
		public static GameObjectFactory<UIRoot> UI
		{
			get { return Instance[AssetType.UI] as GameObjectFactory<UIRoot>; }
		}
		
		public static MusicAssetFactory Music
		{
			get { return Instance.m_musicAssetFactory; }
		}

		public static ArtAssetFactory<AudioClip> Sound
		{
			get { return Instance[AssetType.Sound] as ArtAssetFactory<AudioClip>; }
		}

		public static ScriptableObjectFactory<MoveEvent> MoveEvent
		{
			get { return Instance[AssetType.MoveEvent] as ScriptableObjectFactory<MoveEvent>; }
		}

		public static ScriptableObjectFactory<SpawnData> SpawnData
		{
			get { return Instance[AssetType.SpawnData] as ScriptableObjectFactory<SpawnData>; }
		}

		/// <summary>
		/// The Dictionary lookup throws KeyNotFoundException for any AssetType that Initialize did
		/// not register.
		/// </summary>
		private AssetFactory this[AssetType resourceType]
		{
			get { return m_assetFactories[resourceType]; }
		}
		
		private void Initialize()
		{
			// Most factories get a string that matches their type name. Effect is registered with
			// "FX", and the HTTP compositor factory takes none.
			m_assetFactories[AssetType.Parts] = new GameObjectFactory<Parts>("Parts");
			m_assetFactories[AssetType.Character] = new GameObjectFactory<BaseCharacter>("Character");
			m_assetFactories[AssetType.Effect] = new GameObjectFactory<Effect>("FX");
			m_assetFactories[AssetType.UI] = new GameObjectFactory<UIRoot>("UI");
			m_assetFactories[AssetType.Trigger] = new GameObjectFactory<Trigger>("Trigger");
			m_assetFactories[AssetType.TargetTrigger] = new GameObjectFactory<TargetTrigger>("TargetTrigger");
			m_assetFactories[AssetType.TimeTrigger] = new GameObjectFactory<TimeTrigger>("TimeTrigger");
			m_assetFactories[AssetType.Animation] = new ArtAssetFactory<AnimationClip>("Animation");
			m_assetFactories[AssetType.Table] = new ArtAssetFactory<TextAsset>("Table");
			m_assetFactories[AssetType.ImageCompositor] = new ScriptableObjectFactory<ImageCompositor>("ImageCompositor");
			m_assetFactories[AssetType.Sound] = new ArtAssetFactory<AudioClip>("Sound");
			m_assetFactories[AssetType.MoveEvent] = new ScriptableObjectFactory<MoveEvent>("MoveEvent");
			m_assetFactories[AssetType.SpawnData] = new ScriptableObjectFactory<SpawnData>("SpawnData");
			m_assetFactories[AssetType.ImageElement] = new ImageElementFactory("ImageElement");
			m_assetFactories[AssetType.ImageCompositorHTTP] = new ImageCompositorHTTPFactory();
		}

		/// <summary>
		/// Only the six GameObject factories receive RestoreAllResource, and every one gets it
		/// before any DestroyAllResource call runs. Animation is only destroyed. Table, Sound, UI,
		/// Music and the ScriptableObject and image factories are left alone.
		/// </summary>
		public void RestoreAllResource()
		{
			Character.RestoreAllResource();
			Parts.RestoreAllResource();
			Effect.RestoreAllResource();
			Trigger.RestoreAllResource();
			TargetTrigger.RestoreAllResource();
			TimeTrigger.RestoreAllResource();

			Character.DestroyAllResource();
			Parts.DestroyAllResource();
			Effect.DestroyAllResource();
			Trigger.DestroyAllResource();
			TargetTrigger.DestroyAllResource();
			TimeTrigger.DestroyAllResource();
			Animation.DestroyAllResource();
			
			// Runs last, so assets whose references the destroy pass dropped can be unloaded;
			// Unity performs this unload asynchronously.
			Resources.UnloadUnusedAssets();
		}
	}
}
