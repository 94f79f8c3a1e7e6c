using UnityEngine;

/// <summary>
/// Stretches the LineRenderer from this object to attachedObject every frame. A LineRenderer must
/// be on the same object.
/// </summary>
public class LineUpdater : MonoBehaviour
{
    public Transform attachedObject;
    private LineRenderer lineRenderer;


    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    void Update()
    {
        // Update the starting point of the line
        Vector3 startPoint = transform.position;
        Vector3 endPoint = attachedObject.position;

        // Set the positions of the line renderer
        lineRenderer.SetPosition(0, startPoint);
        lineRenderer.SetPosition(1, endPoint);

        // Adjust the line width if needed
        float lineWidth = Vector3.Distance(startPoint, endPoint) * 0.1f; // Adjust the multiplier to set the desired line width
        lineRenderer.startWidth = lineWidth;
        lineRenderer.endWidth = lineWidth;
    }
}
