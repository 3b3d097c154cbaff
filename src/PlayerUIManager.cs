/*
 * Keeps a static reference to the most recently awakened instance and, when UpdateUI is called
 * from elsewhere, writes name, health, level and XP into whichever UI elements are assigned,
 * showing the panel if hidden. Without a panel, calls change nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUIManager : MonoBehaviour
{
    public static PlayerUIManager Instance;

    [Header("UI Elements")]
    public GameObject playerUIPanel;
    public TextMeshProUGUI playerNameText;
    public Image healthFill;
    public TextMeshProUGUI healthText;

    [Header("Level & XP Elements")]
    public TextMeshProUGUI lvlText;
    public Image xpFill;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Health fill is currentHealth/maxHealth, e.g. 75 of 100 gives 0.75, and is not clamped;
    /// health text rounds with F0, so 74.6 shows as 75.
    /// </summary>
    public void UpdateUI(
        string playerName,
        float currentHealth, float maxHealth,
        int currentLevel,
        int currentXP, int xpRequiredForNextLevel)
    {
        if (playerUIPanel == null) return;

        // Update Name
        if (playerNameText != null)
            playerNameText.text = playerName;

        // Update Health bar and text
        if (healthFill != null)
            healthFill.fillAmount = maxHealth > 0 ? (currentHealth / maxHealth) : 0f;

        if (healthText != null)
            healthText.text = $"{currentHealth:F0}/{maxHealth:F0}";

        // Update Level text
        if (lvlText != null)
            lvlText.text = currentLevel.ToString();

        // Update XP bar
        if (xpFill != null)
        {
            // Integer XP is cast to float before dividing; a zero or negative requirement gives 0.
            float xpFillPercent = xpRequiredForNextLevel > 0
                ? (float)currentXP / xpRequiredForNextLevel
                : 0f;
            // Clamped to 0..1, so 150 XP of 100 required fills the bar exactly.
            xpFill.fillAmount = Mathf.Clamp01(xpFillPercent);
        }

        // Make sure panel is visible
        if (!playerUIPanel.activeSelf)
            playerUIPanel.SetActive(true);
    }
}
