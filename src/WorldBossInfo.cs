/*
 * Fetches world boss data in one round trip. Request stores the callback, shows the indicator and
 * connects. The connect handler registers the reply handler and sends the request. The reply
 * closes the indicator, disconnects, stores the whole packet in GlobalData.WorldBossInfo, then
 * calls the callback once and clears it.
 */
using UnityEngine;
using SharedEngine.Network;
using SharedEngine.UI;


public class WorldBossInfo
{
	static PacketCallback s_doneCallback = null;
	public static void Request( PacketCallback doneCallback )
	{
		s_doneCallback = doneCallback;
		var uiMgr = SharedEngine.UI.UIManager.Instance;
		uiMgr.OpenActivityIndicator();

		MRNetwork.GameServer.Connect( new UserConnectedCallback( OnReqWorldBossInfo ) );
	}

	
	static void OnReqWorldBossInfo( uint session )
	{
		//프로토콜 등록.
		MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_WORLDBOSS_INFO>( new ProtocolProcessor<PKT_MR_SC_WORLDBOSS_INFO>( OnRecvWorldBossInfo ) );

		PKT_MR_CS_WORLDBOSS_INFO packet = new PKT_MR_CS_WORLDBOSS_INFO();
		MRNetwork.GameServer.Send( packet );
	}


	
	static void OnRecvWorldBossInfo( PKT_MR_SC_WORLDBOSS_INFO packet )
	{
		var uiMgr = SharedEngine.UI.UIManager.Instance;
		uiMgr.CloseActivityIndicator();
		MRNetwork.GameServer.Disconnect();
		{
			// The packet is stored before the callback runs, so the callback can read the new
			// data.
			GlobalData.WorldBossInfo = packet;
		}
		
		if( s_doneCallback != null )
		{
			s_doneCallback();
			s_doneCallback = null;
		}
	}
}
