/*
 * After ShowTimer is called, shows a countdown with two decimals. It then switches the text to
 * "Current Payout" and rearms itself for the next call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    int decimalPlaces = 2;
    float lifetime;
    public Text numberText;
    bool timer;
    Path player;
    public void Start()
    {
        lifetime = 5f;
        numberText = GetComponent<Text>();
        player = FindObjectOfType<Path>();
    }

    void Update()
    {
        // The timer counts while lifetime is at least 1, so starting from 5 it runs about 4
        // seconds. The first frame below 1 takes the reset branch.
        if(timer && lifetime >= 1)
        {
            lifetime -= Time.deltaTime;
            numberText.text = "Starting in : " + lifetime.ToString("F" + decimalPlaces.ToString()) + "s";
        }else if(timer && lifetime <= 1){
            timer = false;
            lifetime = 5f;
            numberText.text = "Current Payout";
        }
    }

    public void ShowTimer(){
        timer = true;
    }
}
