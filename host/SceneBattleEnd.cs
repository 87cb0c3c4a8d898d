// The host's scene, part: the end of a battle (goal effects of a hit, energy-light colours and particles, the coin text's effects and its level bar).
using UnityEngine;

public partial class Scene
{
	partial void BattleEndParts()
	{
		// GameState must already be under the StateManager, which holds since Build runs
		// BattleScreens before this part.
		var game = stateManager.transform.Find("GameState");
		var scoring = game.GetComponent<Scoring>();
		scoring.goalEffectLineRed = Asset(Add<ParticleRenderer>(Obj("GoalEffectLineRed")).gameObject);
		scoring.goalEffectPoint = Asset(Add<ParticleRenderer>(Obj("GoalEffectPoint")).gameObject);
		// Goal effect spots, local to GameState: P1's pair at z -2.5 and P2's at z 2.5, each 1.4
		// left and right of the centre line.
		scoring.goalEffectP1Locators = new[] { Obj("GoalEffectP1Left", game, -1.4f, 0.1f, -2.5f).transform, Obj("GoalEffectP1Right", game, 1.4f, 0.1f, -2.5f).transform };
		scoring.goalEffectP2Locators = new[] { Obj("GoalEffectP2Left", game, -1.4f, 0.1f, 2.5f).transform, Obj("GoalEffectP2Right", game, 1.4f, 0.1f, 2.5f).transform };

		// The energy light is reached through the GameHud child of GameState and its energyLight
		// field.
		var light = game.Find("GameHud").GetComponent<GameHud>().energyLight.GetComponent<EnergyLight>();
		light.disappearParticle1 = Asset(Add<ParticleRenderer>(Obj("EnergyDisappear1")));
		light.disappearParticle2 = Asset(Add<ParticleRenderer>(Obj("EnergyDisappear2")));
		light.bronzeColor = new Color(0.8f, 0.5f, 0.2f, 1);
		light.silverColor = new Color(0.75f, 0.75f, 0.75f, 1);
		light.goldColor = new Color(1, 0.84f, 0, 1);

		var coin = game.GetComponent<GameState>().coinText.GetComponent<CoinText>();
		// Only legacy particle effects are given; the newer ParticleSystem list is left empty.
		coin.coinAppearEffects = new ParticleSystem[0];
		coin.coinAppearLegacyEffects = new[] { Asset(Add<ParticleRenderer>(Obj("CoinAppearEffect"))) };
		// The coin text's level bar is the tree built by LevelBar below.
		coin.levelBar = LevelBar();
	}

	/// <summary>The level bar: root → pivot (turns in) → bar (LevelbarController, its filling renderer); the level text, level-up sign, panels, particles and reward coin beside it.</summary>
	GameObject LevelBar()
	{
		var root = Obj("LevelBar");
		var pivot = Obj("Pivot", root.transform);
		var bar = Add<LevelbarController>(Obj("Bar", pivot.transform));
		Add<Renderer>(bar.gameObject);
		bar.barBG = Plane("BarBG", pivot.transform);
		// The bar's background and the level-up sign start hidden.
		bar.barBG.enabled = false;
		var text = Text("LevelText", root.transform);
		// The level text is printed through a DelayedTextPrint on the text mesh's object.
		bar.levelTextMesh = Add<DelayedTextPrint>(text.gameObject);
		bar.levelUpRenderer = Plane("LevelUp", root.transform).gameObject;
		bar.levelUpRenderer.renderer.enabled = false;
		bar.rewardCoin = Plane("RewardCoin", root.transform).gameObject;
		bar.lightningParticle = Add<ParticleRenderer>(Obj("Lightning", root.transform)).gameObject;
		bar.lightningAppearEffects = new ParticleSystem[0];
		// The lightning appear effect is its own asset, outside the bar's tree, unlike the
		// lightning particle itself.
		bar.lightningAppearLegacyEffects = new[] { Asset(Add<ParticleRenderer>(Obj("LightningAppearEffect"))) };
		bar.fillingParticle = Add<ParticleRenderer>(Obj("FillingParticle", root.transform));
		Add<ParticleEmitter>(bar.fillingParticle.gameObject);
		bar.fillingParticleBG = Plane("FillingParticleBG", root.transform);
		bar.blackPanel = Add<SmoothFade>(Plane("BlackPanel", root.transform).gameObject);
		bar.topBlackPanel = Add<SmoothFade>(Plane("TopBlackPanel", root.transform).gameObject);
		return Asset(root);
	}
}
