/*
 * Runs a timed raid boss battle. OnPostStart loads tables, opens the HUD, builds the team and the
 * boss from GlobalData.SelectedRaidData, and starts a starting-buff coroutine. Update counts the
 * battle time down and periodically queues the damage dealt since the last sync to the game
 * server. It then applies the reply: ranking records, boss HP and the player's own record. Damage
 * reaches the boss's damage observer, which adds it to m_currentDamage and the player's ranking
 * entry; m_prevDamage marks what has already been sent, so each packet carries only the new part.
 * When the timer runs out, the boss dies or the whole team dies, m_isDecide is set and Update
 * stops play and sends the end packet.
 */
using MR;
using Shared;
using System;
using SharedEngine.Command;
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Cameras;
using SharedEngine.UI;
using Shared.Data;
using SharedEngine.Timer;
using SharedEngine.Input;
using SharedEngine;

// 레이드
[RequireComponent(typeof(NavMeshSector))]
public class Raid : GameMain
{
    // 리시그널 임시처리: 게임서버에 커넥트가 유지중인지 알아야할 필요가 있음.
    public static bool s_isKeepAlive = false;

    /// <summary>
    /// An empty name skips background music.
    /// </summary>
    public string m_bgm = "bgm_boss";
    /// <summary>
    /// Spawn points for the team's characters, passed to the Team constructor.
    /// </summary>
    public List<Transform> m_charactersPos = new List<Transform>();

    /// <summary>
    /// Spawn position and rotation for the boss.
    /// </summary>
    public Transform m_startPos2;

    private MRCharacter m_raidBoss;
    private MRCameraScroll m_cameraScroll = null;
    private UIRoot m_hud = null;
    private Canvas m_userRaidInfo;

    /// <summary>
    /// Counts down from MRSettingTable.RaidTime to zero; the HUD shows it through
    /// m_battleTimeString.
    /// </summary>
    private CryptoFloat m_battleTime = new CryptoFloat(0.0f);
    private DataSource<string> m_battleTimeString = new DataSource<string>("");
    private float m_lastSyncTime = 0.0f;

    /// <summary>
    /// Total damage dealt to the boss in this scene.
    /// </summary>
    private CryptoInt m_currentDamage = new CryptoInt(0);
    /// <summary>
    /// Value of m_currentDamage when the last packet was queued; the difference is what the server
    /// has not yet received.
    /// </summary>
    private CryptoInt m_prevDamage = new CryptoInt(0);
    /// <summary>
    /// Once true it is never reset here, so the next Update ends the battle.
    /// </summary>
    private bool m_isDecide = false;

    private UserRaidInfoDatas m_userRaidDatas = new UserRaidInfoDatas();

