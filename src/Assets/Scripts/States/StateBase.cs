/*
 * Base of the states StateManager switches between. OnActivate and OnDeactivate switch the state's
 * object tree on and off. OnUpdate, run each frame by StateManager, waits removeUIafterSeconds
 * after activation, then removes the previous state's UI, enables this state's input and sends
 * lateDeath to the previous state.
 */
using System;
using UnityEngine;

[Serializable]
public class StateBase : MonoBehaviour
{
	public virtual void OnActivate( object param )
	{
		// Zero or a negative delay becomes one second.
		if ( ! (removeUIafterSeconds > 0) )
		{
			removeUIafterSeconds = 1;
		}
        
		isActive = true;
		
		lastStateUIremoved = false;
		
		gameObject.SetActiveRecursively( true );
	}
	
	public virtual void OnDeactivate(  )
	{
		isActive = false;
        
	    gameObject.SetActiveRecursively( false );
		
		// The root is switched back on after its children are switched off.
		gameObject.active = true;
	}
	
	public virtual void OnUpdate(  )
	{
		timer += Time.deltaTime;
		
		if ( ! lastStateUIremoved )
		{
			// The first update after activation restarts the timer, so the delay counts from then.
			if ( !timerReset )
			{
				timerReset = true; 
			
				timer = 0;
			}
		
			if ( timer > removeUIafterSeconds )
			{
				StateManager.instance.removeLastUI();
				
				lastStateUIremoved = true;
				
				((StateUI)gameObject.GetComponent( typeof(StateUI) )).enableInput();
				
				StateManager.instance.sendMessageTolast( "lateDeath" );
			}
		}
		else
		{
			timerReset = false;
		}
	}
	
	public StateBase()
	{
	}
	
	public bool isActive;
	
	public float removeUIafterSeconds;
	
	private bool lastStateUIremoved;
	
	private float timer;
	
	private bool timerReset;
}
