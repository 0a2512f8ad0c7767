/*
 * Lets the user move or turn a picture camera by dragging, in one of four modes, and reports the
 * final pose when the drag ends. InitTransform and SaveActualValues use positions and angles
 * stored as integers in thousandths. SetAndStart takes the current pose as the starting target and
 * enables input; Stop disables it.
 */
using UnityEngine;

public class PictureCam : MonoBehaviour
{
    private Vector3 euler;
    private Quaternion targetRot;
    private float targetHorizontal, targetVertical, targetDist;
    private Transform thisTransform;

    private int mode;
    private bool isRunning;

    private void Start()
    {
        thisTransform = transform;
    }

    public void Reset()
    {
        mode = 0;
        euler = Vector3.zero;
        targetRot = Quaternion.identity;
        targetHorizontal = 0;
        targetVertical = 0;
        targetDist = 0;

        thisTransform.position = Vector3.zero;
        thisTransform.rotation = Quaternion.identity;
    }
    /// <summary>
    /// Converts stored thousandths back to units and degrees; a null composition leaves the camera
    /// where it is.
    /// </summary>
    public void InitTransform(PictureComp pictureComp)
    {
        if (pictureComp != null)
        {
            thisTransform.position = new Vector3(pictureComp.pos.x * 0.001f, pictureComp.pos.y * 0.001f, pictureComp.pos.z * 0.001f);
            thisTransform.eulerAngles = new Vector3(pictureComp.rot.x * 0.001f, pictureComp.rot.y * 0.001f, pictureComp.rot.z * 0.001f);
        }
    }

    public void SetAndStart(int newMode)
    {
        mode = newMode;

        // Angles are shifted into [-180, 180) so dragging continues from a signed value: 350
        // becomes Repeat(530, 360) - 180 = -10.
        euler = thisTransform.eulerAngles;
        euler.x = Mathf.Repeat(euler.x + 180, 360) - 180;
        euler.y = Mathf.Repeat(euler.y + 180, 360) - 180;
        euler.z = Mathf.Repeat(euler.z + 180, 360) - 180;
        targetRot = thisTransform.rotation;
        targetHorizontal = thisTransform.position.z;
        targetVertical = thisTransform.position.y;
        targetDist = thisTransform.position.x;

        isRunning = true;
    }

    public void Stop()
    {
        isRunning = false;
    }

    private void Update()
    {
        if (!isRunning)
        {
            return;
        }

        // Input over UI elements is ignored, so using a menu does not move the camera.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { return; }

        float x = Input.GetAxis("Mouse X");
        float y = Input.GetAxis("Mouse Y");

        if (Input.GetMouseButton(0) || Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // Mode 0 pans in the y/z plane at half speed, mode 1 moves along x clamped to -8..50,
            // mode 2 tilts around x and z, and mode 3 turns around y at four times the mouse
            // delta. Rotations move halfway toward the target each frame.
            switch (mode)
            {
                case 0:
                    targetHorizontal -= x * 0.5f;
                    targetVertical -= y * 0.5f;
                    thisTransform.position = new Vector3(thisTransform.position.x, targetVertical, targetHorizontal);
                    break;
                case 1:
                    targetDist -= y;
                    targetDist = Mathf.Clamp(targetDist, -8, 50);
                    thisTransform.position = new Vector3(targetDist, thisTransform.position.y, thisTransform.position.z);
                    break;
                case 2:
                    euler.x -= x;
                    euler.z -= y;
                    targetRot = Quaternion.Euler(euler);
                    thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, 0.5f);
                    break;
                case 3:
                    x *= 4;
                    euler.y += x;
                    targetRot = Quaternion.Euler(euler);
                    thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, 0.5f);
                    break;
            }
        }
        else if (Input.GetMouseButtonUp(0)
               || Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
        {
            // The pose is rounded to thousandths on release, so a position of 1.2346 is saved as
            // 1235.
            PictureComposer.Instance.SaveActualValues(Vector3Int.RoundToInt(thisTransform.position * 1000), Vector3Int.RoundToInt(thisTransform.localEulerAngles * 1000));
        }
    }
}
