/// <summary>
/// Sound effect names as enums; ToString() gives the clip name SoundPlayer loads.
/// </summary>
public static class SoundData
{
    public enum SFX
    {
        sfx_boxget,     // 아이템 상자 획득
        sfx_coinget,    // 골드 획득
    }
}
