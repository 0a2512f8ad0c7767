/*
 * Places one glazing element at a given x/z and sizes its glass and frame along z to the width.
 * The glass is lifted and shortened by a fixed bottom offset. A handle is shown near the left or
 * right edge; left wins if both are requested.
 */
using UnityEngine;

public class UbeElement : MonoBehaviour {
    public Transform Glass, Frame, Handle, thisTransform;
    private const float zHandleOffset = 0.05f;
    private const float yGlassOffset = 0.092f;
    
    private const float zOverlap = 0.03f;
    private const float frameWidth = 0.035f;
    public void Set(float width, float height, float xPos, float zPos, bool leftHandle, bool rightHandle, bool overlapping) {
        thisTransform.localPosition = new Vector3(xPos, thisTransform.localPosition.y, zPos);

        float wOverlap = 0;
        // Overlapping elements are widened by 0.03 so that neighbours overlap.
        if (overlapping) {
            wOverlap = zOverlap;
        }
        
        Glass.localScale = new Vector3(Glass.localScale.x, height - yGlassOffset, width + wOverlap);
        Glass.localPosition = new Vector3(Glass.localPosition.x, yGlassOffset, Glass.localPosition.z);
        Frame.localScale = new Vector3(Frame.localScale.x, Frame.localScale.y, width + wOverlap);
        
        Handle.gameObject.SetActive(leftHandle || rightHandle);
        if (leftHandle) {
            Handle.localPosition = new Vector3(Handle.localPosition.x, Handle.localPosition.y, zHandleOffset);
        } else if (rightHandle) {
            // The right handle sits 0.05 in from the far edge, measured before the overlap is
            // added.
            Handle.localPosition = new Vector3(Handle.localPosition.x, Handle.localPosition.y, width - zHandleOffset - wOverlap);
        }
    }
}
