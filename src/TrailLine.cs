/*
 * Draws a two-point line between two transforms and moves both ends every frame so the line
 * follows them.
 */
using UnityEngine;

public class TrailLine : MonoBehaviour
{
    public LineRenderer line;
    public Transform pos1;
    public Transform pos2;

    void Start()
    {
        line.positionCount = 2;
    }


    void Update()
    {
        line.SetPosition(0, pos1.position);
        line.SetPosition(1, pos2.position);

    }
}
