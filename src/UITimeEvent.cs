/*
 * Lists the stages of the current time event and starts one when it is picked. Each enable
 * rebuilds the list from the preset for GlobalData.TimeEventID and sets the title. Every stage is
 * wrapped in a TimeEventMap whose binder exposes its name, its icon and itself. Picking an entry
 * runs three checks (guest access, stamina, then reward inventory room), and each check ends in a
 * message box. Only the final confirmation boxes pass OnStageStart, which sends the start packet
 * for the stage held in PlayData.SelectedStage.
 */
using MR;
using Shared;
using Shared.Data;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.UI;

public class UITimeEvent : StateEventScript
{
	public void Awake()
	{
		m_uiRoot		= GetComponent<UIRoot>();
		m_mapList		= m_uiRoot.FindChild<ListBox>( "TimeEventList" );		
		m_mapList.SelectedCallback		= SelectedMap;

		m_titleTextBox					= m_uiRoot.FindChild<TextBox>( "TitleNameID" );
	}
	
	public override void OnEnableUI()
	{
		// The clear and each add skip notification, so the list box receives a single Notify after
		// all stages are added.
		m_datas.Clear( false );

		TimeEventPresetProperty timeEvent		= TimeEventPresetTable.GetProperty( GlobalData.TimeEventID );
		foreach( TimeEventStage stage in timeEvent.Stages )
		{
			TimeEventMap timeEventMap			= new TimeEventMap( stage.id );
			m_datas.AddData( timeEventMap.DataBinder, false );
		}

		m_datas.Notify();
		m_mapList.DataBinder			= m_datas.SelfDataBinder;

		m_titleTextBox.DataBinder		= m_titleNameID.SelfDataBinder;
		m_titleNameID.Data				= timeEvent.titleNameID;

		m_selectedEventMap				= null;
	}

	public override void OnDisableUI()
	{
	}
		
	public override void OnFocus()
	{
	}
	
	public override void OnLostFocus()
	{
	}

	public void OnClose()
	{
		UIManager.Instance.CloseLastLayer();
	}
	
	
	private	void SelectedMap( UIElement selectedUI )
	{
		// Ignores a pick whose element has no binder, because the map is read from that binder
		// below.
		if( null == selectedUI.DataBinder )
		{
			return;
		}

        // 체험판의 경우
        if (GuestLeadMode.Allow != MRSettingTable.IsAllow(AllowContents.TimeEvent))
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 341, 340, 0, MRUtil.RequestJoin );
            return;
        }

		// "Self" resolves to the TimeEventMap itself, because its constructor binds self.Data to
		// this.
		m_selectedEventMap				= selectedUI.DataBinder.Get<TimeEventMap>( "Self" );		
		Shared.UnityDebug.Log.Error( null != m_selectedEventMap, "선택한 맵에 Data가 올바르지 않습니다." );

		StageProperty property			= StageTable.GetProperty( m_selectedEventMap.StageID );
		// Stored before any check, so it is set even when a check below stops the start;
		// OnStageStart reads the stage ID from here.
		PlayData.SelectedStage			= new Stage( property );


        int itemCount = 0;

        // 최대 보상 획득 횟수
        int maxRewardCount = MRUtil.GetStageMaxRewardCount( PlayData.SelectedStage.Difficulty );

        // 스태미너 부족
        if (!UserData.IsEnoughItem(ItemType.EP, 1, out itemCount))
        {
            // Not enough EP: the count that IsEnoughItem returns is shown in the box, and its
            // callback opens the item shop instead of starting the stage.
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, itemCount, 21, 14, ( uiElement, dataBinder ) =>
            {
                UIManager.Instance.Open( "ItemShopFrame", null, true );
            }, null, null);
            return;
        }

        // 보상 인벤토리가 가득 찬 경우에도 그냥 진행 하겠습니다
        if ( !UserData.IsValidItemCount(ItemType.Character, maxRewardCount, out itemCount ) ||
             !UserData.IsValidItemCount(ItemType.Cardmon, maxRewardCount, out itemCount  ) ||
             !UserData.IsValidItemCount(ItemType.Gem, maxRewardCount, out itemCount  ))
        {
            // A full reward inventory still lets the player start; only the message differs from
            // the normal confirmation.
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 380, 21, 14, OnStageStart, null, null);          
            return;
        }        

        // Reached only when all three inventory checks pass.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 382, 21, 14, OnStageStart, null, null);        
	}


    private void OnStageStart(UIElement uiElement, DataBinder dataBinder)
    {
		// Reset to 0 before sending, so no starting item from an earlier start carries over.
		PlayData.DungeonStartingItem	= 0;

        PKT_MR_CS_STAGE_START pkt				= new PKT_MR_CS_STAGE_START();
		// The deck index is cast to byte and the stage ID to short, so both must fit those ranges.
		pkt.deckIndex							= (byte)LocalSaveData.Instance.selectedDeckIndex;
        pkt.stageID								= (short)PlayData.SelectedStage.ID;

        MRNetwork.GameServer.Enqueue( pkt );
    }


	/// <summary>
	/// One wrapper per stage. The list box reads "NameID" and "MapIcon", and "Self" lets
	/// SelectedMap get the object back with its StageID.
	/// </summary>
	private class TimeEventMap
	{
		private DataBinder dataBinder					= new DataBinder();
		private DataSource<int> nameID					= new DataSource<int>(0);
		private DataSource<ImageCompositor> mapIcon		= new DataSource<ImageCompositor>( null );
		private DataSource<TimeEventMap> self			= new DataSource<TimeEventMap>( null );


		private int stageID;


		public TimeEventMap( int id )
		{
			dataBinder.SetDelegator<int>( "NameID", nameID.Delegator );
			dataBinder.SetDelegator<ImageCompositor>( "MapIcon", mapIcon.Delegator );
			dataBinder.SetDelegator<TimeEventMap>( "Self", self.Delegator );

			StageProperty stageProperty		= StageTable.GetProperty( id );
			
			nameID.Data						= stageProperty.stageNameID;
			mapIcon.Data					= AssetManager.ImageCompositor.Retrieve( stageProperty.icon );
			self.Data						= this;

			stageID							= id;
		}

		public DataBinder DataBinder
		{
			get { return dataBinder; }
		}

		public int StageID
		{
			get { return stageID; }
		}
	}


	private DataBinderList m_datas							= new DataBinderList( "TimeEventList" );
	private	DataSource<int> m_titleNameID					= new DataSource<int>( 0, "TitleNameID" );

    private UIRoot m_uiRoot;
	private ListBox m_mapList;
	private	TextBox	m_titleTextBox;

	private TimeEventMap m_selectedEventMap;
}
