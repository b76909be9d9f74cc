/*
 * Downloads a list of archives one after another with WWW inside a coroutine registered with the
 * CoroutineManager, so no extra thread is used. Progress is written into DataSource fields, and
 * the lazily built DataBinder exposes each of them under a string key. Start refuses to run while
 * m_isLoading is set, resets the totals and sums the declared sizes. Load then retries each
 * archive, hands each finished download to the archive's OnCompleteDownload, disposes it, and
 * calls the per-archive callback. At the end it calls the action with true only if every archive
 * loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using Shared.Helper;
using Shared.Data;
using Shared.UnityDebug;

namespace SharedEngine.Archive
{
	public class ArchiveLoader
	{
		public static string LoadMessage = string.Empty;
		public static string DownloadMessage = string.Empty;
		public static string CompleteMessage = string.Empty;

		/// <summary>
		/// Bytes per megabyte (1024 × 1024), so the speeds below are in MB per second.
		/// </summary>
		private const float MB = 1048576f;

		/// <summary>
		/// Built on first access, and each key binds the Delegator of one DataSource field below.
		/// The sources exist from construction, so later Start calls update the same bound sources.
		/// </summary>
		private DataBinder m_dataBinder = null;		public DataBinder DataBinder {			get {				if( null == m_dataBinder ) {					m_dataBinder = new DataBinder();					m_dataBinder.SetDelegator<int>( "TotalSizeNumber", m_totalSize.Delegator );					m_dataBinder.SetDelegator<int>( "TotalCountNumber", m_totalCount.Delegator );					m_dataBinder.SetDelegator<int>( "TotalLoadedSizeNumber", m_totalLoadedSize.Delegator );					m_dataBinder.SetDelegator<float>( "TotalLoadSpeedFloat", m_totalLoadSpeed.Delegator );					m_dataBinder.SetDelegator<int>( "TotalProgressMax", m_totalProgressMax.Delegator );					m_dataBinder.SetDelegator<int>( "TotalProgressCurrent", m_totalProgressCurrent.Delegator );					m_dataBinder.SetDelegator<int>( "CurrentSizeNumber", m_curerntSize.Delegator );					m_dataBinder.SetDelegator<int>( "CurrentLoadedNumber", m_currentLoadedSize.Delegator );					m_dataBinder.SetDelegator<int>( "CurrentIndexNumber", m_currentIdx.Delegator );					m_dataBinder.SetDelegator<string>( "CurrentFilenameString", m_currentFilename.Delegator );					m_dataBinder.SetDelegator<float>( "CurrentLoadSpeedFloat", m_currentLoadSpeed.Delegator );					m_dataBinder.SetDelegator<int>( "CurrentProgressMax", m_currentProgressMax.Delegator );					m_dataBinder.SetDelegator<int>( "CurrentProgressCurrent", m_currentProgressCurrent.Delegator );					m_dataBinder.SetDelegator<string>( "RemainEstimatedTimeString", m_remainEstimatedTimeString.Delegator );					m_dataBinder.SetDelegator<string>( "MessageString", m_message.Delegator );				}				return m_dataBinder;			}		}

		/// <summary>
		/// 처음 로딩을 시작한 후 지난 시간을 반환합니다.
		/// </summary>
		/// <value>The total elapsed time.</value>
		public float TotalElapsedTime { get { return Time.realtimeSinceStartup - m_startTime; } }

		/// <summary>
		/// 현재 Archive를 다운로드 하기 시작한 후 얼마나 지났는지 반환합니다.
		/// </summary>
		/// <value>The current elapsed time.</value>
		public float CurrentElapsedTime { get { return Time.realtimeSinceStartup - m_currentStartTime; } }

		/// <summary>
		/// Both times use Time.realtimeSinceStartup, so time scaling does not skew the speeds.
		/// m_startTime is set once per Start, and m_currentStartTime is set at each download
		/// attempt.
		/// </summary>
		private float m_startTime = 0f;
		private float m_currentStartTime = 0f;
		private DataSource<int> m_totalSize = new DataSource<int>( 0 );
		private DataSource<int> m_totalCount = new DataSource<int>( 0 );
		private DataSource<int> m_totalLoadedSize = new DataSource<int>( 0 );
		private DataSource<float> m_totalLoadSpeed = new DataSource<float>( 0 );
		private DataSource<int> m_totalProgressMax = new DataSource<int>( 0 );
		private DataSource<int> m_totalProgressCurrent = new DataSource<int>( 0 );
		private DataSource<int> m_curerntSize = new DataSource<int>( 0 );
		private DataSource<int> m_currentLoadedSize = new DataSource<int>( 0 );
		private DataSource<int> m_currentIdx = new DataSource<int>( 0 );
		private DataSource<string> m_currentFilename = new DataSource<string>( string.Empty );
		private DataSource<float> m_currentLoadSpeed = new DataSource<float>( 0 );
		private DataSource<int> m_currentProgressMax = new DataSource<int>( 0 );
		private DataSource<int> m_currentProgressCurrent = new DataSource<int>( 0 );
		private DataSource<int> m_remainEstimatedTime = new DataSource<int>( 0 );
		private DataSource<string> m_remainEstimatedTimeString = new DataSource<string>( string.Empty );
		private DataSource<string> m_message = new DataSource<string>( string.Empty );

		/// <summary>
		/// Called after each successfully processed archive; it stays null when the parameterless
		/// constructor is used.
		/// </summary>
		private System.Action<IArchive> m_completeActionPerArchive = null;
		/// <summary>
		/// Set by Start and cleared just before the final action runs, so the action itself may
		/// start a new load.
		/// </summary>
		private bool m_isLoading = false;

		public ArchiveLoader()
		{

		}

		public ArchiveLoader( Action<IArchive> completeActionPerArchive )
		{
			m_completeActionPerArchive = completeActionPerArchive;
		}

		/// <summary>
		/// Archive들을 다운로드 합니다.<para/>
		/// 각 Archive들은 순차적으로 다운로드 됩니다.<para/>
		/// 별도의 쓰레드 사용하지 않아서 편리합니다.
		/// </summary>
		/// <param name="archives">다운로드가 필요한 Archive들의 배열 입니다.</param>
		/// <param name="retryCount">각 Archive를 다운로드 시 재시도 할 횟수 입니다.</param>
		/// <param name="action">다운로드 완료 시 후 실행할 Action입니다. bool 인자는 결과를 나타냅니다. </param>
		public void Start( IArchive[] archives, int retryCount, Action<bool> action )
		{
			Start( action, retryCount, archives );
		}

		/// <summary>
		/// Archive들을 다운로드 합니다.<para/>
		/// </summary>
		/// <param name="archive">다운로드가 필요한 archive</param>
		/// <param name="retryCount">다운로드 시 재시도 할 횟수 입니다.</param>
		/// <param name="action">다운로드 완료 시 후 실행할 Action입니다. bool 인자는 결과를 나타냅니다.</param>
		public void Start( IArchive archive, int retryCount, Action<bool> action )
		{
			Start( action, retryCount, new IArchive[] { archive } );
		}

		/// <summary>
		/// Both public overloads funnel into this one; params lets the single-archive overload pass
		/// a one-element array.
		/// </summary>
		private void Start( Action<bool> action, int retryCount, params IArchive[] archives )
		{
			Log.Info( "(ArchiveLoader.Start) Archive Count : {0}", archives.Length );
			Log.Error( !m_isLoading, "(ArchiveLoader.Start(archives,retryCount,action) 로딩 중인데 왜 start함수가 또 호출이 됬을까요..?" );

			// A repeated call while loading returns without ever invoking its action.
			if( m_isLoading ) {
				return;
			}

			m_isLoading = true;

			m_startTime = Time.realtimeSinceStartup;
			m_totalCount.Data = archives.Length;
			m_totalSize.Data = 0;
			m_totalLoadSpeed.Data = 0;
			// The progress maximums are 100, so the progress values are percentages.
			m_totalProgressMax.Data = 100;
			m_totalProgressCurrent.Data = 0;

			// The declared sizes, not the bytes actually received, set the total used for the
			// remaining-time estimate.
			foreach( IArchive archive in archives ) {
				m_totalSize.Data += archive.Size;
			}

			SingleTon<SharedEngine.Command.CoroutineManager>.Instance.Register( Load( archives, 3, action ), Timer.TimerType.CalsaNex );
		}

		private IEnumerator<CoroutinePhase> Load( IArchive[] archives, int retryCount, System.Action<bool> action )
		{
			// An empty array reports success at once and leaves the progress values untouched.
			if( 0 == archives.Length ) {
				m_isLoading = false;
				action( true );
				yield break;
			}

			// A failed archive sets this to false but does not stop the later archives from
			// loading.
			bool result = true;

			m_currentIdx.Data = 0;
			foreach( IArchive archive in archives ) {


				Log.Info( "Try to Load Archive Url : " + archive.Url );

				bool isLocalFile = archive.Url.StartsWith( "file://" );

				m_message.Data = ( isLocalFile ? LoadMessage : DownloadMessage );

				// Incremented before use, so the first archive shows as index 1 of
				// TotalCountNumber.
				m_currentIdx.Data++;
				m_currentFilename.Data = archive.Name;
				m_curerntSize.Data = archive.Size;
				m_currentProgressMax.Data = 100;
				m_currentProgressCurrent.Data = 0;

				// Snapshot of the bytes counted before this archive. Each progress update
				// recomputes the total as snapshot plus current bytes instead of adding to it, so
				// repeated polls do not double-count.
				int totalLoadedSize = m_totalLoadedSize.Data;

				WWW resource = null;
				int repeatCount = 0;
				for( ; repeatCount < retryCount ; ++repeatCount ) {

					m_currentStartTime = Time.realtimeSinceStartup;

					m_currentLoadSpeed.Data = 0f;
					if( null == resource ) {
						resource = new WWW( archive.Url );
					}
					// Polls every 0.025 seconds until done, leaving early as soon as an error
					// string appears.
					while( false == resource.isDone ) {

						if( false == String.IsNullOrEmpty( resource.error ) ) {
							break;
						}

						// Example: progress 0.4 on a 5,000,000-byte archive gives 40 percent and
						// 2,000,000 bytes loaded. After 2 seconds the current speed is about
						// 2,000,000 / 2 / 1,048,576 ≈ 0.95 MB/s.
						m_currentProgressCurrent.Data = ( int )( resource.progress * 100);
						m_currentLoadedSize.Data = ( int )( resource.progress * m_curerntSize.Data );
						m_currentLoadSpeed.Data = 1f * m_currentLoadedSize.Data / CurrentElapsedTime / MB;

						m_totalLoadedSize.Data = totalLoadedSize + m_currentLoadedSize.Data;
						m_totalLoadSpeed.Data = 1f * m_totalLoadedSize.Data / TotalElapsedTime / MB;
						// Remaining seconds are the remaining megabytes divided by the overall
						// speed: 6 MB left at 1.5 MB/s gives 4.
						m_remainEstimatedTime.Data = ( int )( 1f * ( m_totalSize.Data - m_totalLoadedSize.Data ) / MB / m_totalLoadSpeed.Data );
						m_remainEstimatedTimeString.Data = Util.GetTimeStringBySec( m_remainEstimatedTime.Data );

						yield return Suspend.Do( 0.025f );
					}

					// An error frees the WWW and moves on to the next attempt; success ends the
					// attempt loop with resource still set.
					if( false == String.IsNullOrEmpty( resource.error ) ) {
						Log.Info( "{0} Load error : {1}", archive.Name, resource.error );
						resource.Dispose();
						resource = null;

						continue;
					}
					else {
						break;
					}
				}
				m_currentLoadSpeed.Data = 0f;

				// A null resource here means every attempt failed, so the archive is skipped
				// without OnCompleteDownload or the per-archive callback.
				if( null == resource ) {
					result = false;
					continue;
				}

				Log.Info( "Complete to Load {0}", archive.Url );

				m_currentProgressCurrent.Data = 100;
				// Corrects the running total with the real byte count instead of the declared
				// Size.
				m_totalLoadedSize.Data = totalLoadedSize + ( int )resource.bytes.Length;
				// The short pause lets bound UI show the 100 percent state before post-processing
				// begins.
				yield return Suspend.Do( 0.1f );

				//압축파일이면 메시지를 바꿔 줍니다.
				if( true == archive.IsCompressed ) {
					m_message.Data = ( "" );
				}

				//다운로드 후 해야하는 일이 있다면 수행합니다.
				archive.OnCompleteDownload( resource );
				// Disposed right after OnCompleteDownload returns, so that method has to finish
				// using the WWW before returning.
				resource.Dispose();
				resource = null;

				//다운로드 후 처리가 끝났으면 각 아카이브마다 Callback 해줍니다.
				if( null != m_completeActionPerArchive ) {
					m_completeActionPerArchive( archive );
				}
			}

			//모든 처리가 끝났으면 다운로드가 끝났다고 알려줍니다.
			m_message.Data = CompleteMessage;
			m_isLoading = false;
			action( result );
		}
	}
}
