using System;
using System.Collections.Generic;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;
using Xunit;

// The skill, buff, trigger and AI scripts as the engine reaches them: through the creation
// delegates ScriptInitialize installs. A real Monster/Character cannot be built here (its prefabs
// and table rows are not in the tree), so the buff and skill run on Fighter, an MRCharacter holding
// a plain Status, wrapped the way BuffManager and the skill action drive them.
public class ScriptTests
{
    /// <summary>
    /// A Status whose DataBinder is null; the tests set MaxHP, HP, Atk and AtkRatio on it directly.
    /// </summary>
    sealed class Stats : Status
    {
        public override DataBinder DataBinder { get { return null; } }
    }

    sealed class Fighter : MRCharacter
    {
        readonly Stats m_status = new Stats();
        public override Status Status { get { return m_status; } }
        public override MR.BattleType BattleType { get { return MR.BattleType.Invalid; } }
        protected override void OnPostInitialize(object[] parameters) { }
    }

    sealed class ErrorLog : ILogger
    {
        /// <summary>
        /// Keeps only Error messages so the tests can count them; the other levels are dropped.
        /// </summary>
        public readonly List<string> Errors = new List<string>();
        public void Error(string message) { Errors.Add(message); }
        public void Warning(string message) { }
        public void Info(string message) { }
        public void Always(string message) { }
        public void Desc(string message) { }
        public void Break() { }
    }

    static void InstallFactories()
    {
        // Every factory is nulled first so none carries over from an earlier test; the
        // ScriptInitialize added on the last line sets them again, as the first test checks.
        EnginePlayer.Reset();
        ActionState.CreateActionScript = null;
        AIState.CreateAIScript = null;
        Trigger.CreateTriggerScript = null;
        TargetTrigger.CreateTargetScript = null;
        TimeTrigger.CreateTimeScript = null;
        BuffManager.CreateBuffScript = null;
        Skill.CreateSkillScript = null;
        new GameObject("Global").AddComponent<ScriptInitialize>();
    }

    static Fighter NewFighter(int maxHP, int hp, int atk)
    {
        Fighter fighter = new GameObject("fighter").AddComponent<Fighter>();
        fighter.Status.MaxHP = maxHP;
        fighter.Status.HP = hp;
        fighter.Status.Atk = atk;
        // AtkRatio is a percentage with 100 as the base, so hit damage starts equal to Atk.
        fighter.Status.AtkRatio = 100;
        return fighter;
    }

    [Fact]
    public void ScriptInitializeAwakeInstallsFactoriesThatBuildEachScriptKindByName()
    {
        InstallFactories();

        // Action and AI factories take a kind and a name: the same "MovePos" builds a different
        // class for "Character" than for "Monster". The other factories take the class name alone.
        Assert.IsType<CharacterActionMovePos>(ActionState.CreateActionScript("Character", "MovePos"));
        Assert.IsType<ActionMovePos>(ActionState.CreateActionScript("Monster", "MovePos"));
        Assert.IsType<CharacterAIIdle>(AIState.CreateAIScript("Character", "Idle"));
        Assert.IsType<AIIdle>(AIState.CreateAIScript("Monster", "Idle"));
        Assert.IsType<ArrowRain_Trigger>(Trigger.CreateTriggerScript("ArrowRain_Trigger"));
        Assert.IsType<BloodSuckingCM_TargetTrigger>(TargetTrigger.CreateTargetScript("BloodSuckingCM_TargetTrigger"));
        Assert.IsType<AttackUp_Buff>(BuffManager.CreateBuffScript("AttackUp_Buff"));
        Assert.IsType<RedAlert_TimeTrigger>(TimeTrigger.CreateTimeScript("RedAlert_TimeTrigger"));
        Assert.IsType<ArrowRain>(Skill.CreateSkillScript("ArrowRain"));
    }

    [Fact]
    public void UnknownScriptNameIsLoggedThenThrows()
    {
        InstallFactories();
        var log = new ErrorLog();
        // The logger is removed in finally so it does not collect errors from later tests.
        Log.AddLog(log);
        try
        {
            // The skill factory logs the missing name, then Activator gets a null type.
            Assert.Throws<ArgumentNullException>(() => Skill.CreateSkillScript("NoSuchSkill"));
            Assert.Single(log.Errors);
            Assert.Contains("NoSuchSkill", log.Errors[0]);

            Assert.Throws<ArgumentNullException>(() => Trigger.CreateTriggerScript("NoSuchTrigger"));
            Assert.Contains("NoSuchTrigger", log.Errors[1]);

            // The buff factory logs nothing before it throws.
            Assert.Throws<ArgumentNullException>(() => BuffManager.CreateBuffScript("NoSuchBuff"));
            Assert.Equal(2, log.Errors.Count);
        }
        finally
        {
            Log.RemoveLog(log);
        }
    }

