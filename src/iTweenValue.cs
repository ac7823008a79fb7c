/*
 * Serializable tween holders for position, rotation and alpha. Each one stores a private start
 * value behind a property and a public target tweenValue: Vector3 for position and rotation, float
 * for alpha.
 */
using UnityEngine;
using System;

[Serializable]
public class TweenPositionObject:BaseTweenObject{

	private Vector3 _startValue;
	public Vector3 tweenValue;
	
	public TweenPositionObject()
	{
		// Each constructor tags its instance through the inherited tweenType field.
		tweenType = TweenType.TweenPosition;
	}

	public Vector3 startValue{
		get{
			return _startValue;
		}
		set{
			_startValue = value;
		}
	}

}

[Serializable]
public class TweenRotationObject:BaseTweenObject{
	
	private Vector3 _startValue;
	public Vector3 tweenValue;
	
	public TweenRotationObject()
	{
		tweenType = TweenType.TweenRotation;
	}
	
	public Vector3 startValue{
		get{
			return _startValue;
		}
		set{
			_startValue = value;
		}
	}

}

[Serializable]
public class TweenAlphaObject:BaseTweenObject{
	
	private float _startValue;
	public float tweenValue;
	
	public TweenAlphaObject()
	{
		tweenType = TweenType.TweenAlpha;
	}
	
	public float startValue{
		get{
			return _startValue;
		}
		set{
			_startValue = value;
		}
	}
	
}
