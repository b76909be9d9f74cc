using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Cameras;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.Input;
using Shared.Helper;
using SharedEngine.Command;

/// <summary>
/// Holds the world-boss battle scene: one timed boss, three stationary training dummies whose
/// damage becomes score, and the player's team.
/// </summary>
[RequireComponent(typeof(NavMeshSector))]
public class WorldBoss : GameMain
{
    public SpawnData m_spawnData;

    public Transform m_playerPos;
    public Transform m_worldBossPos;

    public string m_bgm = "";

    /// <summary>
    /// Must hold at least as many positions as m_dummies (3), since InitializeWorldBoss indexes
    /// both with the same counter.
    /// </summary>
    public Transform[] m_dummyPos = new Transform[3];

    private MRCameraScroll m_cameraScroll;

    private Monster m_boss;

    private Monster[] m_dummies = new Monster[3];

    private UIRoot m_hud;

    /// <summary>
    /// Only Button1 produces an attack, and an empty transition string means no action change.
    /// Always reports the input as handled.
    /// </summary>
    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state,float signalValue, float continousTime)
    {
        Vector3 direction = PlayData.MyTeam.Leader.MoveCommand;

        string testAttack = "";

        switch (code)
        {
            case SignalCode.Button1:
                testAttack = MRUtil.GetAttackTransition(PlayData.MyTeam.Leader);
                break;
            default:
                break;
        }

        if (0 < testAttack.Length)
        {
            PlayData.MyTeam.Leader.ActionStateManager.SetTransition(testAttack);
        }

        // Stored as a unit vector, so input magnitude is dropped; a zero vector stays zero.
        PlayData.MyTeam.Leader.MoveCommand = direction.normalized;
        return true;
    }

    protected override void OnPostAwake()
    {
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();

        ScreenDevice.s_noneCallback = OnTouchNone;

        MRCharacter.s_deadCallback = OnDeadCharacter;
    }

    /// <summary>
    /// Order matters: Initialize resets PlayData and opens the HUD that InitializeTeam hands to
    /// Team. InitializeWorldBoss sets the stage element that the buff coroutine reads later.
    /// </summary>
    protected override void OnPostStart()
    {
        Initialize();

        InitializeTeam();

        InitializeWorldBoss();

        SingleTon<CoroutineManager>.Instance.Register(InitStartingBuffCorutine(), SharedEngine.Timer.TimerType.Unity, true);

        PlayBGM();

        UIManager.Instance.Open("StartFrame", null);

        EffectPlayer.Play("fx_ui_raidbossappear_01", new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Runs only while the component is enabled. ResetWorldBossData disables it, which stops time
    /// accumulation and repeated TimeOver calls.
    /// </summary>
    public void Update()
    {
        PlayData.MyTeam.Update();

        PlayData.AddClearTime(Time.deltaTime);
        PlayData.ProgressBattleTime(Time.deltaTime);

        if (PlayData.IsWorldBossTimeOver)
        {
            TimeOver();
        }
    }

    private void Initialize()
    {
        SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();

        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();

        ScreenDevice.s_noneCallback = OnTouchNone;

        MRCharacter.s_deadCallback = OnDeadCharacter;

        GlobalData.Village = null;
        GlobalData.IsAbleBackButton = true;

        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();

        // Reset comes first so the mode, sector and camera set below are not wiped.
        PlayData.ResetPlayData();

        PlayData.PlayMode = PlayMode.WorldBoss;
        PlayData.Sector = World.Instance.GetFirstSector<NavMeshSector>();
        PlayData.CameraScroll = m_cameraScroll;

        m_hud = UIManager.Instance.Open("WorldBossHUD", null);

        // Both HUD fields read from PlayData's binder, so score and time shown there need no
        // further calls here.
        UIElement battleTimeElement = m_hud.FindChild("BattleTime");
        battleTimeElement.DataBinder = PlayData.DataBinder;

        UIElement scoreElement = m_hud.FindChild("Score");
        scoreElement.DataBinder = PlayData.DataBinder;
    }

    private void InitializeTeam()
    {
        Deck deck = SingleTon<UserData>.Instance.Deck;
        DeckSlot[] characterDeck = deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
        DeckSlot[] cardmonDeck = deck.GetCardmonSlots(LocalSaveData.Instance.selectedDeckIndex);

        PlayData.MyTeam = new Team(m_hud, characterDeck, cardmonDeck, null, m_cameraScroll, "Character", "Cardmon",
           true, new Transform[] { m_playerPos });
    }

    private void InitializeWorldBoss()
    {
        WorldBossProperty worldBossProperty = WorldBossTable.GetProperty(PlayData.WorldBossID);

        MonsterStatus monsterStatus = new MonsterStatus(worldBossProperty.monsterID);
        PlayData.StageEelement = worldBossProperty.element;
        MonsterProperty monsterProperty = MonsterTable.GetProperty(worldBossProperty.monsterID);

        // The boss AI name is built from the monster name, e.g. "golem" gives "ai_golem".
        m_boss = MRUtil.CreateMonster(monsterStatus, m_worldBossPos.position, m_worldBossPos.rotation, string.Format("ai_{0}", monsterProperty.name),true);
        m_boss.Element = worldBossProperty.element;
        m_boss.tag = "WorldBoss";
        m_boss.GenerateCoolTime();

        MonsterStatus dummyStatus = null;

        for (int i = 0; i < m_dummies.Length; i++)
        {
            dummyStatus = new MonsterStatus(20000);
            m_dummies[i] = MRUtil.CreateMonster(dummyStatus, m_dummyPos[i].position, m_dummyPos[i].rotation, "", true);
            m_dummies[i].PlanarShadow.gameObject.SetActive(false);
            m_dummies[i].SetActiveHPBar(false);
            m_dummies[i].tag = "Monster";
            // Only dummies report damage, and every point dealt to them becomes score.
            m_dummies[i].AddDamageObserver(ObserveDamage);
            // Movement is disabled so dummies stay at their spawn points.
            m_dummies[i].MoveController.enabled = false;
            m_dummies[i].Status.Element = worldBossProperty.element;
        }
    }

    IEnumerator<CoroutinePhase> InitStartingBuffCorutine()
    {
        List<string> startingBuffList = MRUtil.GetStartingBuff(PlayData.WorldBossStartingItem);

        // Buffs start after 1.8 s, then each buff goes to every team member 0.8 s apart. With
        // three buffs they land at 1.8, 2.6 and 3.4 s, and the element effects follow at 4.2 s.
        yield return Suspend.Do(1.8f);

        foreach (string buffName in startingBuffList)
        {
            PlayData.MyTeam.Cardmons.ForEach((rhs) => { rhs.BuffManager.AddBuff(null, buffName); });
            PlayData.MyTeam.Characters.ForEach((rhs) => { rhs.BuffManager.AddBuff(null, buffName); });

            yield return Suspend.Do(0.8f);
        }

        foreach (Cardmon cardmon in PlayData.MyTeam.Cardmons)
        {
            int addValue = cardmon.ElementRelationProperty.GetAdditionalValue(PlayData.StageEelement);

            // 100 is neutral: above it plays the attribute-up effect, below it the attribute-down
            // one, and exactly 100 plays nothing.
            if (100 != addValue)
            {
                string fx = 100 < addValue ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";

                EffectPlayer.Play(fx, cardmon.transform);
            }
        }

        int addValueLeader = PlayData.MyTeam.Leader.ElementRelationProperty.GetAdditionalValue(PlayData.StageEelement);

        if (100 != addValueLeader)
        {
            string fx = 100 < addValueLeader ? "fx_common_buff_attributeup_01" : "fx_common_debuff_attributedown_01";

            EffectPlayer.Play(fx, PlayData.MyTeam.Leader.transform);
        }
    }

    private void TimeOver()
    {
        // Keeps time-over from ending the battle a second time once a defeat has already cleared
        // IsPlaying.
        if (false == PlayData.IsPlaying)
        {
            return;
        }

        ResetWorldBossData();
        WorldBossResult.Do();
    }
    
    private void OnDeadCharacter(MRCharacter deadCharacter)
    {
        if (false == PlayData.IsPlaying)
        {
            return;
        }

        // Only the leader's death matters. If no teammate can take over, the run ends as not
        // cleared.
        if (PlayData.MyTeam.Leader == deadCharacter)
        {
            ChangeResult result = PlayData.MyTeam.SwapAuto();

            if (result != ChangeResult.Success)
            {
                PlayData.IsClear = false;

                ResetWorldBossData();
                WorldBossResult.Do();

                this.enabled = false;
            }
        }
    }

    private void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject)
    {
        // Taps during the first 2 s of clear time are ignored, and tap movement applies only in
        // Touch control mode.
        if (PlayData.ClearTime < 2.0f)
        {
            return;
        }

        if (ControlMode.Touch != LocalSaveData.Instance.controlMode)
	    {
		     return;
	    }

        MRCharacter character = collidedObject.GetComponent<MRCharacter>();

        if (null == character)
        {
            MRUtil.MoveTouch(PlayData.MyTeam.Leader, collidedPos);
            return;
        }

        MRUtil.MoveTarget(PlayData.MyTeam.Leader, character);
    }

    private SpawnData GetSpawnData()
    {
        return m_spawnData;
    }

    private void PlayBGM()
    {
        WorldBossProperty worldBossProperty = WorldBossTable.GetProperty(PlayData.WorldBossID);
        // The scene's m_bgm overrides the table value; when both are empty no music plays.
        string bgmName = !string.IsNullOrEmpty(m_bgm) ? m_bgm : worldBossProperty.bgmName;

        if (0 < bgmName.Length)
        {
            MusicPlayer.Instance.Play(bgmName);
        }
    }
    
    private void ObserveDamage(MRCharacter defender, int damage)
    {
        PlayData.AddScore(damage);
    }

    /// <summary>
    /// Disabling the component stops Update, and clearing the touch callback stops tap movement
    /// after the battle ends.
    /// </summary>
    private void ResetWorldBossData()
    {
        this.enabled = false;

        PlayData.IsPlaying = false;
        ScreenDevice.s_noneCallback = null;

        MRUtil.ResetCharacterState(m_boss);

        foreach (var dummy in m_dummies)
        {
            dummy.tag = "WorldBoss";
        }
        
        PlayData.MyTeam.ResetTeam();
    }
}
