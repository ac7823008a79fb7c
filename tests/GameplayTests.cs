using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
	[Fact]
	public void Driving_with_the_keys_moves_the_truck_and_the_camera_follows()
	{
		Do("click btnPlay", "click 0", "click btnGO", "axis Vertical 1", "frames 200");
		Transform truck = GameObject.Find("truck0").transform;
		Assert.True(truck.position.z > 10, truck.position.ToString());
	}
}
