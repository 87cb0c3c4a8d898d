// The host's scene, part: the coin store (StoreState, its pack buttons, the waiting text) and the billing listener on the StateManager.
using UnityEngine;

public partial class Scene
{
	partial void StoreScreens()
	{
		var plain = Button("Button", "text");
		var money = Button("MoneyButtonPrefab", "money");
		var pack = Button("PackButton", "Ammount", "Price", "MarketingText");
		var store = State<StoreState>(B("Back", "back", 0.15f, 0.93f, plain), B("Xp", "Xp", 0.8f, 0.93f, money),
			B("2000", "platinum", 0.5f, 0.7f, pack), B("5000", "platinum", 0.5f, 0.5f, pack), B("15000", "platinum", 0.5f, 0.3f, pack));
		var waiting = Obj("WaitingText");
		Text("text", waiting.transform);
		store.waitingTextTransform = Asset(waiting).transform;
		Add<StoreBillingListener>(stateManager);
	}
}
