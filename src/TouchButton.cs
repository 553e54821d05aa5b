/*
 * Base component with four touch callbacks that do nothing until a subclass overrides them.
 */
using UnityEngine;

public class TouchButton : MonoBehaviour {

	public virtual void TouchBegin ()
	{

	}

	public virtual void TouchMove (Vector2 d)
	{

	}

	public virtual void TouchStationary ()
	{

	}
	
	public virtual void TouchEnd ()
	{

	}
}
