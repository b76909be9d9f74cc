/*
 * Runs a colosseum battle between the player's deck and PlayData.EnemyDeck. OnPostStart calls
 * Initialize first, which resets PlayData, caches the camera scroll and opens both HUDs.
 * InitializeTeam then builds both teams from those fields, so the order matters. A registered
 * coroutine plays the intro and only at its end installs the touch handler. Update ticks both
 * teams each frame, and the static death callback retargets the camera and ends the match once one
 * side has nothing alive.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Shared.Helper;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

[RequireComponent(typeof(NavMeshSector))]
public class Colosseum : GameMain {
    public string m_bgm = "";
    public SpawnData m_spawnData;
	public List<Transform> m_myTeamPos = new List<Transform>();
	public List<Transform> m_enemyTeamPos = new List<Transform>();

	#region -Unity_Message

    /// <summary>
    /// All three are set in Initialize and read by InitializeTeam and the callbacks, so none is
    /// valid before OnPostStart runs.
    /// </summary>
    private SharedEngine.Cameras.MRCameraScroll m_cameraScroll;
    private SharedEngine.UI.UIRoot m_hud;
    private SharedEngine.UI.UIRoot m_enemyHUD;

    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue,
    float continousTime) {
        // The move command is read before the switch and written back normalized after it, so it
        // always leaves with unit length or as Unity's zero vector. The input is always reported
        // as handled.
        var moveCommand = PlayData.MyTeam.Leader.MoveCommand;
        var transition = "";

        switch (code) {
            case SignalCode.Button1:
                if (state == SignalState.Active) {
                    transition = MRUtil.GetAttackTransition(PlayData.MyTeam.Leader);
                }

                break;
            default:
                break;
        }

        // An empty transition means no attack was asked for, so only Button1 in the Active state
        // reaches the action state manager.
        if (transition.Length != 0) {
            PlayData.MyTeam.Leader.ActionStateManager.SetTransition(transition);
        }

        PlayData.MyTeam.Leader.MoveCommand = moveCommand.normalized;
        return true;
    }

    protected override void OnPostAwake() { }

    protected override void OnPostStart() {
        Initialize();
        InitializeTeam();

        PlayBGM();
        m_enemyHUD.IsActive = false;
        m_hud.IsActive = false;

        SingleTon<CoroutineManager>.Instance.Register(StartGame(), SharedEngine.Timer.TimerType.Unity, true);
    }

    private IEnumerator<CoroutinePhase> StartGame() {
        // Waits, shows the colosseum start frame, waits again, shows the start frame with an
        // effect at (0.5, 0.5), reveals the HUDs and closes the first frame. Touch is hooked last,
        // so taps during the intro do nothing.
        yield return Suspend.Do(1);
        SharedEngine.UI.UIManager.Instance.Open("ColosseumStartFrame");
        yield return Suspend.Do(2);
        SharedEngine.UI.UIManager.Instance.Open("StartFrame");
        EffectPlayer.Play("fx_ui_raidbossappear_01", new Vector2(0.5f, 0.5f));
        m_enemyHUD.IsActive = true;
        m_hud.IsActive = true;
        SharedEngine.UI.UIManager.Instance.Close("ColosseumStartFrame");

        SharedEngine.Input.ScreenDevice.s_noneCallback = OnTouchNone;
    }

	private void Initialize() {
        MRTable.Load();

        m_cameraScroll = Camera.main.GetComponent<SharedEngine.Cameras.MRCameraScroll>();

        // Cleared here and reinstalled at the end of StartGame, which keeps touches inert while
        // the intro plays.
        SharedEngine.Input.ScreenDevice.s_noneCallback = null;

        MRCharacter.s_deadCallback = OnDeadCharacter;

        GlobalData.Village = null;
        GlobalData.IsAbleBackButton = true;

        PlayData.ResetPlayData();
        PlayData.PlayMode = PlayMode.Colosseum;
        PlayData.StageEelement = SingleTon<ColosseumData>.Instance.Element;
        PlayData.Sector = World.Instance.GetFirstSector<SharedEngine.Game.NavMeshSector>();
        PlayData.CameraScroll = m_cameraScroll;

        m_enemyHUD = SharedEngine.UI.UIManager.Instance.Open("DeckPvpEnemyFrame");
        m_hud = SharedEngine.UI.UIManager.Instance.Open("ColosseumHUD");
	}

    private void InitializeTeam() {
        Deck deck = SingleTon<UserData>.Instance.Deck;
        DeckSlot[] characterSlots = deck.GetCharacterSlot(0);
        DeckSlot[] cardmonSlots = deck.GetCardmonSlots(0);

        // Both teams use slot 0 of their decks. Only the player's team gets the camera scroll and
        // the true flag, and the enemy uses the PVPEnemy tag for characters and cardmons alike.
        PlayData.MyTeam = new Team(m_hud, characterSlots, cardmonSlots, null, m_cameraScroll, "Character", "Cardmon", true, m_myTeamPos.ToArray());
        PlayData.MyTeam.AddBuff("PVP_Buff");

        DeckSlot[] enemyCharacterSlots = PlayData.EnemyDeck.GetCharacterSlot(0);
        DeckSlot[] enemyCardmonSlots = PlayData.EnemyDeck.GetCardmonSlots(0);

        PlayData.EnemyTeam = new Team(m_enemyHUD, enemyCharacterSlots, enemyCardmonSlots, null, null, "PVPEnemy", "PVPEnemy", false, m_enemyTeamPos.ToArray());
        PlayData.EnemyTeam.AddBuff("PVP_Buff");
        // Enemy outlines start from a timed command after a 5f delay on the Unity timer, not at
        // once.
        DefaultDelegator callback = new DefaultDelegator(StartOutline);
        SingleTon<TimeCommandManager>.Instance.RegisterCommand(callback, 5f, true,
        SharedEngine.Timer.TimerType.Unity);
    }

    private void StartOutline() {
        foreach (Character character in PlayData.EnemyTeam.Characters) {
            character.PartsSystem.SetOutline(true, WrapMode.Once, Color.black, Color.red);
        }

        foreach (Cardmon cardmon in PlayData.EnemyTeam.Cardmons) {
            cardmon.PartsSystem.SetOutline(true, WrapMode.Once, Color.black, Color.red);
        }
    }

    private void OnDeadCharacter(MRCharacter deadCharacter) {
        // Deaths after the match has ended are ignored, since IsPlaying is cleared when a result
        // is shown.
        if (!PlayData.IsPlaying) {
            return;
        }

        // A camera following the dead unit moves to the first living character's head bone, or
        // else to the first living cardmon. With neither alive it stays unchanged.
        if (m_cameraScroll.TargetOwner == deadCharacter.gameObject) {
            MRCharacter character = PlayData.MyTeam.Characters.Find(rhs => false == rhs.IsDead);
            if (null != character) {
                m_cameraScroll.Target = Util.FindBone(character.transform, "Bip001 Head");
                m_cameraScroll.TargetOwner = character.gameObject;
            }
            else {
                MRCharacter cardmon = PlayData.MyTeam.Cardmons.Find(rhs => false == rhs.IsDead);
                if (null != cardmon) {
                    m_cameraScroll.Target = cardmon.transform;
                    m_cameraScroll.TargetOwner = cardmon.gameObject;
                }
            }
        }

        // TrueForAll is true on an empty list, so an empty cardmon list counts as all dead. The
        // loss check runs first and returns, so if both sides are wiped when this runs, the result
        // is a loss.
        bool isDeadCharacters = PlayData.MyTeam.Characters.TrueForAll(rhs => true == rhs.IsDead);
        bool isDeadCardmons = PlayData.MyTeam.Cardmons.TrueForAll(rhs => true == rhs.IsDead);
        if (isDeadCharacters && isDeadCardmons) {
            PlayData.MyTeam.ResetTeam();
            PlayData.EnemyTeam.ResetTeam();

            PlayData.IsClear = false;
            PlayData.IsPlaying = false;
            ColosseumResult.Do(isWin:false);
            // Disabling the component stops Update, so teams are no longer ticked and clear time
            // stops growing.
            enabled = false;
            return;
        }

        isDeadCharacters = PlayData.EnemyTeam.Characters.TrueForAll(rhs => true == rhs.IsDead);
        isDeadCardmons = PlayData.EnemyTeam.Cardmons.TrueForAll(rhs => true == rhs.IsDead);
        if (isDeadCharacters && isDeadCardmons) {
            PlayData.MyTeam.ResetTeam();
            PlayData.EnemyTeam.ResetTeam();

            PlayData.IsClear = false;
            PlayData.IsPlaying = false;
            ColosseumResult.Do(isWin:true);
            enabled = false;
        }
    }

    private void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject) {
        if (!PlayData.IsPlaying) {
            return;
        }

        // With auto play, tapping a living enemy retargets the leader and each living cardmon not
        // in a Skill action. Tapping a non-character moves the leader, and tapping a non-enemy
        // character does nothing.
        if (LocalSaveData.Instance.isAutoPlay) {
            MRCharacter character = collidedObject.GetComponent<MRCharacter>();
            if (null != character) {
                var relation = RelationMatrix.Instance.GetRelation(PlayData.MyTeam.Leader.tag, character.tag);
                if (SharedEngine.Game.Relation.Enemy == relation && !character.IsDead) {
                    if (!PlayData.MyTeam.Leader.IsDead && !PlayData.MyTeam.Leader.Action.Contains("Skill")) {
                        PlayData.MyTeam.Leader.TargetCharacter = character;
                    }

                    MRCharacter[] cardmons = PlayData.MyTeam.Cardmons.ToArray();
                    foreach (MRCharacter cardmon in cardmons) {
                        if (!cardmon.IsDead && !cardmon.Action.Contains("Skill")) {
                            cardmon.TargetCharacter = character;
                        }
                    }
                }
            }
            else {
                MRUtil.MoveTouchAuto(PlayData.MyTeam.Leader, collidedPos);
            }
        }
        else {
            // Without auto play, taps act only in touch control mode: ground moves the leader, and
            // any character becomes its move target whatever the relation.
            if (ControlMode.Touch == LocalSaveData.Instance.controlMode) {
                MRCharacter character = collidedObject.GetComponent<MRCharacter>();
                if (null == character) {
                    MRUtil.MoveTouch(PlayData.MyTeam.Leader, collidedPos);
                }
                else {
                    MRUtil.MoveTarget(PlayData.MyTeam.Leader, character);
                }
            }
        }
    }

	private void PlayBGM() {
		string bgmName = ColosseumTable.GetBGM(SingleTon<ColosseumData>.Instance.Element);
		// An element with no BGM name plays no music.
		if (string.IsNullOrEmpty(bgmName)) {
			return;
		}

		MusicPlayer.Instance.Play(bgmName, true);
	}
	#endregion

    public void Update() {
        PlayData.MyTeam.Update();
        PlayData.EnemyTeam.Update();

        PlayData.AddClearTime(Time.deltaTime);
    }
}
