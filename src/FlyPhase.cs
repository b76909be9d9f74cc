/// <summary>
/// Two phases, Skill and Summon; Skill is the default zero value.
/// </summary>
public enum FlyPhase {
    Skill, 
    Summon, 
}
