/*
 * Settings for one mission: its type, info text, star ranking, opponent, starting health, balls,
 * time limit, coin counts and a parameter.
 */
using UnityEngine;

[System.Serializable]
public class MissionOptions {
	public MissionType missionType;
	public string info = "";
	public RankingSystem rankingSystem = new RankingSystem();
	public bool Against_AI = true;
	public bool notForCrappy;
	public int P1_health = 3;
	public int P2_health = 3;
	public int NumberOfBalls = 1;
	public int Time_limit;
	public int MaxCoinsAtOnce;
	public int NumberOfCoins;
	public int missionParameter;
	public int played;
}
