/*
 * Tracks both players' health during a match, decides when it ends and who won, and plays goal
 * effects on each hit. StartMatch loads starting health from GameState, or for P2 in missions from
 * TempData "p2health". TakeDamage lowers it, adjusts solo AI difficulty, and sets GameHud.gameOver
 * once GameIsOver is true. The goal planes are two copies of one prefab parented to the main
 * camera.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Scoring : MonoBehaviour
{
	[NonSerialized]
	public static Scoring instance;
	
	public GameObject goalPlane;
	
	public Transform goalPlaneLocator;
	
	public GameObject goalEffectLineLeft;
	
	public GameObject goalEffectLineRight;
	
	public GameObject goalEffectPoint;
	
	public Transform[] goalEffectP1Locators;
	
	public Transform[] goalEffectP2Locators;
	
	public GameObject goalEffectLineRed;
	
	public GameObject goalEffectPointRed;
	
	public bool deathmatch;
	
	public bool mission;
	
	public int P1_health;
	
	public int P2_health;
	
	public bool loseWithTime;
	
	public bool timeout;
	
	public bool survive;
	
	public bool jackpot;
	
	public int player1Score;
	
	public int player2Score;
	
	public bool scoringEnabled;
	
	private GameObject goalPlaneP1;
	
	private GameObject goalPlaneP2;
	
	private GoalEffect goalPlaneP1Component;
	
	private GoalEffect goalPlaneP2Component;
	
	public Scoring()
	{
		this.deathmatch = true;
		this.P1_health = 3;
		this.P2_health = 3;
		this.loseWithTime = true;
		this.scoringEnabled = true;
	}
	
	public virtual void Awake()
	{
		// The first instance becomes the static singleton; later instances still run but don't
		// replace it.
		if (!Scoring.instance)
		{
			Scoring.instance = this;
		}
		this.MakeGoalPlanes();
	}
	
	/// <summary>
	/// Returns the smaller remaining-health fraction: P1 at 2 of 4 gives 0.5 and P2 at 3 of 3 gives
	/// 1, so 0.5. Outside missions both divide by P1's starting health.
	/// </summary>
	public virtual float HealthLeft()
	{
		float p1H = this.P1_health;
		float p2H = this.P2_health;
		float p1HL = p1H / GameState.instance.getP1Health();
		float p2HL = 0f;
		if (false == this.mission)
		{
			p2HL = p2H / GameState.instance.getP1Health();
		}
		else
		{
			p2HL = p2H / RuntimeServices.UnboxInt32(TempData.getItem("p2health"));
		}
		return p1HL >= p2HL ? p2HL : p1HL;
	}
	
	public virtual bool GameIsOver()
	{
		int p2health = 0;
		// p2health stays 0 when the TempData item is missing or falsy.
		if (RuntimeServices.ToBool(TempData.getItem("p2health")))
		{
			p2health = RuntimeServices.UnboxInt32(TempData.getItem("p2health"));
		}
		// Outside missions the game ends when scoring is on and either health reaches 0. In
		// missions a negative starting health marks a side that can't lose: with both limits at 0
		// or above either side can lose, with only P1's negative just P2 can, and with both
		// negative the game never ends.
		return (this.mission ? (GameState.instance.getP1Health() >= 0 ? (p2health >= 0 ? this.P1_health <= 0 || this.P2_health <= 0 : this.P1_health <= 0) : (p2health >= 0 ? this.P2_health <= 0 : false)) : this.scoringEnabled ? this.P1_health <= 0 || this.P2_health <= 0 : false) == true;
	}
	
	public virtual string WhoWon()
	{
		// Outside missions a tie goes to "P2". In missions without a timeout, a negative P1
		// starting health always succeeds; otherwise success needs P1 ahead with survive off. On
		// timeout the result depends only on loseWithTime.
		return this.mission ? (false == this.timeout ? (GameState.instance.getP1Health() >= 0 ? (!(this.P1_health > this.P2_health && !this.survive) ? "Mission Failed" : "Mission Accomplished") : "Mission Accomplished") : (false == this.loseWithTime ? "Mission Accomplished" : "Mission Failed")) : this.P1_health <= this.P2_health ? "P2" : "P1";
	}
	
	public virtual string WinByCoins()
	{
		return "Mission Accomplished";
	}
	
	public virtual void DestroyGoalPlanes()
	{
		// Destroys every GoalEffect in the scene, not only the two planes; destroyed objects test
		// false, so MakeGoalPlanes afterwards builds fresh ones.
		GoalEffect[] goalEffectComponents = (GoalEffect[])Object.FindObjectsOfType(typeof(GoalEffect));
		if (goalEffectComponents.Length > 0)
		{
			foreach (GoalEffect eg in goalEffectComponents)
			{
				Object.Destroy(eg.gameObject);
			}
		}
	}
	
	public virtual void MakeGoalPlanes()
	{
		if (!this.goalPlaneP1)
		{
			this.goalPlaneP1 = (GameObject)Object.Instantiate(this.goalPlane, this.goalPlaneLocator.position, this.goalPlaneLocator.rotation);
			this.goalPlaneP1.transform.parent = Camera.main.transform;
			this.goalPlaneP1Component = (GoalEffect)this.goalPlaneP1.GetComponent(typeof(GoalEffect));
		}
		if (!this.goalPlaneP2)
		{
			this.goalPlaneP2 = (GameObject)Object.Instantiate(this.goalPlane, this.goalPlaneLocator.position, this.goalPlaneLocator.rotation);
			this.goalPlaneP2.transform.parent = Camera.main.transform;
			this.goalPlaneP2Component = (GoalEffect)this.goalPlaneP2.GetComponent(typeof(GoalEffect));
			// P2's plane comes from the same prefab at the same locator and is flipped to face the
			// other way.
			this.goalPlaneP2Component.FlipAround();
		}
	}
	
	/// <summary>
	/// from names the side that loses health.
	/// </summary>
	public virtual void TakeDamage(PlayerType from, Vector3 position)
	{
		if (false == this.scoringEnabled)
		{
			return;
		}
		if (PlayerType.P1 == from)
		{
			this.P1_health--;
			if (false == StateManager.instance.crappyDevice)
			{
				this.goalPlaneP1Component.MakeGoalEffect();
			}
		}
		else
		{
			this.P2_health--;
			if (false == StateManager.instance.crappyDevice)
			{
				this.goalPlaneP2Component.MakeGoalEffect();
			}
		}
		GameHud.instance.CheckEnergyLights(from);
		// In solo play a hit on P1 raises AI difficulty and a hit on P2 lowers it, by Random.Range
		// with an exclusive upper bound: P1 at 2 and P2 at 3 adds 5 to 9, capped at 10. Missions
		// skip this.
		if (GameState.SOLO == GameState.instance.getAI())
		{
			if (PlayerType.P1 == from)
			{
				int lowRngD = 0;
				int maxRngD = 6;
				if (this.P1_health <= 2)
				{
					if (this.P2_health >= 2)
					{
						lowRngD = 5;
						maxRngD = 10;
					}
					else
					{
						lowRngD = 0;
						maxRngD = 2;
					}
				}
				else
				{
					if (this.P2_health >= 2)
					{
						lowRngD = 0;
						maxRngD = 6;
					}
					else
					{
						lowRngD = 0;
						maxRngD = 2;
					}
				}
				if (false == GameHud.instance.isMission)
				{
					GameState.instance.currentAIdifficulty = Mathf.Min(10, GameState.instance.currentAIdifficulty + UnityEngine.Random.Range(lowRngD, maxRngD));
				}
			}
			else
			{
				int lowRngD = 0;
				int maxRngD = 6;
				if (this.P2_health <= 2)
				{
					if (this.P1_health >= 2)
					{
						lowRngD = 0;
						maxRngD = 6;
					}
					else
					{
						lowRngD = 0;
						maxRngD = 1;
					}
				}
				else
				{
					if (this.P1_health >= 2)
					{
						lowRngD = 0;
						maxRngD = 5;
					}
					else
					{
						lowRngD = 0;
						maxRngD = 1;
					}
				}
				if (false == GameHud.instance.isMission)
				{
					// The result is floored at 0; whenever P1 is below 2 the range is (0, 1), so
					// the drop is 0.
					GameState.instance.currentAIdifficulty = Mathf.Max(0, GameState.instance.currentAIdifficulty - UnityEngine.Random.Range(lowRngD, maxRngD));
				}
			}
		}
		// Before any game has been counted, difficulty is forced to 10 after the adjustment;
		// getStatistic also creates the counter as 0 if it is absent.
		if (PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) <= 0)
		{
			GameState.instance.currentAIdifficulty = 10;
		}
		// Effects are skipped on crappyDevice and, in missions, once 10 or more multiballs are
		// active.
		if ((this.mission && GameState.instance.getMultiballs() < 10) || (false == this.mission))
		{
			if (false == StateManager.instance.crappyDevice)
			{
				Transform[] effectLocators;
				if (PlayerType.P1 == from)
				{
					effectLocators = this.goalEffectP1Locators;
				}
				else
				{
					effectLocators = this.goalEffectP2Locators;
				}
				foreach (Transform el in effectLocators)
				{
					Object.Instantiate(this.goalEffectLineRed, el.position, el.rotation);
					Object.Instantiate(this.goalEffectPoint, el.position, el.rotation);
				}
				Vector3 sparkPos = position + new Vector3(0, 0.2f, 0);
				// The spark sits 0.2 above the impact and faces -X or +X depending on which side
				// of z = 0 it lies.
				Quaternion sparkRot = Quaternion.LookRotation(sparkPos.z <= 0 ? -Vector3.right : Vector3.right, Vector3.up);
				Object.Instantiate(this.goalEffectLineRed, sparkPos, sparkRot);
				Object.Instantiate(this.goalEffectPoint, sparkPos, sparkRot);
			}
		}
		// The shake is weaker on crappyDevice and runs there only below 3 multiballs; elsewhere it
		// runs below 10.
		if (StateManager.instance.crappyDevice)
		{
			if (GameState.instance.getMultiballs() < 3)
			{
				CameraTilting.Shake(0.5f, 4, 5);
			}
		}
		else
		{
			if (GameState.instance.getMultiballs() < 10)
			{
				CameraTilting.Shake(0.75f, 4, 5);
			}
		}
		if (this.GameIsOver() == true)
		{
			GameHud.instance.gameOver = true;
		}
	}
	
	public virtual void StartMatch(bool editor)
	{
		int heal = GameState.instance.getP1Health();
		this.P1_health = heal;
		if (false == this.mission)
		{
			this.P2_health = heal;
		}
		else
		{
			this.P2_health = RuntimeServices.UnboxInt32(TempData.getItem("p2health"));
		}
		// Editor matches turn scoring off, so TakeDamage does nothing.
		this.scoringEnabled = false == editor;
	}
	
	public virtual string CreateNumberDisplay(int number, int length)
	{
		string result = null;
		int i = 1;
		for (; i < length; i++)
		{
			// Adds a leading zero for each power of ten from 10 up to 10^(length-1) that exceeds
			// the number: 7 with length 3 gives "007" and 42 gives "042"; a longer number isn't
			// cut.
			if (false == (number >= Mathf.Pow(10, i)))
			{
				result = result + 0;
			}
		}
		return result + number;
	}
	
	public virtual void SetP2Health(int h)
	{
		// Stored in TempData, where StartMatch, HealthLeft and GameIsOver read it for missions.
		TempData.setItem("p2health", h);
	}
	
	public virtual void Main()
	{
	}
}
