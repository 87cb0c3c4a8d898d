using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MissionTests
{
	[Fact]
	public void Scratch()
	{
		var dir = HostRun.NewDataFolder();
		var log = new StringWriter();
		Engine.Out = log;
		try
		{
			var game = new Game(dir);
			void R(params string[] steps) { foreach (var st in steps) game.Run(st); }
			R("wait 12", "tap 0.15 0.93", "wait 3", "tap 0.5 0.7", "wait 5", "show", "tap 0.3 0.4", "wait 4", "tap 0.2 0.2", "tap 0.8 0.2", "wait 30", "show", "tap 0.5 0.42");
			for (int i = 0; i < 40; i++)
			{
				game.Wait(0.1f);
				int lit = MissionState.sb ? MissionState.sb.stars.Count(s => s.enabled) : -1;
				var icons = (StarIcon[])UnityEngine.Object.FindObjectsOfType(typeof(StarIcon));
				log.WriteLine("t " + i + " lit " + lit + " icons " + icons.Length + " " + string.Join(",", icons.Select(s => s.isGranted + "@" + s.transform.position)) + " show " + TempData.getItem("starstoshow") + " add " + TempData.getItem("starstoadd"));
			}
			R("show");
		}
		finally { Engine.Out = Console.Out; File.WriteAllText("/tmp/mscratch/out.txt", log.ToString()); }
	}
}
