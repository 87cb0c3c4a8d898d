using System;
using UnityEngine;

// A method handed to PrankList / Prank3DList where UnityScript passed a function as a Boo callable:
// Call(args) calls it with the arguments in order.
public class CallableAction : Boo.Lang.ICallable
{
	private Action<int, string> action;
	private Action<int, string, Rect> paint;

	public CallableAction(Action<int, string> action)
	{
		this.action = action;
	}

	public CallableAction(Action<int, string, Rect> paint)
	{
		this.paint = paint;
	}

	public virtual object Call(object[] args)
	{
		// Only the delegate given to the constructor is set. The paint form reads three arguments
		// and the other reads two, so args must hold that many.
		if (paint != null)
			paint((int)args[0], (string)args[1], (Rect)args[2]);
		else
			action((int)args[0], (string)args[1]);
		return null;
	}
}
