/*
 * Serializable set of flags plus the started Level, describing how a game session begins.
 */
using UnityEngine;


[System.Serializable]
public class GameStateInitializer {
	
	public bool isEditor;
	public Level startedLevel;
	public bool isMission;
	public bool isQuick;
	public bool isUserlevel; 
	
}
