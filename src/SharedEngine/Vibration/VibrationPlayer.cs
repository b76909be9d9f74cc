/*
 * Lazily created singleton that triggers the device's handheld vibration; SetEnable(false) turns
 * Vibrate into a no-op.
 */
using UnityEngine;


namespace SharedEngine.Vibration {
	public sealed class VibrationPlayer {
		public static VibrationPlayer s_vibrationPlayer = null;
		public static VibrationPlayer Instance {
			get{
				if( null == s_vibrationPlayer ) {
					s_vibrationPlayer = new VibrationPlayer();
				}

				return s_vibrationPlayer;
			}
		}

		bool m_isEnable = true;

		/// <summary>
		/// Private, so Instance is the only way to get one.
		/// </summary>
		private VibrationPlayer(){ }

		public void SetEnable( bool isEnable ) {
			m_isEnable = isEnable;
		}

		public void Vibrate() {
			if( false == m_isEnable ) {
				return;
			}

			Handheld.Vibrate();
		}
	}
}
