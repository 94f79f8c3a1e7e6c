/*
 * Counts whole seconds down on timerText, showing 5, 4, 3, 2 and 1 for one second each. It then
 * loads the FollowPath scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountdownTimer : MonoBehaviour
{
    private float countdownTime = 5f;

    public Text timerText;

    private void Start()
    {
        StartCoroutine(StartCountdown());
    }

    private IEnumerator StartCountdown()
    {
        while (countdownTime > 0)
        {
            timerText.text = countdownTime.ToString("F0");
            yield return new WaitForSeconds(1f);
            countdownTime--;
        }

        SceneManager.LoadScene("FollowPath");
    }
}
