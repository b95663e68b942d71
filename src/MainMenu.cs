/*
 * Drives the main menu scene. Start shows coins, cash, XP level and energy, and the menu then
 * moves between the start view, store, mode list and level lists by sliding
 * AnimateTweenUsingPositionArray panels to position 0 to bring them in and 1 to send them away.
 * currentView and the isIAPView and isEnergyView flags record what is open, so the back button can
 * close one layer per press; ignoreInput blocks that button while a modal screen or animation
 * runs. Starting a game spends energy, slides the visible panel away, fades the screen and loads
 * the gameplay scene; without enough energy the energy panel opens instead.
 */
using UnityEngine;
using System.Collections;
 
public class MainMenu : MonoBehaviour
{
 
    public GameObject ModeObj;
 
    public CameraFade fadeOverlay;
    public GameObject door;
    public GameObject player;
 
    /// <summary>
    /// Public propeties
    /// </summary>
    /// 
 
 
    public GameObject StorePrefab;
    public GameObject StoreScreen;
    public GameObject StoreButton;
    public GameObject PlayButton;
    public GameObject LeaderBoardButton;
    public GameObject energyFillButton;
 
    public Animator anim;
 
    public AnimateTweenUsingPositionArray BackButton; // MAIN / STORE
 
    public AnimateTweenUsingPositionArray Energy; // MAIN / ENERGY
    public AnimateTweenUsingPositionArray LevelsMain; // MAIN / MODES
    public AnimateTweenUsingPositionArray LevelScreen; // MAIN / MODES    
    public AnimateTweenUsingPositionArray RiotLevelScreen; // MAIN / MODES 
    public AnimateTweenUsingPositionArray RateUs; // MAIN
    public AnimateTweenUsingPositionArray LevelUp; // MAIN
    public AnimateTweenUsingPositionArray IAPScreen; // MAIN
 
    public TextMesh connectingScreenTxt;
 
    public TextMesh coinCurrency;
    public TextMesh cashCurrency;
    public TextMesh energyFillText;
    /// <summary>
    /// Holds the energy panel text read in Start. OnEnergyPressed restores it each time because the
    /// full-energy case overwrites the same TextMesh.
    /// </summary>
    string energyFillDefault;
    public TextMesh levelNumber;
    public Transform levelBar;
 
    public TextMesh levelUpScreenVal;
    public TextMesh levelUpScreenReward;
    public GameObject WeaponLockingItem;
 
    public TextMesh energyTime;
 
    public LevelButtonsInitializer levels;
 
    public LevelType selectedLevelType = LevelType.RANDOM;
 
    public View currentView = View.START;
 
    bool isEnergyView = false;
    bool isHealthView = false;
    bool isLeaderboardView = false;
    public bool isIAPView = false;
 
    /// <summary>
    /// Read only by OnBackButtonPressed, which returns at once while it is true. The level-up,
    /// rate-us, item selection and IAP flows set and clear it.
    /// </summary>
    bool ignoreInput = false;
    bool isOnConnectingScreen = false;
    
    public EnergyBar mEnergyBar;
 
    public AudioSource energyRefillSound;
    public AudioSource energyConsumedSound;
    public AudioSource levelUpSound;
 
    bool loadingEnergy = false;
 
    public static bool IsTutorialAllowed = false;
 
    public static event System.Action OnPlayPressed = delegate { };
    public static event System.Action OnPlayFromStore = delegate { };
    public static event System.Action OnLevel1Pressed = delegate { };
    public static event System.Action OnUpgradePressedEvent = delegate { };
    public static event System.Action OnBackPressed = delegate { };
 
    public enum LevelType
    {
 
        SERIAL = 0,
        RANDOM,
        SPECIAL
 
    }
 
    public enum View
    {
 
        START = 0,
        STORE,
        LEVELS,
        MODES
 
    }
 
 
 
    #region Unity_Standard_Methods
 
    public void SetIgnoreInput(bool flag)
    {
        ignoreInput = flag;
    }
 
    void setDefaultLevels()
    {
        PreferenceManager.setLevelUnlocked(1);
       
    }
 
    /// <summary>
    /// Refreshes the bar from EnergyManager every 10 seconds for as long as the coroutine runs;
    /// Unity stops it when this object is disabled or destroyed.
    /// </summary>
    IEnumerator UpdateEnergyBar()
    {
       
        while (true)
        {
            mEnergyBar.updateBar(EnergyManager.EnergyValue);
            yield return new WaitForSeconds(10f);
        }
    }
 