    [Fact]
    public void AttackUpBuffRaisesAttackRatioUntilItsLifeTimeEnds()
    {
        InstallFactories();
        Fighter fighter = NewFighter(1000, 1000, 200);
        IBuffScript script = BuffManager.CreateBuffScript("AttackUp_Buff");
        // Parameters: life time 1 s, AtkRatio +15, as AttackUp passes its skill parameters on.
        var buff = new Buff(fighter, fighter, new BuffProperty(), script, new[] { 1, 15 });

        // Begin applies the +15 at once: ratio 115 and damage 200 × 115 / 100 = 230.
        buff.Begin();
        Assert.Equal(115, fighter.Status.AtkRatio);
        Assert.Equal(230, fighter.Status.GetHitInfoNoCritical(MR.BattleType.Invalid).damage);

        int frames = 0;
        // The engine is stepped before each Update, and the 100-frame cap makes a buff that never
        // expires fail the range check instead of looping forever.
        while (!buff.IsExpired() && frames < 100)
        {
            EnginePlayer.Step();
            buff.Update();
            frames++;
        }
        // 29 to 31 frames for a 1 s life expects each Step to advance about a thirtieth of a
        // second.
        Assert.InRange(frames, 29, 31);
        // End takes the +15 back off, returning ratio 100 and damage 200.
        buff.End();
        Assert.Equal(100, fighter.Status.AtkRatio);
        Assert.Equal(200, fighter.Status.GetHitInfoNoCritical(MR.BattleType.Invalid).damage);
    }

    [Fact]
    public void HideHealIsCastableOnlyBelowOneFifthHPAndHealsByMaxHPRatio()
    {
        InstallFactories();
        Fighter fighter = NewFighter(1000, 500, 200);
        var skill = (HideHeal)Skill.CreateSkillScript("HideHeal");
        // Parameter1 is the heal as a percent of MaxHP. HP 500 of 1000 is above a fifth of MaxHP,
        // so the skill reports NoSituation.
        skill.Property = new SkillProperty { Parameter1 = 30 };
        skill.Caster = fighter;
        Assert.Equal(Skill.Condition.NoSituation, skill.GetCondition());

        fighter.Status.HP = 100;
        Assert.Equal(Skill.Condition.Available, skill.GetCondition());
        IEnumerator<SharedEngine.Command.CoroutinePhase> cast = skill.Coroutine();
        Assert.True(cast.MoveNext());   // cast effects, then the wait for the cast time
        Assert.Equal(100, fighter.Status.HP);
        Assert.True(cast.MoveNext());   // the heal: 30% of MaxHP 1000
        Assert.Equal(400, fighter.Status.HP);
    }

    [Fact]
    public void AuspiceIsCastableOnlyWithAFriendInItsRange()
    {
        InstallFactories();
        // Only the friend is given an MRSectorObject and entered into the sector; caster and
        // friend share the "Cardmon" tag.
        new GameObject("World").AddComponent<World>();
        Sector sector = new GameObject("Sector").AddComponent<OneSector>();
        Fighter caster = NewFighter(1000, 1000, 200);
        Fighter friend = NewFighter(1000, 1000, 200);
        caster.tag = friend.tag = "Cardmon";
        friend.gameObject.AddComponent<MRSectorObject>();
        sector.Enter(friend.gameObject);
        var skill = (Auspice)Skill.CreateSkillScript("Auspice");
        skill.Property = new SkillProperty { range = 5 };
        skill.Caster = caster;

        // With range 5, a friend 2 units from the caster's starting position counts, and at 10
        // units it does not.
        friend.transform.position = new Vector3(2, 0, 0);
        Assert.Equal(Skill.Condition.Available, skill.GetCondition());
        friend.transform.position = new Vector3(10, 0, 0);
        Assert.Equal(Skill.Condition.NoSituation, skill.GetCondition());
    }
}
