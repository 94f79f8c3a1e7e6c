/*
 * Shows the bet amount times the current multiplier with two decimals, recomputed every frame from
 * values that other code sets through the two setters; a bet of 50 at 1.5 shows 75.00.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayAmount : MonoBehaviour
{
    private Text AmountText;
    private float betAmount;
    private float multiplier;
    private int decimalPlaces = 2;
    
    
    void Start()
    {
        AmountText = GetComponent<Text>();
            
    }


    void Update()
    {
        // Calculate the result
        float result = betAmount * multiplier;

        // Update the result text
        AmountText.text = result.ToString("F" + decimalPlaces.ToString());
    }

    public void setMultiplier(float mul)
    {
        multiplier = mul;
    }

    public void setBetAmount(float betAmt)
    {
        betAmount = betAmt;
    }
    
}
