/*
 * Drives an expandable lore category: it builds one drop-down item per lore entry, and on click
 * tweens the layout height, its own rect and a folder page with iTween, then fades items in one by
 * one. Collapsing reverses this: items fade out from the last one back to the first, and only then
 * does DropUp hide the list and tween the sizes back. currentIndex is the shared cursor for both
 * fade chains. The iTween callbacks name methods on this object by string, so renaming the update
 * or completion handlers breaks the animations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Encyclopedia;
using Audio;

public class LoreDropDownCategory : MonoBehaviour {
    [SerializeField]
    private Text itemTitle;
    private LoreCategoryDescriptor descriptor;

    public RectTransform folderPage;
    public RectTransform myRect;
    public LayoutElement layout;
    /// <summary>
    /// Extra height opened per drop-down, 220 per item; set by PopulateItem and UpdateItem.
    /// </summary>
    private float additionalHeight;

    private int index;
    public GameObject dropDownParent;
    public GameObject dropDownPrefab;
    [SerializeField]
    private float animationTime = 0.2f;
    private List<LoreDropDownItem> dropDownItem;

    /// <summary>
    /// Captured in Start as the collapsed sizes that DropUp tweens back to.
    /// </summary>
    private float originalLayoutMinHeight;
    private float myRectSizeDeltaY;
    /// <summary>
    /// Overwritten at each DropDown with the page's current position, so DropUp returns the page to
    /// where it was when opened.
    /// </summary>
    private float folderPageOriginalPos;

    private CanvasGroup currentAlpha;

    /// <summary>
    /// Cursor into dropDownItem shared by the fade chains; after a full fade-in it rests on the
    /// last index, so fade-out starts from the last item.
    /// </summary>
    private int currentIndex;
    private RectTransform dropDownParentTransformer;

    public void SetTitle(string text)
    {
        itemTitle.text = text;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    /// <summary>
    /// Must run before UpdateItem, DropDown or any fade, since they all index dropDownItem.
    /// Example: 3 lore entries build 3 children and set additionalHeight to 660.
    /// </summary>
    public void PopulateItem(LoreItem loreItem)
    {
        dropDownItem = new List<LoreDropDownItem>();

        for (int i = 0; i < loreItem.m_LoreCategoryInfo.m_LoreItens.Count; i++)
        {
            GameObject child = Instantiate(dropDownPrefab);
            child.transform.parent = dropDownParent.transform;
            child.transform.localScale = dropDownPrefab.transform.localScale;
            child.transform.position = dropDownPrefab.transform.position;
            child.transform.rotation = dropDownPrefab.transform.rotation;

            dropDownItem.Add(child.GetComponent<LoreDropDownItem>());

            SetValues(dropDownItem[i], loreItem.m_LoreCategoryInfo.m_LoreItens[i]);
        }

        additionalHeight = loreItem.m_LoreCategoryInfo.m_LoreItens.Count * 220;
    }

    public void UpdateItem(LoreItem loreItem)
    {
        // Indexes dropDownItem by position, so the list must not be longer than the one
        // PopulateItem built.
        for (int i = 0; i < loreItem.m_LoreCategoryInfo.m_LoreItens.Count; i++)
        {
            SetValues(dropDownItem[i], loreItem.m_LoreCategoryInfo.m_LoreItens[i]);
        }

        // Here the height comes from the descriptor's item count, while the loop above walks the
        // info's item list.
        additionalHeight = loreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_Itens.Count * 220f;
    }

    private void SetValues(LoreDropDownItem item, LoreItemInfo loreItem)
    {
        item.SetDescriptor(loreItem.m_LoreItemDescriptor);
        item.SetTitle(loreItem.m_LoreItemDescriptor.m_LoreItemName);
        // Items whose unlock requirements are not met stay listed but their buttons do not accept
        // clicks.
        item.SetEnable(UnlockableManager.RequirementsMet(loreItem.m_LoreItemDescriptor));
    }

    void Start()
    {
        originalLayoutMinHeight = layout.minHeight;
        myRectSizeDeltaY = myRect.sizeDelta.y;
        folderPageOriginalPos = folderPage.transform.localPosition.y;
        dropDownParentTransformer = dropDownParent.GetComponent<RectTransform>();
    }

    /// <summary>
    /// The list's active state picks the direction; it only becomes active when the opening tween
    /// completes, so a click during opening runs DropDown again.
    /// </summary>
    public void ParentClick()
    {
        if (dropDownParent.activeSelf)
        {
            FadeOut(animationTime);
        }
        else
        {
            DropDown();
        }
    }

    public void FadeOut()
    {
        FadeOut(animationTime);
    }

    void DropUp()
    {
        // The list is hidden at once, before the three values tween back to their stored
        // originals.
        dropDownParent.SetActive(false);
        iTween.ValueTo(layout.gameObject, GetValueHashTable(layout.minHeight, originalLayoutMinHeight, animationTime, "updateLayout", null));
        iTween.ValueTo(myRect.gameObject, GetValueHashTable(myRect.sizeDelta.y, myRectSizeDeltaY, animationTime, "updateMyRect", null));
        iTween.ValueTo(folderPage.gameObject, GetValueHashTable(folderPage.transform.localPosition.y, folderPageOriginalPos, animationTime, "updateFolder", null));
    }

    void DropDown()
    {
        // Tweens start from the stored originals, not the current values.
        iTween.ValueTo(layout.gameObject, GetValueHashTable(originalLayoutMinHeight, layout.minHeight + additionalHeight, animationTime, "updateLayout", null));
        // Only this tween carries the completion callback that shows the list and starts the
        // fade-in chain.
        iTween.ValueTo(myRect.gameObject, GetValueHashTable(myRectSizeDeltaY, myRect.sizeDelta.y + additionalHeight, animationTime, "updateMyRect", "OnDropDownCompleted"));
        folderPageOriginalPos = folderPage.transform.localPosition.y;
        // Example: 3 items with a parent height of 300 move the page down by 3*300 - 3*70 = 690.
        float newfolderPageOriginalPos = folderPageOriginalPos - (dropDownItem.Count * dropDownParentTransformer.sizeDelta.y) + (70 * dropDownItem.Count);
        iTween.ValueTo(folderPage.gameObject, GetValueHashTable(folderPageOriginalPos, newfolderPageOriginalPos, animationTime, "updateFolder", null));
    }

    private void updateMyRect(float value)
    {
        myRect.sizeDelta = new Vector2(myRect.sizeDelta.x, value);
    }

    private void OnDropDownCompleted()
    {
        dropDownParent.SetActive(true);
        FadeIn(animationTime);
    }

    /// <summary>
    /// Walks backward: each finished fade-out decrements the cursor and fades the previous item;
    /// past index 0 it resets the cursor and collapses.
    /// </summary>
    private void OnFadeOutCompleted()
    {
        currentIndex--;
        if (currentIndex >= 0)
        {
            FadeOut(animationTime);
        }
        else
        {
            currentIndex = 0;
            DropUp();
        }
    }

    private void FadeOut(float time)
    {
        // Does nothing while the list is hidden, which also ends the chain.
        if (dropDownParent.activeSelf)
        {
            GameObject go = dropDownItem.ToArray()[currentIndex].gameObject;
            currentAlpha = go.GetComponent<CanvasGroup>();
            iTween.ValueTo(go, GetValueHashTable(1, 0, time, "UpdateAlpha", "OnFadeOutCompleted"));
        }
    }

    /// <summary>
    /// Walks forward; after the last item the cursor stays on the last index so fade-out begins
    /// there.
    /// </summary>
    private void OnFadeInCompleted()
    {
        currentIndex++;
        if (currentIndex < dropDownItem.Count)
        {
            FadeIn(animationTime);
        }
        else
        {
            currentIndex = dropDownItem.Count - 1;
        }
    }

    private void FadeIn(float time)
    {
        GameObject go = dropDownItem.ToArray()[currentIndex].gameObject;
        currentAlpha = go.GetComponent<CanvasGroup>();
        // Alpha is zeroed before activation so the item does not appear at full opacity for a
        // frame.
        currentAlpha.alpha = 0;
        currentAlpha.gameObject.SetActive(true);
        iTween.ValueTo(currentAlpha.gameObject, GetValueHashTable(0, 1, time, "UpdateAlpha", "OnFadeInCompleted"));
    }

    private void updateFolder(float value)
    {
        folderPage.transform.localPosition = new Vector3(folderPage.transform.localPosition.x, value, folderPage.transform.localPosition.z);
    }

    private void updateLayout(float value)
    {
        layout.minHeight = value;
    }

    private void UpdateAlpha(float value)
    {
        currentAlpha.alpha = value;
    }

    /// <summary>
    /// Builds iTween ValueTo arguments; ignoretimescale keeps animations running while
    /// Time.timeScale is 0. Callbacks target this GameObject, so the named methods must exist on
    /// this component, and a null name leaves that callback out.
    /// </summary>
    private Hashtable GetValueHashTable(float fromValue, float toValue, float time, string onUpdateMethodName, string onCompleteMethodName)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("from", fromValue);
        hashtable.Add("to", toValue);
        hashtable.Add("time", time);
        hashtable.Add("ignoretimescale", true);

        if (onUpdateMethodName != null)
        {
            hashtable.Add("onupdatetarget", gameObject);
            hashtable.Add("onupdate", onUpdateMethodName);
        }

        if (onCompleteMethodName != null)
        {
            hashtable.Add("oncompletetarget", gameObject);
            hashtable.Add("oncomplete", onCompleteMethodName);
        }

        return hashtable;
    }
}
