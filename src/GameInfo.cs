/*
 * Drives a chained sequence of game-server requests that fill client-side stores; each response
 * handler registers the next packet processor and sends the next request. Request runs mission
 * info, part-time jobs, notes, paged posts, world boss and colosseum info in that order, while
 * RequestPost enters the same chain at the post step. The shared static s_doneCallback runs after
 * the final colosseum response, once the connection is closed and the activity indicator is
 * hidden. SyncDeck separately compares the original and edited deck UID lists and sends them to
 * the server only when they differ.
 */
using System.Linq;

using Shared;
using Shared.Helper;

using SharedEngine;
using SharedEngine.Network;
using SharedEngine.UI;

using MR;

public class GameInfo
{	
	/// <summary>
	/// Set by each public entry point and read by the last handler of its chain; starting a new
	/// chain before the previous one finishes overwrites it.
	/// </summary>
	private static PacketCallback	s_doneCallback;
	/// <summary>
	/// Index of the next page of posts to request. It is reset to 0 at the start of each chain and
	/// advances by 10 per full page.
	/// </summary>
	private static byte				s_postCount;
	
	public static void RequestPost(PacketCallback doneCallback)
	{
		s_postCount = 0;
		
		s_doneCallback = doneCallback;

		// Posts are cleared before paging so that AddDatas in OnRecvPostInfo rebuilds them from
		// the first page.
		SingleTon<UserData>.Instance.Post.Clear(true);
		
		UIManager.Instance.OpenActivityIndicator();		
		GameServer.Connect(OnReqPostInfo);
	}
	
	public static void Request(PacketCallback doneCallback)
	{
		s_postCount = 0;
		
		s_doneCallback = doneCallback;

		SingleTon<UserData>.Instance.Post.Clear(true);
		
		UIManager.Instance.OpenActivityIndicator();		
		GameServer.Connect(OnReqMissionInfo);
	}
	
	#region mission info
	private static void OnReqMissionInfo(uint session)
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_MISSION_INFO>(OnRecvMissionInfo);
		PKT_MR_CS_MiSSION_INFO sendPacket		= new PKT_MR_CS_MiSSION_INFO();
		
