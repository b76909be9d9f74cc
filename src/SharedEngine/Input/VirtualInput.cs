#region Header

using System;
using System.Collections.Generic;

using Shared.UnityDebug;
using SharedEngine.Tables;

using UnityEngine;

#endregion

namespace SharedEngine.Input
{
	/// <summary>
	/// Signal를 구현한 클래스
	/// </summary>
	[Serializable]
	public class VirtualSignal
	{
		public VirtualSignal()
		{
			Reset();
		}

		public SignalState CurrentState { get { return currentState; } set { currentState = value; } }
		public float CurrentValue { get { return currentValue; } set { currentValue = value; } }

		public bool isVolatile = false;	// 가끔 쓰는 값(게속심플링 하지 않음)

		private float continuousTime = 0.0f;	// 유지된 시간
		public float ContinousTime { get { return continuousTime; } }

		/// <summary>
		/// 지속 시간에 입력된 시간에 발생시켜야할 Signal
		/// </summary>
		public List<VirtualSignalTimeState> continousTimeEvent = new List<VirtualSignalTimeState>();

		private SignalState currentState = SignalState.UnActive;
		private float currentValue = 0.0f;

		private SignalState previousState = SignalState.UnActive;
		private float previousValue = 0.0f;

		public bool IsUpdated
		{
			get
			{
				// Reading this property has side effects. Each read adds a frame's delta time and
				// can consume an event, so read it once per signal per frame.
				continuousTime += Time.deltaTime;

				// Takes the last unconsumed entry in list order whose time has passed. It marks
				// that entry consumed and snaps the hold time to it. For example, with an entry at
				// 0.5 and a hold that reaches 0.52, the reported ContinousTime is 0.5.
				int timeEventIndex = continousTimeEvent.FindLastIndex(rhs => rhs.eventTime < continuousTime && !rhs.isConsumed);
				if (-1 != timeEventIndex)
				{
					continousTimeEvent[timeEventIndex].isConsumed = true;
					continuousTime = continousTimeEvent[timeEventIndex].eventTime;
					return true;
				}
				else
				{
					// Any change of state or value restarts the hold timer and re-arms every time
					// event.
					if (previousState != currentState || previousValue != currentValue)
					{
						previousState = currentState;
						previousValue = currentValue;
						continuousTime = 0.0f;
						continousTimeEvent.ForEach(rhs => rhs.isConsumed = false);
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Previous state and value are cleared as well, so IsUpdated does not report the reset
		/// itself as a change. The hold time and the consumed flags are left as they are.
		/// </summary>
		public void Reset()
		{
			currentState = SignalState.UnActive;
			currentValue = 0.0f;
			previousState = SignalState.UnActive;
			previousValue = 0.0f;
		}
	}

	/// <summary>
	/// 가상 입력 기기
	/// </summary>
	public class VirtualInput
	{
		/// <summary>
		/// 가상 입력 신호
		/// </summary>
		public static VirtualSignal[] virtualSignals = new VirtualSignal[]
		{
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(), new VirtualSignal(),
			new VirtualSignal(), new VirtualSignal(),
		};

		/// <summary>
		/// 가상 시그널 얻기
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		static public VirtualSignal GetSignal(SignalCode code)
		{
			if ((int)SignalCode.Count == (int)code)
			{
				Log.Warning("Invalid Signal Code..!");
			}

			// Indexed directly by the enum value. The shared array holds 32 entries.
			return virtualSignals[(int)code];
		}

		/// <summary>
		/// 시그널 상태를 설정
		/// </summary>
		/// <param name="code"></param>
		/// <param name="state"></param>
		static public void SetSignalState(SignalCode code, SignalState state)
		{
			if ((int)SignalCode.Count == (int)code)
			{
				Log.Warning("Invalid Signal Code..!");
			}

			VirtualSignal vs = virtualSignals[(int)code];
			vs.CurrentState = state;
		}

		/// <summary>
		/// 시그널 값을 설정
		/// </summary>
		/// <param name="code"></param>
		/// <param name="value"></param>
		static public void SetSignalValue(SignalCode code, float value)
		{
			if ((int)SignalCode.Count == (int)code)
			{
				Log.Warning("Invalid Signal Code..!");
			}

			VirtualSignal vs = virtualSignals[(int)code];
			vs.CurrentValue = value;
		}

		/// <summary>
		/// 시그널을 초기화
		/// </summary>
		/// <param name="code"></param>
		static public void ResetSignal(SignalCode code)
		{
			if ((int)SignalCode.Count == (int)code)
			{
				Log.Warning("Invalid Signal Code..!");
			}

			VirtualSignal vs = virtualSignals[(int)code];
			vs.Reset();
		}
	}

	/// <summary>
	/// 외부 입력 기기(가상 키보드, tcp)
	/// </summary>
	[AddComponentMenu("CalsaNex/Input/VirtualInput")]
	public sealed class VirtualInputDevice : InputDevice
	{
		/// <summary>
		/// 가상 입력 수신자
		/// </summary>
		public static VirtualInputReceiver Receiver { get; set; }

		/// <summary>
		/// 사용할 가상 입력
		/// </summary>
		public List<SignalCode> m_signalCodesToUse = new List<SignalCode>();

		/// <summary>
		/// 가상 입력 신호
		/// </summary>
		public VirtualSignal[] m_virtualSignals = VirtualInput.virtualSignals;

		/// <summary>
		/// 가상 입력 복합 커멘드 초기화 시간 (해당 시간동안 한번도 입력되지 않을시 공백으로 처리한다.)
		/// </summary>
		public float m_resetVirtualInputRecordTime = 1.0f;

		/// <summary>
		/// 가상 입력 신호 기록
		/// </summary>
		public List<SignalCode> m_virtualInputRecord = new List<SignalCode>();

		/// <summary>
		/// 최종 입력 시간
		/// </summary>
		private float m_lastInputTime = 0.0f;

		/// <summary>
		/// 가상 입력 신호
		/// </summary>
		private VirtualInputDevice()
			: base(InputDeviceType.Virtual)
		{
		}
		/// <summary>
		/// This is the static array shared by every device, so all devices read and write the same
		/// signal objects.
		/// </summary>
		public VirtualSignal[] VirtualSignals { get { return m_virtualSignals; } }

		public void Update()
		{
			foreach (SignalCode code in m_signalCodesToUse)
			{
				VirtualSignal signal = VirtualInput.GetSignal(code);
				SignalState state = signal.CurrentState;
				// Volatile signals are sent once when Active and then reset. They carry a hold
				// time of 0, so they always go through the combo check.
				if (signal.isVolatile)
				{
					if (SignalState.Active == state)
					{
						Notify(code, signal.CurrentState, signal.CurrentValue, 0.0f);
						signal.Reset();
					}
				}
				else
				{
					// If a code appears twice in m_signalCodesToUse, its hold time advances twice
					// per frame.
					if (signal.IsUpdated)
					{
						Notify(code, signal.CurrentState, signal.CurrentValue, signal.ContinousTime);
					}
				}
			}
		}

		/// <summary>
		/// 동일한 복합 커멘드가 존재하는지 체크합니다.
		/// </summary>
		/// <returns></returns>
		private bool IsExistCompositeCommand(SignalCode[] signalCodes)
		{
			// Searches backward from the second-to-last entry for the latest occurrence of the
			// command's first code, then compares forward. For example, record [A,B] with command
			// [A,B] starts at index 0 and matches. The command must have at least one code.
			int targetCommandIndex = m_virtualInputRecord.FindLastIndex(m_virtualInputRecord.Count - 2, rhs => rhs == signalCodes[0]);
			if (-1 == targetCommandIndex)
			{ 
				return false;
			}

			for(int i = 0; i < signalCodes.Length; ++i)
			{
				// The record ends before the command does, so this is only a partial match.
				if (m_virtualInputRecord.Count <= targetCommandIndex + i)
				{
					return false;
				}

				SignalCode definition = signalCodes[i];
				SignalCode current = m_virtualInputRecord[targetCommandIndex + i];
				if (definition != current)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 복합 커멘드
		/// </summary>
		/// <param name="code"></param>
		/// <param name="state"></param>
		/// <param name="signalValue"></param>
		/// <returns></returns>
		private bool ProcessCompositeCommand(SignalCode code, SignalState state, float signalValue)
		{
			if (SignalState.Active == state)
			{
				// A gap of at least m_resetVirtualInputRecordTime starts a new record. With the
				// default of 1.0, inputs at 2.0s and 3.2s are 1.2 apart, so the record restarts
				// holding only the second code.
				float inputInterval = Time.time - m_lastInputTime;
				if (m_resetVirtualInputRecordTime <= inputInterval)
				{
					m_virtualInputRecord.Clear();
				}

				m_lastInputTime = Time.time;

				// 신호 입력
				m_virtualInputRecord.Add(code);

				// A combo needs at least two recorded inputs.
				if (m_virtualInputRecord.Count < 2)
				{
					return false;
				}

				// 생성된 복합 커맨드 체크
				foreach (VirtualCommandProperty compositeCommand in VirtualCommandTable.Properties) 
				{
					if (IsExistCompositeCommand(compositeCommand.signalCodes))
					{
						// The first matching command in table order wins. Its event signal is only
						// set Active here; it reaches the receiver through a later Update, if that
						// code is in m_signalCodesToUse. Clearing the record keeps these inputs
						// from feeding another combo.
						VirtualInput.virtualSignals[(int)compositeCommand.signalEvent].CurrentState = SignalState.Active;
						m_virtualInputRecord.Clear();
						return true;
					}
				}
			}

			return false;
		}

		private void Notify(SignalCode code, SignalState state, float signalValue, float continousTime)
		{
			// Only fresh changes and volatile signals have a hold time of 0. Hold-time events
			// never feed the combo record, and non-Active states are ignored inside.
			if (0.0f == continousTime)	// 복합 커맨드 체크
			{
				// The combo check runs before the receiver is called, so a triggered combo is not
				// delivered in this same call.
				ProcessCompositeCommand(code, state, signalValue);
			}

			if (null != Receiver)
			{
				Receiver(code, state, signalValue, continousTime);
			}
		}
	}
}
