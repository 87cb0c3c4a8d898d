/*
 * The four kinds of mission goal; MissionOptions.missionType holds one.
 */
using UnityEngine;

public enum MissionType {
	DefeatP2BeforeTimeRunsOut,
	SurviveTimeLimit2P,
	CoinsBeforeTimeRunsOut,
	CoinsBeforeDefeat
}
