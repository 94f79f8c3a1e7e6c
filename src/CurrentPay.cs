/*
 * Runs the payout multiplier text. Every frame it adds speed times the elapsed seconds to the
 * multiplier. While a round runs, it shows the value with two decimals and forwards it to
 * PayAmount. GameManager's calls move it through betting, running, a red or green final value and,
 * two seconds later, a rest display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CurrentPay : MonoBehaviour
{
    public float speed = 0.2f;
    int decimalPlaces = 2;
    float startPosition;
    public Text numberText;
    bool shouldStart;
    float currentMultiplier;
    bool shouldUpdate = true;
    public float newPosition;
    Path player;
    PayRecord rec;
    float betAmount = 2f;
    NumericInputValidator inputValidator;
    float startingTime = 7f;
    CashOut cOut;
    private bool bettingPhase = false;
    private bool restPhase = false;
    PayAmount payA;

    void Start()
    {
        numberText = GetComponent<Text>();
        startPosition = transform.position.x;
        currentMultiplier = 1f;
        player = FindObjectOfType<Path>();
        rec = FindObjectOfType<PayRecord>();
        inputValidator = FindObjectOfType<NumericInputValidator>();
        payA = FindObjectOfType<PayAmount>();
        cOut = FindObjectOfType<CashOut>();
    }

    void Update()
    {   
        betAmount = inputValidator.InputValue;
        // The value grows linearly: with speed 0.2 it climbs from 1.00 to 2.00 in 5 seconds. The
        // sum is stored back every frame, even when nothing is shown.
        newPosition = currentMultiplier + Time.deltaTime*speed;
        if(shouldStart){
            numberText.text = newPosition.ToString("F" + decimalPlaces.ToString()) + "x";
            payA.setMultiplier(newPosition);
        }
        else if(bettingPhase && startingTime >= 1){
            UpdateNumberText("Starting...", 46, "FFC638");
            startingTime -= Time.deltaTime;
        }
        else if(restPhase){
            UpdateNumberText("0.00x",  100, "FFFFFF");
        }
        currentMultiplier = newPosition;
    }

    public void StartingBettingPhase(){
        bettingPhase = true;
        startingTime = 5f;
        restPhase = false;
    }

    public void StopPayout() {
        if(newPosition <= 2.00f){
            numberText.color = Color.red;
        }else{
            numberText.color = Color.green;
        }
        StartCoroutine(PauseCoroutine());
    }

    public void ResetValues(float val){
        // The incoming amount is scaled down by 1000, so 1500 starts the display at 1.50x.
        currentMultiplier = val / 1000f;
        shouldStart = true;
        bettingPhase = false;
        restPhase = false;
    }

    void UpdateNumberText(string newText, int fontSize, string hexColor){
        numberText.text = newText;
        numberText.fontSize = fontSize;
        // Only this exact string selects the highlight color. Any other string, including one with
        // a leading "#", gives white.
        if(hexColor == "FFC638"){
            numberText.color = new Color(1f, 0.78f, 0.22f);
        }else{
            numberText.color = Color.white;
        }
    }

    IEnumerator PauseCoroutine(){
        shouldStart = false;
        yield return new WaitForSeconds(2f);
        restPhase = true;
    }
}
