/*
 * Easing helpers: a quartic ease-out value and a two-key AnimationCurve that starts steep and ends
 * flat.
 */
using UnityEngine;

public class Interpolations {
	public static float EaseOutQuart( float start, float distance, float elapsedTime, float duration ){
		elapsedTime = elapsedTime > duration ? 1.0f : elapsedTime / duration;
		// t runs from -1 to 0, so half time gives 1 - 0.0625, that is 94 percent of distance.
		elapsedTime--;
		return -distance * (elapsedTime * elapsedTime * elapsedTime * elapsedTime - 1f) + start;
	}
	
	public static AnimationCurve EaseOutCurve( float timeStart, float valueStart, float timeEnd, float valueEnd ){
		// The start slope is twice the average slope.
		var slopeStart = (valueEnd - valueStart) / ((timeEnd - timeStart) * 0.5f);
		var slopeEnd = 0.0f;
		var curve = new AnimationCurve(
			new Keyframe(timeStart, valueStart, 0, slopeStart),
			new Keyframe(timeEnd, valueEnd, slopeEnd, 0));
		return curve;
	}
}
