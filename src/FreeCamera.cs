/*
 * Orbits the object around pivotPoint while the left mouse button is held, and scrolling moves it
 * closer to or farther from the pivot, with the distance kept within MinMaxDistance.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public Vector3 pivotPoint;
    public Vector2 MinMaxDistance = new Vector2(1, 100);
    public float rotateSpeed = 0.2f;
    public float zoomSpeed = 1f;

    private Vector3 lastMousePosition;

    void Update()
    {
        //orbit around the pivot while the mouse is dragged
        if (Input.GetMouseButtonDown(0))
        {
            // Resetting on press keeps the first drag frame from jumping by however far the mouse
            // moved since the last drag.
            lastMousePosition = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;
            transform.RotateAround(pivotPoint, Vector3.up, delta.x * rotateSpeed);
            // Horizontal drag turns about world up, while vertical drag tilts about the object's
            // own right axis, with the sign flipped.
            transform.RotateAround(pivotPoint, transform.right, -delta.y * rotateSpeed);
        }

        //zoom within the distance limits
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0)
        {
            Vector3 offset = transform.position - pivotPoint;
            // Example: at distance 10 with scroll 0.1 and zoomSpeed 1, the new distance is 10 ×
            // 0.9 = 9. Scrolling forward shortens it, and the clamp keeps it between 1 and 100 by
            // default.
            float distance = Mathf.Clamp(offset.magnitude * (1 - scroll * zoomSpeed), MinMaxDistance.x, MinMaxDistance.y);
            transform.position = pivotPoint + offset.normalized * distance;
        }
    }
}
