/*
 * Drives the action button of a character select screen. Each frame Update watches selectedChar,
 * and when it points at a different item it looks up that item's Skin in MainManager's
 * skinCollection by index. checkCharState then picks buy, use or unlock, and setCharAction shows
 * the one matching widget and hands it the skin. StartGame equips the selected skin only if it is
 * already unlocked, resets the run through SpawnManager and hides this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CharSelectScr : MonoBehaviour {

    public List<string> characters;

	//Differemt things that the button can show
	public UIcharBuy charActionBUY;				//BUY
	public UIcharUse charActionUSE;				//USE
    public UIcharUnlock charActionUNLOCK;       //UNLOCK

	public CharActionState charActionState;			//Current state
	CharActionState prevCharState;					//Last state

    public enum CharActionState{
		buy,
		use,
		unlock
	}
    
	public UICharacterSelectScroll scrollChars;
	public UICharSelectItem selectedChar;

	public UICharSelectItem prevSelCharSkin;
    public Skin selCharSkin;

    public List<KeyValuePair<string, int>> skinCosts = new List<KeyValuePair<string, int>>();

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable(){
        Singleton<MainManager>.Instance.IAPManager.loadLocaledPrizes();
    }
	
	// Update is called once per frame
	void Update () {
        // prevSelCharSkin holds the item handled last, so the lookup and button refresh run once
        // per change of selection rather than every frame, and a null selection is skipped.
        if (selectedChar != null && prevSelCharSkin != selectedChar)
        {
            selCharSkin = Singleton<MainManager>.Instance.skinCollection.ElementAt(selectedChar.index);
            checkCharState();
            prevSelCharSkin = selectedChar;
        }
	}


	/// <summary>
	/// Ownership wins over the skin's unlock factor: an index found in unlockedSkins gives use.
	/// Otherwise buyable gives buy, and unlockable or any other factor falls back to unlock.
	/// </summary>
	public void checkCharState(){
		if (Singleton<MainManager>.Instance.unlockedSkins.Contains(selectedChar.index)){
			charActionState = CharActionState.use;
		}else{
            if(selCharSkin.howToGetIt == Skin.UnlockFactor.buyable){
                //Buy possible
                charActionState = CharActionState.buy;
            }else if (selCharSkin.howToGetIt == Skin.UnlockFactor.unlockable){
                charActionState = CharActionState.unlock;
            }else{
                charActionState = CharActionState.unlock;
            }
            
		}

		setCharAction (charActionState);
	}

    public void StartGame()
    {
        // With a locked skin nothing happens and the screen stays open; the skin window is cleared
        // before the knight equips the new index.
        if (Singleton<MainManager>.Instance.unlockedSkins.Contains(selectedChar.index))
        {
            Singleton<UIManager>.Instance.skinWindow.unequipAll();
            Singleton<MainManager>.Instance.knight.equipSkin(selectedChar.index);
            Singleton<MainManager>.Instance.equippedSkin = selectedChar.index;
            Singleton<SpawnManager>.Instance.resetSpawn(false);

            this.gameObject.SetActive(false);
        }
    }

    public void setCharacters(KeyValuePair<string,int> cost){
        // Appends without checking for an existing key, so the same skin can be listed twice.
        skinCosts.Add(cost);
        Debug.Log("SKINS IN COSTS " + skinCosts.Count());
    }

	/// <summary>
	/// Exactly one of the three widgets is left active; the default branch covers use.
	/// </summary>
	public void setCharAction(CharActionState state){
		switch (state) {
		case CharActionState.buy:
			this.charActionBUY.gameObject.SetActive (true);

			this.charActionUNLOCK.gameObject.SetActive (false);
			this.charActionUSE.gameObject.SetActive (false);
            this.charActionBUY.setUnlock(selCharSkin, "");
            break;
		case CharActionState.unlock:
                this.charActionBUY.gameObject.SetActive (false);

			    this.charActionUNLOCK.gameObject.SetActive (true);
			    this.charActionUSE.gameObject.SetActive (false);

                this.charActionUNLOCK.setUnlock(selCharSkin);
			break;
		default:
			this.charActionBUY.gameObject.SetActive (false);

			this.charActionUNLOCK.gameObject.SetActive(false);
			this.charActionUSE.gameObject.SetActive (true);
            this.charActionUSE.setUnlock(selCharSkin);
			break;
		}

	}
}
