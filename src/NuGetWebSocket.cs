/*
 * Connects a WebSocket to the game server and turns its JSON messages into calls on the game
 * manager and the crash-history display. At startup it also sends four REST requests, for the
 * active bettors, a bet, the game status and a retrieve call. Messages arrive on the socket's
 * thread and wait in a queue until Update drains them on the main thread. Start reads the token
 * before opening the socket and finds the scene objects before calling onAppStart, because the
 * requests carry that token and their callbacks use those objects.
 */
using UnityEngine;
using Newtonsoft.Json;
using WebSocketSharp;
using System;
using Proyecto26;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Numerics;


public class NuGetWebSocket : MonoBehaviour
{
    WebSocket ws;
    /// <summary>
    /// The socket's message thread enqueues here and Update dequeues on the main thread.
    /// </summary>
    readonly ConcurrentQueue<MessageEventArgs> received = new ConcurrentQueue<MessageEventArgs>();
    [System.Serializable]
    public class MyData
    {
        public string type { get; set; }
        public string data { get; set; }
    }

    PayRecord payRec;
    Leaderboard liveTable;
    GameManager gameManager;
    GetUserData getUser;

    public string liveURL = "https://crash-api.game.example/";
    public string socketURL = "wss://api.game.example/socket.io/?EIO=4&transport=websocket";
    string Token;
    int betPhaseNo = 0;
    int mulStartNo = 0;

    float GlobalTime = 0f;

    public class gameStatus
    {
        public string phase { get; set; }
        /// <summary>
        /// Held as a BigInteger; in the game phase it is read as a millisecond Unix timestamp.
        /// </summary>
        public BigInteger info { get; set; }
    }

    public class DepositRecieved
    {
        public string id;
        public int cashOutMultiplier;
        public int profit;
        public bool bet_live;
    }

