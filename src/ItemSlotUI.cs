/*
 * Fills one inventory slot with a name, an amount and an optional icon. After Setup, SetAmount
 * updates only the count text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotUI : MonoBehaviour
{
    [SerializeField]
    private TMP_Text itemNameText;
    [SerializeField]
    private TMP_Text amountText;
    [SerializeField]
    private Image iconImage;

    public void Setup(string itemName, int amount, Sprite icon)
    {
        itemNameText.text = itemName;
        amountText.text   = amount.ToString();

        // A null icon hides the image, so a sprite from an earlier Setup call is not shown.
        if (icon != null)
        {
            iconImage.sprite  = icon;
            iconImage.enabled = true;
        }
        else
        {
            iconImage.enabled = false;
        }
    }

    public void SetAmount(int amount)
    {
        amountText.text = amount.ToString();
    }
}
