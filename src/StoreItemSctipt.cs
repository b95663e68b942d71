/*
 * Runs one store entry for a single weapon item. Start writes the cost and hit power to the
 * labels, shows the matching currency icon and calls refreshItem, which picks the button state
 * from the stored equipped and bought flags. A purchase goes through buyItem, which checks the
 * level needed in the selected game mode, and then BuyItemLocked, which spends cash or coins and
 * marks the item bought. When the balance is too low, openInapp starts the first in-app pack that
 * would cover the cost. If that purchase is canceled, the callback from BuyItemLocked opens the
 * menu's IAP screen. Constants.IAPEventFlowString is shared state that these steps build up and
 * log at each stage.
 */
using UnityEngine;
using RestKit;
using System;
using Artngame.IndieVisibleScripts;
using Dorretro;
public class StoreItemSctipt : MonoBehaviour {
	
	/// <summary>
	/// Chooses which stored level buyItem compares against minimumLeveltoUnlocked: the escape
	/// level, the riot level or the XP level.
	/// </summary>
	public enum GAME_MODE {
		ESCAPE,
		RIOT,
		PlayerLevel
	}
	
	public GAME_MODE SelectedGameMode;
	/// <summary>
	/// Compared with &gt;=, so the default 0 never blocks a purchase unless a stored level is
	/// negative.
	/// </summary>
	public int minimumLeveltoUnlocked = 0;
	public TextMesh Unlockmsg;
	public GameObject unlockDialog;
	
	public Controller3DExample1 player;
	
	public GameObject EquipButton;
	public GameObject EquippedButton;
	public GameObject UnlockButton;
	public GameObject Lock;
	public int itemNumber;
	public string itemName;
	public int HitPower;
	public TextMesh HitPowerText;
	
	public NewStoreScript store;
	
	public int itemCost;
	public bool isCash;
	public TextMesh itemCostText;
	
	public GameObject cashIcon;
	public GameObject GoldIcon;
	
	public MainMenu menu;
	
	// Use this for initialization
	void Start () {
		itemCostText.text = itemCost.ToString();
		HitPowerText.text = "+" + HitPower.ToString();
		
		// Exactly one currency icon is visible, and isCash also decides which balance
		// BuyItemLocked and openInapp use.
		cashIcon.SetActive(isCash);
		GoldIcon.SetActive(!isCash);
		
		refreshItem();
	}
	
