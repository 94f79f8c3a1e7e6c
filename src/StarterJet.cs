/*
 * Shows the starter jet only while a flag is set: start_betting_phase sets the flag,
 * betting_phase_changed clears it, and Update matches the object's active state to it every frame.
 */
using UnityEngine;

public class StarterJet : MonoBehaviour
{
    private bool betting_phase;
    public GameObject starterJet;

    void Start()
    {
        starterJet.SetActive(false);
    }

    void Update()
    {
        if (betting_phase)
        {
            starterJet.SetActive(true);

        }
        else
        {
            starterJet.SetActive(false);
        }
    }

    public void start_betting_phase()
    {
        betting_phase = true;
    }

    public void betting_phase_changed()
    {
        betting_phase = false;
    }
}