    /// <summary>
    /// Seeds defaults before reading them: level 1 unlocked and item 1 bought, then item 1 equipped
    /// only when 0 (nothing) is equipped, so that call points at an item just marked bought.
    /// </summary>
    void Start()
    {
        StartCoroutine(UpdateEnergyBar());
        energyFillDefault = energyFillText.text;
 
        fadeOverlay.SetScreenOverlayColor(new Color(0, 0, 0, 0));
        setDefaultLevels();
        PreferenceManager.setitemBought(1);
        if (PreferenceManager.getItemEquipped() == 0)
            PreferenceManager.setItemEquipped(1);
        Constants.level = PreferenceManager.getXP_LEVEL();
 
		LeanTween.rotateX(StoreButton, 0, 2).setEase(LeanTweenType.easeOutBounce);
 
        mEnergyBar.updateBar(EnergyManager.EnergyValue);
		// The splash event is skipped when Constants.OnNextPressed is set; the same flag is
		// checked again at the end of Start.
		if(!Constants.OnNextPressed)
			GAManager.LogDesignEvent("SplashStart:MainMenuScreen");
 
        Constants.reset();
         
        reloadCash();
 
        Constants.Current_Scene = Constants.Android_Scene.MENU;
 
 
        // start and end are passed by reference and seeded with 1, so the bar is full if the call
        // leaves them as they are. With start 3 and end 10 the bar is scaled to 0.3 on x.
        int start = 1;
        int end = 1;
        int xpLevel = PreferenceManager.getXP_LEVEL(ref start, ref end);
        levelNumber.text = xpLevel.ToString();
        levelBar.localScale = new Vector3(((float)start / end), 1, 1);
 
        InAppHandler.initialize();
 
        reloadCash();
 
        // When the flag is still set after Constants.reset, play is pressed on the player's
        // behalf, which also clears the flag.
        if (Constants.OnNextPressed)
            OnPlayButtonPressed();
    }
 
    void onStorePressed()
    {
        StorePrefab.GetComponent<NewStoreScript>().refreshItems();
        int equippedItem = PreferenceManager.getItemEquipped();
        // Each item is a tenth of the scroll range. Equipped item 4 scrolls to 0.3 and item 1 to
        // 0, and 0 (nothing equipped) is held at 0 instead of -0.1.
        StoreScreen.gameObject.GetComponentInChildren<tk2dUIScrollableArea>().SetScrollPercentWithoutEvent((equippedItem - 1 == -1 ? 0 : equippedItem - 1) * 0.1f);
 
 
		LeanTween.rotateX(StoreButton, 90, 1f);
		LeanTween.rotateX(LeaderBoardButton, 90, 1f);
	
		currentView = View.STORE;
 
        BackButton.MoveToPostion(0, false);
        PlayButton.SetActive(false);
		LeaderBoardButton.SetActive(false);
        StoreButton.SetActive(false);
		LeanTween.rotateZ(StoreScreen,0,0.5f).setEase(LeanTweenType.easeOutBack);
		GAManager.LogDesignEvent("Store");
    }
 
    /// <summary>
    /// Blocks the back button for 0.9 seconds. Invoke calls SelectionAnimationEnded by name, so
    /// renaming that method leaves input blocked.
    /// </summary>
    public void ItemSelected()
    {
        ignoreInput = true;
        Invoke("SelectionAnimationEnded", 0.9f);
    }
 
    void SelectionAnimationEnded()
    {
        ignoreInput = false;
    }
 
    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable, so a disabled menu receives
    /// no purchase callbacks.
    /// </summary>
    void OnEnable()
    {
        InAppHandler.AdStatusRecieved += AdStatus;
        InAppHandler.CashPurchased += updateCash;
    }
 
    void OnDisable()
    {
        InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }
 
    // Update is called once per frame
    void Update()
    {
    }
 
    public void reloadCash()
    {
        coinCurrency.text = string.Empty + PreferenceManager.getPlayerCoins();
        cashCurrency.text = string.Empty + PreferenceManager.getPlayerCash();
    }
 
 
    #region Call_Back_Methods
 
