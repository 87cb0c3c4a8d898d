using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the host program as a player would start the game: a process of its own on a data folder, fed input steps; returns what it printed.</summary>
static class HostRun
{
	public static string NewDataFolder()
	{
		var dir = Path.Combine(Path.GetTempPath(), "pinwar-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string dataFolder, params string[] steps)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PinWarHost.dll"))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		start.Environment["PINWAR_DATA"] = dataFolder;
		using var process = Process.Start(start);
		// Standard error is drained in the background, so a full error pipe cannot stall the child
		// while standard output is read to the end.
		var error = process.StandardError.ReadToEndAsync();
		process.StandardInput.Write(string.Join("\n", steps));
		// Closing input sends end of file after the last step.
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output + error.Result;
	}
}
