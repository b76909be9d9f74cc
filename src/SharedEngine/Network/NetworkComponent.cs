/*
 * Runs one TCP connection to the server in m_serverInfo and turns its events into main-thread
 * calls on subclass hooks. Socket callbacks fire on the network thread and only queue OnConnected
 * or OnDisconnected under a lock. Update first runs that queue, then acts on m_connectState:
 * TryConnect times out against serverInfo.timeOut, Connected drains received packets into
 * OnReceive, and Disconnected tears down and reports the drop. Start prepares the key and IV when
 * isCrypto is set, then calls OnPostStart.
 */
using UnityEngine;
using Network;
using Shared;
using Shared.UnityDebug;
using System.Collections.Generic;


namespace SharedEngine.Network
{ 
	[AddComponentMenu("")]
	public abstract class NetworkComponent : MonoBehaviour
	{
		/// <summary>
		/// Must be assigned before Start, which reads it directly.
		/// </summary>
		public ServerInfo m_serverInfo = null;
		
		public void Start()
		{
			if( m_serverInfo.isCrypto == true )
			{
				// Key and IV are comma-separated hex byte strings; the loops read exactly 32 and
				// 16 tokens, so the strings need at least that many.
				string [] keyTokens = m_serverInfo.key.Split( ',' );
				string [] ivTokens = m_serverInfo.iv.Split( ',' );
				
				m_key = new byte[keyTokens.Length];
				m_iv = new byte[ivTokens.Length];
				
				for( int i = 0; i < 32; ++i )
				{
					// Each token is parsed as hexadecimal, for example "1f" becomes 31.
					m_key[i] = byte.Parse( keyTokens[i], System.Globalization.NumberStyles.HexNumber );
				}
				
				for( int i = 0; i < 16; ++i )
				{
					m_iv[i] = byte.Parse( ivTokens[i], System.Globalization.NumberStyles.HexNumber );
				}
			}
			
			OnPostStart();
		}
		
		public void Update()
		{	
			// Queued network-thread callbacks run first, so a connect or disconnect reported since
			// the last frame changes state before the switch.
			ProcessCallback();
			
			switch( m_connectState )
			{
			case ConnectState.NotConnected:
				{
				}
				break;
			case ConnectState.TryConnect:
				{
					// Real time since startup is used, so the timeout is unaffected by
					// Time.timeScale.
					float connectElapsedTime = Time.realtimeSinceStartup - m_connectTime;
					
					if( connectElapsedTime >= m_serverInfo.timeOut )
					{
						Disconnect();
						OnConnectTimeOut();
					}
				}
				break;
			case ConnectState.Connected:
				{
					if( null != m_client.TcpClient && m_client.TcpClient.Connected == true )
					{
						byte[] stream = m_client.PopRead();
						
						// All pending packets are pulled before any is handled, and they are
						// handled in arrival order.
						while( null != stream )
						{
							m_receiveList.Add( stream );
							
							stream = m_client.PopRead();
						}
						
						foreach( byte[] receiveData in m_receiveList )
						{
							OnReceive( receiveData );
						}
						
						m_receiveList.Clear();
					}
					else
					{
						// A dropped socket is only marked here; teardown and
						// OnDisconnectWhenConnected run on the next Update.
						m_connectState = ConnectState.Disconnected;
					}
				}
				break;
			case ConnectState.Disconnected:
				{
					// Disconnect sets NotConnected, so this branch fires once per drop.
					Disconnect();
					OnDisconnectWhenConnected();
				}
				break;
			}
		}
		
		protected void Connect( UserCallback callbackConnect, UserCallback callbackDisconnect )
		{
			// Logs when the state is not NotConnected but does not stop the call; only TryConnect
			// returns early.
			Log.Error( ConnectState.NotConnected == m_connectState, "(PDNetworkComponent.Connect) ConnectState : {0} 가 이상해요..", m_connectState );
			
			// Connecting 중일 때 연결을 시도하는 경우 무시한다.
			if( ConnectState.TryConnect == m_connectState )
			{
				return;
			}
			
			Log.Always( "Connect Server IP : {0} Port : {1}", m_serverInfo.ip, m_serverInfo.port );
			Log.Error( null != callbackConnect, "(NetworkComponent.Connect) {0}의 callbackConnected는 null일 수 없습니다.", m_serverInfo.name );
			Log.Error( null != callbackDisconnect, "(NetworkComponent.Connect) {0}의 callbackDisconnected는 null일 수 없습니다.", m_serverInfo.name );
			
			m_client = new TcpSocket();
			
			m_connectState = ConnectState.TryConnect;
			
			m_callbackConnect = callbackConnect;
			m_callbackDisconnect = callbackDisconnect;
			
			// Start time for the TryConnect timeout check in Update.
			m_connectTime = Time.realtimeSinceStartup;
			
			m_client.AsyncConnect( m_serverInfo.ip, m_serverInfo.port, OnConnectedNetThread, OnDisconnectedNetThread, null );
		}
		
