/*
 * Opens a WebSocket in Start and offers EmitEvent, which sends an event name and its data wrapped
 * in a small JSON object. The open, message and close handlers are attached before Connect but
 * have empty bodies, so nothing the server sends is acted on. Pressing Space sends a fixed
 * plain-text string.
 */
using UnityEngine;
using WebSocketSharp;
using Newtonsoft.Json;

public class SocketIOManager : MonoBehaviour
{
    private WebSocket socket;
    public string socketURL = "wss://api.game.example/socket.io/?EIO=4&transport=websocket";

    void Start()
    {
        socket = new WebSocket(socketURL);
        socket.OnOpen += OnOpen;
        socket.OnMessage += OnMessage;
        socket.OnClose += OnClose;
        
        // Add event listeners
        socket.OnMessage += (sender, e) =>
        {
        };
        socket.Connect();
        
    }

    private void OnOpen(object sender, System.EventArgs e)
    {
    }

    private void OnMessage(object sender, MessageEventArgs e)
    {
        
    }

    private void OnClose(object sender, CloseEventArgs e)
    {
    }

    void OnDestroy()
    {
        socket?.Close();
    }

    // Call this method to emit events to the server
    public void EmitEvent(string eventName, string data)
    {
        // The name and data go into the JSON as escaped strings.
        socket.Send("{\"event\": " + JsonConvert.ToString(eventName) + ", \"data\": " + JsonConvert.ToString(data) + "}");
    }

    void Update()
    {
        if (socket == null)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // This is raw text, not the JSON shape that EmitEvent builds.
            socket.Send("SocketIO Manager Script ... ");
        }
    }
}
