/*
 * Runs the host as separate processes to test the main menu, the About screen, the performance
 * switch and the reset. In each test, a first "wait 10" run creates a new player, so the next run
 * opens the main menu. MenuSettingsTests instead starts the game in-process and reads audio and
 * performance state after a restart.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuOpensAboutLinksAndSwitchesPerformance()
	{
		string data = HostRun.NewDataFolder();
		HostRun.Run(data, "wait 10");
		string output = HostRun.Run(data, "wait 9.5", "tap 0.2 0.93", "wait 3", "tap 0.5 0.85", "wait 1", "show",
			"tap 0.2 0.93", "wait 3", "show", "tap 0.15 0.93", "wait 3", "tap 0.15 0.06", "tap 0.62 0.06",
			"tap 0.38 0.2", "wait 1", "show", "wait 12", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("state: MenuState", shows[1]);
		Assert.Contains("state: AboutState", shows[2]);
		Assert.Contains("text LegalDisc=\"Version 1.3.0\"", shows[2]);
		Assert.Contains("text WebSites=\"www.northwindgames.example\\nwww.blueharbor.example\"", shows[2]);
		Assert.Contains("open url: https://www.facebook.com/ExampleStudio/", shows[2]);
		Assert.Contains("text row1=\"Decreasing\\nperformance\"", shows[3]);
		Assert.Contains("button Performance [performance] at 0.38 0.20 text=\"Low\"", shows[4]);
		Assert.DoesNotContain("Exception", output);
		Assert.DoesNotContain("\nerr\n", output);
		// Choosing Low performance is saved as 0 in the third basic setting.
		Assert.Contains("basicsettings2=i:0", File.ReadAllText(Path.Combine(data, "playerprefs.txt")));
	}

	[Fact]
	public void ResetRestoresTheNewPlayerValues()
	{
		string data = HostRun.NewDataFolder(), prefs = Path.Combine(data, "playerprefs.txt");
		HostRun.Run(data, "wait 10");
		var newPlayer = Saved(prefs);
		// Edits the saved gold, level, credits and HEALTH option so the reset has values to undo.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("gold=f:0", "gold=f:5000").Replace("currentlevel=i:1", "currentlevel=i:4")
			.Replace("playcredits=i:10", "playcredits=i:2").Replace("{\"k\":\"HEALTH\",\"t\":\"i\",\"v\":\"3\"}", "{\"k\":\"HEALTH\",\"t\":\"i\",\"v\":\"5\"}"));
		string output = HostRun.Run(data, "wait 12", "show", "tap 0.85 0.2", "show");
		string[] shows = output.Split("> show");
		Assert.Contains("money=\"5000\"", shows[1]);
		Assert.Contains("money=\"0\"", shows[2]);
		Assert.Contains("coins: 0  level: 1", shows[2]);
		Assert.Equal(newPlayer, Saved(prefs));
	}

	// The saved values, each line with its dictionary entries in a fixed order (a Hashtable's order differs between runs).
	static string[] Saved(string prefs)
	{
		// For each line, keeps the text before the first "[" plus every "{...}" entry, sorts these
		// and joins them with spaces; the lines are then sorted too, so two files compare equal
		// whatever order their entries were written in.
		return File.ReadAllLines(prefs).Select(line => string.Join(" ", Regex.Matches(line, @"^[^\[]*|\{[^}]*\}").Select(m => m.Value).OrderBy(v => v)))
			.OrderBy(line => line).ToArray();
	}
}

[Collection("engine")]
public class MenuSettingsTests
{
	static Material AudioIcon()
	{
		var ui = (StateUI)StateManager.instance.GetCurrentState().GetComponent(typeof(StateUI));
		return ((AudioToggle)ui.getButton("Audio").GetComponentInChildren(typeof(AudioToggle))).renderer.sharedMaterial;
	}

	[Fact]
	public void AudioLastsThroughTheReloadAndPerformanceThroughARestart()
	{
		string data = HostRun.NewDataFolder();
		// Creates the new player, so the next Game opens the menu, where the audio and performance
		// buttons are tapped.
		new Game(data).Wait(10);
		var game = new Game(data);
		game.Wait(13);
		game.Tap(0.15f, 0.2f);
		game.Tap(0.38f, 0.2f);
		game.Wait(13);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("AudioToggleOff", AudioIcon().name);
		Assert.Contains("text=\"Low\"", game.Show());
		Assert.Equal(0, Engine.errors);

		game = new Game(data);
		game.Wait(13);
		// After a fresh start only performance is still Low; the audio icon is on again.
		Assert.True(StateManager.instance.crappyDevice);
		Assert.Contains("text=\"Low\"", game.Show());
		Assert.Equal("AudioToggleOn", AudioIcon().name);
	}
}
