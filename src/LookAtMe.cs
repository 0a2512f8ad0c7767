/*
 * Turns a transform toward a target each frame; with yUp set, only the yaw plus addAngle is kept,
 * so pitch and roll become zero.
 */
using UnityEngine;

public class LookAtMe : MonoBehaviour
{
    public Transform Me;
    public Transform thisTransform;
    public bool yUp;
    public float addAngle = 180;

    private void Update()
    {
        thisTransform.LookAt(Me);
        if(yUp)
        thisTransform.localEulerAngles = Vector3.up * (thisTransform.localEulerAngles.y + addAngle);
    }
}
