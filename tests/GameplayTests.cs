/*
 * Plays the game through Play's commands and checks driving, the chase camera, gold tyres,
 * clearing and failing a level, pausing, scoring, the on-screen controls and tilt steering. Most
 * tests begin with StartLevel, then feed axes, clicks, key presses and frames, and read the
 * truck's transform, text meshes, PlayerPrefs and the printed output. Where the time to reach a
 * state depends on the physics, a test runs FramesUntil a condition holds rather than a set number
 * of frames.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class GameplayTests : Play
{
	/// <summary>
	/// Looked up afresh on each read, so it finds the truck again after a restart or a change of
	/// level.
	/// </summary>
	Transform Truck { get { return GameObject.Find("truck0").transform; } }
	Car Car { get { return Find<Car>("truck0"); } }

	/// <summary>
	/// With a control given, the platform becomes Android and settings are opened to click that
	/// btnControls button ("1" clicks btnControls1) before level button 0 and btnGO.
	/// </summary>
	void StartLevel(string control = null)
	{
		if (control != null)
			Do("platform Android", "click btnSettings", "click btnControls" + control);
		Do("click btnPlay", "click 0", "click btnGO");
	}

	[Fact]
	public void The_keys_drive_and_steer_the_truck_and_the_camera_follows()
	{
		StartLevel();
		// Level button 0 is shown as Level1, one above its index.
		Assert.Equal("Level1", Find<TextMesh>("dispLevel").text);
		Do("axis Vertical 1", "frames 150");
		Assert.True(Truck.position.z > 3, Truck.position.ToString());
		Do("axis Horizontal 1", "frames 50");
		Assert.True(Truck.position.x > 0.5f, Truck.position.ToString());
		Vector3 camera = Camera.main.transform.position;
		// The camera must trail the truck by more than 4 along z and sit more than 2 above it.
		Assert.True(camera.z < Truck.position.z - 4 && camera.y > Truck.position.y + 2, camera + " " + Truck.position);
	}

	[Fact]
	public void The_camera_stays_behind_a_truck_that_stands_still()
	{
		StartLevel();
		// The truck is turned to face +x without moving, so a camera that stays behind it must end
		// more than 8 toward -x.
		Truck.rotation = Quaternion.Euler(0, 90, 0);
		Do("frames 100");
		Vector3 camera = Camera.main.transform.position;
		Assert.True(camera.x < Truck.position.x - 8, camera + " " + Truck.position);
	}

	[Fact]
	public void Gold_tyres_rotate_and_driving_through_one_counts_it()
	{
		StartLevel();
		Quaternion turned = Find<Transform>("goldtyre").rotation;
		Do("axis Vertical 1");
		// Driving straight ahead collects the first gold tyre; by then the tyre's rotation must
		// differ from the one read at the start.
		FramesUntil(() => Find<TextMesh>("dispTyre").text == "1");
		Assert.NotEqual(turned.y, Find<Transform>("goldtyre").rotation.y);
		Assert.True(Truck.position.z > 12, Truck.position.ToString());
		// One more frame lets the collected tyre leave the track, as Unity removes destroyed
		// objects at the end of a frame.
		Do("frames 1");
		// The ground, the finish line and the two tyres left.
		Assert.Equal(4, GameObject.Find("track0").transform.childCount);
	}

	[Fact]
	public void Reaching_the_finish_clears_the_level_saves_the_totals_and_opens_the_next()
	{
		StartLevel();
		Do("axis Vertical 1");
		// The totals are in PlayerPrefs as soon as the popup shows, and level1locked is "no",
		// which opens the second level.
		FramesUntil(() => Shown("popuplevelcleared"));
		Assert.Equal("Level Score\n1000", Find<TextMesh>("lblScore").text);
		Assert.Equal("Total Tyres\n23", Find<TextMesh>("lblTotalTyres").text);
		Assert.Equal(23, PlayerPrefs.GetInt("totaltyres"));
		Assert.Equal(1000, PlayerPrefs.GetInt("totalscore"));
		Assert.Equal("no", CommonFunctions.getGameDictionaryData("level1locked"));
		// Restart closes the popup and replays Level1, which clears again; Done then moves on to
		// Level2 with track1 shown.
		Do("click btnLCRestart");
		Assert.False(Shown("popuplevelcleared"));
		Assert.Equal("Level1", Find<TextMesh>("dispLevel").text);
		FramesUntil(() => Shown("popuplevelcleared"));
		Do("click btnLCDone");
		Assert.Equal("Level2", Find<TextMesh>("dispLevel").text);
		Assert.True(Shown("track1"));
	}

	[Fact]
	public void Clearing_the_last_level_replays_it_or_goes_on_to_the_first()
	{
		// Unlocking level 5 by the dictionary lets the second page, opened by btnNext, offer
		// button 5, shown as Level6.
		CommonFunctions.changeGameDictionary("level5locked", "no");
		Do("click btnPlay", "click btnNext", "click 5", "click btnGO");
		// Calling showLevelCleared directly needs no driving; restart keeps Level6, and Done wraps
		// round to Level1.
		Find<gameplay>("scriptObject").showLevelCleared();
		Do("click btnLCRestart");
		Assert.Equal("Level6", Find<TextMesh>("dispLevel").text);
		Find<gameplay>("scriptObject").showLevelCleared();
		Do("click btnLCDone");
		Assert.Equal("Level1", Find<TextMesh>("dispLevel").text);
	}

	[Fact]
	public void Falling_off_the_road_fails_the_level_and_its_popup_resets_or_leaves()
	{
		StartLevel();
		// Reversing takes the truck off the road until it falls below -5; the failed popup then
		// shows with time scale 0.
		Do("axis Vertical -1");
		FramesUntil(() => Shown("popuplevelfailed"));
		Assert.True(Truck.position.y < -5);
		Assert.Equal(0, Time.timeScale);
		// Each way out is tried in turn: reset replays and falls again, Levels goes to
		// levelselection, Home to the menu.
		Do("click btnLFReset");
		Assert.False(Shown("popuplevelfailed"));
		FramesUntil(() => Shown("popuplevelfailed"));
		Do("click btnLFLevels");
		Assert.Equal("levelselection", Engine.sceneName);
		Do("click 0", "click btnGO");
		FramesUntil(() => Shown("popuplevelfailed"));
		Do("click btnLFHome");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Fact]
	public void Pause_and_escape_stop_the_game_and_the_pause_popup_resumes_changes_controls_and_leaves()
	{
		// Scheme 3, the one the tilt test steers with, shows no steering buttons; switching to
		// scheme 1 brings btnLeft.
		StartLevel("3");
		Do("axis Vertical 1", "frames 100", "click btnPause");
		// While paused the truck must not move at all over 50 frames.
		Vector3 stopped = Truck.position;
		Do("frames 50");
		Assert.Equal(stopped, Truck.position);
		Assert.False(Shown("btnPause"));
		Do("click btnPauseBack");
		Assert.False(Shown("popupPause"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Shown("btnLeft"));
		Do("down btnAccelerate", "key Escape");
		Assert.True(Shown("btnPauseControls"));
		System.Threading.Thread.Sleep(1100);
		Do("click btnPauseControls", "click btnControls1");
		Assert.Equal("00:00", Find<TextMesh>("dispTime").text);
		Assert.False(Shown("popupControls"));
		Assert.True(Shown("btnLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameControl"));
		// btnReset puts the truck back near the start, under 1 along z.
		Do("click btnReset");
		Assert.True(Truck.position.z < 1);
		Do("click btnPause", "click btnPauseLevels");
		Assert.Equal("levelselection", Engine.sceneName);
		Do("click 0", "click btnGO", "click btnPause", "click btnPauseHome");
		Assert.Equal("menu", Engine.sceneName);
	}

	/// <summary>
	/// Score and tyres fall with each second past 20: the score by 150, then 100 and 100, then 400;
	/// the bonus tyres stay at a fiftieth of the score (1000/50 = 20, 850/50 = 17, 750/50 = 15) and
	/// drop to 0 from 23 seconds.
	/// </summary>
	[Theory]
	[InlineData(20, 1000, 20)]
	[InlineData(21, 850, 17)]
	[InlineData(22, 750, 15)]
	[InlineData(23, 650, 0)]
	[InlineData(24, 250, 0)]
	public void The_score_and_the_bonus_tyres_fall_by_time_past_the_level_time(int seconds, int score, int tyres)
	{
		StartLevel();
		gameplay game = Find<gameplay>("scriptObject");
		// The elapsed time is set by hand, so showLevelCleared scores as if the level had taken
		// that long.
		game.tsTotalTime = TimeSpan.FromSeconds(seconds);
		game.showLevelCleared();
		Assert.Equal("Level Score\n" + score, Find<TextMesh>("lblScore").text);
		Assert.Equal("Bonus Tyres\n" + tyres, Find<TextMesh>("lblTyres").text);
	}

	[Fact]
	public void On_android_a_cleared_level_reports_the_total_score_to_the_leaderboard()
	{
		StartLevel("1");
		Find<gameplay>("scriptObject").showLevelCleared();
		// Back on the menu, btnGameCenter reports the total of 1000 saved by the cleared level.
		Do("click btnLCDone", "click btnPause", "click btnPauseHome", "click btnGameCenter");
		Assert.Contains("Leaderboard totalscore: 1000", printed.ToString());
	}

	[Fact]
	public void The_steering_buttons_ramp_and_spring_back_and_the_pedals_drive_and_brake()
	{
		// Steering moves about 0.08 a frame: 10 frames give -0.8, and 5 frames to the right after
		// springing back give about 0.4. The motor climbs 0.02 a frame, so 25 frames give 0.5, and
		// drops to 0 the moment the pedal is let go.
		StartLevel("1");
		Do("down btnLeft", "frames 10");
		Assert.Equal(-0.8f, Car.steeringInput, 3);
		Do("frames 20");
		Assert.InRange(Car.steeringInput, -1.08f, -1f);
		Do("up btnLeft", "frames 30", "down btnRight", "frames 5");
		Assert.InRange(Car.steeringInput, 0.3f, 0.5f);
		Do("up btnRight", "down btnAccelerate", "frames 25");
		Assert.Equal(0.5f, Car.motorInput, 3);
		Do("frames 100");
		Assert.InRange(Car.motorInput, 1f, 1.02f);
		Assert.True(Truck.position.z > 1);
		Do("up btnAccelerate");
		Assert.Equal(0, Car.motorInput);
		Do("down btnBreak", "frames 100");
		Assert.InRange(Car.motorInput, -1.2f, -1.15f);
	}

	[Fact]
	public void A_driven_wheel_that_steps_before_its_car_leaves_the_motor_speed_finite()
	{
		StartLevel();
		// cars[1] is a car other than the player's; asking it for motor force must leave its
		// motorSpeed at exactly 0.
		Car idle = Find<gameplay>("scriptObject").cars[1].GetComponent<Car>();
		idle.AddForceOnMotor(0);
		Assert.Equal(0, idle.motorSpeed);
	}

	[Fact]
	public void Tilt_steers_within_half_a_g_and_keeps_the_last_steering_beyond()
	{
		StartLevel("3");
		// Steering is 2.5 times the sideways tilt: 0.4 gives 1, -0.2 gives -0.5 and 0.26 gives
		// 0.65; at 0.9, past half a g, the last value, 1, is kept.
		Do("tilt 0.4 -0.1 -0.9", "frames 1");
		Assert.Equal(1, Car.steeringInput, 3);
		Do("tilt 0.9 -0.1 -0.9", "frames 1");
		Assert.Equal(1, Car.steeringInput, 3);
		Do("tilt -0.2 -0.1 -0.9", "frames 1");
		Assert.Equal(-0.5f, Car.steeringInput, 3);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under German culture the comma is the decimal separator, which must not change how 0.26
		// is read.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Do("tilt 0.26 -0.1 -0.9", "frames 1");
		}
		finally
		{
			// Restored in finally so that a failing step cannot leave the culture changed for
			// other tests.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(0.65f, Car.steeringInput, 3);
	}
}
