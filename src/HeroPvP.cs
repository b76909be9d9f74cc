/*
 * Runs a PvP scene on top of GameMain. After awake it caches the main camera's scroll component
 * and installs static callbacks for untargeted touches and character death. After start it resets
 * all render actors, plays a centered start effect, starts the configured music and opens the
 * start frame. Every frame it adds that frame's delta time to the clear time kept in PlayData.
 */
using UnityEngine;
using Shared;
using Shared.Helper;
using Shared.File;
using Shared.Data;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Cameras;
using SharedEngine.Input;
using SharedEngine.UI;
using SharedEngine.Tables;
using SharedEngine.Timer;

[RequireComponent(typeof(NavMeshSector))]
public class HeroPvP : GameMain
{
    public string m_bgm = "";
    
    public SpawnData m_spawnData;

    public Transform m_startPos1;
    public Transform m_startPos2;

    UIRoot m_hud;

    MRCameraScroll m_cameraScroll;

    protected override void OnPostAwake()
    {
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();

        // These are static hooks, so each assignment replaces the handler installed before it.
        ScreenDevice.s_noneCallback = OnTouchNone;

        MRCharacter.s_deadCallback = OnDeadCharacter;
    }

    protected override void OnPostStart()
    {
        SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();

        EffectPlayer.Play("fx_ui_stagestart_01", new Vector2(0.5f, 0.5f));

        PlayBGM();

        UIManager.Instance.Open("StartFrame", isNewLayer: false);
    }

    /// <summary>
    /// Returns true for every signal without reading its code, state, value or duration.
    /// </summary>
    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        return true;
    }

    void CreateHUD()
    {
        m_hud = UIManager.Instance.Open("HUD_16_9", isNewLayer: false);
    }
    
    void OnDeadCharacter(MRCharacter deadCharacter)
    {

    }

    void OnTouchNone(Ray ray, Vector3 collidedPos, GameObject collidedObject)
    {
        
    }

    void PlayBGM()
    {
        // Leaving m_bgm empty skips music playback entirely.
        if (m_bgm.Length == 0)
            return;

        MusicPlayer.Instance.Play(m_bgm);
    }

    public void Update()
    {
        PlayData.AddClearTime(Time.deltaTime);
    }
}
