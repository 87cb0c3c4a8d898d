/*
 * Reveals a reward amount step by step on an object that Awake parents to the main camera.
 * SetCoinAmount starts the reveal, and each Update then advances one of two modes. In the text
 * mode a TextMesh counts upward; in the coin mode coin objects are laid out in rows of ten. A step
 * comes after descStep seconds, or half that while the left mouse button is held. When the count
 * is done, the text mode shows the end buttons and the coin mode calls UpdateLevelProgression;
 * endButtonsGiven makes either finish run once. GoAway makes Update slide the object backward and
 * destroy it.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinText : MonoBehaviour
{
    private int coinLimitForText;

    private bool printInTextFormat;

    private TextMesh coinTextMesh;

    public GameObject coinPlane;

    public ParticleSystem[] coinAppearEffects;

    public ParticleRenderer[] coinAppearLegacyEffects;

    public int theCoinAmount;

    private int descIndex;

    private float descStep;

    private float descCounter;

    private bool direction;

    private bool startPrinting;

    private Transform currentSpot;

    private float coinSpacing;

    private float exitCounter;

    private bool endButtonsGiven;

    public GameObject levelBar;

    public CoinText()
    {
        // Amounts above this limit use the text counter when a TextMesh child exists, so 41 coins
        // count as text and 40 are laid out as objects.
        coinLimitForText = 40;
        descStep = 0.05f;
        direction = true;
        coinSpacing = 0.035f;
        exitCounter = 1f;
    }

    public virtual void Awake()
    {
        this.descIndex = 0;
        this.transform.parent = Camera.main.transform;
        this.endButtonsGiven = false;
    }

    public virtual void SetCoinAmount(int amount, Transform spot)
    {
        this.theCoinAmount = amount;
        // A fresh "CoinSpot" child copies the spot's pose and acts as a moving cursor, so the
        // caller's transform is never moved. Every call adds another such child.
        this.currentSpot = new GameObject("CoinSpot").transform;
        this.currentSpot.position = spot.position;
        this.currentSpot.rotation = spot.rotation;
        this.currentSpot.parent = this.transform;
        this.coinTextMesh = (TextMesh)GetComponentInChildren(typeof(TextMesh));
        // For example, 50 with a TextMesh child gives the text mode, while 50 without one, or 40
        // with one, gives coins.
        this.printInTextFormat = amount > this.coinLimitForText && this.coinTextMesh;
        this.startPrinting = true;
    }

    public virtual void GoAway()
    {
        this.direction = false;
    }

    public virtual void Update()
    {
        if (startPrinting)
        {
            if (!printInTextFormat)
            {
                PrintCoins();
            }
            else
            {
                PrintCoinText();
            }

            // The exit starts only after GoAway and printing continues while it runs. The object
            // moves back along its local z axis at 1.5 units per second for about one second, the
            // starting value of exitCounter, and is then destroyed.
            if (!this.direction)
            {
                if (this.exitCounter <= 0)
                {
                    UnityEngine.Object.Destroy(gameObject);
                }
                else
                {
                    this.exitCounter -= Time.deltaTime;
                    this.transform.Translate(new Vector3(0, 0, -1.5f) * Time.deltaTime);
                }
            }
        }
    }

    public virtual void PrintCoinText()
    {
        float speedMultiplier = 1f;
        // The multiplier makes steps come after about 0.025 s instead of 0.05 s. The counter must
        // be strictly greater than descStep.
        if (Input.GetMouseButton(0))
        {
            speedMultiplier *= 2f;
        }

        this.descCounter += Time.deltaTime * speedMultiplier;
        if (this.descCounter > this.descStep)
        {
            if (this.descIndex < this.theCoinAmount)
            {
                // The counter is set back to zero instead of having descStep subtracted, so at
                // most one step happens per frame and any leftover time is lost.
                this.descCounter = 0;
                if (this.descIndex == 0)
                {
                    // The roller sound starts with the first number and is stopped in the finish
                    // branch below.
                    SfxClips.instance.PlayLightningRoller(true);
                }

                this.descIndex++;
                this.coinTextMesh.text = this.descIndex.ToString();
            }
            else
            {
                if (!this.endButtonsGiven)
                {
                    GameHud.instance.ShowEndButtons();
                    SfxClips.instance.PlayLightningRoller(false);
                    this.endButtonsGiven = true;
                    // Progression rises by one, but not past levelUpStep - 2, and never drops.
                    // With progression 5 and a step of 10, min(6, 8) gives 6. With progression 9,
                    // min(10, 8) gives 8, and the max keeps it at 9.
                    PlayerWrapper.setLevelProgression(Mathf.Max(PlayerWrapper.getLevelProgression(), Mathf.Min(PlayerWrapper.getLevelProgression() + 1, PlayerWrapper.getLevelUpStep() - 2)));
                }
            }
        }
    }

    public virtual void PrintCoins()
    {
        float speedMultiplier = 1f;
        if (Input.GetMouseButton(0))
        {
            speedMultiplier *= 2f;
        }

        this.descCounter += Time.deltaTime * speedMultiplier;
        if (this.descCounter > this.descStep)
        {
            if (this.descIndex < this.theCoinAmount)
            {
                this.descCounter = 0;
                this.descIndex++;
                SfxClips.instance.PlaySfx(SoundEffect.pickupCollect);
                // Each coin is placed at the cursor and turned to face back. The cursor then moves
                // one coinSpacing along its local x axis to the next slot.
                GameObject coin = (GameObject)(UnityEngine.Object.Instantiate(this.coinPlane, this.currentSpot.position, this.transform.rotation));
                coin.transform.Rotate(0, 180, 0);
                coin.transform.parent = this.gameObject.transform;
                this.currentSpot.Translate(this.coinSpacing, 0, 0);
                // After every tenth coin the cursor goes back ten spacings, which is -0.35 with
                // the default spacing, and drops 1.2 spacings to start a new row.
                if (this.descIndex % 10 == 0 && this.descIndex != 0)
                {
                    float lastRowIndent = 0;
                    // When fewer than ten coins remain, the next row is shifted to centre it. With
                    // 23 coins, after the 20th coin 3 remain, so the shift is (10-3)*0.5*0.035 =
                    // 0.1225.
                    if (this.theCoinAmount - this.descIndex < 10)
                    {
                        lastRowIndent = (10 - (this.theCoinAmount - this.descIndex)) * 0.5f * this.coinSpacing;
                    }

                    float rowReturn = 10f * this.coinSpacing;
                    if (rowReturn > 0)
                    {
                        rowReturn = -rowReturn;
                    }

                    this.currentSpot.Translate(new Vector3(rowReturn + lastRowIndent, this.coinSpacing * -1.2f, 0));
                }

                // The effects are spawned at the cursor after it has already moved to the next
                // slot. They are not parented to this object.
                if (!StateManager.instance.crappyDevice)
                {
                    if (this.coinAppearEffects.Length > 0)
                    {
                        for (int i = 0; i < this.coinAppearEffects.Length; i++)
                        {
                            UnityEngine.Object.Instantiate(this.coinAppearEffects[i], this.currentSpot.position, this.transform.rotation);
                        }
                    }

                    if (this.coinAppearLegacyEffects.Length > 0)
                    {
                        for (int j = 0; j < this.coinAppearLegacyEffects.Length; j++)
                        {
                            UnityEngine.Object.Instantiate(this.coinAppearLegacyEffects[j], this.currentSpot.position, this.transform.rotation);
                        }
                    }
                }
            }
            else
            {
                if (!this.endButtonsGiven)
                {
                    this.endButtonsGiven = true;
                    // The coin mode does not call ShowEndButtons here. The flag stops this block
                    // from running again.
                    UpdateLevelProgression();
                }
            }
        }
    }

    /// <summary>
    /// Progression gains 10, capped at levelUpStep, so 95 with a step of 100 becomes 100. A
    /// levelBar child is then raised by 2.3 spacings (0.0805), or by 1 spacing in SOLO.
    /// </summary>
    public virtual void UpdateLevelProgression()
    {
        PlayerWrapper.setLevelProgression(Mathf.Min(PlayerWrapper.getLevelProgression() + 10, PlayerWrapper.getLevelUpStep()));
        GameObject bar = (GameObject)(UnityEngine.Object.Instantiate(this.levelBar, this.transform.position, this.transform.rotation));
        bar.transform.parent = this.gameObject.transform;
        float barOffset = this.coinSpacing * 2.3f;
        if (GameState.instance.getAI() == GameState.SOLO)
        {
            barOffset = this.coinSpacing * 1f;
        }

        bar.transform.Translate(0, barOffset, 0);
    }

    public virtual void Main()
    {
    }
}