		GameServer.Send(sendPacket);		
	}
	
	private static void OnRecvMissionInfo(PKT_MR_SC_MISSION_INFO packet)
	{	
		Mission.Instance.SetDatas(packet.missionList);
		
		OnReqPartTimeInfo ();
	}
	#endregion
	
	#region part time info
	private static void OnReqPartTimeInfo()
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_PART_TIME_LIST>(OnRecvPartTimeInfo);
		PKT_MR_CS_PART_TIME_LIST sendPacket	= new PKT_MR_CS_PART_TIME_LIST();
		
		GameServer.Send(sendPacket);		
	}
	
	private static void OnRecvPartTimeInfo(PKT_MR_SC_PART_TIME_LIST packet)
	{	
		PartTime.Instance.SetDatas(packet.partTimeList);
		
		// When the note request finishes, OnRecvNoteInfo resumes the chain at the post step.
		NoteInfo.Request( OnRecvNoteInfo, true );
	}
	#endregion

	private static void OnRecvNoteInfo()
	{
		// OnReqPostInfo does not read its session argument, so 0 is passed.
		OnReqPostInfo(0);
	}
	
	private static void OnReqPostInfo(uint sessionID)
	{						
		GameServer.RegisterPacketProcessor<PKT_MR_SC_POST_INFO>(OnRecvPostInfo);		
		PKT_MR_CS_POST_INFO sendPacket	= new PKT_MR_CS_POST_INFO();		
		
		sendPacket.index = s_postCount;
		
		GameServer.Send(sendPacket);				
	}
	
	private static void OnRecvPostInfo(PKT_MR_SC_POST_INFO packet)
	{
		SingleTon<UserData>.Instance.Post.AddDatas(packet.posts);
		
		
		// A page of exactly 10 posts means more may follow.
		bool isMaxPacketSize = 10 == packet.posts.Length ? true : false;
		
		
		// Paging stops on a shorter page or once s_postCount + 10 would reach 100. From 0 the
		// index goes 10, 20 and on to 90; at 90 the test 100 > 100 fails, so at most ten pages are
		// fetched.
		if(isMaxPacketSize && 100 > s_postCount + 10)
		{
			s_postCount += 10;
			OnReqPostInfo(0);
		}
		else
		{	
			GameServer.RegisterPacketProcessor<PKT_MR_SC_WORLDBOSS_INFO>(OnRecvWorldBossInfo);
			PKT_MR_CS_WORLDBOSS_INFO sendPacket		= new PKT_MR_CS_WORLDBOSS_INFO();
			
			GameServer.Send(sendPacket);		
		}	
	}
	
	private static void OnRecvWorldBossInfo(PKT_MR_SC_WORLDBOSS_INFO packet)
	{			
		GlobalData.WorldBossInfo	= packet;
		
		GameServer.RegisterPacketProcessor<PKT_MR_SC_PVP_EVENT_INFO>(OnRecvColosseumInfo);				
		PKT_MR_CS_PVP_EVENT_INFO sendPacket	= new PKT_MR_CS_PVP_EVENT_INFO();		
		
		GameServer.Send(sendPacket);			
	}
	
	private static void OnRecvColosseumInfo(PKT_MR_SC_PVP_EVENT_INFO packet)
	{
		// A closed event triggers one more request for next-season info, and
		// OnRecvNextColosseumInfo finishes the chain instead of this method.
		if(false == packet.isOpen)
		{
			// 다음 시즌 정보를 요청한다.
			GameServer.RegisterPacketProcessor<PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO>(OnRecvNextColosseumInfo);
			PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO sendPacket	= new PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO();		
	
			GameServer.Send(sendPacket);
			return;
		}
				
		GameServer.Disconnect();
		
		UIManager.Instance.CloseActivityIndicator();
		
		
		SingleTon<ColosseumData>.Instance.SetData(packet);
		
		if(null != s_doneCallback)
		{
			s_doneCallback();
		}
	}
	
	private static void OnRecvNextColosseumInfo(PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO packet)
	{		
		GameServer.Disconnect();
		
		UIManager.Instance.CloseActivityIndicator();
		
		SingleTon<ColosseumData>.Instance.SetNextSeasonData(packet);
		
		if(null != s_doneCallback)
		{
			s_doneCallback();
		}
	}
	
	
	/// <summary>
	/// Calls back at once when either list is null or when every position matches. Otherwise it
	/// connects and lets RecvRegisterCardDeck call back after the server replies. The loop runs to
	/// NewDeckUIDs.Count, so OriginDeckUIDs needs at least that many entries.
	/// </summary>
	public static void SyncDeck(PacketCallback callback)
	{
		s_doneCallback = callback;
				
		if(null != GlobalData.OriginDeckUIDs && null != GlobalData.NewDeckUIDs)
		{
			for(int i = 0; i < GlobalData.NewDeckUIDs.Count; i++)
			{
				if(GlobalData.OriginDeckUIDs[i] != GlobalData.NewDeckUIDs[i])
				{
					// 서버로 보내
					UIManager.Instance.OpenActivityIndicator();
					GameServer.Connect(ReqRegisterCardDeck);
					return;
				}
			}
			
			
			if(null != s_doneCallback)
			{
				s_doneCallback();
				s_doneCallback 			= null;
			}
		}
		else
		{
			if(null != s_doneCallback)
			{
				s_doneCallback();
				s_doneCallback 			= null;
			}
		}		
	}
	
	private static void ReqRegisterCardDeck(uint session)
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_REGISTER_CARD_DECK>(RecvRegisterCardDeck);
		
		PKT_MR_CS_REGISTER_CARD_DECK sendPacket 	= new PKT_MR_CS_REGISTER_CARD_DECK();
		
		// Entries 0 to 8 fill the character arrays. The cardmon arrays take 18 entries starting at
		// index 9, so both lists need at least 27 entries or GetRange throws.
		sendPacket.oldCharacaterUID					= GlobalData.OriginDeckUIDs.GetRange(0, 9).ToArray();
		sendPacket.oldCardmonUID					= GlobalData.OriginDeckUIDs.GetRange(9, 18).ToArray();
		sendPacket.newCharacterUID					= GlobalData.NewDeckUIDs.GetRange(0, 9).ToArray();
		sendPacket.newCardmonUID					= GlobalData.NewDeckUIDs.GetRange(9, 18).ToArray();
		
		GameServer.Send(sendPacket);
	}
	
	private static void RecvRegisterCardDeck(PKT_MR_SC_REGISTER_CARD_DECK packet)
	{
		UIManager.Instance.CloseActivityIndicator();
		GameServer.Disconnect();
		
		SingleTon<UserData>.Instance.Deck.SetCharacter(packet.registeredCharacterUID);
		SingleTon<UserData>.Instance.Deck.SetCardmons(packet.registeredCardmonUID);
		// Nulling the edited list and resetting the original to the server-confirmed deck means
		// the next SyncDeck calls back without a request until NewDeckUIDs is set again.
		GlobalData.NewDeckUIDs 		= null;
		GlobalData.OriginDeckUIDs	= SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();
		
		
		
		if(null != s_doneCallback)
		{
			s_doneCallback();
			s_doneCallback 			= null;
		}	
	}
}
