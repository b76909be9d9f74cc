/*
 * StateEventScript whose four UI lifecycle hooks are all empty overrides, adding no behaviour
 * beyond its base class.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.States;
using Shared;
using Shared.Helper;
using SharedEngine.Game;

public class UISelectLoginChina : StateEventScript 
{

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
