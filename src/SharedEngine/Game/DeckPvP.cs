/*
 * Runs a PvP match between two decks. On start it resets play data and opens both HUDs, then
 * builds the local team from the selected deck and the enemy team from PlayData.EnemyDeck, and
 * finally plays music and the start effect. Button and touch input drive the local leader, and
 * Update advances both teams and the clear timer each frame. The dead-character callback ends the
 * match when a leader dies and no swap succeeds. Initialize must run before InitializeTeam because
 * the teams use the HUDs and camera scroll it sets.
 */
using UnityEngine;
using MR;
using SharedEngine.Game;
using Shared.Helper;
using SharedEngine.Input;
using SharedEngine.UI;
using SharedEngine.Network;

namespace SharedEngine.Game
{
	[RequireComponent(typeof(NavMeshSector))]
	public class DeckPvP : SharedEngine.Game.GameMain
	{
		// BGM
		public  string                         m_bgm      = "";

		public SpawnData     m_spawnData;
		public Transform m_startPos1;
		public Transform m_startPos2;

		Cameras.MRCameraScroll m_cameraScroll = null;

		SharedEngine.UI.UIRoot m_hud;
		SharedEngine.UI.UIRoot m_enemyHUD;

		protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
		{
			// The current move command is read first and written back normalized, so every input
			// call keeps the leader's direction at unit length whatever the button.
			Vector3 dir = PlayData.MyTeam.Leader.MoveCommand;
			string triggerName = "";
			switch(code)
			{
				case SignalCode.Button1:
				{
					// Attacks fire when Button1 is released, not when it is pressed.
					if( SignalState.UnActive == state )
					{
						triggerName = MRUtil.GetAttackTransition(PlayData.MyTeam.Leader);
					}
					
				}
				break;
				default:
				{
				}
				break;
			}

			if(triggerName.Length != 0)
			{
				PlayData.MyTeam.Leader.ActionStateManager.SetTransition(triggerName);
			}
			PlayData.MyTeam.Leader.MoveCommand = dir.normalized;

			return true;
		}

		protected override void OnPostAwake ()
		{

		}

		//! Start가 될때마다 AddComponent되니까 웬만해서는 Awake에서 합시다.
		protected override void OnPostStart ()
		{
			
			Initialize();
			InitializeTeam ();
			PlayBGM();

			UIManager.Instance.Open("StartFrame");

			EffectPlayer.Play("fx_ui_raidbossappear_01", new Vector2(0.5f, 0.5f));
		}



		void Initialize()
		{
			m_cameraScroll = Camera.main.GetComponent<Cameras.MRCameraScroll>();
			// Both callbacks are static, so registering them here replaces any handler set
			// earlier.
			SharedEngine.Input.ScreenDevice.s_noneCallback     = new SharedEngine.Input.NoneCallback(OnTouchNone);
			MRCharacter.s_deadCallback = new DeadCallBack(OnDeadCharacter);

			GlobalData.Village = null;
			GlobalData.IsAbleBackButton = true;

			m_cameraScroll = Camera.main.GetComponent<Cameras.MRCameraScroll>();

			PlayData.ResetPlayData();
			PlayData.PlayMode = PlayMode.PVP;
			PlayData.StageEelement = Element.NoElement;
			PlayData.Sector = World.Instance.GetFirstSector<SharedEngine.Game.NavMeshSector>();
			PlayData.CameraScroll = m_cameraScroll;

			m_enemyHUD = UIManager.Instance.Open("DeckPvpEnemyFrame");
			m_hud = UIManager.Instance.Open("DeckPvPHUD");
		}

		void InitializeTeam()
		{
			Deck deck = SingleTon<UserData>.Instance.Deck;

			//!< 팀 초기화를 함.
			DeckSlot[] characterSlot =  deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
			DeckSlot[] cardmonSlot = deck.GetCardmonSlots(LocalSaveData.Instance.selectedDeckIndex);
			PlayData.MyTeam = new Team(m_hud, characterSlot, cardmonSlot, null, m_cameraScroll, "Character", "Cardmon", true, new Transform[] { m_startPos1 });

			PlayData.MyTeam.Leader.AIStateManager.enabled = false;
			PlayData.MyTeam.AddBuff("PVP_Buff");

			// The enemy deck is read at index 0 and then cleared at the end, so it must be set
			// again before another match.
			DeckSlot[] characterEnemySlot =  PlayData.EnemyDeck.GetCharacterSlot(0);
			DeckSlot[] cardmonSlot2 = PlayData.EnemyDeck.GetCardmonSlots(0);
			PlayData.EnemyTeam = new Team(m_enemyHUD, characterEnemySlot, cardmonSlot2, null, null, "PVPEnemy", "PVPEnemy", false, new Transform[] { m_startPos2 });

			PlayData.EnemyTeam.Leader.AIStateManager.enabled = false;
			PlayData.EnemyTeam.AddBuff("PVP_Buff");

			PlayData.EnemyDeck = null;
		}

