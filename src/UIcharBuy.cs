/*
 * Fills the skin purchase panel from a Skin. When the skin has a buyID, the buy button is rewired
 * to purchase that id. If no cost was passed, the price label is looked up in iap.skinCosts by
 * matching skin id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIcharBuy : MonoBehaviour {
    public bool unlocked;
    public Text infoText;
    public Text titleText;
    public Button buyBtn;
    public Text costText;
    public Purchaser iap;

    // Use this for initialization
    void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setUnlock(Skin skin, string cost )
    {
        string newCost = cost;
        if (skin.buyID.Length > 0)
        {
            // Old listeners are removed so repeated calls don't stack purchases.
            buyBtn.onClick.RemoveAllListeners();
            buyBtn.onClick.AddListener(() => { iap.buySkin(skin.buyID); });

            if (newCost.Length == 0)
            {

                // Entries map a price label to a skin id. With no match, the default pair's Key is
                // null and falls back to an empty string.
                newCost = iap.skinCosts.Where(a => a.Value == skin.id).FirstOrDefault().Key ?? "";

            }
        }
        infoText.text = skin.description;
        titleText.text = skin.skinName;
        // An empty or one-character cost shows the plain "BUY" label.
        if (newCost.Length > 1)
        {
            costText.text = newCost;
        }
        else
        {
            costText.text = "BUY";
        }
    }
}
