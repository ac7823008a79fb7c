/*
 * Drives the game from the menu through Play's Do commands and checks shown objects, texts, scene
 * names and saved prefs for level selection, locked-level unlocking, the rating prompt and car
 * choice and purchase. Because Play's constructor wipes PlayerPrefs, every test starts with no
 * tyres and no unlocks, so tests set tyre counts straight into PlayerPrefs before the click that
 * spends them.
 */
using UnityEngine;
using Xunit;

public class SelectionTests : Play
{
	[Fact]
	public void Level_selection_shows_the_locks_slides_the_pages_opens_an_open_level_and_goes_back()
	{
		Do("click btnPlay");
		Assert.True(Shown("0/unlock"));
		Assert.True(Shown("1/lock"));
		Do("click btnNext");
		// Next shifts both pages left by 28, putting page1 at 0, and Prev restores them; the last
		// argument is the decimal precision.
		Assert.Equal(-28, Find<Transform>("page0").position.x, 3);
		Assert.Equal(0, Find<Transform>("page1").position.x, 3);
		Do("click btnPrev");
		Assert.Equal(0, Find<Transform>("page0").position.x, 3);
		Assert.Equal(28, Find<Transform>("page1").position.x, 3);
		Do("click 0");
		Assert.Equal("carselection", Engine.sceneName);
		// The first Back leaves car selection for level selection, the second reaches the menu.
		Do("click btnBack", "click btnBack");
		Assert.Equal("menu", Engine.sceneName);
		Do("click btnPlay", "key Escape");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Fact]
	public void A_locked_level_offers_the_store_or_the_error_and_is_unlocked_with_enough_tyres()
	{
		Do("click btnPlay", "click 1");
		Assert.True(Shown("btnPack100"));
		// With the network off, clicking the locked level shows an error message instead of the
		// store, and the level stays locked.
		Do("click btnStoreBack", "network off", "click 1");
		Assert.Equal("Error!\nInternet connection not available", Find<TextMesh>("txtStoreMessage").text);
		Do("click btnStoreMessageDone");
		Assert.True(Shown("1/lock"));
		// The unlock costs 20 tyres, so 30 leaves 10, as checked below.
		PlayerPrefs.SetInt("totaltyres", 30);
		Do("click 1");
		Assert.Equal("You are going to unlock a level \n with 20 tyres", Find<TextMesh>("txtUnlockMessage").text);
		Do("click btnUnlockDone");
		Assert.Equal("10", Find<TextMesh>("totaltyres").text);
		Assert.True(Shown("1/unlock"));
		Do("click 1");
		Assert.Equal("carselection", Engine.sceneName);
	}

	[Fact]
	public void The_tenth_visit_asks_for_a_rating_until_the_player_rates()
	{
		// Nine visits pass with no prompt; the tenth visit shows it.
		for (int visit = 1; visit < 10; visit++)
			Do("click btnPlay", "click btnBack");
		Do("click btnPlay");
		Assert.True(Shown("popupRateApp"));
		Do("click btnRateAppBack");
		Assert.False(Shown("popupRateApp"));
		Assert.True(Shown("btnBack"));
		// Dismissing with Back does not stop the prompt: after ten more visits it is shown again
		// for the rate click. Once rated, ten more visits never show it.
		for (int visit = 1; visit <= 10; visit++)
			Do("click btnBack", "click btnPlay");
		Do("click btnRateApp");
		Assert.Contains("OpenURL https://", printed.ToString());
		Assert.False(Shown("popupRateApp"));
		for (int visit = 1; visit <= 10; visit++)
			Do("click btnBack", "click btnPlay");
		Assert.False(Shown("popupRateApp"));
	}

	[Fact]
	public void Car_selection_wraps_through_the_cars_refuses_a_locked_one_and_starts_an_open_one()
	{
		Do("click btnPlay", "click 0");
		Assert.True(Shown("truck0"));
		Assert.False(Shown("lockscenario"));
		// GO on the locked second car keeps car selection open and shows its price of 150.
		Do("click btnNext", "click btnGO");
		Assert.True(Shown("truck1"));
		Assert.Equal("150", Find<TextMesh>("unlockvalue").text);
		Assert.Equal("carselection", Engine.sceneName);
		// Two Nexts from truck1 wrap to truck0, and Prev from truck0 wraps back to truck2, so the
		// list has three cars.
		Do("click btnNext", "click btnNext");
		Assert.True(Shown("truck0"));
		Do("click btnPrev");
		Assert.True(Shown("truck2"));
		Assert.False(Shown("truck0"));
		Do("key Escape", "click 0", "click btnBack");
		Assert.Equal("levelselection", Engine.sceneName);
		Do("click 0", "click btnGO");
		Assert.Equal("gameplay", Engine.sceneName);
		Assert.True(Shown("truck0"));
	}

	[Fact]
	public void A_locked_car_offers_the_store_or_the_error_and_is_bought_with_enough_tyres()
	{
		Do("click btnPlay", "click 0", "click btnNext", "click btnLock");
		Assert.True(Shown("btnPack100"));
		Assert.False(Shown("lockscenario"));
		Do("click btnStoreBack", "network off", "click btnLock");
		Assert.StartsWith("Error!\nStore needs an Internet connection", Find<TextMesh>("txtStoreMessage").text);
		Do("click btnStoreMessageDone");
		Assert.True(Shown("btnLock"));
		// 200 tyres minus the car's 150 leaves 50.
		PlayerPrefs.SetInt("totaltyres", 200);
		Do("click btnLock");
		Assert.Equal("You are going to purchase car\nwith 150 tyres", Find<TextMesh>("txtUnlockMessage").text);
		Do("click btnUnlockDone");
		Assert.Equal("50", Find<TextMesh>("totaltyres").text);
		Assert.False(Shown("lockscenario"));
		Do("click btnGO");
		Assert.Equal("gameplay", Engine.sceneName);
		Assert.True(Shown("truck1"));
		Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));
	}
}
