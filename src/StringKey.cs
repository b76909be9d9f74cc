/// <summary>
/// String table IDs of format strings, passed to StringTable.GetProperty. The table that ships
/// with the assets must hold them; a missing one is logged by StringTable.
/// </summary>
public static class StringKey
{
    public const int msg_mission_progress = 940;    // {0}/{1}: 현재 횟수와 목표 횟수
    public const int RaidBattleCountFormat = 941;   // 전투 {0}회
    public const int GuildSkillUpgradeConditionLevel = 942; // 길드 레벨 {0} 필요
}
