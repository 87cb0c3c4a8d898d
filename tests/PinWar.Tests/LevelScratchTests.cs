using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelScratchTests
{
	[Fact]
	public void Scratch()
	{
		var dir = "/tmp/levels-scratch/data";
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		new Game(dir).Wait(10);
		PlayerWrapper.setGoldCoins(600);
		PlayerWrapper.saveLevel("2101", "name Mine\nid 2101\ntheme default\nprice 0\nelement BallHole 0 -2.2 0\nelement BallHole 0 2.2 180\nelement Bumper 0 0 0");
	}
}
