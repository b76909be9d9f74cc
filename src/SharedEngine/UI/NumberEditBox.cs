/*
 * Lets the user type a number for a bound data value. A Tap opens the on-screen number pad and
 * turns the component on. Update polls the keyboard until it is done, cleans and clamps the input,
 * and writes it back through the data delegator. SetNumberText, registered as that delegator's
 * observer, shows values in the text box. OnLateUpdate turns the component off again whenever no
 * keyboard is open.
 */
using UnityEngine;
using System.Text.RegularExpressions;

namespace SharedEngine.UI
{
[RequireComponent(typeof(TouchableUI))]
[AddComponentMenu("")]
public sealed class NumberEditBox : UIElement
{
    public int m_maxLength = 8; // Text 가 길어질 길이제한. m_maxNumber 에 대한 자리수를 넘지 않도록 적절히 설정할 것
    public int m_maxNumber = 8;
    public int m_minNumber = 0;
    public DynamicTextBox m_textBox;
    
    TouchScreenKeyboard m_keyboard;
    Shared.Data.DataDelegator<int> m_editTextDelegate;

    public DynamicTextBox TextBox { set { m_textBox = value; } }

    // Message 전달 때문에 예외처리한 코드.
    public override Shared.Data.DataBinder DataBinder 
    {
        set 
        {
            // Assigning the binder already in use does nothing, so the observer is not removed and
            // added again.
            if (m_dataBinder == value) return;
            
            // Unbind 부터 진행.
            ReleaseDataBinder();
            
            // The old binder is released before this check, so assigning null only unbinds.
            if (null == value) return;
            
            m_dataBinder = value;
            
            // The edited value is looked up under the GameObject name; if none is found, no
            // observer is added.
            m_editTextDelegate = m_dataBinder.GetDelegator<int>(name); 
            
            // Min값과 Max 값을 DataBinder 에서 가져온다.
            Shared.Data.DataDelegator<int> numberMinDelegator = m_dataBinder.GetDelegator<int>(name + ReservedWord.Min);
            // Limits are read once here, and later changes to these values are not seen by this
            // component.
            if (null != numberMinDelegator) {
                m_minNumber = numberMinDelegator.GetData();
            }
            
            Shared.Data.DataDelegator<int> numberMaxDelegator = m_dataBinder.GetDelegator<int>(name + ReservedWord.Max);
            if (null != numberMaxDelegator) {
                m_maxNumber = numberMaxDelegator.GetData();
            }
            
            if (null != m_editTextDelegate) {
                m_editTextDelegate.AddObserver(SetNumberText, true);
            }
        } 
    }

    // override UIElement.
    internal override void OnNotifyState(SharedEngine.States.ObserveStateInfo observedStateInfo)
    {
    }

    // override UIElement.
    internal override void ReleaseDataBinder()
    {
        if (null != m_editTextDelegate) {
            m_editTextDelegate.RemoveObserver(SetNumberText);
            m_editTextDelegate = null;
        }
        
        m_dataBinder = null;
    }

    // override UIElement.
    internal sealed override void OnPostAwake()
    {
    }

    // override UIElement.
    internal sealed override void OnPostStart()
    {
        // The text starts at the minimum, so m_textBox must be assigned before Start.
        m_textBox.Text = m_minNumber.ToString();
    }

    // override UIElement.
    sealed internal override void OnLateUpdate()
    {
        ExecuteClip();
        // The component turns itself off after clipping, unless a keyboard is still open and must be read in Update.
        if (null == m_keyboard) {
            enabled = false;
        }
    }

    // override UIElement.
    internal sealed override void OnProcessMessage(Message message)
    {
        MessageType messageType = message.Type;

        switch (messageType)
        {
        case MessageType.Tap:
            {
                OpenKeyboard();
                message.Consume();
            }
            break;
        }

        base.OnProcessMessage(message);
    }

    public void OpenKeyboard()
    {
        m_keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad, false, false, false);
        // Turning the component on lets Update poll the keyboard each frame until it reports done.
        enabled = true;
    }

    public bool SetNumberText(int number)
    {
        m_textBox.Text = number.ToString();
        return true;
    }

    /* MonoBehaviour.Update */
    public void Update()
    {
        if (null != m_keyboard && m_keyboard.done) {
            string inputText = m_keyboard.text;
            // The keyboard is dropped as soon as it is done, so the next LateUpdate turns the
            // component off.
            m_keyboard = null;

            if (inputText.Length == 0) return;

            // 숫자가 아닌 문자열 체크
            inputText = Regex.Replace(inputText, "[^0-9]", "");

            if (inputText.Length == 0) return;

            if (inputText.Length > m_maxLength) {
                // 자릿수가 넘어가는 경우, 넘어선 글자수는 무시.
                inputText = inputText.Substring(0, m_maxLength);
            }

            // 짤려진 문자열을 숫자로 변경.
            int number = Mathf.Clamp(int.Parse(inputText), m_minNumber, m_maxNumber);
            // Example with limits 0 to 8 and m_maxLength 3: input 1a2b345 becomes 12345, is cut to
            // 123, and is clamped to 8 before being written back.
            m_editTextDelegate.SetData(number, true);
        }
    }
}
}
