using UnityEngine;

/// <summary>
/// Follows the player in x and y and keeps the camera's own depth.
/// </summary>
public class CameraController : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Align camera with the player
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
    }
}
