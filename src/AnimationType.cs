/*
 * Declares the enums and delegate signatures that the rest of the game shares, with no logic of
 * its own. Most enums number their members implicitly, counting up from the first explicit value,
 * so inserting a member shifts the number of every member after it. GraphicOption, StartingItem
 * and TutorialMode are marked as flags and give each member its own power-of-two bit, so their
 * members can be combined bitwise. Several enums end in an Invalid or Count member placed after
 * the real values.
 */
using UnityEngine;
using System.Collections;

public enum ActorType
{
    Character = 0,
    Cardmon = 1,
    Invalid = 2,
}

public enum AnimationUIType
{
    Invalid = 0,
    Composition = 1,
    Gamble = 2,
    Reinforce = 3,
}

public delegate void ApplyTween();


public enum AssetCategory
{
    Scene = 0,
    Animation,
    Character,
    Image,
    UI,
    BGM,
    Sound,
    Table,
    Trigger,
    TimeTrigger,
    TargetTrigger,
    Scriptable,
    Parts,
    FX,
    Invalid,
}

public enum ChangeResult
{
    Success = 0,
    NotExist,
    Dead,
    CoolTimeLeft,
}

public enum CharacterType
{
    Character = 0,
    Cardmon,
    Monster
}

/// <summary>
/// Stored in a single byte; All is 3, which numerically equals General (1) OR Guild (2), even
/// though this enum is not marked as flags.
/// </summary>
public enum ChatMode : byte
{
    General = 1,
    Guild = 2,
    All = 3,
}


public enum CollectionCategory
{
    Character = 0,
    Cardmon,
    Chapter,
}

public enum ChatMsgType
{
    Invalid = 0,
    Admin,
    Reserved,
    General,    
    Gamble,
    Composite,
    Conversion,
    Guild,
    System,
}

public enum ControlMode : byte
{
    JoyPad = 0,
    Touch = 1,
    Invalid = 2,
}

public delegate void DamageObserver(MRCharacter defender, int damage);

public delegate void DeadCallBack(MRCharacter monster);

public delegate void DoneCallback();

public enum EasingElement
{
    Pos = 0,
    Offset,
    Rotation,
    Scale,
    Rect,
    Alpha,
    Color,
    ShaderConstant,
}

public delegate float EasingFunction(float from, float to, float weight);

public delegate void FadeCallback();


public enum GameMenuType
{
    Notice = 0, // 공지사항
    Coupon = 1, // 쿠폰
    Calendar = 2,
    VIP = 3,
    Community = 4,
    Prologue = 5,
    Service = 6,
}

public enum GameStateMode
{
    Title = 0,
    Village = 1,
    Dungeon = 2,
    Collosseum = 3,
    Raid = 4,
    WorldBoss = 5
};

/// <summary>
/// Members after Invalid count up implicitly, so Chapter1 is 1, Chapter7 is 7, DeckPvP is 8 and
/// TimeEvent is 17, while Chapter100 is pinned at 100, leaving the values 18 to 99 unused.
/// </summary>
public enum AllowContents
{
    Invalid = 0,
    Chapter1,
    Chapter2,
    Chapter3,
    Chapter4,
    Chapter5,
    Chapter6,
    Chapter7,    
    DeckPvP,    
    WorldBoss, // 월드 보스
    Raid,
    Friend,
    Gamble,
    CubicShop,
    ItemShop,
    Alba, // 금광
    Colosseum,
    TimeEvent,
    Chapter100 = 100,
};

public enum GemSocketState
{
    NotOpened = 0,
    Equipped,
    Empty
}

/// <summary>
/// Each level has its own bit, so a combination such as Low | High is 5, and Invalid is the empty
/// set 0.
/// </summary>
[System.Flags]
public enum GraphicOption : byte
{
    Invalid = 0,
    Low = 1,
    Medium = 2,
    High = 4,
}

public enum GuestLeadMode
{
    Join = 0,
    Allow = 1
}

public enum HealType
{
    Atk = 0,
    Def,
    MaxHP,
}

/// <summary>
/// The HitInfo argument is passed by ref, so a handler works on the caller's variable itself, and
/// any assignment or change it makes is visible to the caller after the call.
/// </summary>
public delegate void HitObserver(ref HitInfo hitInfo);

public enum HitReason
{
    Normal = 0,
    Skill = 1,
}

public enum HitType
{
    Melee = 0,
    Range
}

/// <summary>
/// Contract for a skill's behavior: Property can be read and replaced, Caster can only be written,
/// and besides Begin, Update and End an implementation supplies a Coroutine whose steps are typed
/// as SharedEngine.Command.CoroutinePhase values.
/// </summary>
public interface ISkillScript
{
    SkillProperty Property
    {
        get;
        set;
    }

    MRCharacter Caster
    {
        set;
    }

    int AnimationCount { get; }
    string AnimationName { get; }

    float Duration { get; }

    Skill.Condition GetCondition();
    Skill.Condition GetAICondition();

    void Begin();
    void End();
    void Update();

    System.Collections.Generic.IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine();
}

public enum InventoryType
{
    Character = 0,
    Cardmon,
    Gem,
    Invalid,
}

public enum InfoType
{
    StageInfo = 0,
    UpdateEPBP,
    NormalPvp,
    CubicPrice,
    ShopList,
    GambleList,    
    AllFriend,
    InvitedFriend,
    PvpNormalRanking,
    PvpNormalReward,
    MissionInfo,
    GuildRefresh,
    ColosseumRanking,
    ColosseumLeftTime,
    Notice,
    GuildDefenseOldRecord,
    Invalid
}

