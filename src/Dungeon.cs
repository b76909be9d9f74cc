/*
 * Runs a dungeon stage: on start it loads tables, spawns monsters from spawn data, builds the
 * player's team at the start position and schedules starting buffs, then each frame advances clear
 * time and the team. The three init steps must run in order: spawn setup uses the camera scroll
 * found in Initialize and stores the start position that team creation reads, and team creation
 * uses the HUD opened in Initialize. Shared PlayData holds the live state. The stage ends when the
 * leader dies with no swap possible or when the last tracked monster dies.
 */
using UnityEngine;
using Shared.Helper;
using Shared.UnityDebug;
using System.Collections.Generic;
using SharedEngine.Cameras;
using SharedEngine.Game;
using SharedEngine.UI;
using System;
using SharedEngine.Input;
using SharedEngine.Command;
using SharedEngine.Timer;

[RequireComponent(typeof(NavMeshSector))]
public class Dungeon : GameMain
{
    /// <summary>
    /// Seconds of accumulated clear time before touches are handled, so taps in the first three
    /// seconds of play are ignored.
    /// </summary>
    public const float EnableTime = 3.0f;

    public string m_bgm = "";
    public SpawnData m_spawnData;
    private Vector3 m_startPos = Vector3.zero;
    private MRCameraScroll m_cameraScroll;
    private UIRoot m_hud;
    private bool m_isAutoAcquireItem = false;

    /// <summary>
    /// Reads the leader's move command first and writes it back normalized at the end, so each call
    /// leaves a unit-length or zero direction. Only Button1 in the Active state asks for an attack
    /// transition, and an empty transition name leaves the action state untouched.
    /// </summary>
    override protected bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        Vector3 moveCommand = PlayData.MyTeam.Leader.MoveCommand;

        string transitionValue = "";
        switch (code)
        {
            case SignalCode.Button1:
                if (SignalState.Active == state)
                {
                    transitionValue = MRUtil.GetAttackTransition(PlayData.MyTeam.Leader);
                }
                break;

            default:
                break;
        }

        if (0 < transitionValue.Length)
        {
            PlayData.MyTeam.Leader.ActionStateManager.SetTransition(transitionValue);
        }

        PlayData.MyTeam.Leader.MoveCommand = moveCommand.normalized;

