using UnityEngine;

namespace SharedEngine.Input
{
    /// <summary>
    /// Binds a key, with an optional modifier, to methods on target, called by name on down, up and
    /// pressed.
    /// </summary>
    [System.Serializable]
    public class KeyCallback
    {
        //토글 시킨 후에 base 키가 눌려진 상태면 무시됩니다.
        //예를 들어, 쉬프트키를 그냥 누르게되면 아무런 일도 발생하지 않음.
        public KeyCode modifier;

        public KeyCode keyCode;
        public Component target;

        public string downFuncName;
        public string upFuncName;
        public string pressedFuncName;

        /// <summary>
        /// Runtime button state kept out of the inspector.
        /// </summary>
        [HideInInspector]
        public ButtonState btnState;
    }
}
