using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the input text into a number and passes it to PayAmount on every change. Text that cannot
/// be parsed counts as 0.
/// </summary>
public class NumericInputValidator : MonoBehaviour
{
    private InputField inputField;
    private PayAmount payA;
    public float InputValue { get; private set; }

    void Start()
    {
        // Get the InputField component attached to the same GameObject
        inputField = GetComponent<InputField>();

        // Add a listener to the InputField's OnValueChanged event
        inputField.onValueChanged.AddListener(OnInputValueChanged);
        // PayAmount must exist when this Start runs, or the first edit throws.
        payA = FindObjectOfType<PayAmount>();

    }

    private void OnInputValueChanged(string value)
    {
        // Check if the input value is numeric
        if (float.TryParse(value, out float numericValue))
        {
            // Store the numeric value
            InputValue = numericValue;            
        }
        else
        {
            // Invalid input, reset the value
            InputValue = 0;            
        }
        payA.setBetAmount(InputValue);
    }
}
