/*
 * Highlights whichever of the half, double and max buttons was clicked, like a radio group. The
 * clicked button's label and image get the selected colors, and the other two are set back to the
 * defaults. Awake parses the two selected colors; Start reads the defaults and wires the handlers.
 * Only colors change here, not any amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class HalfDoubleMax : MonoBehaviour
{
    public Button halfButton;
    public Button doubleButton;
    public Button maxButton;
    Color defaultTextColor;
    Color selectedTextColor;
    Color defaultButtonColor;
    Color selectedButtonColor;

    /// <summary>
    /// Awake runs before Start, so the selected colors are set before any click can use them. A
    /// parse failure is only logged.
    /// </summary>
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
        // Both defaults come from the half button alone, so the other two buttons are reset to the
        // half button's scene colors rather than their own.
        defaultTextColor = halfButton.GetComponentInChildren<Text>().color;
        defaultButtonColor = halfButton.GetComponent<Image>().color;
        halfButton.onClick.AddListener(OnHalfClicked);
        doubleButton.onClick.AddListener(OnDoubleClicked);
        maxButton.onClick.AddListener(OnMaxClicked);
    }

    /// <summary>
    /// Until the first click, every button keeps its scene colors and none appears selected.
    /// </summary>
    void OnHalfClicked()
    {
        halfButton.GetComponentInChildren<Text>().color = selectedTextColor;
        doubleButton.GetComponentInChildren<Text>().color = defaultTextColor;
        maxButton.GetComponentInChildren<Text>().color = defaultTextColor;
        halfButton.GetComponent<Image>().color = selectedButtonColor;
        doubleButton.GetComponent<Image>().color = defaultButtonColor;
        maxButton.GetComponent<Image>().color = defaultButtonColor;
    }

    void OnDoubleClicked()
    {
        halfButton.GetComponentInChildren<Text>().color = defaultTextColor;
        doubleButton.GetComponentInChildren<Text>().color = selectedTextColor;
        maxButton.GetComponentInChildren<Text>().color = defaultTextColor;
        halfButton.GetComponent<Image>().color = defaultButtonColor;
        doubleButton.GetComponent<Image>().color = selectedButtonColor;
        maxButton.GetComponent<Image>().color = defaultButtonColor;
    }

    void OnMaxClicked()
    {
        halfButton.GetComponentInChildren<Text>().color = defaultTextColor;
        doubleButton.GetComponentInChildren<Text>().color = defaultTextColor;
        maxButton.GetComponentInChildren<Text>().color = selectedTextColor;
        halfButton.GetComponent<Image>().color = defaultButtonColor;
        doubleButton.GetComponent<Image>().color = defaultButtonColor;
        maxButton.GetComponent<Image>().color = selectedButtonColor;
    }
}
