/*
 * Declares the shared vocabulary of a Unity-based engine as enums, bit-flag sets, delegate
 * signatures and script interfaces, grouped by namespace: archives, commands, gameplay, input,
 * native bindings, patching, states, tables, timelines, timers, UI and tweening. Nothing here
 * holds state or runs logic; other subsystems pass these values and callbacks between each other.
 * The gameplay script interfaces (AI, action, buff, trigger, time-trigger and target-trigger)
 * share a shape. Owner objects are pushed in through set-only properties, int parameter arrays
 * configure the script, and Begin/Update/End style hooks drive its lifetime. Several enums depend
 * on explicit numbers or overlapping bits, which the comments below trace.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace NativeDialogModes
{
    /// <summary>
    /// Members take the implicit values 0 and 1, so default(eModes) is WEBVIEW_DIALOG_MODE.
    /// </summary>
    public enum eModes
    {
        WEBVIEW_DIALOG_MODE					// 이건 web dialog의 경우 mobile은 웹 link로 이동하지 않고 html을 받아 native view에 띄운다.
        , FAST_APP_SWITCH_SHARE_DIALOG		// App끼리 switch된다.
    }
}
namespace SharedEngine
{
	/// <summary>
	/// Values run High=0, Medium=1, Low=2, so a larger number means a lower option and
	/// default(MaterialOption) is High.
	/// </summary>
	public enum MaterialOption
	{
		High,
		Medium,
		Low
	}
	/// <summary>
	/// The masks overlap: LowMedium is 0x03 (bits 0 and 1) and MediumHigh is 0x06 (bits 1 and 2),
	/// so they share bit 0x02 and All is 0x03 | 0x06 = 0x07. Always sits on the separate bit 0x08,
	/// so All | Always = 0x0F. Test membership with (value &amp; flag) != 0 rather than equality,
	/// because 0x02 alone matches both masks.
	/// </summary>
	[System.Flags]
	public enum RenderableOption : byte
	{
		LowMedium	= 0x03,
		MediumHigh = 0x06,
		All = LowMedium | MediumHigh,
		Always = 8
	}
}
namespace SharedEngine.Archive
{
    using UnityEngine;

    /// <summary>
    /// OnCompleteDownload hands the implementation the UnityEngine.WWW object for the download,
    /// while the other members are read-only descriptions of the archive.
    /// </summary>
    public interface IArchive
    {
        string Name { get; }
        string Url { get; }
        int Size { get; }
        bool IsCompressed { get; }

        void OnCompleteDownload(WWW stream);
    }
    
    /// <summary>
    /// Internal, so it is visible only inside its assembly; HTTP=0 makes it the default value.
    /// </summary>
    internal enum UrlType
    {
        HTTP = 0,
        File = 1,
    }
}

namespace SharedEngine.Command
{
    using System.Collections.Generic;    

    /// <summary>
    /// Resume is 0, so an uninitialised CoroutineState field reads as Resume.
    /// </summary>
    public enum CoroutineState
    {
        Resume,
        Suspend,
    }

    public delegate void DefaultDelegator();
    public delegate void DoneCallback();
}

namespace SharedEngine.Game
{
    using UnityEngine;
    using System.Collections.Generic;
    using Command;
    using SharedEngine.Tables;

    /// <summary>
    /// Factory signatures: given an agent name and a script name, they return the AI or action
    /// script instance.
    /// </summary>
    public delegate IAIScript AIScriptCreator(string agentName, string scriptName);
    public delegate IActionScript ActionScriptCreator(string agentName, string scriptName);

    /// <summary>
    /// Position and Rotation are separate bits, so All is 0x01 | 0x02 = 0x03 and None (0) clears
    /// both; test one element with (value &amp; AffectedElement.Rotation) != 0.
    /// </summary>
    [System.Flags]
    public enum AffectedElement : byte
    {
        None = 0,
        Position = 0x01,
        Rotation = 0x02,
        All = Position | Rotation,
    }

    /// <summary>
    /// Members count up from Parts = 0 with no explicit values, so Count is 18, the number of
    /// members before it. Inserting a member ahead of Count renumbers everything after it and
    /// raises Count.
    /// </summary>
    public enum AssetType
    {
        Parts,
        Character,

        Animation,
        Table,

        Effect,
        Sound,
        Music,

        Trigger,
        MoveEvent,

        ImageCompositor,
        TargetTrigger,
        TimeTrigger,

        SpawnData,

        UI,
        ImageCompositorHTTP,
        ImageElement,
        Image,

        PD_UI,

        Count,
    }

    /// <summary>
    /// Not marked Flags and has no zero member, so default(AttachMode) is 0, which matches neither
    /// World (0x01) nor Local (0x04).
    /// </summary>
    public enum AttachMode : byte
    {
        World = 0x01,
        Local = 0x04
    }

    public delegate bool BuffComparer(Buff buff);
    /// <summary>
    /// removeBuffs is passed by ref, so an implementation can assign a whole new list and the
    /// caller sees that new reference, not just items added to the old one.
    /// </summary>
    public delegate bool BuffReplaceComparer(List<Buff> oldBuffs, BuffProperty newBuff, ref List<Buff> removeBuffs);

    /// <summary>
    /// AI를 상태기반으로 밸류에이션한 스크립트 입니다.
    /// </summary>
    public interface IAIScript
    {
        #region Properties
        /// <summary>
        /// AI의 주체가 되는 Agent 입니다.
        /// </summary>
        Component Agent { set; }
        #endregion

        #region AI Methods
        void OnNotifyFromActionState(string name);
        /// <summary>
        /// transition is an out parameter, so every implementation must assign it on each return
        /// path, even when it returns false.
        /// </summary>
        bool ChangeTransitionWhenSuspend(out string transition);

        void BeginAI();
        /// <summary>
        /// Returning IEnumerable&lt;CoroutinePhase&gt; lets the body be an iterator that yields one
        /// phase at a time; none of it runs until the caller enumerates the result.
        /// </summary>
        IEnumerable<CoroutinePhase> UpdateAI();
        void EndAI();
        #endregion
    }

    /// <summary>
    /// Agent is set-only, so the script receives its component but nothing can read it back through
    /// this interface; OnDoneAnimation reports by int index rather than by name.
    /// </summary>
    public interface IActionScript
    {
        Component Agent { set; }
        string[] AnimationNames { get; }

        void OnBegin();
        void OnEnd();
        void OnUpdate();
        void OnDoneAnimation(int index);
    };

    /// <summary>
    /// The lifetime is split into Begin, Update, Repeat and End, with Reset separate; Caster and
    /// Subject are set-only, while Property can be both read and replaced.
    /// </summary>
    public interface IBuffScript
    {
        #region Properties
        bool IsUpdate { get; }
        string PropertyName { get; }
        BuffProperty Property { get; set; }
        
        BaseCharacter Caster { set; }
        BaseCharacter Subject { set; }

        int[] Parameters { get; set; }
        #endregion

        #region Methods
        float GetLifeTime();
        float GetRepeatTime();

        void Begin();
        void Update();
        void End();
        void Repeat();

        void Reset();
        #endregion
    }

    /// <summary>
    /// Follows the other trigger scripts but adds OnDoneMove and receives both an owner and a
    /// target GameObject through set-only properties.
    /// </summary>
    public interface ITargetTriggerScript
    {
        #region Properties
        int[] Parameters { get; set; }
        GameObject OwnerObject { set; }
        GameObject TargetObject { set; }
        TargetTrigger TargetTrigger { get; set; }
        #endregion

        #region Methods
        void OnBegin();
        void OnUpdate();
        void OnEnd();
        void OnDoneMove();
        #endregion
    }

    /// <summary>
    /// LifeTime and RepeatTime are read-only floats that the script reports, paired with the
    /// OnRepeat hook.
    /// </summary>
    public interface ITimeTriggerScript
    {
        #region Properties
        int[] Parameters { get; set; }
        GameObject OwnerObject { set; }
        TimeTrigger TimeTrigger { get; set; }

        float LifeTime { get; }
        float RepeatTime { get; }
        #endregion

        #region Methods
        void OnBegin();
        void OnUpdate();
        void OnEnd();
        void OnRepeat();
        #endregion
    };

    /// <summary>
    /// The script reports its own limits and timings read-only, while visitors arrive one at a time
    /// in OnEnter and OnLeave and as arrays in OnRepeat and OnDestroy.
    /// </summary>
    public interface ITriggerScript
    {
        #region Properties
        GameObject OwnerObject { set; }
        Trigger Trigger { get; set; }

        int MaxVisitorCount { get; }
        bool IsDestroyAtMaxVisitor { get; }

        float LifeTime { get; }
        float DelayTime { get; }
        float RepeatTime { get; }

        bool IsAutoMove { get; }
        /// <summary>
        /// Relation is a flags enum, so a single value can cover friends and enemies at once
        /// (Neutral).
        /// </summary>
        Relation Relation { get; }

        int[] Parameters { get; set; }
        #endregion

        #region Methods
        void OnBegin();
        void OnUpdate();

        void OnStart();
        void OnEnd();

        void OnEnter(GameObject visitor);
        void OnLeave(GameObject visitor);

        void OnRepeat(GameObject[] visitors);
        void OnDestroy(GameObject[] visitors);
        #endregion
    }

    public interface ItemScript
    {
        #region Methods
        void Equip(BaseCharacter character);
        void UnEquip(BaseCharacter character);
        void Consume(BaseCharacter character);
        #endregion
    }

    /// <summary>
    /// No zero member is declared, so an empty KeepElement (0) has no name; All is 0x01 | 0x02 =
    /// 0x03.
    /// </summary>
    [System.Flags]    
    public enum KeepElement : byte
    {
        Position		= 0x01,
        Rotation		= 0x02,
        
        All				= Position | Rotation,
    }

    public delegate void LoadingDone(AudioClip music);

    /// <summary>
    /// Neutral is not a third bit but 0x03 = Friend | Enemy, so (Neutral &amp; Friend) != 0 and
    /// (Neutral &amp; Enemy) != 0 are both true. Single-bit tests treat Neutral as matching either
    /// side, while an equality test tells the three apart.
    /// </summary>
    [System.Flags]
    public enum Relation : int
    {
        None    = 0,
        Friend  = 0x01,
        Enemy   = 0x02,
        Neutral = 0x03
    }

    public enum ResourceState
    {
        Waiting,
        Using
    }

    public enum RotateType
    {
        TwoDirection,
        AllDirection,
    }

    /// <summary>
    /// Right is declared equal to Up (0x02), so the two cannot be told apart by value: Right == Up
    /// is true and a check for Right also accepts Up.
    /// </summary>
    [System.Flags]
    internal enum RotationCorrection
    {
        Forward = 0x01,
        Up = 0x02,

        Right = Up,
    }

    /// <summary>
    /// Values are explicit from 0 to 4, and Count is written as 5 rather than derived, so adding a
    /// type means updating Count by hand.
    /// </summary>
    public enum SpawnObjectType
    {
        Character				= 0,
        Trigger					= 1,
        StartPosition			= 2,
        WayPoint				= 3,
        WavePosition			= 4,

        Count					= 5
    }

    public enum StartDirection
    {
        Forward,
        Back,
        Up,
        Down,
        Random
    }

    public delegate ITimeTriggerScript TimeTriggerScriptCreator(string scriptName);

    /// <summary>
    /// Explicit values 0 to 2 keep these numbers fixed even if members are reordered.
    /// </summary>
    public enum TrailType
    {
        BottomToTop = 0,
        CenterToSide = 1,
        TopToBottom = 2
    }
}

namespace SharedEngine.Input
{
    using UnityEngine;
    using System.Collections.Generic;
    
    /// <summary>
    /// Up is 0, so default(ButtonState) is Up; None comes last at 4.
    /// </summary>
    public enum ButtonState
    {
        Up = 0,
        Down,
        Pressed,
        Moved,
        None
    }

    /// <summary>
    /// 입력 장치의 용도를 지정합니다.
    /// </summary>
    /// <remarks>
    /// Keyboard, Mouse는 PC 입장에서는 실제 보여지는 표현이고,
    /// Windows, Gyro는 입력 장치의 물리적인 표현입니다.
    /// 
    /// 따라서 Keyboard는 Windows 입력 장치를 사용하고
    /// Mouse는 Windows/Gyro 장치를 사용할 수 있습니다.
    /// </remarks>
    public enum InputDeviceType
    {        
        Keyboard,
        Mouse,
        TouchScreen,
        Joystick,
        Gyro,
        Virtual
    }
    
    public enum JoyStickAxis
    {
        Horizontal,
        Vertical,
        None
    }
    
    /// <summary>
    /// Each member equals the matching UnityEngine.KeyCode value, so (KeyCode)code gives the Unity
    /// key code directly and (JoyStickCode)keyCode converts back for Button0 to Button19.
    /// </summary>
    public enum JoyStickCode
    {
        Button0 = KeyCode.JoystickButton0,
        Button1 = KeyCode.JoystickButton1,
        Button2 = KeyCode.JoystickButton2,
        Button3 = KeyCode.JoystickButton3,
        Button4 = KeyCode.JoystickButton4,
        Button5 = KeyCode.JoystickButton5,
        Button6 = KeyCode.JoystickButton6,
        Button7 = KeyCode.JoystickButton7,
        Button8 = KeyCode.JoystickButton8,
        Button9 = KeyCode.JoystickButton9,
        Button10 = KeyCode.JoystickButton10,
        Button11 = KeyCode.JoystickButton11,
        Button12 = KeyCode.JoystickButton12,
        Button13 = KeyCode.JoystickButton13,
        Button14 = KeyCode.JoystickButton14,
        Button15 = KeyCode.JoystickButton15,
        Button16 = KeyCode.JoystickButton16,
        Button17 = KeyCode.JoystickButton17,
        Button18 = KeyCode.JoystickButton18,
        Button19 = KeyCode.JoystickButton19,
	}

    public enum TouchableType
    {
        RootUI,
        ChildUI,
        Object,
        Invalid
    }
    
    /// <summary>
    /// A VirtualInputReceiver returns bool to its caller; a NoneCallback gets the ray, the hit
    /// point and the hit object together.
    /// </summary>
    public delegate bool VirtualInputReceiver(SignalCode code, SignalState state, float signalValue, float continousTime);
    public delegate void NoneCallback(Ray ray, Vector3 collidedPos, GameObject collidedObject);
}

namespace SharedEngine.NativeBinder
{
    /// <summary>
    /// Internal, so only types in its assembly can implement or call it; RetrieveMacAddress and
    /// RetrieveDllMd5 return results through out byte[] parameters, which each implementation must
    /// assign before returning.
    /// </summary>
    internal interface ICommonNativeKit
    {
        void RequestOpenMarket();
        void RequestPurchaseItem(string sku, int price);
        void RequestCloseMarket();
        void RequestPushID();
        void RetrieveMacAddress(out byte[] macAddress);
        void RetrieveDllMd5(string filename, out byte[] md5Code);
        void RequestSourcePath();
    }
    
    /// <summary>
    /// Every request takes a package string as its first argument, except SetApplicationInfo, which
    /// takes the client ID, secret key and redirect URL.
    /// </summary>
    internal interface IObnenix
    {
        void SetApplicationInfo(string clientID, string secretKey, string redirectURL);
        
        void RequestSetToken(string package, string accessToken, string refreshToken);
        
        void RequestLogin(string package);
        void RequestUserInfo(string package);
        void RequestLogout(string package);
        void RequestGuestLogin(string package);
        void RequestUnregister(string package);
        void RequestFriendInfo(string package);
        
        void RequestSendMessage(string package, string id, string message);
        void RequestSendPaymentInfo(string package, string platform, string price, string currency);
        
        void RequestClearRegistration(string package);
        void RequestCancelRegistration(string pacakge);
        
        void RequestIsLogined(string package);
    }

    /// <summary>
    /// Values count up from IAP_UnknownError = 0, so the six codes are 0 to 5 in declaration order.
    /// </summary>
    public enum IOSErrorCode
    {
        IAP_UnknownError = 0
        , IAP_ClientInvalid     // client is not allowed to issue the request, etc
        ,IAP_PaymentCancelled     // user cancelled the request, etc
        , IAP_PaymentInvalid      // purchase identifier was invalid, etc
        , IAP_PaymentNotAllowed   // this device is not allowed to make the payment
        , IAP_StoreProductNotAvailable // Product is not available in the current storefront
    }

    /// <summary>
    /// Values are explicit and not in declaration order. Success is 0, while SuccessNotVerified
    /// (10) and NotSupportedInGuestMode (8) are positive, and every other code is negative. A sign
    /// test (code &lt; 0) therefore separates the failures from these three codes, and an integer
    /// missing from this list still casts to the enum but has no name.
    /// </summary>
    public enum ObnenixErrorCode
    {
        Success = 0,                                // -40x 이하 시 로그인으로 이동
        SuccessNotVerified = 10,                    // Login valid하지만 사용자 확인이 안된 상태(서버와 통신불가)
        NotSupportedInGuestMode = 8,                // Guest로 로그인인 경우에 메시지 보낼 수 없음, 참여자자격 없음 => 15 USER_NOT_FRIEND

        Error = -500,
        InsufficientPermission = -100,              // 사용자 정보 조회시 동의 받지 않은 항목
        ExceedInviteChatLimit = -31,
        InviteMessageBlocked = -17,
        MessageBlockUser = -16,
        ChatNotFount = -15,
        UnsupportedDevice = -14,
        UnregisterdUser = -13,
        InvalidRequest = -12,
        DeactivatedUser = -11,
        NotFound = -10,
        UnderMaintenance = -9798,                   // 플랫폼 점검중
        LowerAgeLimit = -451,                       // 연령층이 낮은 사용자 로그인 시도
        InvalidPushToken = -200,                    // 푸시토큰이 유효하지 않음
        ExceedChatLimit = -30,                      // 과도한 그룹채팅방 생성.
        ExceedMessageLimit = -32,                   // 단일 대상에게 메시지 전송 회수 초과(1일 3회)

        KAServerErrorNotAuthorized = -1000,
        KAServerErrorInvaildGrant = -400,           // 자동로그인 풀려서 재접속해야 함.
    }
    
    /// <summary>
    /// Carries a success flag plus a string code rather than an ObnenixErrorCode value.
    /// </summary>
    public delegate void RequestCallback(bool isSuccess, string code);

    /// <summary>
    /// IPhone is 0 and Invalid is 5, the value after the last platform.
    /// </summary>
    public enum RunningPlatform
    {
        IPhone = 0,
        Android,
        WindowMobile,
        WindowsEditor,
        WindowsPlayer,
        Invalid
    }
}

namespace SharedEngine.Network
{
    public delegate void UserCallback();
}

namespace SharedEngine.Patch
{
    /// <summary>
    /// 패치 다운로드 경로를 정의합니다.
    /// </summary>
    public interface IPatchUrl
    {
        #region Methods
        /// <summary>
        /// 지역화된 다운로드 경로 URL 조회
        /// </summary>
        string GetLocaleUrl();

        /// <summary>
        /// 기본 다운로드 경로 URL 조회
        /// </summary>
        string GetBaseUrl();

        /// <summary>
        /// 패치 프로그램 다운로드 경로 URL 조회
        /// </summary>
        string GetApkPath();

        /// <summary>
        /// 클라이언트 원본에서 패치 파일 다운로드 경로 URL 조회
        /// </summary>
        string GetAssetPath();
        #endregion
    }    
}

namespace SharedEngine.Shadow
{
    using UnityEngine;

    public delegate void RenderedCallback();
} // namespace
namespace SharedEngine.States
{
	public delegate void StateObserver( ObserveStateInfo observedStateInfo );

	/// <summary>
	/// Begin, Update and End take the values 0, 1 and 2 in that order.
	/// </summary>
	public enum StatePhase
	{
		Begin,
		Update,
		End
	}
}

namespace SharedEngine.Tables
{
    /// <summary>
    /// Values are explicit and run from 0 to 9 without gaps, so stored numbers stay stable if
    /// members move; Custom keeps 7 even though it is marked old.
    /// </summary>
    public enum KeyEventType
    {
        Trigger = 0,
        Sound = 1,
        Move = 2,
        Effect = 3,
        Vibration = 4,
        ToTarget = 5,
        ShakeCamera = 6,
        Custom = 7,     // old
        TargetAttack = 8,
        TargetTrigger = 9
    }

    /// <summary>
    /// Slots are numbered 0 to 20 explicitly; Invalid is left implicit and so becomes 21, one past
    /// Neck.
    /// </summary>
    public enum SlotType
    {
        Root = 0,
        Face = 1,
        Hair = 2,
        Head = 3,
        Top = 4,
        Bottom = 5,
        Foots = 6,
        Hands = 7,
        RightHand = 8,
        LeftHand = 9,
        Back1 = 10,
        Back2 = 11,
        Waist1 = 12,
        Waist2 = 13,
        RightArm = 14,
        LeftArm = 15,
        Chest = 16,
        Accessory1 = 17,
        LeftBelt = 18,
        RightBelt = 19,
        Neck = 20,
        Invalid
    }
}

namespace SharedEngine.Timeline
{
    using System.Collections.Generic;

    public enum EventFlow
    {
        Simplex,
        Duplex
    }

    public enum TimelineObjectReference
    {
        InWorld,
        ByName,
        Prefab
    }

    public enum TimelineObjectStructure
    {
        Hierachy,
        EachOther
    }
}

namespace SharedEngine.Timer
{
    /// <summary>
    /// Unity is 0, so default(TimerType) is Unity; CalsaNex is 1.
    /// </summary>
    public enum TimerType
    {
        Unity = 0,
        CalsaNex = 1
    }
}

namespace SharedEngine.UI
{
    using System.Collections;
    using System.Collections.Generic;    
    using UnityEngine;
    using SharedEngine.Game;
    using Shared.Data;

    /// <summary>
    /// dataBinder defaults to null, so calls through the delegate may omit it; the same holds for
    /// data in EditBoxCallback.
    /// </summary>
    public delegate void ButtonCallback(UIElement button, DataBinder dataBinder=null);
    public delegate void EditBoxCallback(string data = null);

    public enum FlipMode
    {
        Normal,
        HalfPie,
        XSymmetric
    }

    /// <summary>
    /// 스크립트에서 컨트롤을 어떤식으로 제어 할 것인지 레퍼런스 타입을 구분합니다.
    /// </summary>
    public enum ForceType
    {
        /// <summary>
        /// 컨트롤을 위치값으로 참조합니다.
        /// </summary>
        Position,

        /// <summary>
        /// 컨트롤을 속력으로 참조합니다.
        /// </summary>
        Velocity
    }

    public enum GUINodeType
    {
        /// <summary>
        /// 해상도에 따라 크기가 유동적으로 변합니다.
        /// </summary>
        Scaled,

        /// <summary>
        /// UI 전체 보기에 영향을 받지 않는(스케일링 되지 않는) UI 입니다.
        /// </summary>
        NonScaled,
        
        /// <summary>
        /// 같은 크기를 유지하는 GUI Node 입니다.
        /// </summary>
        Permanent,
        
        /// <summary>
        /// 정의되지 않은 GUI Node 입니다.
        /// </summary>
        Invalid
    }

    /// <summary>
    /// The leading members match PD_ImageType, but EmptyImage comes before HTTPURL, so HTTPURL is 6
    /// here and 5 there. An integer cast between the two enums lines up only for One through
    /// UnityFont.
    /// </summary>
    public enum ImageCompositorType
    {
        One,
        ThreeHorizontal,
        Nine,
        Bitmap,
        UnityFont,
        EmptyImage,
        HTTPURL
    }

    /// <summary>
    /// Tap is 0 and Down is 1, the same numbers as in PD_InvokeType.
    /// </summary>
    public enum InvokeType : int
    {
        Tap = 0,
        Down
    };

    public delegate void ItemCallback(UIElement selectedUI);

    /// <summary>
    /// 조이패드의 상/하/좌/우 Enable 여부를 지정합니다.
    /// </summary>
    [System.Flags]
    public enum JoyPad : int
    {
        /// <summary>
        /// Each direction is its own bit, and each diagonal is an ORed pair: LeftUp = 0x01 | 0x04 =
        /// 0x05 and RightDown = 0x02 | 0x08 = 0x0A. Opposite pairs such as Left | Right (0x03) are
        /// valid values with no name.
        /// </summary>
        None = 0,
        Left = 0x01,
        Right = 0x02,
        Up = 0x04,
        Down = 0x08,
        LeftUp = Left | Up, RightUp = Right | Up,
        LeftDown = Left | Down, RightDown = Right | Down
    }

    public delegate void JoyStickCallback(Vector3 analog, JoyPad pad);
    public delegate void KeyboardCallback(bool isOpen);
    public delegate void MessageCallback(Message message);

    /// <summary>
    /// Focused and LostFocused come before Invalid, so Invalid is 10 here but 8 in
    /// PD_UIMessageType; the first eight members share the values 0 to 7.
    /// </summary>
    public enum MessageType
    {
        Down = 0,
        DoubleTap,
        Tap,
        DragStart,
        DragEnd,
        DragIn,
        Pressed,
        Up,
        Focused,
        LostFocused,
        Invalid
    }
    
    public delegate void PD_EditBoxCallback(string data = null);

    /// <summary>
    /// Same members and values (0 to 3) as GUINodeType.
    /// </summary>
    public enum PD_GUINodeType
    {
        /// <summary>
        /// 해상도에 따라 크기가 유동적으로 변합니다.
        /// </summary>
        Scaled,

        /// <summary>
        /// UI 전체 보기에 영향을 받지 않는(스케일링 되지 않는) UI 입니다.
        /// </summary>
        NonScaled,

        /// <summary>
        /// 같은 크기를 유지하는 GUI Node 입니다.
        /// </summary>
        Permanent,

        /// <summary>
        /// 정의되지 않은 GUI Node 입니다.
        /// </summary>
        Invalid
    }

    public enum PD_ImageType
    {
        One,
        ThreeHorizontal,
        Nine,
        Bitmap,
        UnityFont,
        HTTPURL
    }

    public enum PD_InvokeType
    {
        Tap = 0,
        Down
    };

    /// <summary>
    /// 조이패드의 상/하/좌/우 Enable 여부를 지정합니다.
    /// </summary>
    [System.Flags]
    public enum PD_JoyPad
    {
        /// <summary>
        /// Same bit layout as JoyPad, so values keep their meaning under an integer cast between
        /// the two.
        /// </summary>
        None = 0,
        Left = 0x01,
        Right = 0x02,
        Up = 0x04,
        Down = 0x08,
        LeftUp = Left | Up, RightUp = Right | Up,
        LeftDown = Left | Down, RightDown = Right | Down
    }

    public delegate void PD_JoyStickCallback(Vector3 analog, PD_JoyPad pad);
    public delegate void PD_KeyboardCallback(bool isOpen);

    public enum PD_ProgressType
    {
        RightLeft,
        UpDown,
        LeftRight,
        DownUp
    }

    public enum PD_ScrollDirection
    {
        Vertical,
        Horizontal
    }

    public enum PD_ScrollType
    {
        Vertical,
        Horizontal
    }

    public enum PD_TextAlignType
    {
        Left = 0,
        Right,
        Center
    }

    public enum PD_UIMessageType
    {
        Down = 0,
        DoubleTap,
        Tap,
        DragStart,
        DragEnd,
        DragIn,
        Pressed,
        Up,
        Invalid
    }

    /// <summary>
    /// Vertex, UV and Color are separate bits, so All = 0x01 | 0x02 | 0x04 = 0x07 and No (0)
    /// requests nothing; combine requests with | and test them with &amp;.
    /// </summary>
    [System.Flags]
    public enum PD_UpdateRequest
    {
        No = 0,
        Vertex = 0x01,
        UV = 0x02,
        Color = 0x04,
        All = Vertex | UV | Color
    };

    /// <summary>
    /// Body is 0, and the eight border pieces follow as 1 to 8, running from LeftBottom up the left
    /// side, across the top and down the right to Bottom; Count is 9, the total number of pieces.
    /// </summary>
    public enum PieceIndex
    {
        Body = 0,

        LeftBottom,
        Left,
        LeftTop,
        Top,
        RightTop,
        Right,
        RightBottom,
        Bottom,

        Count
    };

    public enum ProgressType
    {
        RightLeft,
        UpDown,
        LeftRight,
        DownUp
    }

    /// <summary>
    /// 스크롤의 제어 유형을 지정합니다.
    /// </summary>
    public enum ScrollControl
    {
        /// <summary>
        /// 스크롤을 위치 값으로 제어합니다.
        /// </summary>
        Position,

        /// <summary>
        /// 스크롤을 속력 값으로 제어합니다.
        /// </summary>
        Velocity,
    }

    public enum ScrollDirection
    {
        /// <summary>
        /// 수직 스크롤
        /// </summary>
        Vertical,
        
        /// <summary>
        /// 수평 스크롤
        /// </summary>
        Horizontal,
    }

    /// <summary>
    /// Repeats ScrollDirection's members and values (Vertical 0, Horizontal 1).
    /// </summary>
    public enum ScrollType
    {
        Vertical,
        Horizontal
    }

    public delegate void SliderCallback(UIElement slider, float weight);
    public delegate void TabCallback(Tab tab, string name);
    
    public enum TextAlignType
    {
        Left = 0,
        Right,
        Center
    }
} // namespace

namespace SharedEngine.iTween
{
	/// <summary>
	/// Members count up from easeInQuad = 0 with no explicit values. The seven In/Out/InOut
	/// families fill 0 to 20, linear is 21 and spring is 22, the bounce, back and elastic families
	/// take 23 to 31, and punch is 32.
	/// </summary>
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch
	}

	/// <summary>
	/// none is 0, so default(LoopType) is none.
	/// </summary>
	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	/// <summary>
	/// The member names keep their leading underscore, so ToString() returns strings such as
	/// "_Color" unchanged.
	/// </summary>
	public enum NamedValueColor
	{
		_Color,
		_SpecColor,
		_Emission,
		_ReflectColor
	}
} // namespace 
