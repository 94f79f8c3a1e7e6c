/*
 * Keeps a map from bettor id to bet amount, fills it from a JSON list and shows it as a header
 * with the player count and bet total, plus one text row per bettor. UpdateLiveTable replaces the
 * whole map and rewrites the rows in one pass. Update recomputes the header from the same map
 * every frame. StartingBettingPhase empties the map, so the header changes on the next frame, but
 * the rows keep their text until the next list arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;

public class Leaderboard : MonoBehaviour
{
    public Text playerHeader;
    public Text[] playerTexts; // Text components to display player bets
    public Dictionary<string, int> playerBets;

    

    public class DepositReceived
    {
        public string id;
        public int betAmount;
        public int? cashout_multiplier;
        public int? profit;
        public bool bet_live;
    }

    void Start()
    {
        playerBets = new Dictionary<string, int>();
    }

    void Update()
    {
        int totalBets = CalculateTotalBets();
        // Three bettors at 50, 20 and 30 give a header of 3 Players and 100, separated by the
        // fixed run of spaces.
        playerHeader.text = playerBets.Count.ToString() + " Players                              " + totalBets.ToString();

    }

    int CalculateTotalBets()
    {
        int totalBets = 0;

        foreach (KeyValuePair<string, int> entry in playerBets)
        {
            totalBets += entry.Value;
        }

        return totalBets;
    }


    public void UpdateLiveTable(string data)
    {
        Debug.Log("Live bettors data form Leaderboard" + data);
        List<DepositReceived> depositArray = JsonConvert.DeserializeObject<List<DepositReceived>>(data);
        // A null or empty list leaves the previous map and rows as they were.
        if (depositArray != null && depositArray.Count > 0)
        {
            playerBets.Clear();

            foreach (DepositReceived deposit in depositArray)
            {
                // Handle the received deposit data here
                if (deposit.id != null)
                {
                    // Add throws on a repeated id, so a list that names the same bettor twice
                    // stops the update partway, with the map half filled and the rows not
                    // rewritten.
                    playerBets.Add(deposit.id, deposit.betAmount);
                }
                else
                {
                    Debug.LogWarning("Skipping entry with null key.");
                }
            }
            int index = 0;
            // The rows follow dictionary order. Bettors beyond the number of rows are dropped, and
            // rows left over from a longer earlier list are emptied.
            foreach (KeyValuePair<string, int> entry in playerBets)
            {
                if (index >= playerTexts.Length)
                {
                    break;
                }
                playerTexts[index].text = string.Format("{0}:                              {1}", entry.Key, entry.Value);
                index++;
            }
            for (; index < playerTexts.Length; index++) playerTexts[index].text = "";

            // Printing the dictionary
            Debug.Log("Player Bets Dictionary:");
            foreach (KeyValuePair<string, int> entry in playerBets)
            {
                Debug.Log(string.Format("{0}: {1}", entry.Key, entry.Value));
            }
        }
        else
        {
            Debug.Log("No deposits received.");
        }
    }

    public void StartingBettingPhase()
    {
        playerBets.Clear();
    }
    
}
