using System.Collections.Generic;
using MR;
using Shared;
using Shared.Helper;
using Shared.Data;
using SharedEngine.Command;
using SharedEngine.States;
using SharedEngine.UI;

public class UIMission : StateEventScript
{
	public void Awake()
	{
		UIRoot root						= GetComponent<UIRoot>();

		m_dailyListBox					= root.FindChild<ListBox>( "DailyList" );
		m_eventListBox					= root.FindChild<ListBox>( "EventList" );
		m_normalListBox					= root.FindChild<ListBox>( "NormalList" );
		m_weeklyList					= root.FindChild<ListBox>( "WeeklyList" );
		
	}
	
	public override void OnEnableUI()
	{
		m_dailyListBox.DataBinder		= Mission.Instance.DailyDataBinder;
		m_eventListBox.DataBinder		= Mission.Instance.EventDataBinder;
		m_normalListBox.DataBinder		= Mission.Instance.NormalDataBinder;
		m_weeklyList.DataBinder			= Mission.Instance.WeeklyDataBinder;

		List<Button> buttons			= new List<Button>();
		m_eventListBox.FindChildren("RewardButton", ref buttons );
		m_dailyListBox.FindChildren("RewardButton", ref buttons );
		m_weeklyList.FindChildren("RewardButton", ref buttons );
		m_normalListBox.FindChildren("RewardButton", ref buttons );


		buttons.ForEach( rhs => 
		{
			rhs.ButtonCallback		= OnReqMissionReward;
		} );

		if (MRUpdateTime.Instance[InfoType.MissionInfo].IsOverTime())
		{
			PKT_MR_CS_MiSSION_INFO pkt					= new PKT_MR_CS_MiSSION_INFO();
			MRNetwork.GameServer.Enqueue( pkt );
		}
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
	
	public void CloseSelf()
	{
		UIManager.Instance.Close( name );
	}

	public void OnRecvAllReward()
	{	
		if( false  == Mission.Instance.IsExistReward )
		{
#if UNITY_EDITOR
			Shared.UnityDebug.Log.Info( "완료한 미션 없음." );
#endif

			return;
		}
		
		MRNetwork.GameServer.Enqueue( new PKT_MR_CS_ACCEPT_MISSION_REWARD_ALL(), new PKT_MR_CS_MiSSION_INFO() );
	}

	void OnReqMissionReward( UIElement uiElement, DataBinder dataBinder = null )
	{
		m_selectedMissionData				= dataBinder.Get<MissionData>( "Self" );
		Shared.UnityDebug.Log.Error( null != m_selectedMissionData, "MissionData가 존재하지 않습니다." );
		if( true == m_selectedMissionData.IsMissionSuccess && false == m_selectedMissionData.IsRecvedReward )
		{			
			PKT_MR_CS_ACCEPT_MISSION_REWARD pkt		= new PKT_MR_CS_ACCEPT_MISSION_REWARD();
			pkt.missionID							= (short)m_selectedMissionData.ID;

			MRNetwork.GameServer.Enqueue( pkt, new PKT_MR_CS_MiSSION_INFO() );
		}
		else
		{
			if (ItemType.Gamble == m_selectedMissionData.ItemType)
			{				
				UIRoot itemDescRoot					= UIManager.Instance.Open( "ItemDescTooltip", null, true );
				Button closeButton					= itemDescRoot.FindChild<Button>( "CloseButton" );
				closeButton.ButtonCallback			= OnCloseRewardTooltip;
		
				
				TextBox textBox						= itemDescRoot.FindChild<TextBox>( "Message" );

				GambleData gambleData				= Gamble.Instance.FindData( m_selectedMissionData.RewardItemID );
				textBox.SetTextID( gambleData.DescID );
			}
		}
	}

	void OnCloseRewardTooltip( UIElement button, DataBinder dataBinder = null )
	{
		UIManager.Instance.Close( "ItemDescTooltip" );
	}	

	private ListBox m_dailyListBox;
	private ListBox m_eventListBox;
	private ListBox	m_normalListBox;
	private ListBox m_weeklyList;

	private MissionData m_selectedMissionData;

	private	CoroutineCommand m_resultCommand;
}
