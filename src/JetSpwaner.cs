/*
 * Creates copies of the assigned prefab at this object's position and rotation, and can remove its
 * own object.
 */
using UnityEngine;

public class JetSpwaner : MonoBehaviour
{
    public GameObject JetPref;


    void Start()
    {
        
    }


    void Update()
    {
        
    }

    public void SpwanJet()
    {
        Instantiate(JetPref, transform.position, transform.rotation);
    }

    public void DestroyJet()
    {
        // Destroys the spawner's own game object, not a jet it created.
        Destroy(gameObject);
    }
}