    /// <summary>
    /// Only a true status changes anything; false leaves AdsRemoved as it is.
    /// </summary>
    void AdStatus(bool status)
    {
        print("Ad Status = " + status);
        if (status)
            PreferenceManager.AdsRemoved = true;
    }
 
    void updateCash(int c)
    {
        print("Coins bought" + c);
        reloadCash();
    }
 
    #endregion
 
    #region Action_Handlers
    void OnMoreGamePressed()
    {
    }
 
    /// <summary>
    /// A first launch skips the mode screen: it records the launch, selects level 1 and goes
    /// straight to loadGameplayScene with the current game mode. Later launches hide the start
    /// buttons, refresh the level buttons and slide the mode list and back button in.
    /// </summary>
    public void OnPlayButtonPressed()
    {
        LeanTween.rotateY(door,-70,1);        
 
        if (PreferenceManager.isFirstLaunch()) {
            PreferenceManager.setFirstLaunch();
            Constants.Selected_Level = 1;
			if(!Constants.OnNextPressed)
				GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
            loadGameplayScene();
        } else {
			if(!Constants.OnNextPressed)
				GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu");
            currentView = View.MODES;
            PlayButton.SetActive(false);
            StoreButton.SetActive(false);
			LeaderBoardButton.SetActive(false);

            levels.refreshLevels();
 
            // ModeObj is switched on 0.25 seconds later by a name-based Invoke, after the slides
            // have started.
            Invoke("animatemode", 0.25f);
            LevelsMain.MoveToPostion(0, false);
            BackButton.MoveToPostion(0, false, 0.5f);
        }
 
 
		// Logged in both branches. The flag is then cleared so the next Start does not press play
		// again.
		GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:ModeScreen");
		Constants.OnNextPressed = false;
    }
 
 
    // Mode buttons on the mode screen. Escape and riot open their level list; survival has no
    // levels and starts at once.
    void OnEscapePressed()
    {
        selectMode(Constants.GAME_MODE.SILENT, LevelScreen);
    }
 
    void OnRiotPressed()
    {
        selectMode(Constants.GAME_MODE.RIOT, RiotLevelScreen);
    }
 
    void OnSurvivalPressed()
    {
        Constants.SelectedGameMode = Constants.GAME_MODE.SURVIVAL;
        loadGameplayScene();
    }
 
    /// <summary>
    /// Shared by the escape and riot buttons. It stores the mode, moves to LEVELS, slides the mode
    /// list out and slides the chosen level list in.
    /// </summary>
    void selectMode(Constants.GAME_MODE mode, AnimateTweenUsingPositionArray levelList)
    {
        Constants.SelectedGameMode = mode;
        currentView = View.LEVELS;
        LevelsMain.MoveToPostion(1, false);
        levelList.MoveToPostion(0, false);
    }
 
    void enterPlayer() {
        player.GetComponentInChildren<EnterExitDoor>().overrideMovement = false;
        player.GetComponent<Controller3DExample1>().togglePosition();
    }
 
