/*
 * Keeps a PlayerPrefs backup of the air gun upgrade stats, plus running cash and gold totals,
 * while an upgrade is pending. LoadBackup, when nothing is pending, copies the current stats from
 * PreferenceManager into backup keys, marks an upgrade pending and zeroes both totals.
 * itemUpgraded then adds each upgrade's cash and gold change to those totals, and UpgradeItems
 * sends them on through ServerCallHandler. Reset copies the backup back into PreferenceManager and
 * clears the pending flag and totals. Backup keys are "bkp" plus the stat name plus the gun index.
 */
using System;
using UnityEngine;

public class ItemUpgradeManager 
{
	/// <summary>
	/// PlayerPrefs key holding 1 while a backup is in use; any other value reads as not pending.
	/// </summary>
	public static string KEY_IS_UPGRADE_PENDING="IsUpgradePending";
	
	
	public static string Key_cashDelta="CashDelta";
	public static string Key_goldDelta="GoldDelta";

	public static string backUp = "bkp";

	/// <summary>
	/// Number of guns covered by every backup loop, indices 0 to 3.
	/// </summary>
	public static int itemsListLength = 4;
	
	public static void itemUpgraded(int pCashDelta,int pGoldDelta)
	{
		
		// Read-modify-write on the stored totals: a stored cash delta of 100 and itemUpgraded(50,
		// 0) leave 150.
		setCashDelta(getCashDelta()+pCashDelta);
		setGoldDelta(getGoldDelta()+pGoldDelta);
		
	}
	public static void LoadBackup()
	{
		// Skipped while already pending, so repeated calls keep the first backup and its running
		// totals.
		if (!getIsUpgradePending ()) {
			loadBackupOfItemUpgradeValues();
			setIsUpgradePending(1);
			setCashDelta(0);
			setGoldDelta(0);
		}

	}
	public static void Reset()
	{
		resetUpgradeItemsValues();
		setIsUpgradePending(0);
		setCashDelta(0);
		setGoldDelta(0);
	}
	public static void UpgradeItems(MonoBehaviour obj,Action<ServerConstants.ResponceStatusCodes,string> upgradeItemsStatusCallback)
	{
		// Sends the stored totals; the other overload takes explicit amounts.
		UpgradeItems (obj, getCashDelta(), getGoldDelta(), upgradeItemsStatusCallback);
	}


	public static void UpgradeItems(MonoBehaviour obj,int pCashDelta,int pGoldDelta,Action<ServerConstants.ResponceStatusCodes,string>upgradeItemsStatusCallback){
		// obj and the callback are passed through unchanged.
		ServerCallHandler.UpgradeItems(obj,pCashDelta,pGoldDelta,upgradeItemsStatusCallback);
	}


	//called during item upgrade
	public static void loadBackupOfItemUpgradeValues()
	{
		for(int i=0;i<itemsListLength;i++)
		{
			setAirGunDamage(i,PreferenceManager.getAirGunDamage(i));
			setAirGunDamageLevel(i,PreferenceManager.getAirGunDamageLevel(i));
			
			setAirGunZoom(i,PreferenceManager.getAirGunZoom(i));
			setAirGunZoomLevel(i,PreferenceManager.getAirGunZoomLevel(i));
			
			setAirGunCapacity(i,PreferenceManager.getAirGunCapacity(i));
			setAirGunCapacityLevel(i,PreferenceManager.getAirGunCapacityLevel(i));
			
			setAirGunStability(i,PreferenceManager.getAirGunStability(i));
			setAirGunStabilityLevel(i,PreferenceManager.getAirGunStabilityLevel(i));
		}
	}

	/// <summary>
	/// Writes the backup into PreferenceManager for every gun; a missing backup key falls back to
	/// the getter's default.
	/// </summary>
	public static void resetUpgradeItemsValues()
	{
		for(int i=0;i<itemsListLength;i++)
		{
			
			PreferenceManager.setAirGunDamage(i,getAirGunDamage(i));
			PreferenceManager.setAirGunDamageLevel(i,getAirGunDamageLevel(i));
			
			PreferenceManager.setAirGunZoom(i,getAirGunZoom(i));
			PreferenceManager.setAirGunZoomLevel(i,getAirGunZoomLevel(i));
			
			PreferenceManager.setAirGunCapacity(i,getAirGunCapacity(i));
			PreferenceManager.setAirGunCapacityLevel(i,getAirGunCapacityLevel(i));
			
			PreferenceManager.setAirGunStability(i,getAirGunStability(i));
			PreferenceManager.setAirGunStabilityLevel(i,getAirGunStabilityLevel(i));

		
		}

	}


