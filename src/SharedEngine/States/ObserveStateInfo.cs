using UnityEngine;


namespace SharedEngine.States
{
	/// <summary>
	/// 진입한 State 이름 및 Phase 정보.
	/// </summary>
	[System.Serializable]
	public sealed class ObserveStateInfo
	{
		public string	name;
		public string	stateName;
		public StatePhase phase;
	
		/// <summary>
		/// Compares all three fields by value; a null argument throws rather than returning false.
		/// </summary>
		public bool IsEquals(ObserveStateInfo lhs)
		{
			
			if( this.name != lhs.name || this.stateName !=lhs.stateName || this.phase != lhs.phase)
			{
				return false;
			}
			
			return true;
		}

		public override string ToString()
		{			
			return string.Format("Name : {0} StateName : {1} Phase : {2}", name, stateName, phase);
		}
	}
}
