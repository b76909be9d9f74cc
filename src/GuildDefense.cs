/*
 * Runs a timed, wave-based guild defense stage. OnPostStart prepares the stage and team, then
 * starts two coroutines: one applies starting buffs, the other spawns the first wave. m_wave works
 * as a queue of spawn-data names that NextWave consumes from the front. Update counts each wave's
 * time down while m_isPlay is set. A wave ends either when its timer expires or when
 * OnDeadCharacter finds no spawned monsters left. The run ends through EndGame, which hands the
 * outcome to GuildDefenseResult.Do.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.UI;
using Shared.Data;
using UnityEngine;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.Input;
using SharedEngine.Cameras;
using Shared.UnityDebug;
using SharedEngine.Timer;
using MR;
using SharedEngine.NativeBinder;

/// <summary>
/// Unity adds a NavMeshSector next to this component if one is missing when the component is added.
/// </summary>
[RequireComponent(typeof(NavMeshSector))]
public class GuildDefense : GameMain {
    /// <summary>
    /// This is the only start transform given to the Team, and autoplay walks the leader back to it
    /// between waves.
    /// </summary>
    public Transform m_startPosition;

    private GuildDefenseProperty m_guildDefenseProperty;
    /// <summary>
    /// Holds the names of waves not yet spawned; index 0 is the next wave, and each NextWave call
    /// removes one entry.
    /// </summary>
    private List<String> m_wave = new List<string>();
    private MRCameraScroll m_cameraScroll;
    /// <summary>
    /// Wave count taken after blank entries are removed; EndGame subtracts the remaining count from
    /// it.
    /// </summary>
    private int m_totalWave = 0;
    /// <summary>
    /// Bound to the HUD's "WaveTime" text box in InitializeTeam, so every write to Data updates the
    /// display.
    /// </summary>
    private DataSource<String> m_waveTimeToString = new DataSource<string>(String.Empty, "WaveTimeString");
    /// <summary>
    /// Seconds left in the current wave; NextWave resets it to the stage's waveTime, and Update
    /// counts it down.
    /// </summary>
    private float m_deltaTime = 0.0f;
    /// <summary>
    /// Set by NextWave and cleared by ClearCurrentWave and EndGame; Update runs the timer only
    /// while it is true.
    /// </summary>
    bool m_isPlay = false;

    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime) {
        // Read before input handling so the leader's move command is written back normalized,
        // whatever its length.
        Vector3 moveCommand = PlayData.MyTeam.Leader.MoveCommand;

        string command = string.Empty;
        switch (code) {
        case SignalCode.Button1:
            // An attack is requested only when Button1 changes to UnActive, that is, when it is
            // released; other codes and states leave command empty.
            if (SignalState.UnActive == state) {
                command = MRUtil.GetAttackTransition(PlayData.MyTeam.Leader);
            }
            break;
        }

        // An empty command means no attack transition was chosen, so the leader's action state is
        // left untouched.
        if (command.Length > 0) {
            PlayData.MyTeam.Leader.ActionStateManager.SetTransition(command);
        }

        PlayData.MyTeam.Leader.MoveCommand = moveCommand.normalized;

        return true;
    }

    protected override void OnPostAwake() {
    }

    protected override void OnPostStart() {
        Initialize();
        InitializeTeam();
        // The buff coroutine and StartGame run together; buffs start after 1.8 s and the first
        // wave after 3 s.
        SingleTon<CoroutineManager>.Instance.Register(InitStartingBuffCorutine());
        PlayBGM();
        SingleTon<CoroutineManager>.Instance.Register(StartGame());
    }

    public void Update() {
        // Until the first wave spawns, and between waves, the timer shows 00:00 and does not count
        // down.
        if(false == m_isPlay) {
            m_waveTimeToString.Data = String.Format("{0:00}:{1:00}",0, 0);
            return;
        }
    
        m_deltaTime -= Time.deltaTime;
        // Both branches reset the state, so this fires once per expiry: NextWave refills
        // m_deltaTime, while EndGame clears m_isPlay and disables this component.
        if(m_deltaTime <= 0.0f) {
            m_waveTimeToString.Data = String.Format("{0:00}:{1:00}", 0, 0);

            // Time ran out: with no waves left the game ends as a failure, otherwise the next wave
            // spawns even if monsters remain alive.
            if(m_wave.Count == 0) {
                EndGame(false);
            }
            else {
                NextWave();
            }
        }
        else {
            // For example 125.7 s left shows "02:05".
            int minute = (int)(m_deltaTime / 60);
            int second = (int)(m_deltaTime % 60);
            m_waveTimeToString.Data = String.Format("{0:00}:{1:00}", minute, second);
        }
    }

    private void Initialize() {
        MRTable.Load();
        // The stage comes from the player's guild data; all wave, element, time and music settings
        // are read from this property.
        m_guildDefenseProperty = (GuildDefenseProperty)GuildDefenseTable.GetProperty(SingleTon<UserData>.Instance.Guild.GuildDefenseStageID);
        // The names are copied into the list, so RemoveAll and RemoveAt below change only m_wave,
        // not the property's array.
        m_wave.AddRange(m_guildDefenseProperty.Wave);
        // Blank wave entries are dropped so the wave count and spawning see only real waves.
        m_wave.RemoveAll(rhs => { return String.IsNullOrEmpty(rhs); });
        m_totalWave = m_wave.Count;
        SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();
        // These static callbacks route touches and deaths into this mode; they stay set until
        // something replaces them.
        ScreenDevice.s_noneCallback = OnTouchNone;
        MRCharacter.s_deadCallback = OnDeadCharacter;
        GlobalData.Village = null;
        GlobalData.IsAbleBackButton = true;
        PlayData.ResetPlayData();
        PlayData.PlayMode = PlayMode.GuildDefense;
        PlayData.StageEelement = (Element)m_guildDefenseProperty.element;
        PlayData.Sector = World.Instance.GetFirstSector<NavMeshSector>();
        PlayData.CameraScroll = m_cameraScroll;
    }

    private void InitializeTeam() {
        Deck deck = SingleTon<UserData>.Instance.Deck;
        // Characters and cardmons are both read from the same locally saved deck index.
        DeckSlot[] characterSlot = deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
        DeckSlot[] cardmonSlot = deck.GetCardmonSlots(LocalSaveData.Instance.selectedDeckIndex);
        // The HUD is opened before the Team is built, because the Team is given this UI root.
        UIRoot ui = UIManager.Instance.Open("GuildDefenseHUD", null, false);

        UIElement scoreUI = ui.FindChild("Score");
        scoreUI.DataBinder = PlayData.DataBinder;

        DynamicTextBox time = ui.FindChild<DynamicTextBox>("WaveTime");
        time.DataBinder = m_waveTimeToString.SelfDataBinder;

        // The Team receives the HUD and m_startPosition as its single start transform; the rest of
        // the mode reaches it through PlayData.MyTeam.
        PlayData.MyTeam = new Team(ui, characterSlot, cardmonSlot, null, m_cameraScroll, "Character", "Cardmon", true, new Transform[] { m_startPosition });
    }

    private IEnumerator<CoroutinePhase> InitStartingBuffCorutine() {
        // The buff list is built from the starting item before the first delay.
        List<String> BuffList = MRUtil.GetStartingBuff(PlayData.GuildDefenseStartingItem);
        yield return Suspend.Do(1.8f);
        // Buffs are applied one at a time, 0.8 s apart; for example, three buffs land 1.8, 2.6 and
        // 3.4 s after registration.
        for(int index = 0; index < BuffList.Count; ++index) {
            String buffName = BuffList[index];
            PlayData.MyTeam.Cardmons.ForEach(rhs => { rhs.BuffManager.AddBuff(null, buffName); });
            PlayData.MyTeam.Characters.ForEach(rhs => { rhs.BuffManager.AddBuff(null, buffName); });

            yield return Suspend.Do(0.8f);
        }

        foreach (Cardmon cardmon in PlayData.MyTeam.Cardmons) {
            // The cardmon's relation to the stage element decides which effect, if any, plays.
            int elementRelation = cardmon.ElementRelationProperty.GetAdditionalValue((Element)PlayData.StageEelement);
            // 100 means neutral element relation; above plays a buff effect, below a debuff
            // effect.
            if (100 != elementRelation) {
                string effect = (100 < elementRelation) ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";
                EffectPlayer.Play(effect, cardmon.transform);
            }
        }

        int leaderElementRelation = PlayData.MyTeam.Leader.ElementRelationProperty.GetAdditionalValue((Element)PlayData.StageEelement);
        if (100 != leaderElementRelation) {
            string effect = (100 < leaderElementRelation) ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";
            EffectPlayer.Play(effect, PlayData.MyTeam.Leader.transform);
        }
    }

    private void PlayBGM() {
        string lobbyBGM = m_guildDefenseProperty.bgm;
        // A stage with no bgm name plays no music.
        if (String.IsNullOrEmpty(lobbyBGM)) {
            return;
        }
        MusicPlayer.Instance.Play(lobbyBGM);
    }

    private void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject) {
        // Touches are ignored unless a run is in progress.
        if (false == PlayData.IsPlaying) {
            return;
        }

        // In autoplay, tapping an enemy retargets the leader and cardmons, and tapping elsewhere
        // moves the leader; in touch control, the tap moves the leader or sends it toward the
        // tapped character.
        if (true == LocalSaveData.Instance.isAutoPlay) {
            MRCharacter character = collidedObject.GetComponent<MRCharacter>();
            if (null != character) {
                Relation relation = RelationMatrix.Instance.GetRelation(PlayData.MyTeam.Leader.tag, character.tag);
                // A tapped ally or dead enemy is ignored completely; this branch does not fall
                // back to moving.
                if (Relation.Enemy != relation || character.IsDead) {
                    return;
                }

                // Dead units and units in a Skill action keep their current target.
                if (false == PlayData.MyTeam.Leader.IsDead && false == PlayData.MyTeam.Leader.Action.Contains("Skill")) {
                    PlayData.MyTeam.Leader.TargetCharacter = character;
                }

                MRCharacter[] cardmons = PlayData.MyTeam.Cardmons.ToArray();
                foreach (MRCharacter cardmon in cardmons) {
                    if (false == cardmon.IsDead && false == cardmon.Action.Contains("Skill")) {
                        cardmon.TargetCharacter = character;
                    }
                }
            } else {
                MRUtil.MoveTouchAuto(PlayData.MyTeam.Leader, collidedPos);
            }
        } else if (ControlMode.Touch == LocalSaveData.Instance.controlMode) {
            MRCharacter character = collidedObject.GetComponent<MRCharacter>();
            if (null == character) {
                MRUtil.MoveTouch(PlayData.MyTeam.Leader, collidedPos);
                return;
            }

            MRUtil.MoveTarget(PlayData.MyTeam.Leader, character);
        }
    }

    private void OnDeadCharacter(MRCharacter deadCharacter) {
        if (false == PlayData.IsPlaying) {
            return;
        }

        // Only character and monster deaths are handled; other roles fall through.
        switch (deadCharacter.Role) {
        case Role.Character:
            {
                // When the leader dies the first living character takes over; if none is left the
                // run fails.
                if (PlayData.MyTeam.Leader == deadCharacter) {
                    Character character = PlayData.MyTeam.Characters.Find(rhs => { return false == rhs.IsDead; });
                    if (null != character) {
                        PlayData.MyTeam.UpdateGuildDefenseLeader(character);
                    } else {
                        EndGame(false);
                    }
                } else {
                    // When a non-leader character dies, the leader does not change and only the
                    // HUD wait list is refreshed.
                    PlayData.MyTeam.ConnectHUDWaitCharacter();
                }
            }
            break;
        case Role.Monster:
            {
                PlayData.SpawnMonsters.Remove(deadCharacter);

                // A wave counts as cleared only once every spawned monster is dead.
                if (0 != PlayData.SpawnMonsters.Count) {
                    break;
                }

                // No waves left means the final wave was cleared, a success.
                if (0 == m_wave.Count) {
                    EndGame(true);
                } else {
                    // The cleared wave's break runs as a coroutine, so this callback returns at
                    // once.
                    SingleTon<CoroutineManager>.Instance.Register(ClearCurrentWave());
                }
            }
            break;
        }
    }

    private void EndGame(bool isClear) {
        // Team and monster states are reset before the result is recorded and reported.
        PlayData.MyTeam.ResetTeam();
        PlayData.SpawnMonsters.ForEach(rhs => { MRUtil.ResetCharacterState(rhs); });
        PlayData.IsClear = isClear;
        PlayData.IsPlaying = false;
        // Disabling the component stops Update, so the timer cannot trigger NextWave or EndGame
        // again.
        this.enabled = false;
        m_isPlay = false;
        // Waves started so far; e.g. 5 total with 2 still queued gives 3.
        PlayData.GuildDefenseWave = m_totalWave - m_wave.Count;
        // The server report and the result screen happen in GuildDefenseResult.
        GuildDefenseResult.Do(isClear);
    }

    private void NextWave() {
        // The front name selects the spawn data; callers reach this after checking that m_wave
        // still has entries, except for the first call in StartGame.
        SpawnData spawnData = SharedEngine.Game.AssetManager.SpawnData.Retrieve(m_wave[0]);
        Log.Error(spawnData.m_sceneName.Contains(Application.loadedLevelName), "SpawnData의 씬과 현재 씬이 일치하지 않아요.");
        foreach (SpawnInfo data in spawnData.m_spawnList) {
            Component component = MRUtil.CreateObject(data);
            // Only Character spawns are added to SpawnMonsters, so only they count toward clearing
            // the wave.
            switch (data.type) {
            case SpawnObjectType.Character: {
                    MRCharacter monster = component as MRCharacter;
                    monster.Element = PlayData.StageEelement;

                    // Only an extraData of exactly "boss" marks a monster as a boss (1); every
                    // other value gives 0.
                    if ("boss" == data.extraData) {
                        monster.DynamicProperty["boss"] = 1;
                    } else {
                        monster.DynamicProperty["boss"] = 0;
                    }

                    PlayData.SpawnMonsters.Add(component as MRCharacter);

                    // If the monster accepts the MovePos transition, it heads for the world
                    // origin.
                    if (monster.ActionStateManager.SetTransition("MovePos")) {
                        monster.MoveController.TargetPosition = Vector3.zero;
                    }

                    // Every hit on this monster then reaches ObserveDamage and adds to the score.
                    monster.AddDamageObserver(ObserveDamage);
                }
                break;
            }
        }

        // The wave is removed only after spawning, so m_wave[0] is the wave being spawned.
        m_wave.RemoveAt(0);
        m_isPlay = true;
        // The timer restarts at the full wave time, whether the previous wave was cleared or timed
        // out.
        m_deltaTime = m_guildDefenseProperty.waveTime;
    }

    private IEnumerator<CoroutinePhase> StartGame() {
        UIManager.Instance.Open("StartFrame", null, false);
        // The first wave spawns 3 s after the start frame opens.
        yield return Suspend.Do(3.0f);
        NextWave();
    }

    private IEnumerator<CoroutinePhase> ClearCurrentWave() {
        // Stops the timer during the break so Update does not also call NextWave.
        m_isPlay = false;

        yield return Suspend.Do(1.0f);

        Log.Error(null != PlayData.MyTeam.Leader, "WaveEvent Error!!!! Leader가 없습니다. 프로그램팀에 문의 바랍니다.");

        if (true == LocalSaveData.Instance.isAutoPlay) {
            // In autoplay, the leader walks back to the start position if it accepts the MovePos
            // transition.
            if (PlayData.MyTeam.Leader.ActionStateManager.SetTransition("MovePos")) {
                PlayData.MyTeam.Leader.MoveController.TargetPosition = m_startPosition.position;
            }
        }

        yield return Suspend.Do(2.0f);
        // After the kill, the next-wave effect plays at 3 s and the wave spawns at 5 s.
        EffectPlayer.Play("fx_ui_nextwave_01");

        yield return Suspend.Do(2.0f);
        NextWave();
    }

    /// <summary>
    /// Every point of damage to a spawned monster adds the same amount to the score, and only while
    /// the game is playing.
    /// </summary>
    private void ObserveDamage(MRCharacter defender, int damage) {
        if (false == PlayData.IsPlaying) {
            return;
        }
        PlayData.AddScore(damage);
    }
}