		//! 캐릭터가 죽을 때 호출(이 함수가 호출됨과 동시에 바로 캐릭터는 죽은 상태가 되는 것임.)
		void OnDeadCharacter(MRCharacter deadCharacter)
		{
			//! 갑자기 밖으로 나갔을 경우에는 이런식으로 꺼짐.
			if(!PlayData.IsPlaying)
				return;

			if(PlayData.MyTeam.Leader == deadCharacter)
			{
				// Losing the local leader ends the match only if no automatic swap succeeds. Then
				// both teams reset, the result is reported as a loss, and this component is
				// disabled so Update stops ticking the teams and the clear time.
				if(PlayData.MyTeam.SwapAuto () != ChangeResult.Success)
				{
					PlayData.MyTeam.ResetTeam();
					PlayData.EnemyTeam.ResetTeam();

					PlayData.IsClear = false;
					PlayData.IsPlaying = false;
					PVPResult.Do(false);

					this.enabled = false;
				}

			}
			else if(PlayData.EnemyTeam.Leader == deadCharacter)
			{
				if(PlayData.EnemyTeam.SwapAuto () != ChangeResult.Success)
				{
					PlayData.MyTeam.ResetTeam();
					PlayData.EnemyTeam.ResetTeam();

					PlayData.IsClear = false;
					PlayData.IsPlaying = false;
					// The same sequence runs for the enemy side, reported as a win.
					PVPResult.Do(true);

					this.enabled = false;
				}

				
			}
		}

		//! nonHitCallBack에 등록됩니다.
		void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject)
		{
			//! 갑자기 밖으로 나갔을 경우에는 이런식으로 꺼짐.
			if(!PlayData.IsPlaying)
				return;
	
			// With auto-play on, a tap on a living enemy retargets the leader and each living
			// cardmon, skipping any whose action contains Skill, and a tap on no character moves
			// the leader. With auto-play off and a mode other than touch, taps do nothing.
			if (LocalSaveData.Instance.isAutoPlay)
			{
				MRCharacter mrCharacter = collidedObject.GetComponent<MRCharacter>();
				if (null != mrCharacter)
				{
					Relation relation = RelationMatrix.Instance.GetRelation(PlayData.MyTeam.Leader.tag, mrCharacter.tag);
					if(Relation.Enemy == relation && mrCharacter.IsDead == false)
					{
						if (PlayData.MyTeam.Leader.IsDead == false && 
						    PlayData.MyTeam.Leader.Action.Contains("Skill") == false)
						{
							PlayData.MyTeam.Leader.TargetCharacter = mrCharacter;
						}

						MRCharacter[] cardmonArray = PlayData.MyTeam.Cardmons.ToArray() ;

						foreach(MRCharacter cardmon in cardmonArray)
						{
							if (cardmon.IsDead == false &&
							    cardmon.Action.Contains("Skill") == false)
							{
								cardmon.TargetCharacter = mrCharacter;
							}
						}
								
					}
				}
				else
				{
					MRUtil.MoveTouchAuto(PlayData.MyTeam.Leader, collidedPos);
				}
			}
			else if (ControlMode.Touch == LocalSaveData.Instance.controlMode)
			{
				MRCharacter mrCharacter = collidedObject.GetComponent<MRCharacter>();
				if(null == mrCharacter)
				{
					MRUtil.MoveTouch(PlayData.MyTeam.Leader, collidedPos);
				}
				else
				{
					MRUtil.MoveTarget(PlayData.MyTeam.Leader, mrCharacter);
				}
			}
		}

		void PlayBGM()
		{
			// An empty BGM name skips music.
			if(m_bgm.Length == 0)
				return;
			
			MusicPlayer	.Instance
					.Play(m_bgm, true);	
		}

		public void Update()
		{
			PlayData.MyTeam.Update ();
			PlayData.EnemyTeam.Update();
			// Time accumulates only while this component is enabled.
			PlayData.AddClearTime (Time.deltaTime);	
		}
	}
	
} // namespace SharedEngine.Game
