using UnityEngine;

public delegate void ObserverColliderTouchEventHandler(ObserverTouch source);

public class ObserverTouch
{
	public Collider TouchCollider;
	
	public ObserverTouch(Collider touchCollider)
	{
		TouchCollider = touchCollider;
	}
}

/// <summary>
/// A button: raises TouchDown and TouchUp when the pointer goes down and up on its collider.
/// </summary>
public class ObserverCollider : MonoBehaviour
{
	public event ObserverColliderTouchEventHandler TouchDown;
	public event ObserverColliderTouchEventHandler TouchUp;
	
	void OnMouseDown()
	{
		if(TouchDown != null)
			TouchDown(new ObserverTouch(GetComponent<Collider>()));
	}
	
	void OnMouseUp()
	{
		if(TouchUp != null)
			TouchUp(new ObserverTouch(GetComponent<Collider>()));
	}
}
