/*
 * Holds one lore entry's descriptor and shows its title on a button; SetEnable controls whether
 * the button accepts clicks, and GetDescriptor returns the stored descriptor.
 */
using UnityEngine;
using UnityEngine.UI;
using Encyclopedia;

public class LoreDropDownItem : MonoBehaviour {
    [SerializeField]
    private Text itemTitle;
    [SerializeField]
    private Button itemButton;
    private LoreItemDescriptor m_LoreItemDescriptor;

    public void SetTitle(string text)
    {
        itemTitle.text = text;
    }

    public void SetDescriptor(LoreItemDescriptor descriptor)
    {
        m_LoreItemDescriptor = descriptor;
    }

    public LoreItemDescriptor GetDescriptor()
    {
        return m_LoreItemDescriptor;
    }

    public void SetEnable(bool enable)
    {
        itemButton.interactable = enable;
    }
}
