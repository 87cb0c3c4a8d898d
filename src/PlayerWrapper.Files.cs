using System;
using Boo.Lang.Runtime;
using UnityEngine;

// The other part of PlayerWrapper: custom levels as files.
public partial class PlayerWrapper
{
	// Writes each custom level to <persistentDataPath>/<id>.txt (the path Level.Load names for a level file).
	public static void saveLevelsToFiles()
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		string path = Application.persistentDataPath;
		System.IO.Directory.CreateDirectory(path);
		foreach (object key in customLevels.Keys)
		{
			System.IO.File.WriteAllText(path + "/" + key + ".txt", (string)RuntimeServices.Coerce(customLevels[key], typeof(string)));
		}
	}
}
