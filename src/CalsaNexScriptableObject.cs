/*
 * Base for ScriptableObject assets that subclasses set up through a variadic Initialize call.
 */
using UnityEngine;

public abstract class CalsaNexScriptableObject : ScriptableObject
{
    public abstract void Initialize(params object[] parameters);
}
