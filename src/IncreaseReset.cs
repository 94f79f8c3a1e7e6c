/*
 * Makes two buttons act as a pair where only one looks selected: a click paints that button's
 * label and background in the selected colors and returns the other to the defaults. Awake parses
 * the two selected colors from hex. Start then reads the default colors from the increase button
 * before registering the click handlers, so the defaults are captured before any click can repaint
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncreaseReset : MonoBehaviour
{
    public Button increaseButton;
    public Button resetButton;

    private Color defaultTextColor;
    private Color selectedTextColor;
    private Color defaultButtonColor;
    private Color selectedButtonColor;

    void Awake() 
    {
        string hexCodeSelectedText = "#FFC638";
        // A failed parse is only logged, and the button then shows whatever color the out
        // parameter was left with.
        if (!ColorUtility.TryParseHtmlString(hexCodeSelectedText, out selectedTextColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexCodeSelectedText);
        }
        string hexCodeSelectedButton = "#4A463A";
        if (!ColorUtility.TryParseHtmlString(hexCodeSelectedButton, out selectedButtonColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexCodeSelectedButton);
        }
    }
    void Start()
    {
        // The reset button's own starting colors are never read; after the first click it takes
        // these increase-button values.
        defaultTextColor = increaseButton.GetComponentInChildren<Text>().color;
        defaultButtonColor = increaseButton.GetComponent<Image>().color;

        increaseButton.onClick.AddListener(OnIncreaseClicked);
        resetButton.onClick.AddListener(OnResetClicked);
    }

    void OnIncreaseClicked()
    {
        increaseButton.GetComponentInChildren<Text>().color = selectedTextColor;
        resetButton.GetComponentInChildren<Text>().color = defaultTextColor;

        increaseButton.GetComponent<Image>().color = selectedButtonColor;
        resetButton.GetComponent<Image>().color = defaultButtonColor;
    }

    void OnResetClicked()
    {
        increaseButton.GetComponentInChildren<Text>().color = defaultTextColor;
        resetButton.GetComponentInChildren<Text>().color = selectedTextColor;

        increaseButton.GetComponent<Image>().color = defaultButtonColor;
        resetButton.GetComponent<Image>().color = selectedButtonColor;
    }
}
