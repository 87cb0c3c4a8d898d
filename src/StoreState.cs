/*
 * Runs an in-app store screen as a state that is polled every frame. Activation resets its flags
 * and shows a waiting message. OnUpdate then works through one-time steps (billing support,
 * product query, button setup). Once products are known, it turns a tapped pack button into a
 * GoogleIAB purchase. Results arrive through the public setProducts, setProductsSuccess/Failed and
 * purchaseSuccess/Failed/Aborted methods, which only set fields that later OnUpdate calls read. A
 * message timer pauses the flow while a notice is shown, and a shared timeout turns an unanswered
 * request into an error.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StoreState : StateBase
{
    /// <summary>
    /// Prefab used for both the waiting and the error messages. Its first child must carry a
    /// TextMesh.
    /// </summary>
    public Transform waitingTextTransform;

    /// <summary>
    /// Text that the parameterless showErrorText shows after "Error: ".
    /// </summary>
    private string errorMSG;
    private StateUI stateUI;
    private GameObject waitTextInstance;
    private GameObject errorTextInstance;
    private bool gotReplyFromStore = false;
    private bool canMakePayments = false;
    /// <summary>
    /// One-shot flags. Each is flipped the first time OnUpdate handles its step, so the step runs
    /// once per activation.
    /// </summary>
    private bool checkCanMakePayments = true;
    private bool checkProducts = true;
    private bool showButtonsNow = true;
    /// <summary>
    /// True while a product query is outstanding. OnUpdate then only counts down the timeout.
    /// </summary>
    private bool waitingAnswer = false;
    /// <summary>
    /// Set by setProductsSuccess or setProductsFailed, and read once the query step has run.
    /// </summary>
    private bool gotProducts = false;
    /// <summary>
    /// Tells checkTimer that the timed message on screen is the error text rather than the wait
    /// text.
    /// </summary>
    private bool showError = false;
    /// <summary>
    /// Slots 0, 1 and 2 belong to the 2000, 5000 and 15000 packs and are filled in OnActivate.
    /// </summary>
    private string [] productIdentifiers = new string[3];
    private GoogleSkuInfo[] products;
    /// <summary>
    /// Purchase handshake: OnUpdate sets this flag when a pack is tapped, and purchaseSuccess or
    /// purchaseFailed set the two below.
    /// </summary>
    private bool waitingPurchase = false;
    private bool gotPurchaseAnswer = false;
    private bool purchaseSuccessed = false;
    private bool showConvert=false;
    /// <summary>
    /// Seconds a result message stays up. While it is above zero, checkTimer makes OnUpdate skip
    /// everything else.
    /// </summary>
    private float messageShowTimer=0;

    private bool storeError = false;
    /// <summary>
    /// Held between the purchase request and its success. makePurchase adds both to the player and
    /// zeroes them.
    /// </summary>
    private int coinsPurchased = 0;
    private float moneySpent = 0f;

    /// <summary>
    /// Seconds left for the current store request. checkTimeout counts it down, and resetTimeout
    /// restores it to maxtimeout.
    /// </summary>
    private float timeout = 10f;
    private float maxtimeout = 10f;

    /// <summary>
    /// Id of the purchase in flight. It is passed to GoogleIAB.consumeProduct after success and
    /// then cleared.
    /// </summary>
    private string purchaseToDestroy = string.Empty;

    /// <summary>
    /// Resets every per-visit flag so that each entry repeats the whole check sequence. The pack
    /// buttons start deactivated and come back only once products load.
    /// </summary>
    public override void OnActivate(object param)
    {
        base.OnActivate(param);

        StateManager.instance.LogFlurry("Store Menu ENTERED", false);

        productIdentifiers[0] = "com.melvifen.pinwar.inapp.001";
        productIdentifiers[1] = "com.melvifen.pinwar.inapp.002";
        productIdentifiers[2] = "com.melvifen.pinwar.inapp.003";

        StateManager.instance.SwitchGrids(0,true);
        ((TargetLocator)Camera.main.GetComponent(typeof(TargetLocator))).SetLocator(
            ((StateUI)gameObject.GetComponent(typeof(StateUI))).cam.transform);
        
        // Cached before the text helpers run, because they place their objects with stateUI.cam.
        stateUI = (StateUI) gameObject.GetComponent(typeof(StateUI));
        stateUI.OnActivate();
        stateUI.updateXp();
        stateUI.DeactivateButton("2000");
        stateUI.DeactivateButton("5000");
        stateUI.DeactivateButton("15000");

        // Leftover message objects are cleared first, because the show helpers return early while
        // an instance still exists.
        hideWaitText();
        hideErrorText();
        showWaitingText();
        gotProducts = false;
        showButtonsNow = true;
        checkCanMakePayments = true;
        checkProducts = true;
        showError = false;
        gotPurchaseAnswer = false;
        waitingPurchase = false;
        gotReplyFromStore = false;
        canMakePayments = false;
        waitingAnswer = false;
        resetTimeout();
    }

    public override void OnUpdate() 
    {
        base.OnUpdate();

        // While a message is timed, nothing else runs this frame, UI input included.
        if(checkTimer()) return;

        // Purchase branch: waits for purchaseSuccess or purchaseFailed to set gotPurchaseAnswer,
        // counting down the timeout meanwhile.
        if(waitingPurchase)
        {
            if(gotPurchaseAnswer)
            {
                if(purchaseSuccessed)
                {
                    // The wait text must go first, because showWaitingText keeps an existing
                    // instance and would not show the new text.
                    hideWaitText();

                    this.makePurchase();

                    waitingPurchase = false;
                    gotPurchaseAnswer = false;
                    waitingAnswer = false;
                    stateUI.updateXp();
                    // When these 3 seconds run out, checkTimer removes the message and reactivates
                    // the pack buttons.
                    messageShowTimer=3f;
                    showWaitingText("Purchase successful!");

                    GoogleIAB.consumeProduct(purchaseToDestroy);
                    purchaseToDestroy = string.Empty;
                }
                else
                {
                    hideWaitText();
                    waitingAnswer = false;
                    waitingPurchase = false;
                    gotPurchaseAnswer = false;
                    errorMSG = "Purchase failed.";
                    messageShowTimer = 3f;
                    hideWaitText();
                    showErrorText();
                    // Makes checkTimer remove the error text, not the wait text, when the 3
                    // seconds expire.
                    showError = true;
                }
                return;
            }
            else
            {
                // When the timeout expires, checkTimeout replaces the messages with a connection
                // error.
                checkTimeout();
                return;
            }

        }
        else
        {
            // Only the timeout advances until an answer or the timeout clears waitingAnswer.
            if(waitingAnswer) 
            {
                checkTimeout();
                return;
            }

            // The first pass only reads billing support from StateManager; later frames act on the
            // result.
            if(checkCanMakePayments)
            {
                checkCanMakePayments = !checkCanMakePayments;
                canMakePayments = StateManager.instance.IABillingSupported;
            }
            else
            {
                // Reached every frame while billing is unsupported. Only one error object appears,
                // because showErrorText returns early once it exists.
                if(!canMakePayments)
                {
                    errorMSG ="Can't make payments.\n\nMake sure you are connected\nto internet and have\npayments enabled.";
                    showErrorText();
                }
                else
                {
                    // Runs once. The answer comes back through setProducts and
                    // setProductsSuccess/Failed, which clear waitingAnswer.
                    if(checkProducts)
                    {
                        checkProducts = !checkProducts;
                        waitingAnswer = true;
                        showWaitingText();
                        GoogleIAB.queryInventory(productIdentifiers);
                    }
                    else
                    {
                        // Reached when the query answered without success. It is also reached
                        // after the timeout clears waitingAnswer, in which case the connection
                        // error already on screen stays.
                        if(!gotProducts) 
                        {
                            errorMSG = "Can't get products\nfrom the store.\n\nTry again later.";
                            showErrorText();
                        }
                        else
                        {
                            hideWaitText();
                            // Button setup runs once and matches prices by id suffix. For example,
                            // an id containing ".002" fills slot 1 and activates the 5000 button.
                            if(showButtonsNow)
                            {
                                showButtonsNow = !showButtonsNow;

                                // Slots with no matching product stay null, and null + "" prints
                                // as an empty price below.
                                string[] productPrice = new string[productIdentifiers.Length];
                                foreach(GoogleSkuInfo thisinfo in products)
                                {
                                    if(thisinfo.productId.Contains(".003"))
                                    {
                                        productPrice[2] = thisinfo.price;
                                        stateUI.ActivateButtonWithAnim("15000");
                                    }
                                    else if(thisinfo.productId.Contains(".002"))
                                    {
                                        productPrice[1] = thisinfo.price;
                                        stateUI.ActivateButtonWithAnim("5000");
                                    }
                                    else if(thisinfo.productId.Contains(".001"))
                                    {
                                        productPrice[0] = thisinfo.price;
                                        stateUI.ActivateButtonWithAnim("2000");
                                    }
                                }
                                // An empty product list activates no button and shows a
                                // connectivity hint instead.
                                if(products.Length<=0)
                                    showErrorText("Check your internet connection.");

                                // Writes amount, price and marketing text into the child labels of
                                // each platinum button. c picks the object from getGameObjects and
                                // is advanced once per child transform visited.
                                UIbuttoninfo [] allButtonInfos = stateUI.getButtonInfos();
                                GameObject go = null;
                                Array go2 = stateUI.getGameObjects();
                                int c=0;
                                foreach(UIbuttoninfo info in allButtonInfos)
                                {
                                    go =  go2[c] as GameObject;
                                    foreach(Transform thistransform in go.transform)
                                    {

                                        if(info.command.Equals("platinum"))
                                        {
     
                                            if(info.name.Equals("2000"))
                                            {
                                                ((TextMesh)thistransform.FindChild("Ammount").GetComponent(typeof(TextMesh))).text="+2000";
                                                ((TextMesh)thistransform.FindChild("Price").GetComponent(typeof(TextMesh))).text=productPrice[0]+"";
                                                ((TextMesh)thistransform.FindChild("MarketingText").GetComponent(typeof(TextMesh))).text="Unlock some tables";
                                            }
                                            else if(info.name.Equals("5000"))
                                            {
                                                ((TextMesh)thistransform.FindChild("Ammount").GetComponent(typeof(TextMesh))).text="+5000";
                                                ((TextMesh)thistransform.FindChild("Price").GetComponent(typeof(TextMesh))).text=productPrice[1]+"";
                                                ((TextMesh)thistransform.FindChild("MarketingText").GetComponent(typeof(TextMesh))).text="Unlock everything!";
                                            }
                                            else if(info.name.Equals("15000"))
                                            {
                                                ((TextMesh)thistransform.FindChild("Ammount").GetComponent(typeof(TextMesh))).text="+15000";
                                                ((TextMesh)thistransform.FindChild("Price").GetComponent(typeof(TextMesh))).text=productPrice[2]+"";
                                                ((TextMesh)thistransform.FindChild("MarketingText").GetComponent(typeof(TextMesh))).text="Unlock everything, and\nkeep plenty for future!";
                                            }
                                        }
                                        c++;
                                    }
                                }
                                
                            }
                            
                        }
                    }
                }
            }
            
            // UI input is polled on the non-purchase path after the steps above. A non-null result
            // holds the pressed button's info as its first element.
            Array infoArray = ((StateUI)gameObject.GetComponent(typeof(StateUI))).OnUpdate();
            if(infoArray != null)
            {
                // Shift removes and returns that first element.
                UIbuttoninfo info = infoArray.Shift() as UIbuttoninfo;

                if(info.command.Equals("back"))
                {
                    StateManager.instance.SetLastState();
                }
                else if(info.command.Equals("platinum"))
                {
                        // Set before the request, so the following frames take the purchase branch
                        // and ignore further taps.
                        waitingPurchase = true;

                        var coinsAmmount = 0;
                        GoogleSkuInfo gsi = null;
                        // Finds the product whose id matches both the slot and the tapped button
                        // name. The coin count and the spent amount come from these constants, not
                        // from the store's price string.
                        foreach(GoogleSkuInfo thisinfo in products)
                        {
                            if(thisinfo.productId.Equals(productIdentifiers[0])&&info.name.Equals("2000"))
                            {
                                coinsAmmount = 2000;
                                moneySpent = 0.99f;
                                gsi = thisinfo;

                                StateManager.instance.LogFlurry("2000 BOUGHT", false);
                                break;
                            }
                            else if(thisinfo.productId.Equals(productIdentifiers[1])&&info.name.Equals("5000"))
                            {
                                coinsAmmount = 5000;
                                moneySpent = 1.99f;
                                gsi = thisinfo;

                                StateManager.instance.LogFlurry("5000 BOUGHT", false);
                                break;
                            }
                            else if(thisinfo.productId.Equals(productIdentifiers[2])&&info.name.Equals("15000"))
                            {
                                coinsAmmount = 15000;
                                moneySpent = 3.99f;
                                gsi = thisinfo;

                                StateManager.instance.LogFlurry("15000 BOUGHT", false);
                                break;
                            }
                        }

                        coinsPurchased = coinsAmmount;

                        // purchaseToDestroy is recorded so the success branch can consume this
                        // product.
                        GoogleIAB.purchaseProduct(gsi.productId);
                        purchaseToDestroy = gsi.productId;

                        // The buttons stay hidden until checkTimer reactivates them after the
                        // result message.
                        this.hideStoreButtons();

                        showWaitingText("Confirming purchase...\nPlease don't turn off the game!");
                }
            }
        }

    }

    /// <summary>
    /// Restores the full budget. Called on activation and whenever a product query answers.
    /// </summary>
    public virtual void resetTimeout()
    {
        this.timeout = this.maxtimeout;
    }

    /// <summary>
    /// Tears down the UI and both message objects so nothing stays after the state closes.
    /// </summary>
    public override void OnDeactivate() 
    {
        base.OnDeactivate();
        ((StateUI)gameObject.GetComponent(typeof(StateUI))).exitUI();
        hideWaitText();
        hideErrorText();
    }

    /// <summary>
    /// Removes any wait text, then creates one error object centred on the UI camera's near plane,
    /// reading "Error: " plus errorMSG. If an error object already exists it is left as it is, so a
    /// changed errorMSG does not appear until that object is hidden.
    /// </summary>
    public virtual void showErrorText()
    {
        if(waitTextInstance)
            hideWaitText();
        if(errorTextInstance) return;
        errorTextInstance = (GameObject) GameObject.Instantiate(
            waitingTextTransform.gameObject, 
            stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width  * 0.5f, Screen.height * 0.5f, stateUI.cam.nearClipPlane)), 
            stateUI.cam.transform.rotation);

        // Each step reads back the current rotation and overwrites one Euler component: x with 90,
        // then y with 0, then z with 0.
        Quaternion rotation1 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation1 = rotation1.eulerAngles;
        eulerRotation1.x = 90;
        rotation1.eulerAngles = eulerRotation1;
        errorTextInstance.transform.rotation = rotation1;
        
        Quaternion rotation2 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation2 = rotation2.eulerAngles;
        eulerRotation2.y = 0;
        rotation2.eulerAngles = eulerRotation2;
        errorTextInstance.transform.rotation = rotation2;
        
        Quaternion rotation3 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation3 = rotation3.eulerAngles;
        eulerRotation3.z = 0;
        rotation3.eulerAngles = eulerRotation3;
        errorTextInstance.transform.rotation = rotation3;
        
        ((TextMesh)(errorTextInstance.transform.GetChild(0).GetComponent(typeof(TextMesh)))).text = "Error: "+errorMSG;
        
    }

    /// <summary>
    /// Same as showErrorText() but shows the given text after "Error: " instead of errorMSG.
    /// </summary>
    public virtual void showErrorText(string text)
    {
        if(waitTextInstance)
            hideWaitText();
        if(errorTextInstance) return;
        errorTextInstance = (GameObject) GameObject.Instantiate(
            waitingTextTransform.gameObject, 
            stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width  * 0.5f, Screen.height * 0.5f, stateUI.cam.nearClipPlane)), 
            stateUI.cam.transform.rotation);
        
        Quaternion rotation1 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation1 = rotation1.eulerAngles;
        eulerRotation1.x = 90;
        rotation1.eulerAngles = eulerRotation1;
        errorTextInstance.transform.rotation = rotation1;
        
        Quaternion rotation2 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation2 = rotation2.eulerAngles;
        eulerRotation2.y = 0;
        rotation2.eulerAngles = eulerRotation2;
        errorTextInstance.transform.rotation = rotation2;

        Quaternion rotation3 = errorTextInstance.transform.rotation;
        Vector3 eulerRotation3 = rotation3.eulerAngles;
        eulerRotation3.z = 0;
        rotation3.eulerAngles = eulerRotation3;
        errorTextInstance.transform.rotation = rotation3;

        ((TextMesh)(errorTextInstance.transform.GetChild(0).GetComponent(typeof(TextMesh)))).text = "Error: "+text;
        
    }

    /// <summary>
    /// Ends the purchase wait and shows an abort notice for 3 seconds. checkTimer then removes it
    /// and reactivates the pack buttons.
    /// </summary>
    public virtual void purchaseAborted()
    {
        messageShowTimer = 3;
        waitingPurchase = false;
        gotPurchaseAnswer = false;
        // The wait text is hidden first, because showWaitingText keeps an existing instance
        // unchanged.
        hideWaitText();
        showWaitingText("Purchase aborted...");
    }

    /// <summary>
    /// Counterpart of showErrorText for the wait message. It removes any error object, leaves an
    /// existing wait object untouched, and otherwise creates one with the default connecting text.
    /// </summary>
    public virtual void showWaitingText()
    {
        if(errorTextInstance)
            this.hideErrorText();
        if(waitTextInstance) return;
        waitTextInstance = (GameObject) GameObject.Instantiate(
            waitingTextTransform.gameObject, 
            stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width  * 0.5f, Screen.height * 0.5f, stateUI.cam.nearClipPlane)), 
            stateUI.cam.transform.rotation);

        Quaternion rotation1 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation1 = rotation1.eulerAngles;
        eulerRotation1.x = 90;
        rotation1.eulerAngles = eulerRotation1;
        waitTextInstance.transform.rotation = rotation1;
        
        Quaternion rotation2 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation2 = rotation2.eulerAngles;
        eulerRotation2.y = 0;
        rotation2.eulerAngles = eulerRotation2;
        waitTextInstance.transform.rotation = rotation2;
        
        Quaternion rotation3 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation3 = rotation3.eulerAngles;
        eulerRotation3.z = 0;
        rotation3.eulerAngles = eulerRotation3;
        waitTextInstance.transform.rotation = rotation3;
        
        ((TextMesh)(waitTextInstance.transform.GetChild(0).GetComponent(typeof(TextMesh)))).text = "Connecting to store, please wait.";
        
    }

    /// <summary>
    /// Same as showWaitingText() but with the given text, which is ignored if a wait object already
    /// exists.
    /// </summary>
    public virtual void showWaitingText(string text)
    {
        if(errorTextInstance)
            this.hideErrorText();
        if(waitTextInstance) return;
        waitTextInstance = (GameObject) GameObject.Instantiate(
            waitingTextTransform.gameObject, 
            stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width  * 0.5f, Screen.height * 0.5f, stateUI.cam.nearClipPlane)), 
            stateUI.cam.transform.rotation);

        Quaternion rotation1 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation1 = rotation1.eulerAngles;
        eulerRotation1.x = 90;
        rotation1.eulerAngles = eulerRotation1;
        waitTextInstance.transform.rotation = rotation1;
        
        Quaternion rotation2 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation2 = rotation2.eulerAngles;
        eulerRotation2.y = 0;
        rotation2.eulerAngles = eulerRotation2;
        waitTextInstance.transform.rotation = rotation2;
        
        Quaternion rotation3 = waitTextInstance.transform.rotation;
        Vector3 eulerRotation3 = rotation3.eulerAngles;
        eulerRotation3.z = 0;
        rotation3.eulerAngles = eulerRotation3;
        waitTextInstance.transform.rotation = rotation3;
        
        ((TextMesh)(waitTextInstance.transform.GetChild(0).GetComponent(typeof(TextMesh)))).text = text;
        
    }

    /// <summary>
    /// DestroyImmediate removes the object in this same frame, so a show call right after creates a
    /// fresh instance instead of returning early.
    /// </summary>
    public virtual void hideWaitText()
    {
        if(waitTextInstance)
        GameObject.DestroyImmediate(waitTextInstance);
    }

    public virtual void hideErrorText()
    {
        if(errorTextInstance)
        GameObject.DestroyImmediate(errorTextInstance);
    }

    /// <summary>
    /// Only records the result. OnUpdate acts on it on a later frame while waitingPurchase is set.
    /// </summary>
    public virtual void purchaseFailed()
    {
        purchaseSuccessed = false;
        gotPurchaseAnswer = true;
    }

    /// <summary>
    /// Same as purchaseFailed, but marks the purchase as successful so OnUpdate credits it.
    /// </summary>
    public virtual void purchaseSuccess()
    {
        purchaseSuccessed = true;
        gotPurchaseAnswer = true;
    }

    /// <summary>
    /// Credits the held coins and spending to the player, zeroing both so a repeat call adds
    /// nothing. It then bumps the packs-bought statistic and logs, for example, "3th pack
    /// purchased" when the statistic reaches 3.
    /// </summary>
    private void makePurchase()
    {
        PlayerWrapper.setGoldCoins( PlayerWrapper.getGoldCoins() + coinsPurchased );
        coinsPurchased = 0;
        PlayerWrapper.setMoneySpent( PlayerWrapper.getMoneySpent() + moneySpent );
        moneySpent = 0;

        PlayerWrapper.setStatistic(GameStatistics.INAPP_PACKS_BOUGHT, PlayerWrapper.getStatistic(GameStatistics.INAPP_PACKS_BOUGHT)+1);
        var log = (string.Empty)+PlayerWrapper.getStatistic(GameStatistics.INAPP_PACKS_BOUGHT)+"th pack purchased";
        StateManager.instance.LogFlurry(log, false);
    }

    /// <summary>
    /// Returns true while a message is still timed. On the frame the timer crosses zero, it removes
    /// the wait or error text (chosen by showError), reactivates the pack buttons and returns false
    /// so OnUpdate carries on. At 60 fps a 3-second timer lasts about 180 frames.
    /// </summary>
    private bool checkTimer()
    {
        if(messageShowTimer > 0)
        {
            messageShowTimer-=Time.deltaTime;

            if(messageShowTimer <= 0 )
            {
                if(!showError)
                    hideWaitText();
                else
                {
                    showError = false;
                    hideErrorText();
                }
                this.showStoreButtons();
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    private void showStoreButtons()
    {
        stateUI.ActivateButtonWithAnim("2000");
        stateUI.ActivateButtonWithAnim("5000");
        stateUI.ActivateButtonWithAnim("15000");
    }

    private void hideStoreButtons()
    {
        stateUI.DeactivateButtonWithAnim("2000");
        stateUI.DeactivateButtonWithAnim("5000");
        stateUI.DeactivateButtonWithAnim("15000");
    }

    /// <summary>
    /// Counts down only while the timeout is positive, so the error fires once per reset. Later
    /// calls do nothing until resetTimeout.
    /// </summary>
    private void checkTimeout()
    {
        if(timeout > 0)
        {
            timeout-=Time.deltaTime;

            if(timeout <= 0 )
            {
                hideWaitText();
                hideErrorText();
                errorMSG = "Connection failed.\n\nTry again later.";
                showErrorText();
                // Clearing waitingAnswer lets OnUpdate move on. With gotProducts still false, it
                // reaches the products error branch.
                waitingAnswer = false;
            }
        }
    }

    /// <summary>
    /// Ends the product wait and restores the timeout. Button setup iterates products, so
    /// setProducts must have supplied a list by then.
    /// </summary>
    public virtual void setProductsSuccess()
    {
        waitingAnswer = false;
        resetTimeout();
        gotProducts = true;
    }

    public virtual void setProductsFailed()
    {
        waitingAnswer = false;
        resetTimeout();
        gotProducts = false;
    }

    /// <summary>
    /// Stores the array as given. It is read for button prices and for the purchase lookup.
    /// </summary>
    public virtual void setProducts(GoogleSkuInfo [] products)
    {
        this.products = products;
    }
}
