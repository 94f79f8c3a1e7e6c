/*
 * Drives the bet button. Its label follows the round state set by GameManager's StartRound,
 * StartMultiplier and StopMultiplier. A click while the label reads "Cash Out" spawns an object at
 * the Path's position. Start copies uid and token from GetUserData and fetches the user record,
 * whose email is shown on a later click.
 */
using System.Collections.Generic;
using UnityEngine;
using Proyecto26;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.Net;

public class CashOut : MonoBehaviour
{   
    bool userIsLogin;
    /// <summary>
    /// Shape of the user record deserialized from the users endpoint; status and email are its only
    /// fields.
    /// </summary>
    public class DepositRecieved
    {
        public int status;
        public string email;
    }

    public string token;
    public string uid;
    public Text displayUser;
    public Text buttonText;
    /// <summary>
    /// Each phase method sets exactly one of round, start and stop. All three are false before the
    /// first phase call, which gives the label "Bet".
    /// </summary>
    private bool round;
    private bool start;
    private bool stop;
    public DepositRecieved res;
    GameManager gameManager;
    GetUserData getUser;

    public Button betButton;
    public GameObject spawnObj;

    // Start is called before the first frame update
    void Start() {
        gameManager = FindObjectOfType<GameManager>();
        getUser = FindObjectOfType<GetUserData>();
        buttonText = betButton.GetComponentInChildren<Text>();
        buttonText.text = "Start()";

        uid = getUser.uid;
        token = getUser.token;
        onAppStart();
    }

    // Update is called once per frame
    void Update() {
        // The flags are checked in priority order round, start, stop. The label is rewritten every
        // frame, so text set elsewhere, such as "Cancel", lasts only until the next Update.
        if (round == true) {
            buttonText.text = "Bet (Next Round)";
        }
        else if (start == true) {
            buttonText.text = "Cash Out";
        }
        else if (stop == true) {
            buttonText.text = "Bet";
        }
        else {
            buttonText.text = "Bet";
        }
    }

    public void onAppStart() {
        RequestHelper requestOptions = new RequestHelper
        {
            Uri = getUser.liveUrl + "v1/users/" + uid,
            Method = "GET",
            Headers = new Dictionary<string, string>()
            {
                {"Authorization", token},
            },
            Timeout = 100,
        };

        RestClient.Request(requestOptions)
        .Then(response => {
            Debug.Log("Response on hitting " + getUser.liveUrl + "v1/users/ API " + response.Text);
            res = JsonConvert.DeserializeObject<DepositRecieved>(response.Text);
        })
        .Catch(err =>
        {
            Debug.Log("error");
            Debug.Log(err);
        });
    }

    public void OnCashOutClick()
    {   
        Vector3 playerPosition = Vector3.zero;
        betButton.interactable = false;
        // The phase is detected from the label text, so this branch depends on Update having
        // written "Cash Out" during the multiplier phase.
        if(buttonText.text == "Cash Out"){
            playerPosition = FindObjectOfType<Path>().transform.position;
            Instantiate(spawnObj, playerPosition, Quaternion.identity);
            betButton.interactable = false;
        }else{
            buttonText.text = "Cancel";
        }
        // res stays null until the request in onAppStart succeeds, so the email appears only on
        // clicks after that.
        if (res != null) displayUser.text = res.email;
    }

    public void StartRound() {
        round = true;
        start = false;
        stop = false;
        betButton.interactable = true;
    }

    public void StartMultiplier() {
        round = false;
        start = true;
        stop = false;
        betButton.interactable = true;
    }

    public void StopMultiplier() {
        round = false;
        start = false;
        stop = true;
        betButton.interactable = true;
        FindObjectOfType<coin>()?.DestroyCoin();
    }
}
