using System;
using UnityEngine;

namespace SharedEngine.UI
{
    /// <summary>
    /// These are compile-time constants. Their values are inlined into code that uses them, so
    /// changing a value needs that code rebuilt; renaming a constant does not change any string.
    /// </summary>
    public sealed class PD_ReservedWord
    {
        //--------------------------------------------------------//
        // Style.MotionBase에 NotifyListener로 동작하는 예약어들.
        public const string Opening                                 = "Opening";        // 열리는 중일 때 (시작)
        public const string Idle                                    = "Idle";           // 열림 대기 중일 때 (진행중)
        public const string Closing                                 = "Closing";        // 닫히는 중일 때 (종료)
        public const string Destroy                                 = "Destroy";        // 파괴된 시점에
        public const string Invoke                                  = "Invoke";         // Invoke 호출된 시점에
        public const string Checked                                 = "Checked";        // 체크창이 체크된 시점에
        public const string Unchecked                               = "Unchecked";      // 체크창이 체크해제된 시점에
        public const string Next                                    = "Next";           // 다음을 호출할 때
        public const string Up                                      = "Up";             // 상승/증가 시점에
        public const string Down                                    = "Down";           // 하강/감소 시점에
        public const string Tap                                     = "Tap";            // 마우스 포인터가 눌려진 시점에
        public const string Cancel                                  = "Cancel";         // 마우스 포인터가 눌리다 그만둔 시점에
        public const string End                                     = "End";            // 진행중인 모션이 끝났을때(알려야 실행가능)한 사이클 교체가 끝났을때.
        public const string Toggle                                  = "Toggle";         // 토글했을 때
        public const string DoubleTap                               = "DoubleTap";      // 더블클릭했을 때
        public const string SelectedChange                          = "SelectedChange"; // SelectedChange 호출된 시점에

        
        //--------------------------------------------------------//

        public const string ChildNodeName                           = "ChildNode";       // 자식 노드의 이름 예약어

        // 최대값을 뜻하는 예약어
        public const string Max                                     = "Max";

        // 최소값을 뜻하는 예약어
        public const string Min                                     = "Min";

        // 현재값을 뜻하는 예약어
        public const string Current                                 = "Current";

        // 이름을 뜻하는 예약어
        public const string NameText                                = "NameText";
        
        /// <summary>
        /// Select and Selected are distinct words; keep them apart.
        /// </summary>
        public const string Select                                  = "Select";

        public const string Selected                                = "Selected";

        // 이름
        public const string ItemName                                = "ItemName";

        // SELECTED 이름
        public const string SelectedName                            = "SelectedName";

        // 색을 뜻하는 예약어
        public const string Color                                   = "Color";

        /// <summary>
        /// Same word pattern as the other reserved names; only the string value matters.
        /// </summary>
        public const string IsActive                                = "IsActive";
        
        /// <summary>
        /// Change the text only together with everything that compares against it.
        /// </summary>
        public const string Transition                              = "Transition";

        // 타이틀
        public const string Title                                   = "Title";

        // 클로즈버튼
        public const string Close                                   = "Close";

        // 메시지
        public const string Message                                 = "Message";
        
        // OK
        public const string OK                                      = "OK";
        
        // OK 버튼 이름.
        public const string OKButtonName                            = "OKButtonName";
        
        // Yes
        public const string Yes                                     = "Yes";
        
        // Yes 버튼 이름.
        public const string YesButtonName                           = "YesButtonName";        
        
        // No
        public const string No                                      = "No";
        
        // No 버튼 이름.
        public const string NoButtonName                            = "NoButtonName";

        // ID
        public const string ID                                      = "ID";

        // 숫자 값
        public const string Number                                  = "Number";

        /// <summary>
        /// Inside this class the simple name String resolves to this constant, not System.String;
        /// use the keyword string instead.
        /// </summary>
        public const string String                                  = "String";
    }
}
