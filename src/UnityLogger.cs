using UnityEngine;
using Shared.UnityDebug;

/// <summary>
/// Sends the game's log to the engine console: errors and warnings at their own level, every
/// other kind as a plain line.
/// </summary>
public class UnityLogger
 : ILogger
{
	public void
	Error(string message)
	{
		Debug.LogError( message );
	}

	public void
	Warning(string message)
	{
		Debug.LogWarning( message );
	}

	public void
	Info(string message)
	{
		Debug.Log( message );
	}

	public void
	Always(string message)
	{
		Debug.Log( message );
	}

	public void
	Desc(string message)
	{
		Debug.Log( message );
	}

	/// <summary>
	/// Log calls this after every error; in the editor it pauses play so the failed check can be
	/// looked at.
	/// </summary>
	public void
	Break()
	{
		Debug.Break();
	}
};
