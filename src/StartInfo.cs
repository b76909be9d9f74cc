/*
 * Loads the player's startup state from the game server as a fixed chain of request/reply steps.
 * RequestInvenInfo saves the callback and runs GambleInfo.Request first. OnNext then opens the
 * indicator and connects, and each later handler stores its data before sending the next request:
 * collection, collection rewards, characters, cardmons, gems, gem enchantments, attendance
 * calendar, mission-type pages, VIP info and the first-purchase event. Only OnNext connects; every
 * later step reuses that connection, and the session value passed as 0 is never read. Done closes
 * the indicator, disconnects and calls the stored callback once.
 */
#region Auto Generated
using UnityEngine;
using System;
using SharedEngine.Network;
using SharedEngine.UI;
using Shared.Helper;
using System.Collections.Generic;

// 자동 생성 스크립트.
internal static class StartInfo
{
	#region -
	/// <summary>
	/// Holds the caller's callback for the whole chain; Done calls it and clears it.
	/// </summary>
	static PacketCallback s_doneCallback = null;
	
	
	/// <summary>
	/// The chain itself starts only when GambleInfo finishes and calls OnNext.
	/// </summary>
	public static void RequestInvenInfo( PacketCallback doneCallback )
	{
		s_doneCallback = doneCallback;
		GambleInfo.Request(new PacketCallback(OnNext));
	}

	private static void OnNext()
	{
		var uiMgr = UIManager.Instance;
		uiMgr.OpenActivityIndicator();
		// The connection opened here stays open through every later step until Done disconnects.
		GameServer.Connect( new UserConnectedCallback( OnReqCollectionInfo ) );        
	}

	private static void OnReqCollectionInfo( uint sessionID )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_COLLECTION_INFO>( new ProtocolProcessor<PKT_MR_SC_COLLECTION_INFO>( OnRecvCollectionInfo ) );

