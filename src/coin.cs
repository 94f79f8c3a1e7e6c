using UnityEngine;

/// <summary>
/// Moves bitCoin down and to the left and destroys this object once either limit is crossed.
/// </summary>
public class coin : MonoBehaviour
{
    public GameObject bitCoin;
    public float movementSpeed = 0.05f;
    public float destroyXPosition = -7.4f;
    public float destroyYPosition = -3.4f;

    void Start()
    {

    }

    void Update()
    {
        // Move the sprite down and to the left
        Vector3 spritePos = bitCoin.transform.position + new Vector3(-1f, -0.46f, 0f) * movementSpeed * Time.deltaTime;
        bitCoin.transform.position = spritePos;

        // Check if the sprite has crossed the destroy positions
        if (bitCoin.transform.position.x <= destroyXPosition || bitCoin.transform.position.y <= destroyYPosition)
        {
            // Destroy the sprite
            DestroyCoin();
        }
    }

    public void DestroyCoin()
    {
        // This destroys the object holding this script, which is bitCoin itself only if the field
        // points to this same object.
        Destroy(gameObject);
    }


}
