/*
 * Holds the user's id, token and API base URL for other components and fetches the user record at
 * start-up. OnEnable loads id and token from PlayerPrefs. Start then calls onAppStart, which
 * assigns both fields itself, requests the user by id and shows the returned email. CashOut copies
 * uid, token and liveUrl from here.
 */
using Newtonsoft.Json;
using Proyecto26;
using SocketIO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetUserData : MonoBehaviour {
    public string liveUrl = "https://api.gamehost.example/";
    public string localUrl = "http://localhost:4000/";
    SocketIOComponent socCompo;

    public string token;
    public string uid;
    public Text displayUser;
    public class DepositRecieved {
        public int status;
        public string email;
    }

    public DepositRecieved res;

    // Start is called before the first frame update
    void Start() {
        socCompo = FindObjectOfType<SocketIOComponent>();
        onAppStart();
    }

    void OnEnable(){
        uid = PlayerPrefs.GetString("userid");
        token = PlayerPrefs.GetString("token");
    }

    public void onAppStart()
{
    uid = "YOUR_USER_ID";
    token = "Bearer YOUR_ACCESS_TOKEN";
    // The Authorization header carries token unchanged, so any scheme prefix must be part of the
    // token string.
    RequestHelper requestOptions = new RequestHelper
    {
        Uri = liveUrl + "v1/users/" + uid,
        Method = "GET",
        Headers = new Dictionary<string, string>()
        {
            {"Authorization", token},
        },
        Timeout = 100,
    };

    RestClient.Request(requestOptions)
        .Then(response => {
            Debug.Log(response.Text);
            res = JsonConvert.DeserializeObject<DepositRecieved>(response.Text);
            Debug.Log(response.StatusCode);
            // This runs only on success; on failure, res and the label keep their previous values.
            displayUser.text = res.email;
        })
        .Catch(err =>
        {
            Debug.Log("error");
            Debug.Log(err);
        });
}

}
