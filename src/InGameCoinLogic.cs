using UnityEngine;

// The coin economy over PlayerWrapper's gold coins.
// Tables: buyLevel spends a premade table's price only when the player has enough.
// Level ups: levelUp grants levelUpReward coins.
// Custom tables: saving a new one (customLevelSaved) takes customLevelPrice as a deposit when the player can pay it
// (otherwise the table is free); refundCustomLevel gives one deposit back only while more deposits are held than
// custom tables exist (after a table was erased). A new table left unsaved (EditorHud "No", or PlayerWrapper's
// levelnotsaved flag at start) was never charged, so nothing comes back for it: no sequence of taps makes coins.
[System.Serializable]
public class InGameCoinLogic {
	[System.NonSerialized]
	private static InGameCoinLogic instance;

	public int levelUpReward = 50;
	public int customLevelPrice = 100;

	public static InGameCoinLogic GetInstance() {
		if (instance == null)
			instance = new InGameCoinLogic();
		return instance;
	}

	public virtual bool buyLevel(int price) {
		float gold = PlayerWrapper.getGoldCoins();
		if (price < 0 || gold < price)
			return false;
		PlayerWrapper.setGoldCoins(gold - price);
		return true;
	}

	public virtual void levelUp() {
		PlayerWrapper.setGoldCoins(PlayerWrapper.getGoldCoins() + levelUpReward);
	}

	public virtual void customLevelSaved() {
		int paid = getPaidLevels();
		if (paid < PlayerWrapper.getLevelCount() && buyLevel(customLevelPrice))
			setPaidLevels(paid + 1);
		PlayerWrapper.setLevelNotSaved(false);
	}

	public virtual void refundCustomLevel() {
		int paid = getPaidLevels();
		if (paid > PlayerWrapper.getLevelCount()) {
			setPaidLevels(paid - 1);
			PlayerWrapper.setGoldCoins(PlayerWrapper.getGoldCoins() + customLevelPrice);
		}
		PlayerWrapper.setLevelNotSaved(false);
	}

	// how many custom tables have been paid for (saved with the player's data)
	private int getPaidLevels() {
		return P31Prefs.getInt("customlevelspaid");
	}

	private void setPaidLevels(int val) {
		P31Prefs.setInt("customlevelspaid", val);
		if (BasicSettings.mySettings[1] == 0)
			PlayerPrefs.Save();
	}
}
