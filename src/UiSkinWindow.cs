/*
 * Skin window holding the list of skin entries. Start fills the list from skinListParent's
 * children, and addSkins appends one instance per skin in MainManager's collection. refresh and
 * unequipAll loop over every entry in the list; UiSkinObject.equip relies on unequipAll.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UiSkinWindow : UiWindow {

    public RectTransform skinListParent;

    public List<UiSkinObject> skinUiObjects;

	// Use this for initialization
	protected override void Start () {
        // UiWindow's own Start runs before the list is built.
        base.Start();
        skinUiObjects = skinListParent.GetComponentsInChildren<UiSkinObject>().ToList();
    }
	
    public void addSkins(List<int> allSkins)
    {
        foreach(Skin skin in Singleton<MainManager>.Instance.skinCollection)
        {
            // Each Skin's uiObject prefab is instantiated and placed under skinListParent, and the
            // new instance is added to the list.
            UiSkinObject newskin = Instantiate(skin.uiObject);
            newskin.transform.parent = skinListParent;
            skinUiObjects.Add(newskin);
            Debug.Log("INSTANTIATING SKINS");
        }
    }

    public void unlockSkin(int id)
    {

    }

    public void refresh()
    {
        foreach (UiSkinObject skin in skinUiObjects)
        {
            skin.refreshSkins();
        }
    }

    public void unequipAll()
    {
        foreach(UiSkinObject skin in skinUiObjects)
        {
            skin.unequip();
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
