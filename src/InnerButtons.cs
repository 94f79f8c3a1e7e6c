/*
 * Marks the increase or reset button as selected by coloring its label and image, returning the
 * other button to its defaults. Awake parses the same two selected colors as HalfDoubleMax, and
 * Start takes the defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class InnerButtons : MonoBehaviour
{
    public Button increaseButton;
    public Button resetButton;
    Color defaultTextColor;
    Color selectedTextColor;
    Color defaultButtonColor;
    Color selectedButtonColor;

    private void Awake() {
        string hexColor = "#FFC638"; // Change this to your desired hex color
        if (!ColorUtility.TryParseHtmlString(hexColor, out selectedTextColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexColor);
        }

        hexColor = "#4A463A"; // Change this to your desired hex color
        if (!ColorUtility.TryParseHtmlString(hexColor, out selectedButtonColor))
        {
            Debug.LogError("Invalid Hex color code: " + hexColor);
        }
    }

    void Start()
    {
        // The defaults are taken from the increase button, so the reset button is restored to the
        // increase button's original colors.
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

    /// <summary>
    /// Neither handler tracks which button is selected, so repeated clicks reapply the same colors.
    /// </summary>
    void OnResetClicked()
    {
        increaseButton.GetComponentInChildren<Text>().color = defaultTextColor;
        resetButton.GetComponentInChildren<Text>().color = selectedTextColor;
        increaseButton.GetComponent<Image>().color = defaultButtonColor;
        resetButton.GetComponent<Image>().color = selectedButtonColor;
    }
}
