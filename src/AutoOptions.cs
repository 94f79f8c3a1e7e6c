/*
 * Switches between a control panel and a leaderboard panel as two tabs, tinting the button that
 * was pressed. Awake parses the highlight color and hides the leaderboard panel. Start records the
 * control button's scene color as the shared default and wires both handlers. Each handler shows
 * one panel, hides the other and swaps the two button tints.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoOptions : MonoBehaviour
{
    public Button controlButton;
    public Button leaderboardButton;
    public GameObject controlPanel;
    public GameObject leaderboardPanel;
    Color defaultButtonColor;
    Color selectedButtonColor;

    private void Awake() {
        string hexColor = "#0066FF"; // Change this to your desired hex color
        if (!ColorUtility.TryParseHtmlString(hexColor, out selectedButtonColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexColor);
        }
        leaderboardPanel.SetActive(false);
    }

    void Start()
    {
        // This color is read from the control button only, so the leaderboard button is also reset
        // to it when deselected. Until the first click, neither button shows the highlight.
        defaultButtonColor = controlButton.GetComponent<Image>().color;
        controlButton.onClick.AddListener(OnControlClicked);
        leaderboardButton.onClick.AddListener(OnLeaderboardClicked);
    }

    void OnControlClicked()
    {
        controlPanel.SetActive(true);
        controlButton.GetComponent<Image>().color = selectedButtonColor;
        leaderboardButton.GetComponent<Image>().color = defaultButtonColor;
        leaderboardPanel.SetActive(false);
    }

    void OnLeaderboardClicked()
    {
        leaderboardPanel.SetActive(true);
        leaderboardButton.GetComponent<Image>().color = selectedButtonColor;
        controlButton.GetComponent<Image>().color = defaultButtonColor;
        controlPanel.SetActive(false);
    }
}
