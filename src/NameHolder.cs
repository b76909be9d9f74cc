/*
 * Stores two serialized string lists; its Initialize override ignores its parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameHolder : CalsaNexScriptableObject {
	public List<string> dependencies = new List<string> () ;
	public List<string> names = new List<string>() ;



	public override void Initialize (params object[] parameters)
	{
	}
}
