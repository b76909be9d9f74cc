/*
 * A UI button that gates its main callback and its virtual input signal behind a cooldown read
 * from a bound DataBinder, and shows the remaining time as text and as a shader cutoff. Assigning
 * DataBinder drops the previous binding. It then observes a nested binder stored under this
 * element's name, or uses the binder itself, and SetItemData pushes that data to the children,
 * reads "CoolTime" and observes "LeftCoolTime". Down and Tap messages set state transitions and,
 * depending on m_invokeType, call Invoke. DragEnd sets "Cancel".
 */
using SharedEngine.Input;
using Shared.Data;
using SharedEngine.States;
using UnityEngine;


namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public sealed class CoolTimeButton : UIElement
    {
        /// <summary>
        /// 버튼 액션의 실행 시점
        /// Down : 버튼을 누를때
        /// Tap : 버튼을 모두 클릭했을때
        /// </summary>
        public enum InvokeType
        {
            Down,
            Tap,
        }

        /// <summary>
        /// true : 진행방향으로 채워짐
        /// false : 감소방향으로 채워짐
        /// </summary>
        public bool m_isInverse;

        /// <summary>
        /// 최대 쿨 타입 
        /// </summary>
        public float m_coolTime;

        /// <summary>
        /// 버튼 액션의 실행 시점 InvokeType 기본값 Tap
        /// </summary>
        public InvokeType m_invokeType = InvokeType.Tap;

        /// <summary>
        /// 남은 쿨타임을 표기할 텍스트
        /// </summary>
        public UnityTextBox m_coolTimeText;

        /// <summary>
        /// 쿨타임을 표한할 이미지
        /// </summary>
        public ImageBox m_coolDownImage;

        /// <summary>
        /// Main action, called only when the cooldown has run out; it receives the nested item data
        /// or, without one, the whole binder.
        /// </summary>
        private ButtonCallback m_btnCallback;

        //쿨다운이랑 상관없이 버튼이 클릭됐을때 호출될 이벤트
        private ButtonCallback m_alwaysBtnCallback;

        /// <summary>
        /// 쿨다운 재생 후 클릭시 요청할 주입키
        /// </summary>
        public SignalCode m_signalCode = SignalCode.Count;

        /// <summary>
        /// Nested binder found under this element's name; null when the bound binder has none.
        /// </summary>
        private DataDelegator<DataBinder> m_itemData;

        /// <summary>
        /// Observed remaining cooldown; while null, Invoke never fires the main callback or the
        /// signal.
        /// </summary>
        private DataDelegator<float> m_leftCoolTime;

        /// <summary>
        /// 데이터가 컨테이너인 경우 컨테이너에 이벤트를 등록한다.
        /// </summary>
        public override DataBinder DataBinder
        {
            set
            {
                // Reassigning the same binder is a no-op, so observers are not removed and added
                // again.
                if (m_dataBinder == value) { return; }

                ReleaseDataBinder();

                // Assigning null only releases the old binding and leaves the button unbound.
                if (null == value) { return; }

                m_dataBinder = value;

                m_itemData = value.GetDelegator<DataBinder>(name);

                if (null != m_itemData)
                {
                    // Further changes to the nested binder re-run SetItemData, which rebinds the
                    // children and the cooldown.
                    m_itemData.AddObserver(SetItemData, true);
                }
                else
                {
                    // With no nested binder, the assigned binder itself acts as the item data.
                    SetItemData(m_dataBinder);
                }
            }
        }

        /// <summary>
        /// 쿨타임 이미지 설정
        /// </summary>
        public ImageBox CoolTimeImage
        {
            set
            {
                m_coolDownImage = value;
                AddChild(m_coolDownImage);
            }
        }

        /// <summary>
        /// 쿨타임 텍스트 설정
        /// </summary>
        public UnityTextBox CoolTimeText
        {
            set
            {
                m_coolTimeText = value;
                AddChild(m_coolTimeText);
            }
        }

        /// <summary>
        /// Btn 콜백
        /// </summary>
        public ButtonCallback ButtonCallback
        {
            get
            {
                return m_btnCallback;
            }
            set
            {
                m_btnCallback = value;
            }
        }

        public ButtonCallback ButtonCallbackAlways
        {
            get
            {
                return m_alwaysBtnCallback;
            }
            set
            {
                m_alwaysBtnCallback = value;
            }
        }

        internal override void ReleaseDataBinder()
        {
            if (null != m_itemData)
            {
                m_itemData.RemoveObserver(SetItemData);
                m_itemData = null;
            }

            if (null != m_leftCoolTime)
            {
                m_leftCoolTime.RemoveObserver(SetLeftCoolTime);
                m_leftCoolTime = null;
            }

            // Resets the cooldown so an unbound button shows empty cooldown text.
            m_coolTime = 0.0f;
            SetLeftCoolTime(0.0f);

            m_dataBinder = null;
        }

        internal override void OnPostAwake()
        {

        }

        internal override void OnPostStart()
        {
            // Draws the idle display (empty text) before any cooldown value arrives.
            UpdateCoolTimeImage(0.0f);
        }

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

        internal override void OnLateUpdate()
        {
            ExecuteClip();
            // ExecuteClip runs once, and then the component turns itself off until something
            // enables it again.
            enabled = false;
        }

        internal override void OnProcessMessage(Message message)
        {
            switch(message.Type)
            {
                case MessageType.Down:
                    // The message is consumed before base processing, and base.OnProcessMessage
                    // below still receives it.
                    message.Consume();
                    StateManager.SetTransition("Down");

                    // Compares the enum values as ints, which gives the same result as comparing
                    // the enums.
                    if((int) m_invokeType == (int) InvokeType.Down)
                    {
                        Invoke();
                    }
                    break;

                //터치 -> 클릭 이벤트
                case MessageType.Tap:
                    message.Consume();
                    StateManager.SetTransition("Tap");

                    if(m_invokeType == InvokeType.Tap)
                    {
                        Invoke();
                    }
                    break;

                case MessageType.DragEnd:
                    message.Consume();
                    StateManager.SetTransition("Cancel");
                    break;
            }

            base.OnProcessMessage(message);
        }

        private bool SetItemData(DataBinder dataBinder)
        {
            SetDataBinderOfChildren(dataBinder);

            // Stops listening to the previous LeftCoolTime before rebinding, so updates from old
            // data no longer move this button's display.
            if (null != m_leftCoolTime)
            {
                m_leftCoolTime.RemoveObserver(SetLeftCoolTime);
                m_leftCoolTime = null;
            }

            if (null != dataBinder)
            {
                // CoolTime is read once and is not observed, and it falls back to 1 second when
                // the key is absent.
                if(dataBinder.IsContains("CoolTime"))
                {
                    DataDelegator<float> _coolTime = dataBinder.GetDelegator<float>("CoolTime");
                    m_coolTime = _coolTime.GetData();
                }
                else
                {
                    m_coolTime = 1.0f;
                }
                
                if (dataBinder.IsContains("LeftCoolTime"))
                {
                    m_leftCoolTime = dataBinder.GetDelegator<float>("LeftCoolTime");
                    m_leftCoolTime.AddObserver(SetLeftCoolTime, true);
                }
            }
            return true;
        }

        /// <summary>
        /// 남은 쿨시간을 설정
        /// </summary>
        /// <param name="coolTime"></param>
        /// <returns></returns>
        private bool SetLeftCoolTime(float coolTime)
        {
            UpdateCoolTimeImage(coolTime);

            return true;
        }

        private void UpdateCoolTimeImage(float leftCoolTime)
        {
            if (null != m_coolTimeText)
            {
                // Text by remaining time: 0 or less gives empty, 3.4 gives "3.4" (one decimal
                // below 10), and 12.6 gives "13".
                if (0.0f >= leftCoolTime)
                {
                    m_coolTimeText.Text = string.Empty;
                }
                else if(10.0f > leftCoolTime)
                {
                    m_coolTimeText.Text = string.Format("{0:0.0}", leftCoolTime);
                }
                else
                {
                    m_coolTimeText.Text = string.Format("{0:0}", leftCoolTime);
                }
            }

            if (null != m_coolDownImage)
            {
                // Example: m_coolTime 10 and 4 seconds left give 1 - 0.4 = 0.6, or 0.4 when
                // inverse. A negative left time would exceed 1 and is capped at 1.
                float _cutOff = Mathf.Min(1.0f, 1.0f - (leftCoolTime / m_coolTime));

                if (m_isInverse)
                {
                    _cutOff = 1.0f - _cutOff;
                }
                 
                m_coolDownImage.renderer.material.SetFloat("_CutOff", _cutOff);
            }
        }

        private void Invoke()
        {
            if (null != m_alwaysBtnCallback)
            {
                m_alwaysBtnCallback(this, null);

            }

            // The always-callback has already fired. Past this point, a missing LeftCoolTime or
            // one still above zero blocks the action.
            if (null == m_leftCoolTime || 0.0f < m_leftCoolTime.GetData())
            {
                return;
            }

            if (null != m_btnCallback)
            {
                m_btnCallback(this, null == m_itemData ? m_dataBinder : m_itemData.GetData());
            }

            if (SignalCode.Count != m_signalCode)
            {
                // SignalCode.Count serves as "no signal"; any other code is used as the index into
                // virtualSignals.
                VirtualInput.virtualSignals[(byte)m_signalCode].CurrentState = SignalState.Active;
            }
        }

        private void SetDataBinderOfChildren(DataBinder dataBinder)
        {
            foreach (UIElement _element in m_children)
            {
                // Every child gets the same binder, including the cooldown image and text if
                // AddChild placed them in m_children.
                _element.DataBinder = dataBinder;
            }
        }
    }
}
