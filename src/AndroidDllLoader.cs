using System.Collections;
using SharedEngine.NativeBinder;
using UnityEngine;

class AndroidDllLoader
{
    private byte[] loadedDllStream;
    
    private string m_filename = "";    //확장자 .dll 은 필수

    private AndroidDllLoader() {}

    public AndroidDllLoader(string name)
    {
        m_filename = name;
    }

    public byte[] LoadedStream
    {
        get { return loadedDllStream; }
    }

    public void Load()
    {
        // Drives the coroutine to its end on the calling thread, so Load returns only after the
        // download finishes and the bytes are stored.
        IEnumerator test = LoadLocalDLL(m_filename);

        while (test.MoveNext()) ;
    }

    private IEnumerator LoadLocalDLL(string filename)
    {
        string path = CommonNativeBinder.Instance.SourcePath;
        path = "jar:file://" + path + "/!/assets/bin/Data/Managed/" + filename;

        WWW www = new WWW(path);

        while(!www.isDone)
            yield return 0;
       
        loadedDllStream = www.bytes;
    }
}
