/*
 * Scene-wide sound player. Instance finds and caches the component on the GameObject named
 * "SoundPlayer", and Play loads a clip by name from the asset manager and plays it once on the
 * attached AudioSource. Stop and Play do nothing while m_isEnable is false.
 */
using UnityEngine;

/// @brief Sound Player
 
[AddComponentMenu("SoundPlayer")]
[RequireComponent(typeof(AudioSource))]
public sealed class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer s_soundPlayer = null;
    public static SoundPlayer Instance
    {
        get {
            if( null == s_soundPlayer )
            {
                GameObject obj = GameObject.Find( "SoundPlayer" );
                s_soundPlayer = obj.GetComponent<SoundPlayer>();
            }

            return s_soundPlayer;
        }
    }

    private bool m_isEnable = true;

    public void SetEnable( bool isEnable ) {
        m_isEnable = isEnable;
    }

    public void SetVolume( float volume )
    {
        // A volume of zero disables playback, and any other volume re-enables it, overriding an
        // earlier SetEnable(false).
        if( 0.0f == volume )
            m_isEnable = false;
        else
            m_isEnable = true;

        audio.volume = volume;
    }
	
	public void Stop()
    {
        if( m_isEnable != true )
            return;

        audio.Stop();
    }

	public void Play( string soundName )
    {
        if( m_isEnable != true )
            return;

        AudioClip clip = SharedEngine.Game.AssetManager.Sound.Retrieve( soundName );
        Shared.UnityDebug.Log.Error( null != clip, string.Format( "Sound {0}가 존재하지 않습니다.", soundName ) );

        audio.PlayOneShot( clip );
	}

    public void Awake()
    {
    }
}
