using UnityEngine;

using SharedEngine.Game;

/// @brief Music Player

/// <summary>
/// Plays one background music track at a time through the AudioSource of the scene object named
/// "MusicPlayer". Tracks are loaded by name from the "Music" asset archive (bundle first, then the
/// Resources copy).
/// </summary>
[AddComponentMenu("MusicPlayer")]
[RequireComponent(typeof(AudioSource))]
public sealed class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// Cached after the first lookup of the scene object named "MusicPlayer"; the lookup fails with
    /// an exception if no such object exists.
    /// </summary>
    public static MusicPlayer s_musicPlayer = null;
    public static MusicPlayer Instance
    {
        get {
            if( null == s_musicPlayer )
            {
                GameObject obj = GameObject.Find( "MusicPlayer" );
                s_musicPlayer = obj.GetComponent<MusicPlayer>();
            }

            return s_musicPlayer;
        }
    }

    private static ArtAssetFactory<AudioClip> s_musicFactory = null;

    private bool m_isEnable = true;

    // The track asked for last, kept while muted so it can start again when the volume returns.
    private string m_musicName = "";
    private bool m_isLoop = true;

    public void SetVolume( float volume )
    {
        // A volume of exactly zero stops the music; any other volume starts the last requested
        // track again if it was stopped that way.
        bool wasEnable = m_isEnable;
        m_isEnable = ( 0.0f != volume );

        audio.volume = volume;

        if( false == m_isEnable )
        {
            audio.Stop();
        }
        else if( false == wasEnable && 0 < m_musicName.Length )
        {
            PlayInternal();
        }
    }

    public void Stop()
    {
        m_musicName = "";
        audio.Stop();
    }

    /// <summary>
    /// A looping track that is already playing keeps playing instead of starting over, so screens
    /// that share a track do not restart it. While muted only the name is remembered.
    /// </summary>
    public void Play( string musicName, bool loop = true )
    {
        if( m_isEnable && loop && m_isLoop && musicName == m_musicName )
            return;

        m_musicName = musicName;
        m_isLoop = loop;

        if( m_isEnable != true )
            return;

        PlayInternal();
    }

    private void PlayInternal()
    {
        if( null == s_musicFactory )
        {
            s_musicFactory = new ArtAssetFactory<AudioClip>( "Music" );
        }

        // A missing clip is only logged; the previous track is stopped either way.
        AudioClip clip = s_musicFactory.Retrieve( m_musicName );
        Shared.UnityDebug.Log.Error( null != clip, string.Format( "Music {0}가 존재하지 않습니다.", m_musicName ) );

        audio.Stop();
        audio.clip = clip;
        audio.loop = m_isLoop;

        if( null != clip )
        {
            audio.Play();
        }
    }

    public void Awake()
    {
    }
}