    void Start()
    {                
        GlobalTime = 0;    
        getUser = FindObjectOfType<GetUserData>();
        // The token is copied once here and put into every request header, so a later change on
        // the user data object is not picked up.
        Token = getUser.token;
        ws = new WebSocket(socketURL);
        // The handler is attached before Connect, so messages sent right after the handshake are
        // queued as well.
        ws.OnMessage += (sender, e) => received.Enqueue(e);
        ws.Connect();
        
        payRec = FindObjectOfType<PayRecord>();
        liveTable = FindObjectOfType<Leaderboard>();
        gameManager = FindObjectOfType<GameManager>();
        onAppStart();        
    }
    /// <summary>
    /// websocket-sharp raises OnMessage on its own thread, so Start queues each message and Update
    /// hands it here, and the game manager and PayRecord calls run on Unity's main thread.
    /// </summary>
    void OnWebSocketMessage(System.Object sender, MessageEventArgs e)
    {
        MyData msg = JsonConvert.DeserializeObject<MyData>(e.Data);
        // The message type picks the action. Several types are only logged or ignored, and an
        // unmatched type is logged as unknown. If parsing or a handler throws, the exception
        // leaves Update, and the messages still queued wait for the next frame.
        switch (msg.type)
        {
            case "get_round_id_list":
                break;
            case "testingvariable":
                break;
            case "start_betting_phase":
                gameManager.StartBettingPhase();
                break;
            case "receive_live_betting_table":
                Debug.Log("*****live_betting_table data*****" + msg.data);                
                break;   
            case "crash_history":
                payRec.UpdateFloatArray(msg.data);
                break;
            case "updateRoom":
                Debug.Log("*****updateRoom data*****" + msg.data);
                break;
            case "start_multiplier_count":
                // GlobalTime is only ever set to zero, so a start from the socket begins the
                // multiplier with no elapsed time. The status request instead passes in the
                // milliseconds that have already run.
                gameManager.StartMultiplier(GlobalTime);
                break;
            case "stop_multiplier_count":
                gameManager.StopMultiplier();
                break;
            case "update_user":
                Debug.Log("*****update_user data*****" + msg.data);
                break;
            default:
                Debug.Log("Unknown data type: " + msg.type);
                break;
        }
    }
    void Update()
    {
        if (ws == null)
        {
            return;
        }
        while (received.TryDequeue(out MessageEventArgs e)) OnWebSocketMessage(ws, e);
        // Pressing Space sends a fixed message serialized in the same type and data shape that the
        // receiver parses.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MyData data = new MyData { type = "NuGet", data = "NuGetWebSocket" };
            string json = JsonConvert.SerializeObject(data);
            ws.Send(json);
        }
    }
    void OnDestroy()
    {
        // If Start never created the socket, the null-conditional call skips the close.
        ws?.Close();
    }
    /// <summary>
    /// Sends the four requests one after another without waiting for replies, so their callbacks
    /// can finish in any order.
    /// </summary>
    public void onAppStart(){
        /**********auth middleware********** */        
        var auth = new Dictionary<string, string> { { "_id", "AUTH_ID_PLACEHOLDER" } };

        /*-------------------Retrieve active bettors --------------------*/

        RequestHelper options = new RequestHelper
        {
            Uri = liveURL + "retrieve_active_bettors_list",
            Method = "GET",
            Timeout = 100,
            Body = JsonConvert.SerializeObject(auth),
            Headers = new Dictionary<string, string>
            {
                { "Authorization",  Token}
            }
        };
        RestClient.Request(options)
            .Then(response =>
            {
                Debug.Log("retrieve_active_bettors_list end-point listener");
                // The raw response text goes to the leaderboard, which parses it itself and
                // replaces its table.
                liveTable.UpdateLiveTable(response.Text);
                List<DepositRecieved> betData = JsonConvert.DeserializeObject<List<DepositRecieved>>(response.Text);
            })
            .Catch(err => {Debug.Log("error"); Debug.LogError(err); });

        /**********API call <send_bet> ********** */
        var bet = new { userId = "USER_ID_PLACEHOLDER", username = "Sample Player", amount = 50 };

        // The bet body is a fixed anonymous object serialized to JSON with userId, username and
        // amount fields.
        var request = new RequestHelper
        {
            Uri = liveURL + "send_bet",
            Method = "POST",
            Timeout = 100,
            Body = JsonConvert.SerializeObject(bet),
            Headers = new Dictionary<string, string>
        {
            { "Authorization",  Token}
        }
        };

        RestClient.Request(request)
            .Then(response => {
                Debug.Log("send_bet response: " + response.Text);
            })
            .Catch(err => {
                Debug.Log("Error in send_bet request");
                Debug.LogError(err);
            });
        /**********API call <get_game_status> ********** */
         var gameStatusRequest = new RequestHelper
         {
         Uri = liveURL + "get_game_status",
         Method = "GET",
         Timeout = 100,
         Headers = new Dictionary<string, string>
        {
            { "Authorization", Token}
        }
          };

        RestClient.Request(gameStatusRequest)
            .Then(response =>
                {
                Debug.Log(response.Text);
                // A body that deserializes to null is handled by the else branch below.
                gameStatus status = JsonConvert.DeserializeObject<gameStatus>(response.Text);
                if (status != null)
                {
                    // In betting_phase betting restarts, in game_phase the multiplier resumes
                    // partway through, and any other phase does nothing.
                    if (status.phase == "betting_phase")
                    {
                        Debug.Log("Betting phase: " + status.info);
                        gameManager.StartBettingPhase();
                    }
                    else if (status.phase == "game_phase")
                    {                            
                        DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // Info is taken as milliseconds since the Unix epoch at which the round
                        // started. If that moment was 3,500 ms ago, StartMultiplier receives about
                        // 3500, so the multiplier picks up where the round already is.
                        DateTime specificDateTime = unixEpoch.AddMilliseconds((double)status.info);
                        TimeSpan timeDifference = DateTime.UtcNow - specificDateTime;
                        Debug.Log("Game phase: " + status.info);
                        gameManager.StartMultiplier((float)timeDifference.TotalMilliseconds);
                    }
                }
                else
                {
                    Debug.Log("No game status received.");
                }
                })
                .Catch(err =>
                {
                    Debug.Log("Error retrieving game status:");
                    Debug.Log(err);
                });

        /**********API call <retrieve> ********** */
        var retrieveRequest = new RequestHelper
         {
            Uri = liveURL + "retrieve",
            Method = "GET",
            Timeout = 100,
            Headers = new Dictionary<string, string>
        {
            { "Authorization", Token}
        }
        };
        RestClient.Request(retrieveRequest)
            .Then(response =>
            {
                Debug.Log("Retrieve response end-point listener");
                Debug.Log(response.Text);
                MyData msg = JsonConvert.DeserializeObject<MyData>(response.Text);

            })
            .Catch(err =>
            {
                Debug.Log("Error in retrieve request:");
                Debug.Log(err);
            });
    }
}
