/*
 * Gates startup on the main expansion file. Awake loads the next scene at once when the file
 * exists; otherwise it requests a license check. An allow reply starts the fetch and enables
 * Update, which polls each frame until the file appears and then loads the scene.
 */
using UnityEngine;
using System.Collections;

public class GoogleLVL : MonoBehaviour
{	
	public string m_publicKey = "";
	public string m_packageName = "";
	public string m_nextScene = "";
	
	
	private string m_expPath;	
	private string m_mainPath;
	
	

	public void ReplyLicenseCheckAllow( string reason )
	{
		GooglePlayDownloader.FetchOBB();
		// Polling starts only after the fetch is under way.
		enabled = true;
	}

    public void ReplyLicenseCheckNotAllow( string reason )
	{

	}

    public void ReplyLicenseCheckApplicationError( string errorCode )
	{
		
	}
	
	
	
    private void CompleteDownload()
	{
		StartCoroutine( LoadScene() );		
	}
	
	
	IEnumerator LoadScene()
	{
		AsyncOperation async = Application.LoadLevelAsync( m_nextScene );
		
		yield return async;
	}

    public void Awake()
	{
		// Keeps Update from polling until a license allow reply arrives.
		enabled = false;
		
		
		GooglePlayDownloader.SetPublicKey( m_publicKey );
		
		m_expPath = GooglePlayDownloader.GetExpansionFilePath();
		if( m_expPath == null )
		{
			Application.Quit();
		}
		
		m_mainPath = GooglePlayDownloader.GetMainOBBPath( m_expPath );
		if( m_mainPath == null )
		{
			GooglePlayDownloader.RequestGoogleLVL( m_packageName );
			return;
		}
		
		
		CompleteDownload();
	}

    public void Update()
	{
		m_mainPath = GooglePlayDownloader.GetMainOBBPath( m_expPath );
		if( m_mainPath != null )
		{
			enabled = false;
			CompleteDownload();			
		}
	}
}
