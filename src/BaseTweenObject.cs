/*
 * Serializable holder of a tween kind: position, rotation or alpha.
 */
using System;

public enum TweenType
{
	TweenPosition,
	TweenRotation,
	TweenAlpha
}

[Serializable]
public class BaseTweenObject
{
	public TweenType tweenType;
}