public enum ItemDataMode
{
    ItemSet = 0,
    ItemAlbum
}


public enum JoinType
{
    CreateAccount = 0,
    MemberBind    = 1
}

public enum Language : byte
{
    Korean = 0,
    English,
    Japanese,
    Chinese
}

public enum LoginReason
{
    Normal = 0,
    Again = 1,
    Invalid = 2
}

public enum LoginMode
{
    Weldato = 0,
    GooglePlus,
    Facebook,
    Guest,
    Jaguar,
    Qihoo360,
    Invalid
}

public enum LoopMode
{
    Once = 0,
    Loop,
    PingPong,
}

public enum MoveControllerType
{
    Normal = 0,
    Physics,
    Navigation,
    PlatformPhysics,
    PlatformNormal,
    Plane,
    None,
}

/// <summary>
/// The constraint limits T to Network.CalsaNexProtocol or a type derived from it, so a handler
/// receives the packet already typed.
/// </summary>
public delegate void PacketFunc<T>(T packet) where T : Network.CalsaNexProtocol;

public enum PlayMode
{
    Invalid = 0,
    Dungeon = 1,
    PVP = 2,
    WorldBoss = 3,
    Raid = 4,
    Colosseum = 5,
    GuildDefense = 6 
}

public enum RaidRewardType : byte
{
    Ranking01 = 0,
    Ranking02 = 1,
    Ranking03 = 2,
    Participant = 3,
    Opener = 4,
    LastDamage = 5,
}

public enum Role
{
    Character = 0,
    Cardmon,
    Monster,
    Building,
}

public enum SignalCode : byte
{
    Horizontal1 = 0,
    Vertical1 = 1,
    Left = 2,
    Right = 3,
    Up = 4,
    Down = 5,
    Button1 = 6,
    Button2 = 7,
    Button3 = 8,
    Button4 = 9,
    Button5 = 10,
    Button6 = 11,
    Button7 = 12,
    Button8 = 13,
    Combo1 = 14,
    Combo2 = 15,
    Combo3 = 16,
    Combo4 = 17,
    Combo5 = 18,
    Combo6 = 19,
    Combo7 = 20,
    Combo8 = 21,
    Combo9 = 22,
    Combo10 = 23,
    Combo11 = 24,
    Combo12 = 25,
    Combo13 = 26,
    Combo14 = 27,
    Combo15 = 28,
    Combo16 = 29,
    Horizontal2 = 30,
    Vertical2 = 31,
    /// <summary>
    /// Count is 32, equal to the number of signal codes 0 through 31 above it; because every value
    /// is explicit, a new code needs its own number and Count must be raised to stay equal to the
    /// total.
    /// </summary>
    Count = 32,
}

public enum SignalState
{
    Active = 0,
    UnActive,
}

public enum SkillType
{
    Aggressive = 0,
    Defensive,
}

public enum StatisticsType
{
    Damage = 0,
    Damaged,
    Heal,
    Healed,
    SkillCount,
    Invalid,
}

/// <summary>
/// One bit per item, so IncreaseAtk | IncreaseDef is 6 and Invalid (0) has no bits set.
/// </summary>
[System.Flags]
public enum StartingItem
{
    Invalid = 0,
    AutoAcquireItem = 1,
    IncreaseAtk = 2,
    IncreaseDef = 4,
}

public enum TargetSort
{
    Invalid = 0,
    Distance        = 0x0001,
    HP              = 0x0002,
    Battle          = 0x0004,
    /// <summary>
    /// Distance, HP and Battle use the low three bits, and Inverse is written as -0x7FFFFFFF - 1,
    /// which is int.MinValue with only the top bit set; the literal 0x80000000 is a uint and would
    /// not convert to an int enum value without a cast.
    /// </summary>
    Inverse  = -0x7FFFFFFF - 1,
}

public enum TimeEventPresetType
{
    Invalid = 0,
    Christmas,
}

public delegate void TimeOverCallback();

public delegate void TutorialCallback();

/// <summary>
/// Each tutorial has its own bit, so Tanker | Healer is 6 and all four together are 15.
/// </summary>
[System.Flags]
public enum TutorialMode
{
    Invalid = 0,
    CreateAccount = 1,
    Tanker = 2,
    Healer = 4,
    Alba = 8
}

public enum ValueType
{
    FloatType = 0,
    ColorType,
}


/// <summary>
/// Declared without an access modifier, so it is internal to its assembly.
/// </summary>
enum VIPBenefit
{
    CalendarGrade = 0,
    ExpRate,
    DungeonGoldRate,
    AlbaGoldRate,
    AlbaBonusMultiple,
    FriendCoolTime,
    BattleGetSocialPoint,
    ReinforceRate,
    ReinforceGoldRate,
    SellGoldRate,
    ReinforceChancePoint,
    ShopItemAddCount, 
    HeroGambleAddCount,
    MonsterGambleAddCount,
    AutoRooting,
    SetDeckBuffRate,
    FreeRaidBattleItem,    
    AttackUP,
    DefenseUp,
    /// <summary>
    /// BenefitCount is 19, the number of benefits above it, since the members number implicitly
    /// from CalendarGrade = 0.
    /// </summary>
    BenefitCount,
}
