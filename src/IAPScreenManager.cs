/*
 * Drives the menu's in-app purchase screen, sliding the coin and cash panels and their buttons
 * between tween positions and starting purchases through InAppHandler. Scene is 0 while only the
 * coin and cash buttons show and 1 once a panel is open; onBACK reads it to either close the panel
 * or leave the screen. Most transitions block menu input through MenuScript and release it in the
 * tween's completion callback. Each purchase handler logs an analytics event built from
 * Constants.IAPEventFlowString and attaches fail and success loggers before starting the purchase.
 * Price labels are filled from Constants.InApp_PriceList on start and again shortly after
 * GoogleIABManager reports a successful inventory query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAPScreenManager : MonoBehaviour 
{
	public AnimateTweenUsingPositionArray CoinsPanel;
	public AnimateTweenUsingPositionArray CashPanel;
	public AnimateTweenUsingPositionArray CoinsButton;
	public AnimateTweenUsingPositionArray CashButton;
	public AnimateTweenUsingPositionArray IAPScreen;

	/// <summary>
	/// 0 while the coin and cash buttons are showing, 1 while one of the panels is open.
	/// </summary>
	int Scene;
	public MainMenu MenuScript;
	/// <summary>
	/// Pairs each store product id with the object whose TextMesh shows its localized price.
	/// </summary>
	public InappProduct[] inAppPrices;

	public GameObject backBtn;
	
	/// <summary>
	/// Serializable so the entries can be filled in from the inspector.
	/// </summary>
	[System.Serializable]
	public class InappProduct
	{
		public string productId;
		public GameObject priceText;
	}

	void Start () 
	{
		getLocalPrices ();
	}

	void Update () 
	{
	
	}

	void onGetCoins()
	{
		Scene = 1;
		// Input stays blocked until the panel's tween finishes and its callback clears the flag.
		MenuScript.SetIgnoreInput (true);
		CoinsPanel.MoveToPostion (0 , false , 0.3f , ()=> {
			MenuScript.SetIgnoreInput(false);
		});

		CoinsButton.MoveToPostion (1 , false , 0.2f );
		CashButton.MoveToPostion (1 , false , 0.0f );
		StartCoroutine (ShowBackButtonAfterDelay ());

		// The flow string gains the marker only once, so reopening the coin panel logs nothing
		// new; opening cash and then coins leaves the string ending ":AddCash:AddGold".
		if (!Constants.IAPEventFlowString.Contains ("AddGold")) {
			Constants.IAPEventFlowString += ":AddGold";
			GAManager.LogDesignEvent (Constants.IAPEventFlowString);
		}
	}

	void EnableBackBtn()
	{
		backBtn.GetComponentInChildren<BoxCollider> ().enabled = true;
	}
	/// <summary>
	/// Makes the back button clickable one second after a panel opens.
	/// </summary>
	IEnumerator ShowBackButtonAfterDelay()
	{
		yield return new WaitForSeconds (1);
		backBtn.GetComponentInChildren<BoxCollider> ().enabled = true;
	}
	IEnumerator HideBackButtonAfterDelay()
	{
		yield return new WaitForSeconds (0.5f);
	}
	void onGetCash()
	{
		Scene = 1;
		MenuScript.SetIgnoreInput (true);
		CashPanel.MoveToPostion (0 , false , 0.3f , ()=> {
			MenuScript.SetIgnoreInput(false);
		});

		CoinsButton.MoveToPostion (1 , false , 0.2f );
		CashButton.MoveToPostion (1 , false , 0.0f );
		StartCoroutine (ShowBackButtonAfterDelay ());

		if (!Constants.IAPEventFlowString.Contains("AddCash")) {
			Constants.IAPEventFlowString += ":AddCash";
			GAManager.LogDesignEvent (Constants.IAPEventFlowString);
		}
	}

	/// <summary>
	/// The same panel transition as onGetCoins, without analytics and without blocking input.
	/// </summary>
	void onGetCoinsNoGa()
	{
		Scene = 1;
		CoinsPanel.MoveToPostion (0 , false , 0.3f );
		CoinsButton.MoveToPostion (1 , false , 0.2f );
		CashButton.MoveToPostion (1 , false , 0.0f );

		
		StartCoroutine (ShowBackButtonAfterDelay ());
	}
	
	void onGetCashNoGa()
	{
		Scene = 1;
		CashPanel.MoveToPostion (0 , false , 0.3f );
		CoinsButton.MoveToPostion (1 , false , 0.2f );
		CashButton.MoveToPostion (1 , false , 0.0f );
		
		
		StartCoroutine (ShowBackButtonAfterDelay ());
	}
	
	/// <summary>
	/// Returns false when the whole IAP screen is being closed and true when only a panel went back
	/// to the button view, so the caller can tell which back step happened. In both cases input is
	/// blocked here and released by a button tween's callback.
	/// </summary>
	public bool onBACK()
	{
		MenuScript.SetIgnoreInput (true);
		if (Scene == 0) 
		{
			if(MenuScript!=null)
			{
				MenuScript.isIAPView=false;
			}
			IAPScreen.MoveToPostion (1 , false , 0.0f);
			CoinsButton.MoveToPostion (0 , false , 2f );
			CashButton.MoveToPostion (0 , false , 2f , ()=> {
				MenuScript.SetIgnoreInput(false);
			});
			StartCoroutine (HideBackButtonAfterDelay ());
			return false;
		}
		// From a panel: back to Scene 0, the buttons return and both panels move away, whichever
		// one was open.
		Scene = 0;
		CoinsButton.MoveToPostion (0 , false , 0.5f);
		CashButton.MoveToPostion (0 , false , 0.5f , ()=> {
			MenuScript.SetIgnoreInput(false);
		});
		CoinsPanel.MoveToPostion (1 , false , 0.0f);
		CashPanel.MoveToPostion (1 , false , 0.0f );
		return true;
	}

	//Gold
	void Offer1Selected()
	{
		// Event name is the current flow string plus ":BuyGold" and the product field's value; the
		// fail and success loggers capture this same string and append their suffix.
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins1;
		GAManager.LogDesignEvent(gaString);
		// The handlers are attached to InAppHandler's static events before the purchase call, so a
		// result raised during that call still reaches them.
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins1 ();
	}
	void Offer2Selected()
	{	
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins2;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins2 ();
	}
	
	void Offer3Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins3;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins3 ();
	}
	
	void Offer4Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins4;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins4 ();
	}
	
	void Offer5Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins5;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins5 ();
	}
	
	void Offer6Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins6;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins6 ();
	}
	void Offer6aSelected()
	{
		// Offer 6a maps to the seventh coin product.
		string gaString = Constants.IAPEventFlowString+":BuyGold"+InAppHandler.Coins7;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Coins7 ();
	}
	void Offer6bSelected()
	{
	}
	//Cash
	void Offer7Selected()
	{
		// Cash offers follow the coin pattern with ":BuyCash" and the Cash product fields;
		// Offer12a maps to Cash7.
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash1;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash1 ();
	}
	void Offer8Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash2;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash2 ();
	}
	
	void Offer9Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash3;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash3 ();
	}
	
	void Offer10Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash4;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash4 ();
	}
	
	void Offer11Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash5;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash5 ();
	}
	
	void Offer12Selected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash6;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash6 ();
	}
	void Offer12aSelected()
	{
		string gaString = Constants.IAPEventFlowString+":BuyCash"+InAppHandler.Cash7;
		GAManager.LogDesignEvent(gaString);
		InAppHandler.InAppCanceled += () => {
			GAManager.LogDesignEvent(gaString+":Fail");
		};
		InAppHandler.InAppCompleted += () => {
			GAManager.LogDesignEvent(gaString+":Success");
		};				
		InAppHandler.Purchase_Cash7 ();
	}
	void Offer12bSelected()
	{
	}
	
	void removeAdsSelected()
	{
		InAppHandler.Purchase_AdRemoval ();
		// Logs through GA directly, keyed by the stored level number rather than the flow string.
		GA.API.Design.NewEvent("Level"+PreferenceManager.getLevelNumber()+":Store:RemoveAds");
	}

	public void getLocalPrices()
	{
		// With no prices known yet, every label keeps its current text.
		if (Constants.InApp_PriceList.Count > 0) 
		{
			for(int i=0;i < inAppPrices.Length ; i++ )
			{
				// Products missing from the price list keep their label unchanged.
				if(Constants.InApp_PriceList.ContainsKey(inAppPrices[i].productId))
					inAppPrices[i].priceText.GetComponent<TextMesh>().text 
						= Constants.InApp_PriceList[inAppPrices[i].productId];
			}
		}

		// Writes every known price to the log at error level.
		foreach(var item in Constants.InApp_PriceList)
		{
			Debug.LogError(item.Key +" _____ "+item.Value);
		}
	}

	/// <summary>
	/// Subscribing here and removing in OnDisable keeps the handler attached to GoogleIABManager
	/// only while this object is active.
	/// </summary>
	void OnEnable() 
	{
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
	}

	void OnDisable() 
	{
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
	}
	
	
	#region Google Event Listeners

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Refreshes the labels 0.2 seconds after the inventory query; Invoke finds the method by
		// name, so getLocalPrices must keep its name.
		Invoke ("getLocalPrices",0.2f);
	}
	
	#endregion

}