        return true;
    }

    override protected void OnPostAwake()
    {

    }

    override protected void OnPostStart()
    {
        Initialize();

        InitializeSpawnData();

        InitializeTeam();

        SingleTon<CoroutineManager>.Instance.Register(InitStartingBuffCorutine(), TimerType.Unity, true);

        // 배경음 플레이
        PlayBGM();

        UIManager.Instance.Open("StartFrame");
        EffectPlayer.Play("fx_stagestart_01", new Vector2(0.5f, 0.62f));
    }

    public void Update()
    {
        // Clear time feeds the EnableTime gate in OnTouchNone.
        PlayData.AddClearTime(Time.deltaTime);

        PlayData.MyTeam.Update();
    }

    private void Initialize()
    {
        MRTable.Load();

        // Both callbacks are static, so they point at whichever Dungeon ran this last.
        ScreenDevice.s_noneCallback = new NoneCallback(OnTouchNone);
        MRCharacter.s_deadCallback = new DeadCallBack(OnDeadCharacter);

        //renderactor 초기화.
        SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();

        GlobalData.Village = null;
        GlobalData.IsAbleBackButton = true;
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();

        // The reset comes before the assignments below so it does not wipe them.
        PlayData.ResetPlayData();

        PlayData.PlayMode = PlayMode.Dungeon;
        PlayData.StageEelement = PlayData.StageElement;
        PlayData.Sector = World.Instance.GetFirstSector<NavMeshSector>();
        PlayData.CameraScroll = m_cameraScroll;

        m_hud = UIManager.Instance.Open("DungeonHUD");
    }

    private void InitializeSpawnData()
    {
        // With no selected stage the inspector-assigned spawn data is used; otherwise the stage's
        // spawn key is looked up.
        SpawnData spawnData = null == PlayData.SelectedStage ? m_spawnData : AssetManager.SpawnData.Retrieve(PlayData.SelectedStage.Property.spawn);

        Log.Error(spawnData.m_sceneName.Contains(Application.loadedLevelName), "SpawnData의 씬과 현재 씬이 일치하지 않아요.");

        // 플레이어 캐릭터 스폰
        foreach (SpawnInfo info in spawnData.m_spawnList)
        {
            object createdObject = MRUtil.CreateObject(info);

            // Only Character entries are tracked in SpawnMonsters; other created objects never
            // count toward the clear condition.
            switch (info.type)
            {
                case SpawnObjectType.Character:
                    MRCharacter mrCharacter = createdObject as MRCharacter;
                    mrCharacter.Element = PlayData.StageEelement;

                    // The boss flag is 1 only when extraData is exactly boss, and 0 otherwise.
                    if ("boss" == info.extraData)
                    {
                        mrCharacter.DynamicProperty["boss"] = 1;
                    }
                    else
                    {
                        mrCharacter.DynamicProperty["boss"] = 0;
                    }

                    PlayData.SpawnMonsters.Add(createdObject as MRCharacter);
                    break;
            }
        }


        // Way Point 캐싱
        {
            Vector3[] wayPoints = null;
            spawnData.GetWayPoints(out wayPoints);

            PlayData.WayPoints = wayPoints;
        }


        // 파티 스폰
        {
            Deck deck = SingleTon<UserData>.Instance.Deck;

            //시작 위치 갱신.
            m_startPos = Vector3.zero;
            // The start position places the camera here and becomes the team's spawn transform in
            // InitializeTeam.
            spawnData.GetStartPos(out m_startPos);

            m_cameraScroll.transform.position = m_startPos;

            // Runs after every spawned monster is already in SpawnMonsters.
            PlayData.PrepareDropInfo();
        }
    }

    private void InitializeTeam()
    {
        Deck deck = SingleTon<UserData>.Instance.Deck;
        DeckSlot[] characterSlots = deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
        DeckSlot[] cardmonSlots = deck.GetCardmonSlots(LocalSaveData.Instance.selectedDeckIndex);

        // An empty object marks the start position because Team takes spawn transforms, not
        // points.
        GameObject createStartPos = new GameObject("CreatedStartPos");
        createStartPos.transform.position = m_startPos;

        PlayData.MyTeam = new Team(m_hud, characterSlots, cardmonSlots, PlayData.FriendData, m_cameraScroll, "Character", "Cardmon", true, new Transform[] { createStartPos.transform });
        PlayData.MyTeam.Leader.AIStateManager.enabled = false;

        // Friend data is cleared after being handed to the team, so it is not used again.
        PlayData.FriendData = null;
    }

    IEnumerator<CoroutinePhase> InitStartingBuffCorutine()
    {
        // The lowest bit of the starting-item flags, or the VIP auto-rooting check, turns on
        // automatic pickup of drops.
        List<string> startingBuff = MRUtil.GetStartingBuff(PlayData.DungeonStartingItem);
        m_isAutoAcquireItem = (PlayData.DungeonStartingItem & 0x0001) != 0 ? true : false;
        if (SingleTon<VIPDatas>.Instance.IsAutoRooting())
            m_isAutoAcquireItem = true;

        // Buffs start at 1.8 s and are spaced 0.8 s apart, so with two buffs they land at 1.8 s
        // and 2.6 s and the element effects play at 3.4 s.
        yield return Suspend.Do(1.8f);

        foreach (string buffName in startingBuff)
        {
            PlayData.MyTeam.Cardmons.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));
            PlayData.MyTeam.Characters.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));

            yield return Suspend.Do(0.8f);
        }

        foreach (Cardmon cm in PlayData.MyTeam.Cardmons)
        {
            // A relation value of 100 is neutral and plays nothing; above 100 plays the
            // attribute-up effect and below plays attribute-down, so 120 goes up and 80 goes down.
            int elementRelationValue = cm.ElementRelationProperty.GetAdditionalValue(PlayData.StageEelement);

            if (100 != elementRelationValue)
            {
                string effectResourceName = 100 < elementRelationValue ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";
                EffectPlayer.Play(effectResourceName, cm.transform);
            }
        }

        // 배수시스템 시 팀원에게 이펙트 추가
        int leadervalue = PlayData.MyTeam.Leader.ElementRelationProperty.GetAdditionalValue(PlayData.StageEelement);

        if (100 != leadervalue)
        {
            string effectResourceName = 100 < leadervalue ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";
            EffectPlayer.Play(effectResourceName, PlayData.MyTeam.Leader.transform);
        }
    }

    void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject)
    {
        // Until EnableTime seconds of clear time have passed, every touch is dropped.
        if (PlayData.ClearTime < EnableTime)
        {
            return;
        }

        // Item pickup is checked before the IsPlaying test, so drops can still be collected after
        // the stage has ended.
        AcquireItem acquireItem = collidedObject.GetComponent<AcquireItem>();
        if (null != acquireItem)
        {
            acquireItem.Acquire();
            return;
        }

        //플레이 상태가 아니면 리턴.
        if (false == PlayData.IsPlaying)
        {
            return;
        }

        // In auto play, tapping a live enemy retargets the leader and the cardmons, skipping any
        // that are dead or in an action whose name contains Skill. Tapping a non-character moves
        // the leader there, and tapping a friendly or dead character does nothing.
        if (LocalSaveData.Instance.isAutoPlay)
        {
            MRCharacter aimCharacter = collidedObject.GetComponent<MRCharacter>();

            if (null != aimCharacter)
            {
                Relation relation = RelationMatrix.Instance.GetRelation(PlayData.MyTeam.Leader.tag, aimCharacter.tag);

                if (Relation.Enemy == relation && false == aimCharacter.IsDead)
                {
                    //스킬 사용중이라면 타겟을 바꾸지 않도록.
                    if(false == PlayData.MyTeam.Leader.IsDead && false == PlayData.MyTeam.Leader.Action.Contains("Skill"))
                    {
                        PlayData.MyTeam.Leader.TargetCharacter = aimCharacter;
                    }


                    MRCharacter[] cardmons = PlayData.MyTeam.Cardmons.ToArray();
                    foreach (MRCharacter cardmon in cardmons)
                    {
                        if (false == cardmon.IsDead && false == cardmon.Action.Contains("Skill"))
                        {
                            cardmon.TargetCharacter = aimCharacter;
                        }
                    }

                    return;
                }
            }
            else
            {
                MRUtil.MoveTouchAuto(PlayData.MyTeam.Leader, collidedPos);
            }
        }
        else if (ControlMode.Touch == LocalSaveData.Instance.controlMode)
        {
            // In touch mode a tap on ground moves the leader there, and a tap on any character,
            // friend or foe, sends it toward that character; other control modes do nothing with
            // the tap.
            MRCharacter aimCharacter = collidedObject.GetComponent<MRCharacter>();

            if (null == aimCharacter)
            {
                MRUtil.MoveTouch(PlayData.MyTeam.Leader, collidedPos);
                return;
            }
            else
            {
                MRUtil.MoveTarget(PlayData.MyTeam.Leader, aimCharacter);
            }
        }
    }


    void PlayBGM()
    {
        // The selected stage's music takes precedence over the inspector value; an empty name
        // plays nothing.
        string bgm = PlayData.SelectedStage == null ? m_bgm : PlayData.SelectedStage.Property.bgm;
        if (0 < bgm.Length)
        {
            MusicPlayer.Instance.Play(bgm, loop: true);
        }
    }

    void OnDeadCharacter(MRCharacter deadCharacter)
    {
        // Deaths after the stage ends are ignored, so the end handling below runs at most once.
        if (false == PlayData.IsPlaying)
        {
            return;
        }

        if (PlayData.MyTeam.Leader == deadCharacter)
        {
            // A dead leader triggers an automatic swap; only a failed swap ends the stage as a
            // loss, switching to the fail music and disabling HUD touches and this component.
            ChangeResult curmonAutoChange = PlayData.MyTeam.SwapAuto();

            if (ChangeResult.Success != curmonAutoChange)
            {
                m_hud.IsTouchable = false;

                //Audio
                MusicPlayer.Instance.Play("bgm_stagefail", loop: true);

                //  몬스터들의 리셋
                PlayData.SpawnMonsters.ForEach(rhs => MRUtil.ResetCharacterState(rhs));

                //  상태 리셋
                PlayData.MyTeam.ResetTeam();

                PlayData.IsClear = false;
                PlayData.IsPlaying = false;

                StageFailed.Do();

                enabled = false;
            }
        }
        else      //몬스터 사망
        {
            // Remove succeeds only for a monster still tracked, so each one drops loot at most
            // once.
            if (true == PlayData.SpawnMonsters.Remove(deadCharacter))
            {
                DropItem(deadCharacter);
            }

            if (0 == PlayData.SpawnMonsters.Count)
            {
                m_hud.IsTouchable = false;

                SoundPlayer.Instance.Play("sfx_stageclear");

                //  몬스터들의 리셋
                PlayData.SpawnMonsters.ForEach(rhs => MRUtil.ResetCharacterState(rhs));

                //  상태 리셋
                PlayData.MyTeam.ResetTeam();

                PlayData.IsClear = true;
                PlayData.IsPlaying = false;

                // Disabling the component stops Update, freezing clear time and team updates.
                enabled = false;

                StageSuccess.Do();
            }
        }
    }

    void DropItem(MRCharacter deadCharacter)
    {
        if (null == deadCharacter.DropInfo)
        {
            return;
        }

        GameObject prefab = null;
        // A drop id of -1 spawns the gold pickup prefab; any other id spawns the item pickup.
        if (-1 == deadCharacter.DropInfo.id)
        {
            prefab = Resources.Load("Global/AcquireGold") as GameObject;
        }
        else
        {
            prefab = Resources.Load("Global/AcquireItem") as GameObject;
        }


        GameObject AcquireItemObj = GameObject.Instantiate(prefab) as GameObject;
        AcquireItemObj.transform.position = deadCharacter.transform.position;

        AcquireItem acquireItem = AcquireItemObj.GetComponent<AcquireItem>();
        acquireItem.DropInfo = deadCharacter.DropInfo;

        deadCharacter.DropInfo = null;        // 한번 생성했으니 DropInfo 초기화

        // With auto-acquire on, the pickup is collected at once instead of waiting for a tap in
        // OnTouchNone.
        if(m_isAutoAcquireItem)
        {
            acquireItem.Acquire();
        }
    }
};
