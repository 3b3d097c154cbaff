/*
 * Shows and hides a target panel with a name and a health bar. Awake puts the instance in the
 * static Instance and hides the panel. healthPercent goes straight to fillAmount, which Unity
 * clamps to 0–1, so 0.75 fills three quarters.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TargetUIManager : MonoBehaviour
{
    public static TargetUIManager Instance;

    public GameObject targetUIPanel;
    public TextMeshProUGUI targetNameText;
    public Image targetHealthFill;

    private void Awake()
    {
        Instance = this;
        if(targetUIPanel != null)
            targetUIPanel.SetActive(false);
    }

    public void ShowTarget(string name, float healthPercent)
    {
        if(targetUIPanel == null)
        {
            return;
        }

        targetNameText.text = name;
        targetHealthFill.fillAmount = healthPercent;
        targetUIPanel.SetActive(true);
    }

    public void HideTarget()
    {
        if(targetUIPanel != null)
            targetUIPanel.SetActive(false);
    }
}
