/*
 * Checks the menu, the store and saved settings through Play's commands: sound and control
 * toggles, the info and store popups, the billing answers, tyre unlocks and quitting on escape.
 * The last test runs the built game twice, as two dotnet processes in one temporary folder, so
 * what the first run saves to PlayerPrefs.txt must show in the second run's output.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void Menu_toggles_the_sound_opens_its_popups_keeps_the_control_mode_and_quits_on_escape()
	{
		Do("click btnSound");
		// The button's material name follows the sound state, and the listener volume goes to 0.
		Assert.Equal("soundOff", Find<Renderer>("btnSound").material.name);
		Assert.Equal(0, AudioListener.volume);
		Do("click btnInfo");
		Assert.True(Shown("btnPopupInfoBack"));
		Assert.False(Shown("btnPlay"));
		Do("click btnPopupInfoBack", "click btnSettings", "click btnControls2");
		Assert.False(Shown("popupInfo"));
		Assert.False(Shown("popupControls"));
		Assert.Equal(2, PlayerPrefs.GetInt("GameControl"));
		Do("click btnGameCenter", "click btnMoreGames");
		Assert.Contains("Leaderboard totalscore: ", printed.ToString());
		Assert.Contains("Ads: interstitial shown", printed.ToString());
		Do("click btnSound", "key Escape");
		Assert.Equal("soundOn", Find<Renderer>("btnSound").material.name);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void The_store_shows_the_products_and_the_billing_answers_a_purchase_as_failed()
	{
		string screen = Do("click btnStore", "show");
		Assert.Contains("btnPack350 \"700 Tyres $2.99\"", screen);
		Assert.False(Shown("btnPlay"));
		Do("click btnPack350");
		Assert.Equal("Oops!\n Purchase failed", Find<TextMesh>("txtStoreMessage").text);
		Assert.True(Shown("btnStoreMessageDone"));
		Assert.False(Shown("popupStore"));
		Do("click btnStoreMessageDone");
		Assert.False(Shown("popupStoreMessage"));
		Assert.True(Shown("btnPlay"));
		Assert.Equal(0, PlayerPrefs.GetInt("totaltyres"));
	}

	[Fact]
	public void Offline_the_store_shows_the_connection_error()
	{
		// With the network reported off, the store popup never opens and the connection error
		// shows instead.
		Do("network off", "click btnStore");
		Assert.StartsWith("Error!\nStore needs an Internet connection", Find<TextMesh>("txtStoreMessage").text);
		Assert.False(Shown("popupStore"));
		Do("click btnStoreMessageDone");
		Assert.True(Shown("btnPlay"));
	}

	[Fact]
	public void A_purchase_that_the_billing_answers_as_paid_adds_the_packs_tyres_and_offers_the_unlock()
	{
		// Clicking level button 2 here opens the store popup.
		Do("click btnPlay", "click 2");
		Assert.True(Shown("popupStore"));
		// The billing stand-in never pays: this test answers for it.
		var answer = (Billing.BuyProductCompletion)typeof(Billing).GetField("DidFinishProductPurchaseEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		answer(new BillingTransaction { ProductIdentifier = "tyres.1400", TransactionState = eBillingTransactionState.PURCHASED, VerificationState = eBillingTransactionVerificationState.SUCCESS });
		// The pack adds 1400 tyres; unlocking the level then costs 40, leaving 1360.
		Assert.Equal(1400, PlayerPrefs.GetInt("totaltyres"));
		Do("click btnStoreMessageDone");
		Assert.Equal("You are going to unlock a level \n with 40 tyres", Find<TextMesh>("txtUnlockMessage").text);
		Do("click btnUnlockDone");
		Assert.Equal("1360", Find<TextMesh>("totaltyres").text);
		Assert.True(Shown("2/unlock"));
	}

	[Fact]
	public void Unlocks_the_sound_and_the_control_mode_survive_a_restart()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		// Starting from 100 tyres, the first run unlocks the level at button 1 for 20, leaving 80,
		// turns the sound off and picks scheme 1; two escapes then quit, which saves.
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "totaltyres\t100\n");
		Run(folder, "click btnSound", "click btnSettings", "click btnControls1", "click btnPlay", "click 1", "click btnUnlockDone", "key Escape", "key Escape");
		// The second run reads the same file: Level 2 unlocked, 80 tyres, volume 0 and, on
		// Android, scheme 1's steering buttons.
		string screen = Run(folder, "platform Android", "click btnPlay", "show", "click 1", "click btnGO", "show");
		Assert.Contains("unlock \"Level 2\"", screen);
		Assert.Contains("totaltyres \"80\"", screen);
		Assert.Contains("volume 0", screen);
		Assert.Contains("btnLeft", screen);
		Directory.Delete(folder, true);
	}

	static string Run(string folder, params string[] lines)
	{
		// example.dll is taken from the test's own output folder and run with dotnet; the commands
		// go in on standard input, one to a line.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "example.dll"))
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using Process game = Process.Start(start);
		game.StandardInput.Write(string.Join("\n", lines) + "\n");
		// Closing input ends the command list; the output is read to the end before waiting, so a
		// full output pipe cannot stall the game.
		game.StandardInput.Close();
		string output = game.StandardOutput.ReadToEnd();
		game.WaitForExit();
		return output;
	}
}