    // 데미지 변경 시
    private void ObserveDamage(MRCharacter defender, int damage)
    {
        // After the battle ends the component is disabled, so damage landing afterwards is not
        // counted.
        if (false == base.enabled)
            return;

        m_currentDamage.Data += damage;

        // 자신의 총데미지 합 갱신.
        UserRaidData findData = m_userRaidDatas.GetRaidInfo(UserData.Instance.Nickname);
        // The player's own ranking entry exists only after a sync reply has added it; until then
        // only m_currentDamage grows. Sorting keeps the ranking order after the change.
        if( null != findData )
        {
            findData.TotalDamage += damage;
            m_userRaidDatas.Sort();
        }
    }
    
    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        // Returns true for every signal without acting on it.
        return true;
    }

    protected override void OnPostAwake()
    {
        // Cleared here, then set from the server's actual state in OnPostStart.
        s_isKeepAlive = false;
        
    }

    protected override void OnPostStart()
    {
        GlobalData.Raid = this;

        // 스테이지 시간 초기화
        m_lastSyncTime = 0.0f;

        // 리시그널 임시처리: 게임서버에 커넥트가 유지중인지 알아야할 필요가 있음.
        s_isKeepAlive = MRNetwork.GameServer.IsKeepAlive;
        // If the server connection was not being kept alive, the raid turns keep-alive on; Update
        // turns it back off at the end only in that case.
        if (false == s_isKeepAlive)
            MRNetwork.GameServer.IsKeepAlive = true;
        
        // Initialize must run first because the team and boss setup use m_hud and m_cameraScroll.
        // The buff coroutine is registered after the team exists because it reads PlayData.MyTeam.
        Initialize();
        InitializeTeam();
        InitializeBoss();
        CoroutineManager.Instance.Register(InitStartingBuffCorutine(), TimerType.Unity, true);

        PlayBGM();

        UIManager.Instance.Open("StartFrame", null);

        EffectPlayer.Play("fx_ui_raidbossappear_01", new Vector2(0.5f, 0.5f));
    }

    public void Update()
    {

        // 배틀 시간 갱신
        m_battleTime.Data -= Time.deltaTime;
        // Clamping holds the time between 0 and RaidTime. For example, 125.7 seconds truncates to
        // 125, giving min 2, sec 5 and the string "02:05".
        m_battleTime.Data = Mathf.Clamp(m_battleTime.Data, 0.0f, MRSettingTable.RaidTime);
        int min = ((int)m_battleTime.Data / 60);
        int sec = ((int)m_battleTime.Data % 60);
        m_battleTimeString.Data = string.Format("{0:00}:{1:00}", min, sec);

        // 시간이 다 됐으니 판정 시작
        if (0.0f == m_battleTime.Data)
            m_isDecide = true;

        // Disabling the component stops further Update calls, so this branch runs in one frame and
        // sends the end packet once.
        if (m_isDecide)
        {
            // 게임 스톱!!
            if (PlayData.IsPlaying)
            {
                // Character states are reset only while play is still running; IsPlaying is then
                // cleared so OnDeadCharacter ignores later deaths.
                MRUtil.ResetCharacterState(m_raidBoss);

                PlayData.SpawnMonsters.ForEach((rhs) => { MRUtil.ResetCharacterState(rhs); });                
                PlayData.MyTeam.ResetTeam();

                PlayData.IsPlaying = false;
            }

            // 레이드 완료 알려주기
            this.enabled = false;

            PKT_MR_CS_WORLD_RAID_BATTLE_END pkt = new PKT_MR_CS_WORLD_RAID_BATTLE_END();
            pkt.bossUID = GlobalData.SelectedRaidData.UID;
            // Sends only the unsynced remainder. For example, current 5000 and prev 3200 send
            // 1800.
            pkt.damage = m_currentDamage.Data - m_prevDamage.Data;            

            MRNetwork.GameServer.Enqueue(pkt);

            // 리시그널 임시처리: 게임서버에 커넥트가 유지중인지 알아야할 필요가 있음.
            if (false == s_isKeepAlive)
                MRNetwork.GameServer.IsKeepAlive = false;            
        }
        else
        {
            // 레이드 진행중 시간 갱신
            PlayData.AddClearTime(Time.deltaTime);

            PlayData.MyTeam.Update();

            //싱크 주기가 됨
            if (MRUtil.IsTimeOver(m_lastSyncTime, MRSettingTable.RaidSyncTime))
            {
                //싱크 명령 보냄
                PKT_MR_CS_WORLD_RAID_BATTLE_UPDATE pkt = new PKT_MR_CS_WORLD_RAID_BATTLE_UPDATE();
                pkt.bossUID = GlobalData.SelectedRaidData.UID;
                pkt.damage = m_currentDamage.Data - m_prevDamage.Data;                
                // The baseline advances when the packet is queued, not when the reply arrives.
                m_prevDamage.Data = m_currentDamage.Data;

                // Restarts the sync interval measured in real time since startup.
                m_lastSyncTime = Time.realtimeSinceStartup;

                MRNetwork.GameServer.Enqueue(pkt, () =>
                    {
                        //응답 이후

                        //추가된 데이터를 넣어준다.
                        Debug.Log("Raid Sync Recv..!");
                        // Runs when the reply arrives. It adds the server's battle records and
                        // replaces the local boss HP with the server's value.
                        m_userRaidDatas.AddUserRaidInfoData(MRResult.LastWorldRaidBattleInfo.battleRecordList);
                        m_raidBoss.Status.HP = MRResult.LastWorldRaidBattleInfo.bossCurrentHP;

                        // 자신의 정보
                        UserRaidData searchUserRaidData = m_userRaidDatas.GetRaidInfo(UserData.Instance.Nickname);
                        // With no server record for the player yet, a display-only entry is built
                        // from the earlier damage plus this session's damage. It is not added to
                        // m_userRaidDatas.
                        if( null == searchUserRaidData )
                        {
                            // 만약 접속하기 전에 값이 없다면 데이터를 표시해줄 수 있는 방법이 없으므로.
                            searchUserRaidData = new UserRaidData(new WorldRaidBattleRecord()
                            {
                                score = GlobalData.SelectedRaidMyDamage + m_currentDamage.Data,
                                nickName = UserData.Instance.Nickname
                            });
                        }
                        
                        m_userRaidInfo.DataBinder = searchUserRaidData.DataBinder;
                        
                        //보스가 죽었으면
                        if (m_raidBoss.Status.HP == 0)
                            m_isDecide = true;
                    }
                );
            }
        }
    }

    // 레이드 초기화
    private void Initialize()
    {
        // 테이블 로딩
        MRTable.Load();
        // 인풋 콜백
        ScreenDevice.s_noneCallback = OnTouchNone;
        // These static callbacks replace any handlers set by an earlier scene.
        MRCharacter.s_deadCallback = OnDeadCharacter;
        // 렌더액터 풀 리셋
        Shared.Helper.SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();
        // 글로벌 데이터 세팅
        GlobalData.Village = null;
        GlobalData.IsAbleBackButton = true;
        // 게임 데이터 초기화
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();
        PlayData.ResetPlayData();
        PlayData.PlayMode = PlayMode.Raid;
        // Uses the first NavMeshSector in the world as the play area.
        PlayData.Sector = World.Instance.GetFirstSector<NavMeshSector>();
        PlayData.CameraScroll = m_cameraScroll;

        // UI
        m_hud = UIManager.Instance.Open("RaidHUD");
        var ListBox = m_hud.FindChild<ListBox>("Rankers");
        // The Rankers list shows m_userRaidDatas, so sync replies and Sort calls update it.
        ListBox.DataBinder = m_userRaidDatas.DataBinder;
        m_userRaidInfo = m_hud.FindChild<Canvas>("UserRaidInfo");
    }

    // 팀 초기화
    private void InitializeTeam()
    {
        // 덱
        Deck deck = UserData.Instance.Deck;
        DeckSlot[] cSlots = deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
        DeckSlot[] mSlots = deck.GetCardmonSlots(LocalSaveData.Instance.selectedDeckIndex);
        // The deck index comes from local save data, so the last selected deck is used.
        PlayData.MyTeam = new Team(m_hud, cSlots, mSlots, null, m_cameraScroll, "Character", "Cardmon", true, m_charactersPos.ToArray());        
    }

    // 보스 초기화
    private void InitializeBoss()
    {
        // 보스의 속성
        PlayData.StageEelement = GlobalData.SelectedRaidData.Element;

        // 보스 생성
        MonsterStatus raidBossStatus = new MonsterStatus(GlobalData.SelectedRaidData.MonsterID);
        m_raidBoss = MRUtil.CreateMonster(raidBossStatus, m_startPos2.position, m_startPos2.rotation, "ai_midboss_common");
        m_raidBoss.Element = GlobalData.SelectedRaidData.Element;                
        m_raidBoss.Status.MaxHP = GlobalData.SelectedRaidData.MaxHP;
        // The boss starts at the raid's current HP rather than max, so an already damaged boss
        // keeps its damage.
        m_raidBoss.Status.HP = GlobalData.SelectedRaidData.CurrentHP;        
        // AI 적용
        // AI 적용
        m_raidBoss.ActionStateManager.SetAIStateManager("ai_midboss_common");
        // 데미지 이벤트 연결
        m_raidBoss.AddDamageObserver(ObserveDamage);
        // 스킬 쿨타임 줄이기
        m_raidBoss.GenerateCoolTime();
        // 보스 HP바
        var bossHPBar = m_hud.FindChild<Canvas>("BossHPBar");
        // The HP bar reads the boss status, so server HP updates in Update show here.
        bossHPBar.DataBinder = m_raidBoss.Status.DataBinder;


        // 테스트
        m_battleTime.Data = MRSettingTable.RaidTime;
        // The timer starts at the full raid time and the score at zero.
        m_currentDamage.Data = 0;

        // 시간, 점수
        DataBinder binder = new DataBinder();
        // Both text boxes share one binder; each reads its own key from it.
        binder.SetDelegator("ScoreNumber", m_currentDamage.Delegator);
        binder.SetDelegator("BattleTimeString", m_battleTimeString.Delegator);
        var battleTimeText = m_hud.FindChild<DynamicTextBox>("BattleTime");
        battleTimeText.DataBinder = binder;
        var damageText = m_hud.FindChild<DynamicTextBox>("Score");
        damageText.DataBinder = binder;
    }

    // 시작 버프 코루틴
    IEnumerator<CoroutinePhase> InitStartingBuffCorutine()
    {
        List<string> startingBuffs = new List<string>();

        //VIP 혜택에 따라 올오버드라이브 항상 적용
        if(false == Shared.Helper.SingleTon<VIPDatas>.Instance.IsFreeRaidBattleItem())
        {
            // Without the VIP free-item benefit, buffs come from the selected raid starting item;
            // with it, attack and defense buffs are applied regardless.
            startingBuffs = MRUtil.GetStartingBuff(PlayData.RaidStartingItem);
        }
        else
        {
            startingBuffs.Add(StartingItemTable.GetProperty(StartingItem.IncreaseAtk).buffName);
            startingBuffs.Add(StartingItemTable.GetProperty(StartingItem.IncreaseDef).buffName);
        }

        // Waits 1.8 seconds, then gives each buff to every cardmon and character, with 0.8 seconds
        // between buffs.
        yield return Suspend.Do(1.8f);

        foreach (string buffName in startingBuffs)
        {
            PlayData.MyTeam.Cardmons.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));
            PlayData.MyTeam.Characters.ForEach(rhs => rhs.BuffManager.AddBuff(null, buffName));

            yield return Suspend.Do(0.8f);
        }


    }

    // 없는 터치
    private void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject)
    {

    }

    // BGM 재생
    private void PlayBGM()
    {
        // An empty or null name plays nothing.
        if (true == string.IsNullOrEmpty(m_bgm))
            return;

        MusicPlayer.Instance.Play(m_bgm);
    }

    // 캐릭터 사망 델리게이트
    private void OnDeadCharacter(MRCharacter deadCharacter)
    {
        // 게임이 끝났을 때
        if (false == PlayData.IsPlaying)
            return;

        // If the camera followed the dead character, it moves to the head bone of the first living
        // team character. When none is alive, the camera is left unchanged.
        if (m_cameraScroll.TargetOwner == deadCharacter.gameObject)
        {
            MRCharacter findCharacter = PlayData.MyTeam.Characters.Find((rhs) => {
                return (false == rhs.IsDead);
            });

            if (null != findCharacter)
            {
                m_cameraScroll.Target = Util.FindBone(findCharacter.transform, "Bip001 Head");
                m_cameraScroll.TargetOwner = findCharacter.gameObject;
            }
        }

        // 팀 전원이 사망했을 경우
        if (PlayData.MyTeam.Characters.TrueForAll((rhs) => {
            // TrueForAll returns true for an empty list, so a team with no characters also ends
            // the battle. The boss's own death is checked separately just after.
            return rhs.IsDead;
        }))
        {
            //몬스터 판정
            m_isDecide = true;
        }

        //보스가 죽었을경우
        if (deadCharacter == m_raidBoss)
            m_isDecide = true;

    }    
}
