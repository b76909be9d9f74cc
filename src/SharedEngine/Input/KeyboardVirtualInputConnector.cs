using UnityEngine;


namespace SharedEngine.Input
{
    /// <summary>
    /// 버튼이 눌림 -> 시그널 전송 if 특정키가 눌려있는 상태
    /// </summary>
    [System.Serializable]
    public class KeyboardVirtualInputConnector
    {
        public KeyCode modifier;
        public KeyCode keyCode;
        public SignalCode signalCode;

    }
}
