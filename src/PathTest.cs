using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the jet and, once its random lifetime runs out, shows the blast sprite and reloads the
/// FollowPath scene.
/// </summary>
public class PathTest : MonoBehaviour
{
    [SerializeField] private float moveSpeed;
    public float maxLifetime = 2000;
    private Vector3 initialPosition; // Initial position of the sprite
    public float rotationSpeed = 5f;
    private float lifetime; // Lifetime of the sprite in seconds
    private float blastDuration = 0.01f; // Duration of the blast sprite
    private bool isBlastSpriteActive; // Flag to indicate if the blast sprite is active
    private bool isRunning;
    private CurrentPay pay;
    private JetSpwaner jSpwaner;
    private SpriteRenderer rend;

    // Different fighter jets
    private Sprite FighterJet;
    private Sprite FighterJet2;
    private Sprite FighterJet3;
    private Sprite blast;
    private Sprite[] fighterJets;

    private void Start()
    {
        // Store the initial position of the sprite
        initialPosition = transform.position;

        // The lifetime drops by seconds each frame, so 1000 to maxLifetime means roughly 17 to 33
        // minutes before the reload.
        lifetime = Random.Range(1000, maxLifetime);

        pay = FindObjectOfType<CurrentPay>();
        jSpwaner = FindObjectOfType<JetSpwaner>();
        rend = GetComponent<SpriteRenderer>();

        // Load the fighter jet and blast sprites
        FighterJet3 = Resources.Load<Sprite>("FighterJet3");
        blast = Resources.Load<Sprite>("Blast");
        

        // Start with the fighter jet sprite
        rend.sprite = FighterJet3;
    }

    private void Update()
    {
        if (isRunning)
        {
            Vector2 pos = new Vector2(2f, 0.1f);

            Vector3 newPos = transform.position + (Vector3)pos * Time.deltaTime;

            // clamp sprite within camera view
            if (newPos.x > 8.5f)
            {
                newPos.x = 8.5f;
            }
            if (newPos.y > 4f)
            {
                newPos.y = 4f;
            }

            transform.position = newPos;

            // Rotate the sprite
            if (transform.rotation.eulerAngles.z < 90)
            {
                transform.Rotate(Vector3.forward, 1 * Time.deltaTime);
            }
        }

        // The lifetime keeps counting down while the jet is stopped.
        lifetime -= Time.deltaTime;

        if (lifetime <= 0)
        {
            if (!isBlastSpriteActive)
            {
                // Lifetime has ended, set the blast sprite
                rend.sprite = blast;
                isBlastSpriteActive = true;


                // Wait for the blast sprite to show
                StartCoroutine(DestroyBlastSprite());
            }

            
            // The reload runs on every frame once the lifetime ends, not just once, and the new
            // scene starts a fresh lifetime.
            SceneManager.LoadScene("FollowPath");
        }

    }

    public void StartMultiplier()
    {
        transform.position = initialPosition; // Set the sprite at the start place
        isRunning = true;    
    }

    public void StopMultiplier()
    {
        isRunning = false;
        transform.position = initialPosition;
    }

    public void StartDelayScreen()
    {
        StartCoroutine(RestartDelayCoroutine());
    }


    private System.Collections.IEnumerator DestroyBlastSprite()
    {
        // Wait for the blast sprite to show
        yield return new WaitForSeconds(blastDuration);
    }

    private System.Collections.IEnumerator RestartDelayCoroutine()
    {
        // This pauses the whole game clock. WaitForSecondsRealtime still counts, so the game
        // resumes after 20 real seconds.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(20f);
        Time.timeScale = 1f;

    }

    public void TestFunction(){
        Debug.Log("TestFunction of PathTest script");
    }
}
