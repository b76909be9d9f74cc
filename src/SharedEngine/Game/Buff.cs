using UnityEngine;

using Shared;
using Shared.Data;
using SharedEngine.States;
using SharedEngine.Tables;
using SharedEngine.UI;
using SharedEngine.Game;

#if UNITY_EDITOR
using Debug = Shared.UnityDebug.Log;
#endif

namespace SharedEngine.Game
{
	// 버프 클래스
	public class Buff
	{
		public DataBinder DataBinder
		{
			get
			{
				if( null == m_dataBinder )
				{
					m_dataBinder = new DataBinder();
					m_dataBinder.Copy( m_property.DataBinder );
				}

				return m_dataBinder;
			}
		}

		public BuffProperty Property
		{
			get { return m_property; }
		}

		public BaseCharacter Caster
		{
			get { return m_caster; }
		}

		public BaseCharacter Subject
		{
			get { return m_subject; }
		}

		public int[] Parameters
		{
			get { return m_parameters; }
		}

		#region 내부 함수
		internal Buff( BaseCharacter caster, BaseCharacter subject, BuffProperty buffProperty, IBuffScript buffScript, int[] parameters )
		{
			Shared.UnityDebug.Log.Error(null != buffProperty, "(Buff.Contructor) buffProperty 값이 null입니다.");
			Shared.UnityDebug.Log.Error(null != buffScript,	"(Buff.Contructor) buffScript값이 null입니다..");
			Shared.UnityDebug.Log.Error(null != subject,	"(Buff.Contructor) subject값이 null입니다..");

			m_caster				= caster;
			m_subject				= subject;
			m_parameters			= parameters;

			// 프로퍼티 가져옴
			m_property				= buffProperty;
			m_script				= buffScript;

			// 스크립트에 정보 넣기
			m_script.Property		= m_property;
			m_script.Caster			= m_caster;
			m_script.Subject		= m_subject;
			m_script.Parameters		= parameters;

			m_lifeTime.Data			= m_script.GetLifeTime();
			m_repeatTime			= m_script.GetRepeatTime();
			if( 0.0f != m_repeatTime )
			{
				m_isRepeat			= true;
			}
		}

		internal bool IsExpired()
		{
			// 시간이 끝났는가?
			if( 0.0f != m_lifeTime.Data && m_leftTime.Data <= 0.0f )
			{
				return true;
			}

			// 이벤트 시간이 끝났는가?
			string propertyName = m_script.PropertyName;
			if( propertyName.Length != 0 && 0 == m_subject.DynamicProperty[ propertyName ] )
			{
				return true;
			}

			return false;
		}

		internal void Begin()
		{
			m_leftTime.Data					= m_lifeTime.Data;
			m_script.Begin();

			if (Property.effect.Length != 0 && Property.effect.Contains ("test")) {
				Effect effect = EffectPlayer.Play (Property.effect, m_subject.transform);
				UnityTextBox text = effect.GetComponent<UnityTextBox> ();
				text.Text = string.Format ("AddBuff : " + Property.name);
			}

			if (Property.effect.Length != 0)
			{
				m_buffFX = EffectPlayer.Play( Property.effect, Subject.transform );
			}
		}

		internal void Update()
		{
			m_leftTime.Data					-= Time.deltaTime;
			if( true == m_script.IsUpdate )
			{
				m_script.Update();
			}

			if( false == m_isRepeat )
			{
				return;
			}

			m_repeatTime					-= Time.deltaTime;
			if( 0.0f >= m_repeatTime )
			{
				m_repeatTime				= m_script.GetRepeatTime();
				m_script.Repeat();
			}
		}

		internal void End()
		{
			if( Property.effect.Length != 0 && Property.effect.Contains ("test") ) {
				Effect effect = EffectPlayer.Play( Property.effect, m_subject.transform );
				UnityTextBox text = effect.GetComponent<UnityTextBox>();
				text.Text = string.Format("EndBuff : " + Property.name);
			}

			m_script.End();

			if( null != m_buffFX ) m_buffFX.Stop();
		}

		public void Reset()
		{
			m_leftTime.Data				= m_lifeTime.Data;
			m_script.Reset();
		}
		#endregion 내부 함수


		private IBuffScript					m_script;

		// 데이터
		private BuffProperty				m_property;

		// 라이프 타임
		private DataSource<float>			m_lifeTime						= new DataSource<float>(0.0f);
		// 남은 시간.
		private DataSource<float>			m_leftTime						= new DataSource<float>(0.0f);
		// 반복 타임
		private float						m_repeatTime;

		// 주는 사람
		private BaseCharacter				m_caster;
		// 받는 사람
		private BaseCharacter				m_subject;

		
		// 꾸밈 데이터
		private DataSource<ImageCompositor>	m_buffIcon						= new DataSource<ImageCompositor>(null);
		
		private DataBinder					m_dataBinder;

		// 반복되는 정보인가?
		private bool						m_isRepeat						= false;

		// 파라미터
		private int[]						m_parameters;

		private Effect						m_buffFX;
	}
}
