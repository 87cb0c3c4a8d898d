using UnityEngine;

// The star meter. Its stars are renderers, left to right; a lit star is an enabled renderer.
// In the mission menu it shows the stars gathered so far (TempData "starstoshow", else the saved stars; at most starmax) and gives
// the flying medals (StarIcon) the places of the next stars; during a mission it shows how many stars can
// still be won (starsToGet, updateStarsToGain).
[System.Serializable]
public class starbar : MonoBehaviour {
	public int starmax = 10;
	public Renderer[] stars;
	public Renderer goldBar;        // lit for flashTime when a medal hits the meter
	public float flashTime = 0.3f;

	private int shownStars;
	private int starsToGain;
	private int placesGiven;
	private float flashTimer;

	public virtual void CreateStars() {
		object toShow = TempData.getItem("starstoshow");
		shownStars = Mathf.Min(Mathf.Max(toShow == null ? PlayerWrapper.getCurrentStars() : System.Convert.ToInt32(toShow), 0), starmax);
		LightStars(shownStars);
	}

	public virtual void starsToGet(int amount) {
		starsToGain = amount;
	}

	public virtual void updateStarsToGain() {
		LightStars(starsToGain);
	}

	public virtual void resetStarCount() {
		placesGiven = 0;
	}

	// where the medal number "index" (2, 1, 0) flies to: a granted medal to the next star not gained yet
	public virtual Transform getNotgainedPlace(int index, bool granted) {
		if (stars == null || stars.Length == 0)
			return transform;
		int place = shownStars + (granted ? placesGiven++ : index);
		place = Mathf.Min(Mathf.Max(place, 0), Mathf.Min(starmax, stars.Length) - 1);
		return stars[place].transform;
	}

	public virtual void FlashGoldBar(bool flash) {
		flashTimer = flash ? flashTime : 0;
		if (goldBar)
			goldBar.enabled = flash;
	}

	public virtual void Update() {
		if (flashTimer > 0) {
			flashTimer -= Time.deltaTime;
			if (flashTimer <= 0 && goldBar)
				goldBar.enabled = false;
		}
	}

	private void LightStars(int lit) {
		if (stars == null)
			return;
		for (int i = 0; i < stars.Length; i++) {
			if (stars[i])
				stars[i].enabled = i < lit;
		}
	}
}
