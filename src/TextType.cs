/// <summary>
/// String table IDs of message box texts, passed where a message ID is taken. JLB_WORLDBOSS_NEED_LV
/// is the guest-account notice other locked contents show, JLB_NEWWORLDBOSS_14 the notice shown
/// when no world boss is up. The table that ships with the assets must hold the other IDs; a
/// missing one is logged by StringTable.
/// </summary>
public static class TextType
{
    public const int JLB_WORLDBOSS_NEED_LV = 340;       // 정식 회원만 이용할 수 있습니다.
    public const int JLB_NEWWORLDBOSS_14 = 504;         // 월드보스가 없습니다. 다음 월드보스를 기다려 주세요.
    public const int JLB_SHORTOFSTAGEINFO = 910;        // 스테이지 정보가 없어 마을로 이동합니다.
    public const int JLB_SHORTOFWORLDBOSSCHAL = 911;    // 월드보스가 아직 나타나지 않았습니다.
    public const int JLB_SHORTOFWORLDBOSSCHAL2 = 912;   // 남은 도전 횟수가 없습니다.
    public const int JLB_GOWORLDBOSS_QUESTION = 913;    // 월드보스에 도전하시겠습니까?
}
