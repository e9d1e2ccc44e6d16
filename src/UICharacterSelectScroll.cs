/*
 * Runs a horizontal carousel of character items that settles on whole multiples of charWidth.
 * Initiation lists the child items and fills idToPlacement2, which maps an item's index to its
 * position among the children. scrollTo uses that map to set snappedItem and force a glide there.
 * Otherwise, once scrolling(false) ends a drag and the velocity falls below velocityLimit, Update
 * works out the nearest slot and eases toward it on a rising timer. Whenever the velocity is low,
 * the item at snappedItem is published to charSelectScreen and selectedChar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UICharacterSelectScroll : MonoBehaviour
{
    public RectTransform scrollContent;
    public int numberOfSkins = 0;

    public RectTransform canvas;
    public ScrollRect scroll;
    public CharSelectScr charSelectScreen;

    public bool currentlyScrolling;
    public float snappedItem;
    public int charWidth;
    public bool isScrollingForced;
    [Range(0, 1)]
    public float smoothening;
    public List<UICharSelectItem> characters;
    public UICharSelectItem selectedChar;

    public float timeEasingFactor;
    public float timeToScrollStart;
    public float timeSinceScrolling;
    public float velocityLimit;

    public int[] idToPlacement2;


    void Start()
    {
        // The map is rebuilt only when its length differs from the skin count, so a serialized map
        // of the right length is kept.
        if (idToPlacement2.Length != Singleton<MainManager>.Instance.skinCollection.Count())
        {
            Initiation();
        }
    }
    void Initiation()
    {
        numberOfSkins = 0;
        idToPlacement2 = new int[Singleton<MainManager>.Instance.skinCollection.Count()];
        foreach (Transform child in scrollContent.transform)
        {
            UICharSelectItem item = child.GetComponent<UICharSelectItem>();
            characters.Add(item);
            // Each child's index must be below the skin count. The stored value is the child's
            // order, e.g. the third child with index 5 gives idToPlacement2[5] = 2.
            idToPlacement2[item.index] = numberOfSkins;
            numberOfSkins++;
        }
    }

    void OnEnable()
    {
        // The padding lets x = 0 centre the first item; scrollTo sets its target at once, before
        // that padding is applied.
        StartCoroutine(SetGridWidth());
        scrollTo(Singleton<MainManager>.Instance.equippedSkin);
    }
    public IEnumerator SetGridWidth()
    {
        // Waiting until the end of the frame lets the canvas rect hold its laid-out width before
        // padding is computed.
        yield return new WaitForEndOfFrame();
        // The padding is half the canvas minus half an item, e.g. a 1080 wide canvas with
        // charWidth 200 gives 540 - 100 = 440 on each side.
        scrollContent.GetComponent<HorizontalLayoutGroup>().padding.left = (int)(canvas.rect.width / 2f - charWidth / 2);
        scrollContent.GetComponent<HorizontalLayoutGroup>().padding.right = (int)(canvas.rect.width / 2f - charWidth / 2);
        LayoutRebuilder.MarkLayoutForRebuild(scrollContent);
    }

    void Update()
    {
        if (currentlyScrolling)
        {
            // While dragging, the timer is held at a small seed so easing restarts slowly after
            // release.
            timeSinceScrolling = 0.01f;
        }

        if (isScrollingForced)
        {
            scrollContent.anchoredPosition = new Vector2(Mathf.Lerp(scrollContent.anchoredPosition.x, snappedItem, smoothening), scrollContent.anchoredPosition.y);
        }
        else
        if (scrollContent.anchoredPosition.x % charWidth != 0 && !currentlyScrolling)
        {
            if (Mathf.Abs(scroll.velocity.x) < velocityLimit)
            {

                // The timer grows by its own value times 3·dt plus timeEasingFactor·dt, and it
                // stops growing once it reaches 1 + timeToScrollStart.
                if(timeSinceScrolling < 1 + timeToScrollStart)
                timeSinceScrolling += timeSinceScrolling * Time.deltaTime * 3 + timeEasingFactor * Time.deltaTime;

                // Past either end, e.g. more than half an item right of the first, snappedItem
                // keeps its previous value.
                if (Mathf.Abs(scrollContent.anchoredPosition.x) > charWidth * (numberOfSkins - 0.51f) || scrollContent.anchoredPosition.x > charWidth * 0.49f)
                {
                }
                else if (Mathf.Abs(scrollContent.anchoredPosition.x % charWidth) > charWidth / 2)
                {
                    snappedItem = scrollContent.anchoredPosition.x - (charWidth + scrollContent.anchoredPosition.x % charWidth);
                }
                else
                {
                    snappedItem = scrollContent.anchoredPosition.x - (scrollContent.anchoredPosition.x % charWidth);
                }

                if (timeSinceScrolling > timeToScrollStart)
                {
                    // The lerp fraction only starts above zero after timeToScrollStart and grows
                    // with the timer, so snapping accelerates.
                    scrollContent.anchoredPosition = new Vector2(Mathf.Lerp(scrollContent.anchoredPosition.x, snappedItem, smoothening * (timeSinceScrolling - timeToScrollStart)), scrollContent.anchoredPosition.y);
                }
            }
        }

        if (isScrollingForced)
        {
            // A forced glide hands over to normal snapping once it is within 0.4 item widths.
            if (Mathf.Abs(scrollContent.anchoredPosition.x - snappedItem) < charWidth * 0.4f)
            {
                isScrollingForced = false;
            }
        }

        if (Mathf.Abs(scroll.velocity.x) < velocityLimit)
        {
            // The slot is |snappedItem / charWidth| truncated, e.g. -400 / 200 gives item 2;
            // ElementAt throws if that exceeds the list.
            charSelectScreen.selectedChar = characters.ElementAt((int)Mathf.Abs(snappedItem / charWidth));
            selectedChar = characters.ElementAt((int)Mathf.Abs(snappedItem / charWidth));
        }

    }

    public void scrollTo(int id)
    {
        Debug.Log("SCROLLING TO: " + id);
        // An id beyond the map's length triggers a rebuild before the lookup.
        if (idToPlacement2.Length < id + 1)
        {
            Initiation();
        }
        int sid = idToPlacement2[id];
        // Slots lie at negative multiples of charWidth, e.g. placement 2 with width 200 gives
        // -400.
        snappedItem = sid * charWidth * -1;
        isScrollingForced = true;
    }

    public void scrolling(bool scrollBool)
    {
        // Update reads this flag to suspend snapping and reset the easing timer.
        currentlyScrolling = scrollBool;
    }
}
