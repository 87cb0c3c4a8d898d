// The example host: does Unity's part for PinWar (builds the scene, runs frames, feeds scripted input, prints what happens). Not part of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Steps come from the file named by the first argument or from standard input; Run's Trim
		// removes a '\r' left by splitting on '\n'.
		var lines = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
		var game = new Game(null);
		foreach (var line in lines) game.Run(line);
		return 0;
	}
}

/// <summary>One start of the game: a fresh engine and scene on a data folder; input steps run frames.</summary>
public class Game
{
	public const float FrameTime = 1 / 30f;
	public Scene scene;

	public Game(string dataPath)
	{
		Engine.Reset(dataPath ?? Environment.GetEnvironmentVariable("PINWAR_DATA"));
		ResetStatics(typeof(GameState).Assembly);
		// Seeds Random from PINWAR_SEED, or 1 when it is unset or not an integer, so runs repeat.
		UnityEngine.Random.InitState(int.TryParse(Environment.GetEnvironmentVariable("PINWAR_SEED"), out var seed) ? seed : 1);
		// Registered so the engine can rebuild the scene itself; each rebuild also replaces this
		// Game's scene field.
		Engine.sceneBuilder = () => scene = Scene.Build();
		scene = Scene.Build();
	}

	/// <summary>A program start begins with the game's static fields as the program loads them (tests start several games in one process).</summary>
	static Dictionary<System.Reflection.FieldInfo, object> loaded;
	/// <summary>
	/// The first call records every static field's value; each call, including the first, writes
	/// copies of those values back.
	/// </summary>
	static void ResetStatics(System.Reflection.Assembly game)
	{
		if (loaded == null)
		{
			loaded = new Dictionary<System.Reflection.FieldInfo, object>();
			foreach (var type in game.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				// Constants and readonly fields are not recorded; DeclaredOnly records each static
				// once, under its declaring type.
				foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly) loaded[field] = field.GetValue(null);
			}
		}
		foreach (var pair in loaded)
		{
			object value = pair.Value;
			// Arrays and cloneable values are restored as copies, so one game's changes to them do
			// not reach the record; any other collection comes back as a new empty one of its
			// type.
			if (value is Array array) value = array.Clone();
			else if (value is ICloneable cloneable && !(value is string)) value = cloneable.Clone();
			else if (value is System.Collections.ICollection) value = Activator.CreateInstance(value.GetType());
			pair.Key.SetValue(null, value);
		}
	}

	public void Frame() { Engine.Frame(FrameTime); }
	/// <summary>
	/// Runs whole frames until t reaches seconds, less a small tolerance so float rounding in t
	/// adds no extra frame: wait 1 runs 30 frames, wait 0 runs none.
	/// </summary>
	public void Wait(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame(); }
	/// <summary>
	/// x and y are fractions of the screen, e.g. 0.5 0.5 is its centre.
	/// </summary>
	public void Press(float x, float y) { Input.SetMouse(x * Screen.width, y * Screen.height, true); Frame(); }
	public void Release() { Input.SetMouseButton(false); Frame(); }
	/// <summary>
	/// Four frames in all: the button is down for the press frame and the two after it, and up on
	/// the release frame.
	/// </summary>
	public void Tap(float x, float y) { Press(x, y); Frame(); Frame(); Release(); }
	/// <summary>
	/// Runs one frame with the key down; the release is only seen on the next frame that runs.
	/// </summary>
	public void Key(string key) { Input.SetKey(key, true); Frame(); Input.SetKey(key, false); }

	/// <summary>Runs one input step: wait S, tap X Y, hold X Y, release, key K, keydown K, keyup K, type TEXT, show.</summary>
	public void Run(string line)
	{
		var parts = line.Trim().Split(new[] { ' ' }, 2);
		if (parts[0] == "" || parts[0].StartsWith("#")) return;
		string arg = parts.Length > 1 ? parts[1] : "";
		// Numeric arguments are read with the invariant culture; a word that does not parse
		// becomes 0.
		float[] f = Array.ConvertAll(arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0);
		Engine.Out.WriteLine("> " + line.Trim());
		switch (parts[0])
		{
			case "wait": Wait(f[0]); break;
			case "tap": Tap(f[0], f[1]); break;
			case "hold": Press(f[0], f[1]); break;
			case "release": Release(); break;
			case "key": Key(arg); break;
			case "keydown": Input.SetKey(arg, true); Frame(); break;
			case "keyup": Input.SetKey(arg, false); Frame(); break;
			case "type": Input.Type(arg); Frame(); Input.Type("\n"); Frame(); break;
			case "show": Engine.Out.Write(Show()); break;
			default: Engine.Out.WriteLine("unknown step: " + line); break;
		}
	}

	/// <summary>The current state, each active button of its UI with its place and texts, the other texts on screen, and the player's coins.</summary>
	public string Show()
	{
		var text = new StringBuilder();
		var manager = StateManager.instance;
		// Before the StateManager exists, or while it has no current state, the output reports
		// (splash) and lists no buttons.
		var state = manager ? manager.GetCurrentState() : null;
		text.AppendLine("state: " + (state ? state.GetType().Name : "(splash)"));
		var seen = new HashSet<TextMesh>();
		if (state)
		{
			var ui = (StateUI)state.GetComponent(typeof(StateUI));
			var infos = ui.getButtonInfos();
			var instances = ui.getGameObjects();
			for (int i = 0; i < instances.length && i < infos.Length; i++)
			{
				var button = instances[i] as GameObject;
				if (!button || !button.active) continue;
				// Positions are printed as screen fractions, the same scale tap and hold take, so
				// a shown place can be tapped.
				var at = Camera.main.WorldToScreenPoint(button.transform.position);
				text.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "  button {0} [{1}] at {2:0.00} {3:0.00}", infos[i].name, infos[i].command, at.x / Screen.width, at.y / Screen.height));
				foreach (TextMesh mesh in button.GetComponentsInChildren(typeof(TextMesh)))
				{
					// Texts inside a button are remembered so the pass over all texts below does
					// not print them again.
					seen.Add(mesh);
					if (mesh.text != "") text.Append(" " + mesh.name + "=\"" + mesh.text.Replace("\n", "\\n") + "\"");
				}
				text.AppendLine();
			}
		}
		foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (!seen.Contains(mesh) && mesh.text != "" && (mesh.renderer == null || mesh.renderer.enabled))
				text.AppendLine("  text " + mesh.name + "=\"" + mesh.text.Replace("\n", "\\n") + "\"");
		if (state is GameState)
		{
			text.Append("  battle: health P1 " + Scoring.instance.P1_health + " P2 " + Scoring.instance.P2_health + ", balls");
			foreach (BallLogic ball in UnityEngine.Object.FindObjectsOfType(typeof(BallLogic)))
				text.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, " ({0:0.0} {1:0.0} moving {2:0.0} {3:0.0})", ball.transform.position.x, ball.transform.position.z, ball.rigidbody.velocity.x, ball.rigidbody.velocity.z));
			text.AppendLine();
		}
		if (state is MissionState)
			foreach (starbar meter in UnityEngine.Object.FindObjectsOfType(typeof(starbar)))
				text.AppendLine("  star meter: " + Array.FindAll(meter.stars, star => star.enabled).Length + " of " + meter.stars.Length + " lit");
		text.AppendLine("coins: " + PlayerWrapper.getGoldCoins() + "  level: " + PlayerWrapper.getCurrentLevel());
		return text.ToString();
	}
}
