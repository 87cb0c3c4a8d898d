/*
 * Persists the player's progress, currency, options, statistics, unlocks and custom levels in
 * P31Prefs under fixed string keys. Scalar values are read and written straight through, and each
 * getter treats a stored 0 or empty string as unset and writes a default first. Dictionary data is
 * loaded lazily into static Hashtable caches, which public methods change in place and then write
 * back whole. Each setter flushes PlayerPrefs to disk only when BasicSettings.mySettings[1] is 0,
 * so otherwise writes stay pending until a later save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public partial class PlayerWrapper
{
	/// <summary>
	/// Static caches shared by all callers; each stays null until its loader runs, and from then on
	/// it is the one object that is changed and written back.
	/// </summary>
	[NonSerialized]
	private static Hashtable missionsPlayed;
	
	[NonSerialized]
	private static Hashtable unlockedThemes;
	
	[NonSerialized]
	private static Hashtable unlockedLevels;
	
	[NonSerialized]
	private static Hashtable options;
	
	[NonSerialized]
	private static Hashtable statistics;
	
	[NonSerialized]
	private static Hashtable customLevels;
	
	/// <summary>
	/// Holds the values of customLevels as a list; getCustomLevels rebuilds it, and saveLevel,
	/// deleteLevel and resetLevels keep it in step.
	/// </summary>
	[NonSerialized]
	private static UnityScript.Lang.Array levelsArray;
	
	public static void setLevelNotSaved(bool val)
	{
		// syncUnsavedData reads this flag and refunds a custom level while it is still set.
		P31Prefs.setBool("levelnotsaved", val);
		// Flushes to disk at once only when mySettings[1] is 0; every setter below makes the same
		// check.
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static float getNextUniqueID()
	{
		// An unset key reads as 0, so the counter is seeded at 100 on first use.
		if (P31Prefs.getFloat("nuid") == 0)
		{
			PlayerWrapper.setNextUniqueID(100);
		}
		// Returns the current value and stores the next one: the first call returns 100 and leaves
		// 101.
		float nuid = P31Prefs.getFloat("nuid");
		PlayerWrapper.setNextUniqueID(nuid + 1);
		return nuid;
	}
	
	private static void setNextUniqueID(float val)
	{
		P31Prefs.setFloat("nuid", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static float getVersionNumber()
	{
		if (P31Prefs.getFloat("gameversion") == 0)
		{
			PlayerWrapper.setVersionNumber(0);
		}
		return P31Prefs.getFloat("gameversion");
	}
	
	private static void setVersionNumber(float val)
	{
		P31Prefs.setFloat("gameversion", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static float getGoldCoins()
	{
		if (P31Prefs.getFloat("gold") == 0)
		{
			// A stored 0 and a missing key look the same here, so this only writes 0 back; the
			// other getters that default to 0 do the same.
			PlayerWrapper.setGoldCoins(0);
		}
		return P31Prefs.getFloat("gold");
	}
	
	public static void setGoldCoins(float val)
	{
		P31Prefs.setFloat("gold", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static float getPlatinumCoins()
	{
		if (P31Prefs.getFloat("platinum") == 0)
		{
			PlayerWrapper.setPlatinumCoins(0);
		}
		return P31Prefs.getFloat("platinum");
	}
	
	public static void setPlatinumCoins(float val)
	{
		P31Prefs.setFloat("platinum", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static float getMoneySpent()
	{
		if (P31Prefs.getFloat("moneyspent") == 0)
		{
			PlayerWrapper.setMoneySpent(0);
		}
		return P31Prefs.getFloat("moneyspent");
	}
	
	public static void setMoneySpent(float val)
	{
		P31Prefs.setFloat("moneyspent", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getCurrentLevel()
	{
		// A stored 0 can't be told apart from unset, so level 0 is never read back and becomes 1.
		if (P31Prefs.getInt("currentlevel") == 0)
		{
			PlayerWrapper.setCurrentLevel(1);
		}
		return P31Prefs.getInt("currentlevel");
	}
	
	public static void setCurrentLevel(int level)
	{
		P31Prefs.setInt("currentlevel", level);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getLevelProgression()
	{
		if (P31Prefs.getInt("levelprog") == 0)
		{
			PlayerWrapper.setLevelProgression(0);
		}
		return P31Prefs.getInt("levelprog");
	}
	
	public static void setLevelProgression(int progression)
	{
		P31Prefs.setInt("levelprog", progression);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getLevelUpStep()
	{
		// Likewise a step of 0 is replaced by 20.
		if (P31Prefs.getInt("levelupstep") == 0)
		{
			PlayerWrapper.setLevelUpStep(20);
		}
		return P31Prefs.getInt("levelupstep");
	}
	
	public static void setLevelUpStep(int val)
	{
		P31Prefs.setInt("levelupstep", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getMissionsDone()
	{
		if (P31Prefs.getInt("missionsdone") == 0)
		{
			PlayerWrapper.setMissionsDone(0);
		}
		return P31Prefs.getInt("missionsdone");
	}
	
	public static void setMissionsDone(int val)
	{
		P31Prefs.setInt("missionsdone", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getCurrentStars()
	{
		if (P31Prefs.getInt("currentstars") == 0)
		{
			PlayerWrapper.setCurrentStars(0);
		}
		return P31Prefs.getInt("currentstars");
	}
	
	public static void setCurrentStars(int val)
	{
		P31Prefs.setInt("currentstars", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static int getPlayCredits()
	{
		if (P31Prefs.getInt("playcredits") == 0)
		{
			PlayerWrapper.setPlayCredits(0);
		}
		return P31Prefs.getInt("playcredits");
	}
	
	public static void setPlayCredits(int val)
	{
		P31Prefs.setInt("playcredits", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static string getTimeStamp()
	{
		if (String.IsNullOrEmpty(P31Prefs.getString("timestamp")))
		{
			PlayerWrapper.setTimeStamp(String.Empty);
		}
		return P31Prefs.getString("timestamp");
	}
	
	public static void setTimeStamp(string str)
	{
		P31Prefs.setString("timestamp", str);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static bool getAdsRemoved()
	{
		return P31Prefs.getBool("adsRemoved") == true;
	}
	
	public static void setAdsRemoved(bool val)
	{
		P31Prefs.setBool("adsRemoved", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static bool isFirstTime()
	{
		// Returns false once "ftime" equals 1 in either P31Prefs or plain PlayerPrefs, and true
		// otherwise; completeReset stores 1 through setFirstTime.
		return false == ((P31Prefs.getInt("ftime") != 0 && P31Prefs.getInt("ftime") == 1) || (PlayerPrefs.GetInt("ftime") != 0 && PlayerPrefs.GetInt("ftime") == 1));
	}
	
	public static void setFirstTime(int val)
	{
		P31Prefs.setInt("ftime", val);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	private static void getUnlockedThemes()
	{
		// Loads once; if the stored dictionary is absent or null, a table holding only "default"
		// is built, but nothing is written until setUnlockedThemes runs.
		if (unlockedThemes == null)
		{
			unlockedThemes = P31Prefs.getDictionary("unlockedthemes");
		}
		if (unlockedThemes == null)
		{
			unlockedThemes = new Hashtable();
			unlockedThemes.Add("default", 1);
		}
	}
	
	private static void setUnlockedThemes()
	{
		P31Prefs.setDictionary("unlockedthemes", unlockedThemes);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	private static void getUnlockedLevels()
	{
		if (unlockedLevels == null)
		{
			unlockedLevels = P31Prefs.getDictionary("unlockedlevels");
		}
		if (unlockedLevels == null)
		{
			// The fallback unlocks levels "10" and "11" and writes this default back at once, but
			// doesn't flush to disk.
			unlockedLevels = new Hashtable();
			unlockedLevels.Add("10", 1);
			unlockedLevels.Add("11", 1);
			P31Prefs.setDictionary("unlockedlevels", unlockedLevels);
		}
	}
	
	private static void setUnlockedLevels()
	{
		P31Prefs.setDictionary("unlockedlevels", unlockedLevels);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	private static void getStatistics()
	{
		if (statistics == null)
		{
			statistics = P31Prefs.getDictionary("statistics");
		}
		if (statistics == null)
		{
			statistics = new Hashtable();
			P31Prefs.setDictionary("statistics", statistics);
		}
	}
	
	private static void setStatistics()
	{
		P31Prefs.setDictionary("statistics", statistics);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	private static void getOptions()
	{
		if (options == null)
		{
			options = P31Prefs.getDictionary("options");
		}
		if (options == null)
		{
			// Defaults cover only four options; AIDIFF, MAXAIDIFF and MAXMULTIBALLS stay absent,
			// so getOption returns -1 for them until resetGameSettings or setOption adds them.
			options = new Hashtable();
			options.Add(GameOptions.AGAINSTAI.ToString(), 1);
			options.Add(GameOptions.HEALTH.ToString(), 3);
			options.Add(GameOptions.MULTIBALLS.ToString(), 1);
			options.Add(GameOptions.PICKUPS.ToString(), 3);
			P31Prefs.setDictionary("options", options);
		}
	}
	
	private static void setOptions()
	{
		P31Prefs.setDictionary("options", options);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Returns the cached table itself, so callers edit it in place and then call
	/// setMissionsPlayed() to persist it.
	/// </summary>
	public static Hashtable getMissionsPlayed()
	{
		if (missionsPlayed == null)
		{
			missionsPlayed = P31Prefs.getDictionary("missionsplayed");
		}
		if (missionsPlayed == null)
		{
			missionsPlayed = new Hashtable();
			P31Prefs.setDictionary("missionsplayed", missionsPlayed);
		}
		return missionsPlayed;
	}
	
	public static void setMissionsPlayed()
	{
		P31Prefs.setDictionary("missionsplayed", missionsPlayed);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Persists the given table without replacing the cached field; completeReset passes the cached
	/// field itself, so there both are the same object.
	/// </summary>
	public static void setMissionsPlayed(Hashtable missionsPlayed)
	{
		P31Prefs.setDictionary("missionsplayed", missionsPlayed);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Loads the table once and persists an empty one if none is stored; every call rebuilds
	/// levelsArray from the values in Hashtable enumeration order.
	/// </summary>
	private static Hashtable getCustomLevels()
	{
		if (customLevels == null)
		{
			customLevels = P31Prefs.getDictionary("customlevels");
		}
		if (customLevels == null)
		{
			customLevels = new Hashtable();
			PlayerWrapper.setCustomLevels();
		}
		levelsArray = new UnityScript.Lang.Array();
		foreach (object val in customLevels.Keys)
		{
			levelsArray.Add(customLevels[val]);
		}
		return customLevels;
	}
	
	private static void setCustomLevels()
	{
		P31Prefs.setDictionary("customlevels", customLevels);
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Loads lazily, then returns the stored data coerced to string, or null for an unknown id.
	/// </summary>
	public static string loadLevel(string id)
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		if (customLevels.Contains(id))
		{
			return (string)RuntimeServices.Coerce(customLevels[id], typeof(string));
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Replacing an existing id rebuilds levelsArray from all values, while a new id is appended to
	/// both; either way the whole table is then written back.
	/// </summary>
	public static void saveLevel(string id, string data)
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		if (customLevels.Contains(id))
		{
			customLevels[id] = data;
			levelsArray.Clear();
			foreach (object val in customLevels.Keys)
			{
				levelsArray.Add(customLevels[val]);
			}
		}
		else
		{
			customLevels.Add(id, data);
			levelsArray.Add(data);
		}
		PlayerWrapper.setCustomLevels();
	}
	
	public static UnityScript.Lang.Array getLevels()
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		return levelsArray;
	}
	
	public static string[] getLevelsKeyArray()
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		// Keys are copied in Hashtable enumeration order, not insertion order, and each is coerced
		// to string.
		string[] array = new string[customLevels.Count];
		int count = 0;
		foreach (object key in customLevels.Keys)
		{
			array[count] = (string)RuntimeServices.Coerce(key, typeof(string));
			count++;
		}
		return array;
	}
	
	/// <summary>
	/// Replaces the cache and the list with empty ones and overwrites the stored table, discarding
	/// every custom level.
	/// </summary>
	public static void resetLevels()
	{
		customLevels = new Hashtable();
		P31Prefs.setDictionary("customlevels", customLevels);
		levelsArray = new UnityScript.Lang.Array();
		if (BasicSettings.mySettings[1] == 0)
		{
			PlayerPrefs.Save();
		}
	}
	
	public static void iOSlevelsToLibrary()
	{
		// Deletes each file directly under persistentDataPath (subdirectories are untouched), then
		// writes the levels back out through saveLevelsToFiles.
		string path = Application.persistentDataPath;
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);
		System.IO.FileInfo[] files = di.GetFiles();
		int n = 0;
		int fileCount = files.Length;
		while (n < fileCount)
		{
			System.IO.File.Delete(files[n].ToString());
			n++;
		}
		PlayerWrapper.saveLevelsToFiles();
	}
	
	public static void printLevels()
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		Debug.Log("Start printing:");
		foreach (object val in customLevels.Keys)
		{
			Debug.Log(customLevels[val]);
		}
		Debug.Log("End printing.");
	}
	
	public static int getLevelCount()
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		return customLevels.Count;
	}
	
	public static int getUnlockedLevelsLength()
	{
		if (unlockedLevels == null)
		{
			PlayerWrapper.getUnlockedLevels();
		}
		return unlockedLevels.Count;
	}
	
	public static void addUnlockedLevel(int levelID)
	{
		if (unlockedLevels == null)
		{
			PlayerWrapper.getUnlockedLevels();
		}
		// Level ids are stored as string keys with value 1; a duplicate id is ignored, but the
		// table is still written.
		if (false == unlockedLevels.Contains(levelID.ToString()))
		{
			unlockedLevels.Add(levelID.ToString(), 1);
		}
		PlayerWrapper.setUnlockedLevels();
	}
	
	public static bool isUnlockedLevel(int levelID)
	{
		if (unlockedLevels == null)
		{
			PlayerWrapper.getUnlockedLevels();
		}
		return unlockedLevels.Contains(levelID.ToString()) == true;
	}
	
	public static void deleteLevel(int levelID)
	{
		if (customLevels == null)
		{
			PlayerWrapper.getCustomLevels();
		}
		if (customLevels.Contains(levelID.ToString()))
		{
			customLevels.Remove(levelID.ToString());
			// The cache is non-null here, so this call only rebuilds levelsArray, without
			// reloading, before the removal is persisted; an id that isn't present changes and
			// writes nothing.
			PlayerWrapper.getCustomLevels();
			PlayerWrapper.setCustomLevels();
		}
	}
	
	public static int getStatistic(GameStatistics key)
	{
		if (statistics == null)
		{
			PlayerWrapper.getStatistics();
		}
		// A missing statistic is first inserted as 0 and persisted, so reading any statistic
		// creates it.
		if (statistics.Contains(key.ToString()))
		{
			return RuntimeServices.UnboxInt32(statistics[key.ToString()]);
		}
		else
		{
			PlayerWrapper.setStatistic(key, 0);
			return RuntimeServices.UnboxInt32(statistics[key.ToString()]);
		}
	}
	
	public static void setStatistic(GameStatistics key, int val)
	{
		if (statistics == null)
		{
			PlayerWrapper.getStatistics();
		}
		if (!(statistics.Contains(key.ToString())))
		{
			statistics.Add(key.ToString(), val);
		}
		else
		{
			statistics[key.ToString()] = val;
		}
		PlayerWrapper.setStatistics();
	}
	
	public static int getOption(GameOptions key)
	{
		if (options == null)
		{
			PlayerWrapper.getOptions();
		}
		// Unlike getStatistic, a missing option isn't created; -1 is returned instead.
		return options.Contains(key.ToString()) ? RuntimeServices.UnboxInt32(options[key.ToString()]) : -1;
	}
	
	public static void setOption(GameOptions key, int val)
	{
		if (options == null)
		{
			PlayerWrapper.getOptions();
		}
		if (!(options.Contains(key.ToString())))
		{
			options.Add(key.ToString(), val);
		}
		else
		{
			options[key.ToString()] = val;
		}
		PlayerWrapper.setOptions();
	}
	
	public static int getUnlockedThemesLength()
	{
		if (unlockedThemes == null)
		{
			PlayerWrapper.getUnlockedThemes();
		}
		return unlockedThemes.Count;
	}
	
	public static bool isUnlockedTheme(string key)
	{
		if (unlockedThemes == null)
		{
			PlayerWrapper.getUnlockedThemes();
		}
		return unlockedThemes.Contains(key) == true;
	}
	
	public static void addUnlockedTheme(string key)
	{
		if (unlockedThemes == null)
		{
			PlayerWrapper.getUnlockedThemes();
		}
		// isUnlockedTheme checks only whether the key is present; the key is stored as its own
		// value.
		if (false == unlockedThemes.Contains(key))
		{
			unlockedThemes.Add(key, key);
		}
		PlayerWrapper.setUnlockedThemes();
	}
	
	public static void syncUnsavedData()
	{
		// The flag is cleared after the refund, so each time it is set the refund runs at most
		// once; the cleared flag isn't flushed here.
		if (P31Prefs.getBool("levelnotsaved") == true)
		{
			InGameCoinLogic.GetInstance().refundCustomLevel();
			P31Prefs.setBool("levelnotsaved", false);
		}
	}
	
	public static void resetGameSettings()
	{
		// Writes each option through setOption, so each call persists and may flush; this also
		// adds the three options that getOptions leaves out.
		PlayerWrapper.setOption(GameOptions.AGAINSTAI, 1);
		PlayerWrapper.setOption(GameOptions.HEALTH, 3);
		PlayerWrapper.setOption(GameOptions.MULTIBALLS, 1);
		PlayerWrapper.setOption(GameOptions.PICKUPS, 3);
		PlayerWrapper.setOption(GameOptions.AIDIFF, 5);
		PlayerWrapper.setOption(GameOptions.MAXAIDIFF, 10);
		PlayerWrapper.setOption(GameOptions.MAXMULTIBALLS, 5);
	}
	
	public static void resetGameStatistics()
	{
		PlayerWrapper.setStatistic(GameStatistics.GAMES_PLAYED, 0);
		PlayerWrapper.setStatistic(GameStatistics.BATTLES_PLAYED, 0);
		PlayerWrapper.setStatistic(GameStatistics.SP_BATTLES_PLAYED, 0);
		PlayerWrapper.setStatistic(GameStatistics.SP_BATTLES_WON, 0);
		PlayerWrapper.setStatistic(GameStatistics.MP_BATTLES_PLAYED, 0);
		PlayerWrapper.setStatistic(GameStatistics.SP_MISSIONS_DONE, 0);
		PlayerWrapper.setStatistic(GameStatistics.MP_MISSIONS_DONE, 0);
		PlayerWrapper.setStatistic(GameStatistics.STARS_GOTTEN, 0);
		PlayerWrapper.setStatistic(GameStatistics.TABLES_UNLOCKED, 0);
		PlayerWrapper.setStatistic(GameStatistics.TABLES_CREATED, 0);
		PlayerWrapper.setStatistic(GameStatistics.PICKUP_1_HIT, 0);
		PlayerWrapper.setStatistic(GameStatistics.PICKUP_2_HIT, 0);
		PlayerWrapper.setStatistic(GameStatistics.PICKUP_3_HIT, 0);
		PlayerWrapper.setStatistic(GameStatistics.PICKUP_4_HIT, 0);
		PlayerWrapper.setStatistic(GameStatistics.INAPP_PACKS_BOUGHT, 0);
		PlayerWrapper.setStatistic(GameStatistics.AD_COUNTER, 0);
		// Counters restart at 0, except AD_INTERVAL, which restarts at 35.
		PlayerWrapper.setStatistic(GameStatistics.AD_INTERVAL, 35);
		PlayerWrapper.setStatistic(GameStatistics.BIGGEST_OVERDRIVE, 0);
	}
	
	public static void printUnlockedLevels()
	{
		if (unlockedLevels == null)
		{
			PlayerWrapper.getUnlockedLevels();
		}
		foreach (object key in unlockedLevels.Keys)
		{
			Debug.Log("key : " + key);
		}
	}
	
	public static void completeReset()
	{
		// Empties each dictionary and persists it; statistics and options are emptied before
		// resetGameStatistics and resetGameSettings run, so afterwards they hold just the keys
		// those methods list.
		unlockedThemes = new Hashtable();
		unlockedThemes.Add("default", "default");
		PlayerWrapper.setUnlockedThemes();
		missionsPlayed = new Hashtable();
		PlayerWrapper.setMissionsPlayed(missionsPlayed);
		unlockedLevels = new Hashtable();
		unlockedLevels.Add("10", 1);
		unlockedLevels.Add("11", 1);
		PlayerWrapper.setUnlockedLevels();
		options = new Hashtable();
		PlayerWrapper.setOptions();
		statistics = new Hashtable();
		PlayerWrapper.setStatistics();
		PlayerWrapper.resetGameStatistics();
		PlayerWrapper.resetGameSettings();
		PlayerWrapper.setPlatinumCoins(0);
		PlayerWrapper.setGoldCoins(0);
		PlayerWrapper.setAdsRemoved(true);
		PlayerWrapper.setCurrentStars(0);
		PlayerWrapper.setMoneySpent(0);
		// Setting 101 makes the next getNextUniqueID call return 101 instead of reseeding at 100.
		PlayerWrapper.setNextUniqueID(101);
		PlayerWrapper.setPlayCredits(10);
		PlayerWrapper.setMissionsDone(0);
		PlayerWrapper.setLevelNotSaved(false);
		PlayerWrapper.setTimeStamp(string.Empty);
		PlayerWrapper.setCurrentLevel(1);
		PlayerWrapper.setLevelProgression(0);
		PlayerWrapper.setLevelUpStep(20);
		PlayerWrapper.setVersionNumber(1);
		// Marks first-time setup as done, so isFirstTime then returns false.
		PlayerWrapper.setFirstTime(1);
	}
}
