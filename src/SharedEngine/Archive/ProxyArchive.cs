/*
 * Holds an archive's name, URL and optional size, and hands the downloaded bytes to a callback
 * given at construction. Compression is always reported as false.
 */
using System;

namespace SharedEngine.Archive
{
    public class ProxyArchive : IArchive
	{
        public ProxyArchive(string name, string url, Action<byte[]> completeAction)
        {
			m_name			= name;
			m_url			= url;
			m_completeAction = completeAction;
        }

		public string Name
		{
			get { return m_name; }
		}
		
		public string Url
		{
			get { return m_url; }
		}
		
		/// <summary>
		/// Stays 0 when the constructor without a size is used.
		/// </summary>
		public int Size 
		{
			get { return m_size; }
		}
		
		public bool IsCompressed
		{
			get { return false; }
		}
        
        public ProxyArchive(string name, string url, int size, Action<byte[]> completeAction)
        {
			m_name			= name;
			m_url			= url;
			m_completeAction = completeAction;

			m_size			= size;
        }
        
        public void OnCompleteDownload(UnityEngine.WWW www)
        {
			// Passes the raw bytes of the finished WWW request straight to the stored callback.
			m_completeAction(www.bytes);
        }

        private string					        m_name;
		private string 							m_url;
		private Action<byte[]>                  m_completeAction;
		private int								m_size;
    }
}
