/*
 * Toggles between a manual and an auto betting panel, marking the active choice by recoloring the
 * child Text of its button rather than the button image. Awake parses the highlight color and
 * hides the auto panel, so the manual panel is visible first. Start takes the manual label's color
 * as the default for both labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetOption : MonoBehaviour {
    public Button manualButton;
    public Button autoButton;
    public GameObject manualPanel;
    public GameObject autoPanel;
    Color defaultTextColor;
    Color selectedTextColor;

    private void Awake() {
        string hexColor = "#FFC638"; // Change this to your desired hex color
        if (!ColorUtility.TryParseHtmlString(hexColor, out selectedTextColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexColor);
        }
        autoPanel.SetActive(false);
    }

    // Start is called before the first frame update
    void Start() {
        defaultTextColor = manualButton.GetComponentInChildren<Text>().color;
        manualButton.onClick.AddListener(OnManualClicked);
        autoButton.onClick.AddListener(OnAutoClicked);
    }

    /// <summary>
    /// Each handler activates its own panel before hiding the other, then swaps the two label
    /// colors.
    /// </summary>
    void OnManualClicked() {
        manualPanel.SetActive(true);
        manualButton.GetComponentInChildren<Text>().color = selectedTextColor;
        autoButton.GetComponentInChildren<Text>().color = defaultTextColor;
        autoPanel.SetActive(false);
    }

    void OnAutoClicked() {
        autoPanel.SetActive(true);
        autoButton.GetComponentInChildren<Text>().color = selectedTextColor;
        manualButton.GetComponentInChildren<Text>().color = defaultTextColor;
        manualPanel.SetActive(false);
    }
}
