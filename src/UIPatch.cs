/*
 * Screen script whose Awake and all four state callbacks do nothing; it only fulfils
 * StateEventScript.
 */
using UnityEngine;

using SharedEngine.States;

public sealed class UIPatch : StateEventScript 
{
	public void Awake()
	{

	}

    public override void OnEnableUI()
    {
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }
}
