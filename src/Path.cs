/*
 * Moves a jet sprite along a fixed diagonal while a round runs and shows a crash sprite when the
 * round stops. StartMul places the jet where it would be after the elapsed time and starts the
 * per-frame motion. StopMul halts the jet, swaps the sprites and starts a two-second pause, after
 * which the jet returns to its starting pose. Start has to run first, because both methods use the
 * stored starting position and rotation.
 */
using System.Collections;
using UnityEngine;

public class Path : MonoBehaviour
{
    public float maxLife = 2000;
    private float life;
    private Vector3 initialPos;
    private Quaternion initialRotation;
    private bool isPlaying;

    public GameObject fireJet;
    public GameObject crashed;

    void Start()
    {
        initialPos = transform.position;
        initialRotation = transform.rotation;
        life = Random.Range(1000, maxLife);        
    }

    void Update()
    {
        if (isPlaying)
        {
            Vector2 pos = new Vector2(2f, 0.1f);
            // Moves 2 units right and 0.1 up per second, clamped to x 8.5 and y 4, while turning 1
            // degree per second until z reaches 90.
            Vector3 newPos = transform.position + (Vector3)pos * Time.deltaTime;
            if (newPos.x > 8.5f)
            {
                newPos.x = 8.5f;
            }
            if (newPos.y > 4f)
            {
                newPos.y = 4f;
            }
            transform.position = newPos;

            //rotate
            if (transform.rotation.eulerAngles.z < 90)
            {
                transform.Rotate(Vector3.forward, 1 * Time.deltaTime);
            }
        }
    }

    public void StartMul(float timeDiff)
    {
        float time = timeDiff * 0.001f;
        // This matches Update's rates. A timeDiff of 1500 ms gives time 1.5, which places the jet
        // 3 units right and 0.15 up from its start, turned 1.5 degrees.
        Vector3 newPos = initialPos + new Vector3(time * 2, time * 0.1f);
        Quaternion newRotation = initialRotation * Quaternion.Euler(0f, 0f, time);
        isPlaying = true;
        fireJet.GetComponent<Renderer>().enabled = true;
        crashed.GetComponent<Renderer>().enabled = false;
        transform.position = newPos;
        transform.rotation = newRotation;
    }

    public void StopMul()
    {
        isPlaying = false;
        fireJet.GetComponent<Renderer>().enabled = false;
        crashed.GetComponent<Renderer>().enabled = true;
        // The crash sprite shows during the pause and is shrunk to zero scale when it ends.
        crashed.transform.localScale = Vector3.one;

        StartCoroutine(PauseCoroutine());
    }

    private System.Collections.IEnumerator PauseCoroutine()
    {
        yield return new WaitForSeconds(2f); // Wait for 2 seconds
        transform.position = initialPos;
        transform.rotation = initialRotation;
        crashed.transform.localScale = Vector3.zero;
    }
}
