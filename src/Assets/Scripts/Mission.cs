/*
 * Holds one mission's id, name, level name and its serializable options.
 */
using UnityEngine;

[System.Serializable]
public class Mission {
	public int id;
	public string name;
	public string level;
	public MissionOptions options = new MissionOptions();
}
