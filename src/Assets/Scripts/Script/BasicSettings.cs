using UnityEngine;

// The device settings, kept in PlayerPrefs apart from the player's data:
// mySettings[0] first launch done (1) or not (0), [1] iCloud on (1) or off (0), [2] high performance (1) or low (0).
[System.Serializable]
public class BasicSettings {
	[System.NonSerialized]
	public static int[] mySettings = new int[] { 0, 0, 1 };

	private static string Key(int i) {
		return "basicsettings" + i;
	}

	// false when nothing has been saved yet
	public static bool Load() {
		for (int i = 0; i < mySettings.Length; i++) {
			if (!PlayerPrefs.HasKey(Key(i)))
				return false;
		}
		for (int i = 0; i < mySettings.Length; i++)
			mySettings[i] = PlayerPrefs.GetInt(Key(i));
		return true;
	}

	public static void Reset() {
		mySettings[0] = 0;
		mySettings[1] = 0;
		mySettings[2] = 1;
	}

	public static void Save() {
		for (int i = 0; i < mySettings.Length; i++)
			PlayerPrefs.SetInt(Key(i), mySettings[i]);
		PlayerPrefs.Save();
	}
}
