/*
 * Friend-relation trigger, not an ActorScript, that starts the boss display when entered. It plays
 * two effects and turns on the BossHPBar canvas under DungeonHUD. It then binds that bar to the
 * status data of the tagged monster whose "boss" property is 1. It reports at most one visitor
 * with destroy-at-max on, while the damage triggers report 0 and off.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.UI;

class BossAreaScript : ITriggerScript
{
    public GameObject OwnerObject
    {
        get; set;
    }

    public Trigger Trigger
    {
        get;set;
    }

    public int[] Parameters
    {
        get;set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return true; }
    }

    public float LifeTime
    {
        get { return 0f; }
    }

    public int MaxVisitorCount
    {
        get { return 1; }
    }

    public Relation Relation
    {
        get { return Relation.Friend; }
    }

    public float RepeatTime
    {
        get { return 0; }
    }

    public float DelayTime
    {
        get { return 0; }
    }

    public void OnBegin()
    {
    }

    public void OnStart()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {
    }

    public void OnEnter(GameObject visitor)
    {
        //이펙트 처리
        EffectPlayer.Play("fx_ui_stageboss_01");
        EffectPlayer.Play("fx_ui_bossappear_01");

        //보스 hp bar설정
        var ui_root = UIManager.Instance.Find("DungeonHUD");
        // FindChild is called on Find's result directly, so DungeonHUD must already be loaded when
        // the area is entered.
        var hp_bar = ui_root.FindChild<SharedEngine.UI.Canvas>("BossHPBar");
        //canvas 활성화
        hp_bar.IsActive = true;
        //맵 검색해서 대입하기
        var sectors = World.Instance.GetFirstSector<NavMeshSector>().GetAllObjectWithTag("Monster");
        // Every object tagged Monster in the first NavMeshSector is checked, and those without a
        // Monster component are skipped. If several have boss equal to 1, the last in the list is
        // bound. If none does, the bar is shown with no new binding.
        foreach (var sector in sectors)
        {
            var monster = sector.GetComponent<Monster>();
            if (null == monster)
                continue;

            if (monster.DynamicProperty["boss"] == 1)
                hp_bar.DataBinder = monster.Status.DataBinder;
        }
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
    }

    public void OnDestroy(GameObject[] visitors)
    {
    }
}