		PKT_MR_CS_COLLECTION_INFO packet = new PKT_MR_CS_COLLECTION_INFO();
		GameServer.Send( packet );
	}

	// 컬렉션 세팅.
	private static void OnRecvCollectionInfo( PKT_MR_SC_COLLECTION_INFO packet )
	{
		// The three collection sets are replaced outright by the server's values, not merged with
		// them.
		UserData.Instance.Collection = packet.collection;
        UserData.Instance.Collection25 = packet.collection25;
        UserData.Instance.Collection40 = packet.collection40;

		OnReqCollectionRewardInfo( 0 );
    }

	static void OnReqCollectionRewardInfo( uint sessionID )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_COLLECTION_REWARD_LIST>( new ProtocolProcessor<PKT_MR_SC_COLLECTION_REWARD_LIST>( OnRecvCollectionRewardInfo ) );

		PKT_MR_CS_COLLECTION_REWARD_LIST packet = new PKT_MR_CS_COLLECTION_REWARD_LIST();
		GameServer.Send( packet );
	}

	static void OnRecvCollectionRewardInfo( PKT_MR_SC_COLLECTION_REWARD_LIST packet )
	{
		// Clearing before adding keeps a repeated load from duplicating reward entries; the
		// inventory steps below follow the same pattern.
		UserData.Instance.ClearRewardList();
		UserData.Instance.AddCollectionReward( packet.collectionIDs );
		OnReqCharacterInfo( 0 );
	}
	
	private static void OnReqCharacterInfo( uint session )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_CHARACTER_INFO>( new ProtocolProcessor<PKT_MR_SC_CHARACTER_INFO>( OnRecvCharacterInfo ) );

		PKT_MR_CS_CHARACTER_INFO packet = new PKT_MR_CS_CHARACTER_INFO();
		GameServer.Send( packet );
	}

	// 캐릭터 인벤토리 세팅.
	private static void OnRecvCharacterInfo( PKT_MR_SC_CHARACTER_INFO packet )
	{
		UserData.Instance.CharacterInven.ClearItem();
		UserData.Instance.AddCharacter( packet.characters );
		OnReqCardmonInfo( 0 );
	}

	// 카드몬 인벤토리 세팅.
	private static void OnReqCardmonInfo( uint session )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_CARDMON_INFO>( new ProtocolProcessor<PKT_MR_SC_CARDMON_INFO>( OnRecvCardmonInfo ) );

		PKT_MR_CS_CARDMON_INFO packet = new PKT_MR_CS_CARDMON_INFO();
		GameServer.Send( packet );
	}

	// 인벤토리가 세팅 끝났음
	private static void OnRecvCardmonInfo( PKT_MR_SC_CARDMON_INFO packet )
	{
		UserData.Instance.CardmonInven.ClearItem();
		UserData.Instance.AddCardmon( packet.cardmons );
		OnReqGemInfo( 0 );
	}

	// 보석 인벤토리 세팅.
	private static void OnReqGemInfo( uint session )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_GEM_INFO>( new ProtocolProcessor<PKT_MR_SC_GEM_INFO>( OnRecvGemInfo ) );

		PKT_MR_CS_GEM_INFO packet = new PKT_MR_CS_GEM_INFO();
		GameServer.Send( packet );
	}

	// 보석 인벤토리가 세팅 끝났음
	private static void OnRecvGemInfo( PKT_MR_SC_GEM_INFO packet )
	{
		// Gems, characters and cardmons must all be loaded before the enchantment reply, because
		// that handler looks each item up by UID in these inventories.
		UserData.Instance.GemInven.ClearItem();
		UserData.Instance.AddGem( packet.gems );

		// 인챈트 정보 요청
		GameServer.RegisterPacketProcessor<PKT_MR_SC_ENCHANTED_GEM_INFO>( new ProtocolProcessor<PKT_MR_SC_ENCHANTED_GEM_INFO>( OnRecvEnchantedGemInfo ) );

		PKT_MR_CS_ENCHANTED_GEM_INFO packet_ = new PKT_MR_CS_ENCHANTED_GEM_INFO();
		GameServer.Send( packet_ );
	}

	// 인챈트 정보가 세팅 끝났음
	private static void OnRecvEnchantedGemInfo( PKT_MR_SC_ENCHANTED_GEM_INFO packet )
	{
		// Gathers each character or cardmon that had at least one socket enchanted, once each, so
		// its stats are recalculated only once.
		List<ActorData> listActors = new List<ActorData>();
		foreach( var info in packet.enchantedGemInfo )
		{
			switch( info.type )
			{
				case MR.ItemType.GEM:
				{
					GemData gemData = UserData.Instance.GemInven.GetItem( info.uid );
					Shared.UnityDebug.Log.Error( null != gemData, "인챈트 정보에 있는 UID {0} 를 가진 보석이 없어요", info.uid);

					// An entry whose UID matches no gem is skipped, and the remaining entries are
					// still applied.
					if( null == gemData )
					{
						continue;
					}

					gemData.AddEnchantedInfo( info.gemID );
					break;
				}
				case MR.ItemType.CHARACTER:
				{
					CharacterData charData = UserData.Instance.CharacterInven.GetItem( info.uid );
					Shared.UnityDebug.Log.Error( null != charData, "인챈트 정보에 있는 UID {0} 를 가진 캐릭터가 없어요", info.uid );

					if( null == charData )
					{
						continue;
					}

					// A socket whose GemID is -1 holds no gem, so the enchantment entry for it is
					// skipped.
					var socket = charData.Gem.GetSocket((int)info.slot);
					Shared.UnityDebug.Log.Error( -1 != socket.GemID, "캐릭터 {0}의  잼 {1}번째 소캣은 열리지 않았는데 강화 정보를 세팅 하려 했어", info.uid, info.slot );
					if (-1 == socket.GemID)
					{
						continue;
					}

					socket.AddEnchantedInfo( info.gemID );
					if( listActors.Contains( charData ) == false )
					{
						listActors.Add( charData );
					}
					break;
				}
				case MR.ItemType.CARDMON:
				{
					CardmonData cardmonData = UserData.Instance.CardmonInven.GetItem( info.uid );
					Shared.UnityDebug.Log.Error( null != cardmonData, "인챈트 정보에 있는 UID {0} 를 가진 카드몬 없어요", info.uid);

                    // Applies the same checks as the character branch, written as nested
                    // conditions instead of continue.
                    if (null != cardmonData)
                    {
                        var socket = cardmonData.Gem.GetSocket((int)info.slot);
                        Shared.UnityDebug.Log.Error(-1 != socket.GemID, "캐릭터 {0}의  잼 {1}번째 소캣은 열리지 않았는데 강화 정보를 세팅 하려 했어", info.uid, info.slot);
                        if (-1 != socket.GemID)
                        {
                            socket.AddEnchantedInfo(info.gemID);
                            if( listActors.Contains( cardmonData ) == false )
                            {
                                listActors.Add( cardmonData );
                            }
                        }
                    }

					break;
				}
			}
		}

		// Stats are recalculated after all entries are applied. An actor with three enchanted
		// sockets is therefore updated once, not three times.
		foreach( ActorData actorData in listActors )
		{
			actorData.UpdateBattleStatus();
		}

		{//전략맵 최초 해금 챕터 얻어오기
			// The chapter list is rebuilt from the local stage table, not from a server reply,
			// before the chain goes on to the calendar.
			StageProperty[] stages = StageTable.GetProperties();

			Chapters.Instance.Clear();

			foreach( var stage in stages )
			{
				Chapters.Instance.AddStage( stage );
			}

            OnReqCalendar( 0 );
		}

	}
    
	// calendar
	static void OnReqCalendar( uint session )
	{
		GameServer.RegisterPacketProcessor<PKT_MR_SC_ATTENDANCE_CALENDAR>( new ProtocolProcessor<PKT_MR_SC_ATTENDANCE_CALENDAR>( OnRecvCalenda ) );

		PKT_MR_CS_ATTENDANCE_CALENDAR packet = new PKT_MR_CS_ATTENDANCE_CALENDAR();
		GameServer.Send( packet );
	}

	// calendar
	static void OnRecvCalenda( PKT_MR_SC_ATTENDANCE_CALENDAR packet )
	{
		UserData.Instance.AttendanceCount = packet.attendanceCount;
		Calendar.Instance.SetDatas( packet.grade, packet.rewardList, isUpgradeMonthly:true );

        ReqMissionTypeInfo();
        
    }

   /// <summary>
   /// Paging cursor for mission types; after each page it holds the type value of the last entry
   /// received.
   /// </summary>
   static int s_currentIndex = 0;
    static void ReqMissionTypeInfo()
    {
        GameServer.RegisterPacketProcessor<PKT_MR_SC_MiSSION_TYPE_INFO>(new ProtocolProcessor<PKT_MR_SC_MiSSION_TYPE_INFO>(OnRecvMissionType));
        
        PKT_MR_CS_MiSSION_TYPE_INFO packet = new PKT_MR_CS_MiSSION_TYPE_INFO();
        packet.index = (byte)s_currentIndex;
        GameServer.Send(packet);
    }

    static void OnRecvMissionType(PKT_MR_SC_MiSSION_TYPE_INFO packet)
    {
        foreach( var type in packet.missionTypeList )
        {
            MissionMessageMap.RegisterMessage( type.type, type.msg );
            // Example: with maxCount 40, a page ending at type 20 gives 20 < 40, so the next
            // request is sent with index 20. A page ending at type 40 moves on to the VIP step.
            s_currentIndex = (int)type.type;
        }
        if( s_currentIndex < packet.maxCount )
        {
            ReqMissionTypeInfo();
        }
        else
        {
            OnReqVIPInfo();
        }        
    }

    // 1.1.0 VIP 자동생성
    static void OnReqVIPInfo()
    {   
        GameServer.RegisterPacketProcessor<PKT_MR_SC_VIP_INFO>(new ProtocolProcessor<PKT_MR_SC_VIP_INFO>(OnDoneVIPInfo));

        PKT_MR_CS_VIP_INFO packet = new PKT_MR_CS_VIP_INFO();
        GameServer.Send(packet);
    }

    // 1.1.0 VIP 자동생성
    static void OnDoneVIPInfo(PKT_MR_SC_VIP_INFO packet)
    {   
        VIPDatas.Instance.SetData(packet);
        GameServer.RegisterPacketProcessor<PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO >(new ProtocolProcessor<PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO>(OnDoneFirstPurchaseEventInfo));

        PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO packetInfo = new PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO();
        GameServer.Send(packetInfo);
    }

    static void OnDoneFirstPurchaseEventInfo(PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO packet)
    {
        if( packet.isOpened == true )
        {
            // Reads endTime as year, month, day, hour, minute and second, in DateTime constructor
            // order, so the array needs at least six entries.
            UserData.Instance.FirstPurchaseEventTime = new DateTime((int)packet.endTime[0], (int)packet.endTime[1], (int)packet.endTime[2], (int)packet.endTime[3], (int)packet.endTime[4], (int)packet.endTime[5]);
            UserData.Instance.IsExistFirstPurchaseInfo = packet.existsPurchaseInfo;
        }
        else
        {
            // When the event is closed, the end time is set five minutes before server time, so it
            // is already in the past, and the info flag is set to true.
            UserData.Instance.FirstPurchaseEventTime = MRUtil.AddMinutes(Shared.Helper.SingleTon<MRTimer>.Instance.ServerTime, -5);
            UserData.Instance.IsExistFirstPurchaseInfo = true;
        }

        Done();
    }

	// 처리 완료.
	private static void Done()
	{
		var uiMgr = UIManager.Instance;
        uiMgr.CloseActivityIndicator();		// 서버로 부터 응납이 완료된 후 인디케이터 제거.
		
		// 연결 종료.
		GameServer.Disconnect();

		// The callback is called at most once, and it is cleared even when none was given.
		if( s_doneCallback != null )
		{
			s_doneCallback();
		}
		s_doneCallback = null;
	}

	#endregion
}
#endregion // AutoGenerated.