	/// <summary>
	/// Picks one of three states. Equipped is tested first, so an item that is both bought and
	/// equipped shows only EquippedButton. A bought item shows EquipButton. Anything else shows
	/// UnlockButton and Lock. In each branch the second EquipButton assignment is the one that
	/// holds.
	/// </summary>
	public void refreshItem() {
		player.refreshWeapon();
		if(PreferenceManager.getItemEquipped()==itemNumber) {
			EquipButton.SetActive(false);
			UnlockButton.SetActive(false);
			Lock.SetActive(false);
			
			EquipButton.SetActive(false);
			EquippedButton.SetActive(true);
		} else if(PreferenceManager.getitemBought(itemNumber)) {
			EquipButton.SetActive(false);
			UnlockButton.SetActive(false);
			Lock.SetActive(false);
			
			EquipButton.SetActive(true);
			EquippedButton.SetActive(false);
		} else {
			EquipButton.SetActive(false);
			UnlockButton.SetActive(true);
			Lock.SetActive(true);
			
			EquipButton.SetActive(false);
			EquippedButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stores this itemNumber as the equipped item, asks the store to refresh its items, and then
	/// sets this entry's own buttons to the equipped state.
	/// </summary>
	public void setEquipped() {
		player.refreshWeapon();
		PreferenceManager.setItemEquipped(itemNumber);
		store.refreshItems();
		
		EquipButton.SetActive(false);
		EquippedButton.SetActive(true);
	}
	
	/// <summary>
	/// Example: with minimumLeveltoUnlocked 5 in ESCAPE mode, an escape level of 4 slides
	/// unlockDialog to local x 13 over 0.1 seconds and shows the level message. A level of 5 goes
	/// on to BuyItemLocked. This method never hides the dialog again.
	/// </summary>
	public void buyItem() {
		if(SelectedGameMode == GAME_MODE.ESCAPE) {
			if(PreferenceManager.getEscapeLevel() >= minimumLeveltoUnlocked) {
				BuyItemLocked();

			}else {
				LeanTween.moveLocalX(unlockDialog, 13, .1f);
				Unlockmsg.text = "                  Reach Level " + minimumLeveltoUnlocked + " \nat Escape Mode to Equip this item";
			}
		} else if(SelectedGameMode == GAME_MODE.RIOT) {
			if(PreferenceManager.getRiotLevel() >= minimumLeveltoUnlocked) {
				BuyItemLocked();
			}
			else {
				LeanTween.moveLocalX(unlockDialog, 13, .1f);
				Unlockmsg.text = "                  Reach Level " + minimumLeveltoUnlocked + " \nat Riot Mode to Equip this item";
			}
		} else if (SelectedGameMode == GAME_MODE.PlayerLevel) {

			if(PreferenceManager.getXP_LEVEL() >= minimumLeveltoUnlocked) {
				BuyItemLocked();
			} else {
				
				LeanTween.moveLocalX(unlockDialog, 13, .1f);
				Unlockmsg.text = "Reach Player level " + minimumLeveltoUnlocked + " \nto Equip this item";
				
				Debug.LogError(PreferenceManager.getXP_LEVEL());
			}
		}
	}
	
	/// <summary>
	/// Example with isCash true: cost 500 and cash 600 deduct 500, mark the item bought, refresh
	/// the store and log Success. Cash of 300 logs Fail and hands off to openInapp. menu.reloadCash
	/// runs on every path, including right after a purchase has only been started.
	/// </summary>
	public void BuyItemLocked() {
		GAManager.LogDesignEvent( "Store:Buy:Weapon" + itemNumber );
		
		if(isCash) {
			if(PreferenceManager.getPlayerCash()>=itemCost) {
				PreferenceManager.decrementPlayerCash(itemCost);
				PreferenceManager.setitemBought(itemNumber);
				store.refreshItems();

				GAManager.LogDesignEvent( "Store:Buy:Weapon" + itemNumber + ":Success" );

			}
			else {
				GAManager.LogDesignEvent( "Store:Buy:Weapon" + itemNumber + ":Fail" );
				


				// Set before openInapp is called, because openInapp appends the chosen pack to
				// this string before logging it.
				Constants.IAPEventFlowString = "MainMenuScreen:Store:Buy:Weapon" +itemNumber+ ":Fail";
				// Runs only on InAppCanceled. It blocks menu input, resets the flow string, flags
				// the IAP view, and moves the IAP screen to position 0. Only after that move
				// completes does it send onGetCash to the screen.
				openInapp(delegate() {
					menu.SetIgnoreInput(true);
					
					Constants.IAPEventFlowString = "IAPScreen";
					GAManager.LogDesignEvent(Constants.IAPEventFlowString);
					
					menu.isIAPView = true;
					
					menu.IAPScreen.MoveToPostion(0, false, 0, delegate() {
						menu.IAPScreen.SendMessage("onGetCash");
					});
				});
				
			}
		}
		else {
			
			if(PreferenceManager.getPlayerCoins()>=itemCost) {
				PreferenceManager.decrementPlayerCoins(itemCost);
				PreferenceManager.setitemBought(itemNumber);
				store.refreshItems();
				

				GAManager.LogDesignEvent( "Store:Buy:Weapon" + itemNumber+ ":Success" );
			}
			else {
				GAManager.LogDesignEvent( "Store:Buy:Weapon" + itemNumber+ ":Fail" );
				
				// Same hand-off as the cash branch, but the IAP screen receives onGetCoins
				// instead.
				Constants.IAPEventFlowString = "MainMenuScreen:Store:Buy:Weapon" + itemNumber + ":Fail";
				openInapp(delegate() {
					
					menu.SetIgnoreInput(true);
					
					Constants.IAPEventFlowString = "IAPScreen";
					GAManager.LogDesignEvent(Constants.IAPEventFlowString);
					
					menu.isIAPView = true;
					menu.IAPScreen.MoveToPostion(0, false, 0, delegate() {
						menu.IAPScreen.SendMessage("onGetCoins");
					});
				});
				
			}
		}
		
		menu.reloadCash();
	}
	
	/// <summary>
	/// Tries packs 1 to 7 in order and buys the first whose amount plus the current balance reaches
	/// itemCost. Example: with cash 300 and cost 500, a Cash1 of 100 gives 400 and is skipped. A
	/// Cash2 of 250 gives 550, so pack 2 is bought and ":BuyCash250" is appended. If no pack
	/// reaches the cost, no purchase starts.
	/// </summary>
	private void openInapp(Action onCanceled) {
			
		
		if(isCash) {
			if(PreferenceManager.getPlayerCash() + InAppHandler.Cash1 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash1;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				// The handler reads the static flow string when the event fires, not when it is
				// subscribed. Each call to openInapp adds one more subscriber.
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				InAppHandler.Purchase_Cash1();
			}
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash2 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash2;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};

				InAppHandler.Purchase_Cash2();
			}	
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash3 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash3;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Cash3();
			}	
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash4 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash4;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Cash4();
			}	
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash5 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash5;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Cash5();
			}	
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash6 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash6;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Cash6();
			}	
			else if (PreferenceManager.getPlayerCash() + InAppHandler.Cash7 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyCash" + InAppHandler.Cash7;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Cash7();
			}	
		}
		
		else {
			// The coins branch repeats the cash ladder against the coin balance, using the
			// ":BuyGold" label.
			if(PreferenceManager.getPlayerCoins()+InAppHandler.Coins1 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins1;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins1();
			}
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins2 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins2;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};

				InAppHandler.Purchase_Coins2();
			}	
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins3 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins3;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins3();
			}	
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins4 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins4;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins4();
			}	
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins5 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins5;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins5();
			}	
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins6 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins6;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins6();
			}	
			else if (PreferenceManager.getPlayerCoins()+InAppHandler.Coins7 >= itemCost) {
				Constants.IAPEventFlowString += ":BuyGold" + InAppHandler.Coins7;
				GAManager.LogDesignEvent(Constants.IAPEventFlowString);
				
				InAppHandler.InAppCompleted += delegate() {
					GAManager.LogDesignEvent(Constants.IAPEventFlowString + ":Success");
				};
				
				InAppHandler.Purchase_Coins7();
			}	
		}
		
		// Subscribed whether or not any pack was started, so onCanceled runs on any later
		// InAppCanceled.
		InAppHandler.InAppCanceled += delegate() {
			onCanceled();
		};

	}
}
