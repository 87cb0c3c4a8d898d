/*
 * Tests smaller scripts in-process: the menu's level bar and background animations, the battery
 * that shows play credits, the object pool and TempData. Float results are compared with Near, and
 * time-based values are checked against Time.time.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class OtherScriptsTests
{
	/// <summary>
	/// Tolerance of 0.001 on either side, enough for float rounding.
	/// </summary>
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.001f, expected + 0.001f); }

	[Fact]
	public void MenuSecondsScrollTintAndPrintTheLevel()
	{
		var dir = HostRun.NewDataFolder();
		new Game(dir).Wait(10); // a new player: the Quick Battle screen
		PlayerWrapper.setLevelProgression(5);
		var game = new Game(dir);
		game.Wait(13);
		Assert.IsType<MenuState>(StateManager.instance.GetCurrentState());
		Assert.Equal("Level 1", GameObject.Find("levelText").GetComponent<TextMesh>().text);
		Near(0.25f, GameObject.Find("bar").renderer.material.mainTextureScale.x);
		Assert.True(GameObject.Find("Glow").active);
		var water = GameObject.Find("Background/water").renderer.material;
		// The water texture scrolls 0.5 per second of game time.
		Near(Time.time * 0.5f, water.mainTextureOffset.x);
		Assert.True(water.GetColor("_TintColor").a < 0.31f && water.GetColor("_TintColor").r < 0.51f);
		Near(Time.time * 0.5f, GameObject.Find("Background/shifting").renderer.sharedMaterial.mainTextureOffset.y);
		Near(Mathf.PingPong(Time.time * 0.2f, 1), GameObject.Find("Background/pulse").renderer.material.GetColor("_TintColor").g);
		Near(0.5f, GameObject.Find("SingleGrids").transform.GetChild(0).Find("plane").renderer.material.GetColor("_TintColor").r);
		Assert.Equal(new Vector2(0.25f, 0.375f), GameObject.Find("Background/sprite").GetComponent<MeshFilter>().mesh.uv[0]);
		Assert.Equal(0, Engine.errors);

		BasicSettings.mySettings[2] = 0; // low performance: the glow switches itself off when the menu opens
		BasicSettings.Save();
		new Game(dir).Wait(13);
		// Passing true to GetComponentsInChildren also finds inactive objects, so the switched-off
		// glow can still be found.
		Assert.False(((CrappyDevice)StateManager.instance.GetComponentsInChildren(typeof(CrappyDevice), true)[0]).gameObject.active);
	}

	[Fact]
	public void BatteryStepsWithTheCredits()
	{
		new Game(HostRun.NewDataFolder()).Wait(10);
		PlayerWrapper.setPlayCredits(10);
		var battery = (BatteryController)StateManager.instance.GetComponentsInChildren(typeof(BatteryController), true)[0];
		// The battery is activated so its scripts run.
		battery.gameObject.SetActiveRecursively(true);
		var offset = battery.renderer.material;
		Near(0.909f, offset.mainTextureOffset.y);
		Near(0.5485682f, battery.removalLocator.localPosition.y);

		PlayerWrapper.setPlayCredits(9); // a credit spent: the cell drops away, the locator moves to the next cell
		// One frame lets the controller see the changed credit count.
		Engine.Frame(Game.FrameTime);
		// One credit moves the texture offset by 0.909 - 0.8181 = 0.0909.
		Near(0.8181f, offset.mainTextureOffset.y);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BatteryRemovalEffect)));
		Near(0.5485682f - 0.1238863f, battery.removalLocator.localPosition.y);

		GameHud.instance.isRematch = true; // spent on a rematch: no drop, the locator follows
		PlayerWrapper.setPlayCredits(8);
		Engine.Frame(Game.FrameTime);
		Near(0.5485682f - 0.1238863f * 2, battery.removalLocator.localPosition.y);
		PlayerWrapper.setPlayCredits(10);
		Engine.Frame(Game.FrameTime);
		Near(0.5485682f, battery.removalLocator.localPosition.y);
		Near(0.909f, offset.mainTextureOffset.y);
	}

	[Fact]
	public void PoolHandsOutItsObjectsThenNull()
	{
		Engine.Reset(HostRun.NewDataFolder());
		var prefab = Engine.MakeAsset(new GameObject("pooled"));
		var pool = new GameObjectPool(prefab, 2);
		var first = pool.GetObject();
		var second = pool.GetObject();
		Assert.True(first.active && second.active && first != second);
		// The pool made with 2 objects has no third to hand out; Clear deactivates them and makes
		// them available again, the first one first.
		Assert.Null(pool.GetObject());
		pool.Clear();
		Assert.False(first.active);
		Assert.Same(first, pool.GetObject());
	}

	[Fact]
	public void TempDataRefusesNullKeyOrValue()
	{
		Assert.False(TempData.setItem(null, 1));
		Assert.False(TempData.setItem("other-test", null));
		Assert.Null(TempData.getItem("other-test"));
		Assert.True(TempData.setItem("other-test", 1));
		// Overwriting an existing key succeeds, and the last value wins.
		Assert.True(TempData.setItem("other-test", 2));
		Assert.Equal(2, TempData.getItem("other-test"));
	}
}
