/*
 * Checks both helpers in Interpolations against worked values.
 */
using Xunit;

public class InterpolationsTests
{
	[Fact]
	public void Ease_out_quart_and_the_ease_out_curve_start_fast_and_end_flat_at_the_target()
	{
		// Halfway through, 1 - 0.5^4 = 0.9375 of the change 8 is added to 2; past the end the
		// value stays at 2 + 8.
		Assert.Equal(2 + 0.9375f * 8, Interpolations.EaseOutQuart(2, 8, 1, 2), 4);
		Assert.Equal(10, Interpolations.EaseOutQuart(2, 8, 5, 2), 4);
		UnityEngine.Keyframe[] keys = Interpolations.EaseOutCurve(1, 0, 3, 10).keys;
		Assert.Equal(new[] { 1f, 0f, 10f }, new[] { keys[0].time, keys[0].value, keys[0].outTangent });
		Assert.Equal(new[] { 3f, 10f, 0f }, new[] { keys[1].time, keys[1].value, keys[1].inTangent });
	}
}
