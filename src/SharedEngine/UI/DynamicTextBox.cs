using UnityEngine;

namespace SharedEngine.UI
{
	/// <summary>
	/// Text box whose text is set from code at run time, such as damage numbers, counters and
	/// timers: a UnityTextBox under the name the screens look it up by.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class DynamicTextBox : UnityTextBox
	{
	}
}