	//clear both backed up data
	public static void clearBackupData()
	{
		for(int i=0;i<itemsListLength;i++)
		{
			setAirGunDamage(i,0);
			setAirGunDamageLevel(i,0);
			
			setAirGunZoom(i,0);
			setAirGunZoomLevel(i,0);
			
			setAirGunCapacity(i,0);
			setAirGunCapacityLevel(i,0);
			
			setAirGunStability(i,0);
			setAirGunStabilityLevel(i,0);

		
		}
	}

	//-------------------- AIRGUN UPGRADE-BACK-UP ----------------------


	public static int getAirGunZoomLevel(int index)
	{
		// Level getters default to 0 when no backup key exists.
		return PlayerPrefs.GetInt(backUp+"AirGunZoomLevel"+index.ToString(),0);
	}
	
	public static float getAirGunZoom(int index)
	{
		// Value getters default to the matching STATCONSTANTS entry, which is indexed even when
		// the key exists, so index must be within those arrays.
		return PlayerPrefs.GetFloat(backUp+"AirGunZoom"+index.ToString(),STATCONSTANTS.GunMinBarrel[index]);
	}
	
	public static int getAirGunCapacityLevel(int index)
	{
		return PlayerPrefs.GetInt(backUp+"AirGunCapacityLevel"+index.ToString(),0);
	}
	
	public static float getAirGunCapacity(int index)
	{
		return PlayerPrefs.GetFloat(backUp+"AirGunCapacity"+index.ToString(),STATCONSTANTS.GunMinEngine[index]);
	}

	public static float getAirGunStability(int index)
	{
		return PlayerPrefs.GetFloat(backUp+"AirGunStability"+index.ToString(),STATCONSTANTS.GunMinArmor[index]);
	}
	
	public static int getAirGunStabilityLevel(int index)
	{
		return PlayerPrefs.GetInt(backUp+"AirGunStabilityLevel"+index.ToString(),0);
	}
	
	public static float getAirGunDamage(int index)
	{
		return PlayerPrefs.GetFloat(backUp+"AirGunDamage"+index.ToString(),STATCONSTANTS.GunMinDamage[index]);
	}
	
	public static int getAirGunDamageLevel(int index)
	{
		return PlayerPrefs.GetInt(backUp+"AirGunDamageLevel"+index.ToString(),0);
	}
	
	public static void setAirGunDamageLevel(int index,int pLevel)
	{
		PlayerPrefs.SetInt(backUp+"AirGunDamageLevel"+index.ToString(),pLevel);
	}
	
	public static void setAirGunDamage(int index,float pDamage)
	{
		PlayerPrefs.SetFloat(backUp+"AirGunDamage"+index.ToString(),pDamage);
	}
	
	public static void setAirGunStabilityLevel(int index,int pLevel)
	{
		PlayerPrefs.SetInt(backUp+"AirGunStabilityLevel"+index.ToString(),pLevel);
	}
	
	public static void setAirGunStability(int index,float pStability)
	{
		PlayerPrefs.SetFloat(backUp+"AirGunStability"+index.ToString(),pStability);
	}
	
	public static void setAirGunZoomLevel(int index,int pLevel)
	{
		PlayerPrefs.SetInt(backUp+"AirGunZoomLevel"+index.ToString(),pLevel);
	}
	
	public static void setAirGunZoom(int index,float pZoom)
	{
		PlayerPrefs.SetFloat(backUp+"AirGunZoom"+index.ToString(),pZoom);
	}
	
	public static void setAirGunCapacityLevel(int index,int pLevel)
	{
		PlayerPrefs.SetInt(backUp+"AirGunCapacityLevel"+index.ToString(),pLevel);
	}
	
	public static void setAirGunCapacity(int index,float pCapacity)
	{
		PlayerPrefs.SetFloat(backUp+"AirGunCapacity"+index.ToString(),pCapacity);
	}

	//----------END-----------------

	//-------------------- PREPARE FOR POPUP ----------------------
	public static void setIsUpgradePending(int value)
	{
		PlayerPrefs.SetInt (KEY_IS_UPGRADE_PENDING, value);
	}

	public static bool getIsUpgradePending()
	{
		// Only a stored 1 counts as pending; a missing key reads as 0.
		return PlayerPrefs.GetInt (KEY_IS_UPGRADE_PENDING, 0)==1;
	}
	//-------------------- PREPARE FOR POPUP ----------------------

	//Keeps the track of cash and gold based on changes
	public static void setCashDelta(int value)
	{
		PlayerPrefs.SetInt(Key_cashDelta,value);
	}
	
	public static int getCashDelta()
	{
		return PlayerPrefs.GetInt(Key_cashDelta,0);
	}

	public static void setGoldDelta(int value)
	{
		PlayerPrefs.SetInt(Key_goldDelta,value);
	}
	
	public static int getGoldDelta()
	{
		return PlayerPrefs.GetInt(Key_goldDelta,0);
	}
}