    /// <summary>
    /// Energy is spent before any animation starts. The panel on screen for the selected mode
    /// slides out: the silent or riot level list, or else the mode list. Only the completion
    /// callback of that slide starts the scene load. Without enough energy, the energy panel opens
    /// and nothing is spent.
    /// </summary>
    public void loadGameplayScene()
    {
        if (EnergyManager.HasEnoughEnergyToPlay())
        {
            EnergyManager.UseEnergy();
            mEnergyBar.updateBar(EnergyManager.EnergyValue);
            if (Constants.SelectedGameMode == Constants.GAME_MODE.SILENT) {
                LevelScreen.MoveToPostion(1, false, 0, () => {
                    StartCoroutine(loadLevelAfterDelay());  
                });
            }
            else if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT) {
                RiotLevelScreen.MoveToPostion(1, false, 0, () => {
                    StartCoroutine(loadLevelAfterDelay());  
                });
            } else {
                LevelsMain.MoveToPostion(1, false, 0, () => {
                    StartCoroutine(loadLevelAfterDelay());  
                });
            }
        }
        else
        {
            OnEnergyPressed();
        }
    }
  
    /// <summary>
    /// Lets the player walk through the door, then starts a 5 second fade to black. The gameplay
    /// scene is loaded after only 2 seconds, so the load begins while the fade is still running.
    /// </summary>
    IEnumerator loadLevelAfterDelay()
    {
        enterPlayer();
		GAManager.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:ModeScreen:" + Constants.Return_Game_Mode()+"Mission"+ Constants.Selected_Level);
        fadeOverlay.StartFade(new Color(0f, 0f, 0f, 1f), 5f);
        yield return new WaitForSeconds(2);
        Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
        Application.LoadLevel("office environment");
    }
 
    void OnAdCoinsPressed()
    {
        SetIgnoreInput(true);
        Constants.IAPEventFlowString = "IAPScreen";
        GAManager.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        IAPScreen.MoveToPostion(0, false, 0, () => SetIgnoreInput(false));
    }
 
    /// <summary>
    /// Works like OnAdCoinsPressed, but when the slide completes it sends onGetCash to the IAP
    /// screen object instead of clearing ignoreInput.
    /// </summary>
    void OnAdCashPressed()
    {
        SetIgnoreInput(true);
        Constants.IAPEventFlowString = "IAPScreen";
        GAManager.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        IAPScreen.MoveToPostion(0, false, 0, () => IAPScreen.SendMessage("onGetCash"));
    }
 
    /// <summary>
    /// Closes one layer per press. ignoreInput stops everything, and an open IAP screen or energy
    /// panel is closed before any view change. The view checks run top to bottom, and each moves
    /// only to a view whose check came earlier. So STORE and MODES go to START, and LEVELS goes to
    /// MODES, without a second block running in the same call.
    /// </summary>
    public void OnBackButtonPressed()
    {
        print(currentView);
 
        if (ignoreInput) return;
 
        if (isIAPView)
        {
            // onBACK returns whether the IAP screen is still open, and that becomes the new flag.
            isIAPView = IAPScreen.GetComponent<IAPScreenManager>().onBACK();
            return;
        }
 
        if (isEnergyView)
        {
            isEnergyView = false;
            Energy.MoveToPostion(1, false);
            return;
        }
 
        if (currentView == View.START)
        {
            Application.Quit();
        }
 
 
        if (currentView == View.STORE)
        {
            BackButton.MoveToPostion(1, false);
            currentView = View.START;
            PlayButton.SetActive(true);
            LeaderBoardButton.SetActive(true);
            StoreButton.SetActive(true);
            LeanTween.rotateX(StoreButton, 0, 1).setEase(LeanTweenType.easeOutBounce);
			LeanTween.rotateX(LeaderBoardButton, 0, 1).setEase(LeanTweenType.easeOutBounce);	
			LeanTween.rotateZ(StoreScreen, -180, 0.5f).setEase(LeanTweenType.easeOutBack);
            StartCoroutine(attackCoroutine());
 
            
             
            LeanTween.moveLocalX(WeaponLockingItem, -1000, .25f);
        }
 
 
        if (currentView == View.MODES)
        {
 
            LeanTween.rotateY(door,0,1);
            currentView = View.START;
            LevelsMain.MoveToPostion(1, false, 0f, () => { });
            PlayButton.SetActive(true);
            StoreButton.SetActive(true);
			LeaderBoardButton.SetActive(true);
            BackButton.MoveToPostion(1, false);
       
        }
 
        // Both level lists are slid out because either may be the one on screen.
        if (currentView == View.LEVELS)
        {
 
            currentView = View.MODES;
            LevelScreen.MoveToPostion(1, false, 0f, () => { });
            RiotLevelScreen.MoveToPostion(1, false, 0f, () => { });
            LevelsMain.MoveToPostion(0, false, 0f, () => { });
 
        }
 
    }
 
    /// <summary>
    /// The refill button shows only below MaxEnergy. At full energy the text is replaced and the
    /// countdown is blanked.
    /// </summary>
    void OnEnergyPressed()
    {
        isEnergyView = true;
 
        // The quotient is truncated and one is added, so 250 remaining seconds at 100 per point
        // gives 2, shown as 3.
        int pointsLeft = (int)(EnergyManager.RemainingSeconds / EnergyManager.SecondsPerPoint);
        energyTime.text = (pointsLeft + 1).ToString();
        energyFillButton.SetActive(EnergyManager.EnergyValue < EnergyManager.MaxEnergy);
        energyFillText.text = energyFillDefault;
        if (EnergyManager.EnergyValue == EnergyManager.MaxEnergy)
        {
            energyFillText.text = "YOUR ENERGY IS CURRENTLY FULL";
            energyTime.text = " ";
        }
        Energy.MoveToPostion(0, false);
    }
 
    /// <summary>
    /// Costs 10 coins. With enough coins and energy below full, it fills energy, charges the coins,
    /// closes the panel, plays the sound and refreshes the bar. With fewer than 10 coins it opens
    /// the in-app panel and closes the energy panel. With enough coins at full energy, nothing
    /// happens.
    /// </summary>
    void OnEnergyRefillPressed()
    {
        if (PreferenceManager.getPlayerCoins() >= 10 && EnergyManager.EnergyPercentage < 1.0f)
        {
            EnergyManager.FillEnergy();
 
            PreferenceManager.decrementPlayerCoins(10);
            reloadCash();
 
            OnEnergyRefillCanceled();
 
            Methods.playSound(energyRefillSound);
            mEnergyBar.updateBar(EnergyManager.EnergyValue);
        }
        else if (PreferenceManager.getPlayerCoins() < 10)
        {
            StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
            OnEnergyRefillCanceled();
        }
    }
 
    void OnEnergyRefillCanceled()
    {
        Energy.MoveToPostion(1, false);
    }		
 
    /// <summary>
    /// After the level-up screen slides out, a player who has not rated sees the rate-us panel at
    /// XP levels 2 and 5. Input stays blocked until a rate button is pressed.
    /// </summary>
    void OnLevelUpContinuePressed()
    {
        SetIgnoreInput(false);
        LevelUp.MoveToPostion(1, false, 0, () => {
          if(!PreferenceManager.HasRatedUs)
            {
                if(PreferenceManager.getXP_LEVEL() == 2 || PreferenceManager.getXP_LEVEL() == 5)
                    {
                    RateUs.MoveToPostion(0, false);
                    SetIgnoreInput(true);
                    }
                }
        });
    }
 
    void ShowLevelUpScreen(int level)
    {
        SetIgnoreInput(true);
        levelUpScreenVal.text = level.ToString();
        LevelUp.MoveToPostion(0, false);
        Methods.playSound(levelUpSound);
    }   
 
    /// <summary>
    /// Yes and No both set HasRatedUs so the prompt does not appear again; Yes also opens the
    /// market page.
    /// </summary>
    void RateUsYES()
    {
        PreferenceManager.HasRatedUs = true; 
        RateUs.MoveToPostion(1, false);
        SetIgnoreInput(false);
        Application.OpenURL("market://details?id=com.example.breakoutgame");
    }
    
    void RateUsNO()
    {
        PreferenceManager.HasRatedUs = true; 
        RateUs.MoveToPostion(1, false);
        SetIgnoreInput(false);
    }
    
    /// <summary>
    /// Later leaves HasRatedUs unset, so the prompt can return at the other qualifying level.
    /// </summary>
    void RateUsLATER()
    {
        RateUs.MoveToPostion(1, false);
        SetIgnoreInput(false);
    }
    #endregion
    
     
    #endregion  
    /// <summary>
    /// Sets the Attacking animator bool for one second when the menu returns from the store;
    /// OnAttackEnd also resets AttackVal to 0.
    /// </summary>
    IEnumerator attackCoroutine() 
     {
    
        OnAttackStart();
         
         yield return new WaitForSeconds(1.0f);
         
         OnAttackEnd();
        
     }
      
    public bool isAttacking=false;
    public Animator playerAnim;
    public void OnAttackStart()
    {
        isAttacking = true;
        UpdateAttackStateMachine();
    }
    
    public void OnAttackEnd()
    {
        isAttacking = false;
        UpdateAttackStateMachine();
        playerAnim.SetFloat("AttackVal",0);
    }
    
    void UpdateAttackStateMachine() 
     { 
        Debug.Log("playerAnim.GetFloat('AttackVal'): "+playerAnim.GetFloat("AttackVal"));     
        playerAnim.SetBool("Attacking",isAttacking);
     }
 
    public void animatemode(){
        ModeObj.SetActive(true);
    }
 
 
    bool isShowingConnectingForLeaderboard=false;
    public void OnLeaderboardPressed()
    {
        PlayServicesManager.ShowLeaderboard();
    }
 
}
