using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Shows the last crash multipliers in ten text slots.
/// </summary>
public class PayRecord : MonoBehaviour
{
    private float[] RecArray = new float[10];
    private float[] Prev = new float[10];
    public Text[] numTexts = new Text[10];

    void Start()
    {
    }


    void Update()
    {
        // Fills as many slots as the history has values; the other slots keep their text.
        for (int i = System.Math.Min(numTexts.Length, RecArray.Length) - 1; i >= 0; i--)
        {
            numTexts[i].text = RecArray[i].ToString();
        }
    }

    public void UpdateFloatArray(string PayJSON)
    {
        // Replaces the whole array, and its length comes from the payload.
        RecArray = JsonConvert.DeserializeObject<float[]>(PayJSON);
        Debug.Log("crash history form PayRecord" + RecArray);
    }

}