		protected void Disconnect()
		{
			Log.Always( "Disconnect Server IP : {0} Port : {1}", m_serverInfo.ip, m_serverInfo.port );
			
			// State resets before the null check, so a call without a socket still leaves
			// NotConnected.
			m_connectState = ConnectState.NotConnected;
			
			if( null == m_client )
			{
				return;
			}
			
			m_client.ResetCallback();
			m_client.Disconnect();
			m_client = null;
			
			// With these cleared, an OnConnected still waiting in the queue no longer moves the
			// state to Connected.
			m_callbackConnect = null;
			m_callbackDisconnect = null;
		}
		
		protected void Send( global::Network.CalsaNexProtocol protocol )
		{
			Log.Always( "Send Server IP : {0} Port : {1} ID : {2}", m_serverInfo.ip, m_serverInfo.port, protocol.packetID );
			
			byte[] writeData = null;
			
			// Needs m_client from Connect; encrypted serialization uses the key and IV parsed in
			// Start.
			if( false == m_serverInfo.isCrypto )
			{
				protocol.Serialize( out writeData );
			}
			else
			{
				protocol.SerializeCrypto( out writeData, m_key, m_iv );
			}
			
			Log.Error( null != writeData, "(CalsaNexClientNet.Send) Packet이 Serialize되지 않았습니다." );
			
			m_client.AsyncWrite( writeData );
		}
		
		void ProcessCallback()
		{
			// The lock is held while callbacks run, so the network thread waits to queue new ones
			// until the queue is cleared.
			lock(m_callbackList)
			{
				if( 0 == m_callbackList.Count )
				{
					return;
				}
				
				Log.Always( "ProcessCallback Server IP : {0} Port : {1}", m_serverInfo.ip, m_serverInfo.port );
				
				foreach( UserCallback callback in m_callbackList )
				{
					callback();
				}
				
				m_callbackList.Clear();				
			}
		}
		
		void OnConnectedNetThread()
		{
			lock(m_callbackList)
			{
				// Deferred to the main thread, since Unity objects may only be touched from there.
				m_callbackList.Add( OnConnected );
			}
		}
		
		void OnDisconnectedNetThread( string from, System.SystemException e )
		{
			lock(m_callbackList)
			{
				m_callbackList.Add( OnDisconnected );
			}
		}
		
		void OnConnected()
		{
			if( null != m_callbackConnect )
			{
				// Connected is set only while a connect callback is still registered.
				m_connectState = ConnectState.Connected;
				m_callbackConnect();
			}
		}
		
		void OnDisconnected()
		{
			m_connectState = ConnectState.NotConnected;
			
			if( null != m_callbackDisconnect )
			{
				m_callbackDisconnect();
			}
		}
		
		public void OnApplicationQuit()
		{
			Disconnect();
		}
		
		public ConnectState ConnectState
		{
			get {
				return m_connectState;
			}
		}
		
		protected abstract void OnReceive( byte[] stream );
		protected abstract void OnPostStart();
		protected abstract void OnConnectTimeOut();
		protected abstract void OnDisconnectWhenConnected();
		
		List<UserCallback> m_callbackList = new List<UserCallback>();
		List<byte[]> m_receiveList = new List<byte[]>();
		
		protected byte[] m_key = null;
		protected byte[] m_iv = null;
		
		TcpSocket m_client = null;
		
		float m_connectTime = 0.0f;
		
		ConnectState m_connectState = ConnectState.NotConnected;
		
		UserCallback m_callbackConnect = null;
		UserCallback m_callbackDisconnect = null;
	}
}
