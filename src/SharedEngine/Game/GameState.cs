using System.Collections;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Archive;
using SharedEngine.Command;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;
using Log = Shared.UnityDebug.Log;

namespace SharedEngine.Game
{
	[System.Serializable]
	public sealed class GameState : SharedEngine.States.State
	{
		public string				m_sceneNameToLoad = "None";
		
		/// <summary>
		/// Static so the loading bar and every GameState share one 0..100 progress scale.
		/// </summary>
		public static DataSource<int>	s_max = new DataSource<int>( 100 );
		public static DataSource<int>	s_current = new DataSource<int>( 0 );
		
		private IEnumerator			m_loadAsync;
		private AsyncOperation		m_loadAsyncOperation;
		private float				m_loadingTime;
		
		private WWW					m_www;
		private AssetBundle			m_assetBundle;
		
		private DataBinder			m_dataBinder;

		public GameState( string name ) : base( name )
		{}

		private DataBinder DataBinder
		{
			get
			{
				if( null == m_dataBinder )
				{
					m_dataBinder = new DataBinder();
					// Key names match a progress bar named "CurrentProgress" (name plus "Max" or
					// "Current").
					m_dataBinder.SetDelegator<int>( "CurrentProgressMax", s_max.Delegator );
					m_dataBinder.SetDelegator<int>( "CurrentProgressCurrent", s_current.Delegator );
				}
				return m_dataBinder;
			}
		}

		/*
		 * In call of Application.LoadLevel, if the level is already loaded, 
		 * the level will be reloaded.
		 * as you know, previous scene attribute is destroyed, 
		 * and DataSource contains UnityEngine object like texture, 
		 * Delegator in DataSource still contains destroyed instance.
		 * after applying new DataBinder, it become un-destroyed.
		 * but delegator in DataSource doesn't, it still contains destroyed instance.
		 * in here, I reload empty level. it make a change to main level.
		 * I hope someone fix this at unity4.2. 
		 */
		internal override void BeginState()
		{
			// it is volatile, so need to update-file load. for example, login scene
			if( GlobalInitializer.s_startScene == m_sceneNameToLoad ||
				string.IsNullOrEmpty( m_sceneNameToLoad ) )
				return;

			// close all layer before level loading, otherwise you meet crash. thank you
			UIManager.Instance.CloseAllLayer();

			// restore all management class
			SingleTon<AssetManager>.Instance.RestoreAllResource();
			// Volatile commands are dropped before the scene changes so none run against destroyed
			// objects.
			SingleTon<CoroutineManager>.Instance.RemoveVolatileCommand();
			SingleTon<TimeCommandManager>.Instance.RemoveVolatileCommand();

			System.GC.Collect();

			// Resets progress before the loading UI is bound, so the bar starts empty.
			s_current.Delegator.SetData( 0, true );

			// time consuming operation is initiated now
			m_loadingTime = Time.realtimeSinceStartup;

			// DataSource of progress bar setting
			UIManager.Instance.BindLoadingData( s_max.Delegator, s_current.Delegator );

			// 중요
			// 현재 화면에 2D Popup 개념의 UI가 붙어있으면 crash 가 발생합니다
			Application.LoadLevel( "Empty" );

			// next level retrieve
			AssetArchive archive = SingleTon<AssetArchiveManager>.Instance.Retrieve( m_sceneNameToLoad );
			// A bundle on disk is loaded and reported as two halves; otherwise the scene loads
			// from the build.
			if( archive.IsExistInDisk )
			{
				m_loadAsync = LoadLevelAssetBundle( archive );
			}
			else
			{
				m_loadAsync = LoadLevelDirect();
			}
		}

		internal override void EndState()
		{
			// unload texture, fbx instance container
			System.GC.Collect();		

			if( null != m_assetBundle )
			{
				// true also unloads objects already loaded from the bundle.
				m_assetBundle.Unload( true );
				m_assetBundle = null;
			}

			if( null != m_www )
			{
				m_www.Dispose();
				m_www = null;
			}
		}

		internal override void UpdateState()
		{
			// Nothing to do until BeginState has started a load, or after it has finished.
			if( null == m_loadAsync )
				return;

			// One step of the loading coroutine per state update.
			if( m_loadAsync.MoveNext() )
				return;

			m_loadAsync = null;
			// Forces 100 because the async progress may stop short of it.
			s_current.Delegator.SetData( 100, true );

			// restore stand alone ui ( view type is 4 ) 
			UIManager.Instance.CloseLoadingFrame();

			// Turns the start timestamp into elapsed seconds.
			m_loadingTime = Time.realtimeSinceStartup - m_loadingTime;
			Log.Info( "LoadingTime : " + m_loadingTime + " SceneName : " + m_sceneNameToLoad );
		}

		private IEnumerator LoadLevelAssetBundle( AssetArchive archive )
		{
			// wait until data is loaded
			m_www = new WWW( archive.BundleDiskUrl );
			Log.Info( "Scene Url : {0}", m_www.url );

			while( !m_www.isDone )
			{
				// downloading need under 50 percent indeed
				int current = (int)(m_www.progress*50);
				current = Mathf.Min( current, 50 );
				s_current.Delegator.SetData( current, true );
				yield return m_www;
			}

			m_assetBundle = m_www.assetBundle;

			// build target setting is unity web player
			// specify resource path
			m_loadAsyncOperation = Application.LoadLevelAsync( m_sceneNameToLoad );
			while( !m_loadAsyncOperation.isDone )
			{
				// continuation of above
				int current = (int)(m_loadAsyncOperation.progress*50 + 50);
				current = Mathf.Min( current, 100 );
				s_current.Delegator.SetData( current, true );
				yield return 0;
			}

			// false keeps objects already in use by the loaded scene.
			m_assetBundle.Unload( false );
			m_www.Dispose();
		}
		
		private IEnumerator LoadLevelDirect()
		{
			// build target setting is standalone
			// unity specifies resource directories
			m_loadAsyncOperation = Application.LoadLevelAsync( m_sceneNameToLoad );
			while( !m_loadAsyncOperation.isDone )
			{
				int current = (int)(m_loadAsyncOperation.progress*100);
				current = Mathf.Min( current, 100 );
				s_current.Delegator.SetData( current, true );
				yield return 0;
			}

			// Short wait after loading before the coroutine reports done.
			yield return new WaitForSeconds( 0.1f );
		}
	}
}
