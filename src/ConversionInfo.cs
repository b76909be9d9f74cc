/*
 * Replaces the selected character or cardmon with a converted item through one game-server round
 * trip. Request stores the callback, shows the activity indicator and connects. Once connected,
 * ReqConversion registers the reply handler, looks up the conversion rule for the selected actor's
 * grade and type in GlobalData.Conversions, and sends the request with that rule's buy type and
 * price. OnRecvConversion closes the indicator and disconnects. It then swaps the old item for the
 * new one in the matching inventory, makes the new item the selected actor, updates the currency
 * balance and calls the stored callback once. The callback sits in one static field, so a second
 * Request made before the reply arrives replaces the first one's callback.
 */
using UnityEngine;
using SharedEngine.Network;
using SharedEngine.UI;

public class ConversionInfo
{
	//-------------------------------------------------------------------------
	// 데이터 처리.
	//-------------------------------------------------------------------------
	#region -
	static PacketCallback s_doneCallback = null;
	public static void Request( PacketCallback callback )
	{
		s_doneCallback = callback;
		var uiMgr = SharedEngine.UI.UIManager.Instance;
		uiMgr.OpenActivityIndicator();

		MRNetwork.GameServer.Connect( new UserConnectedCallback(ReqConversion) );
	}

	static void ReqConversion( uint session )
	{
		//프로토콜 등록.
		MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_CONVERSION>( new ProtocolProcessor<PKT_MR_SC_CONVERSION>( OnRecvConversion ) );

		PKT_MR_CS_CONVERSION packet = new PKT_MR_CS_CONVERSION();

		var itemType = GlobalData.SelectedActorData.ActorType == ActorData.TYPE.CHARACTER ? MR.ItemType.CHARACTER : MR.ItemType.CARDMON;
		var conversion = System.Array.Find( GlobalData.Conversions, rhs=>rhs.grade == (int)GlobalData.SelectedActorData.Grade && rhs.type == itemType );
		// With no matching rule nothing is sent: the indicator is closed, the connection is
		// dropped and the callback is cleared without being called, so the caller never hears
		// back.
		if( conversion == null )
		{
			SharedEngine.UI.UIManager.Instance.CloseActivityIndicator();
			MRNetwork.GameServer.Disconnect();
			s_doneCallback = null;
			return;
		}

		packet.itemType = GlobalData.SelectedActorData.ActorType == ActorData.TYPE.CHARACTER ? MR.ItemType.CHARACTER : MR.ItemType.CARDMON;
		packet.itemUID = GlobalData.SelectedActorData.UID;
		packet.itemID = (short)GlobalData.SelectedActorData.OriginalID;
		packet.buyType = conversion.buyType;
		packet.buyPrice = conversion.buyPrice;
		MRNetwork.GameServer.Send( packet );
	}

	// 화폐전환
	static void OnRecvConversion(PKT_MR_SC_CONVERSION packet)
	{		
		var uiMgr = SharedEngine.UI.UIManager.Instance;
		uiMgr.CloseActivityIndicator();
		MRNetwork.GameServer.Disconnect();

		// Saves the old item's ID here, because SelectedActorData is replaced by the new item just
		// below.
		GlobalData.ConversionOldItemID = GlobalData.SelectedActorData.OriginalID;
		
		if( packet.itemType == MR.ItemType.CHARACTER )
		{
			//기존 아이템 삭제.
			UserData.Instance.CharacterInven.RemoveItem( packet.oldItemUID );
			//새로운 아이템 추가.
			ActorData actor = UserData.Instance.AddCharacter(packet.newItemUID, packet.newItemID, true) as ActorData;
			GlobalData.SelectedActorData = actor;
		}
		else if( packet.itemType == MR.ItemType.CARDMON )
		{
			//기존 아이템 삭제.
			UserData.Instance.CardmonInven.RemoveItem( packet.oldItemUID );
			//새로운 아이템 추가.
			ActorData actor = UserData.Instance.AddCardmon(packet.newItemUID, packet.newItemID, true) as ActorData;
			GlobalData.SelectedActorData = actor;
		}

		// The remaining balance is written to whichever currency the buy type maps to, so the same
		// handler covers every payment type.
		var itemType = MRUtil.GetItemTypeFromBuyType(packet.buyType);
		UserData.Instance.SetData( itemType, packet.remainingValue );

		if( s_doneCallback != null )
		{
			s_doneCallback();
			s_doneCallback = null;
		}
	}
	#endregion
}
