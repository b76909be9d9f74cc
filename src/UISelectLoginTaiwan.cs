/*
 * Login-selection screen script exposing On8867, OnFacebook and OnGuest as public handlers
 * alongside the StateEventScript state callbacks.
 */
using SharedEngine.States;

public class UISelectLoginTaiwan : StateEventScript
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
	
	public void On8867()
	{
		
	}	
	
	public void OnFacebook()
	{
		
	}	

    public void OnGuest()
    {
        
    }
}
