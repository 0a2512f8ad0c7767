/*
 * Lets the user move, rotate and delete a placed decoration in 3D. Set builds the model and copies
 * its collider onto this object. While the handler canvas is active, LateUpdate follows the mouse
 * between StartMove/EndMove or StartTurn/EndTurn. The End calls write the result back to the
 * Decoration data as integer thousandths, save, and refresh reflections. The free camera is
 * disabled during a drag so the mouse only drives the decoration.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecoHandler : MonoBehaviour
{
    public Transform DecoParent;
    public Transform DecoCanvas;
    public RectTransform Frame;
    public LayerMask GroundMask;

    Transform thisTransform;
    SphereCollider thisSphereCollider;
    CapsuleCollider thisCapsuleCollider;
    Decoration thisDecoration;

    FreeCamera freeCamera;
    Camera Eye;
    Transform Head;

    Vector3 startGroundPosition;
    Vector3 oldGroundPosition;
    Vector3 startDecoDelta;

    float startAngle;
    Vector3 startMousePosition;

    bool isActive, isMoving, isTurning;

    public void Set(Decoration decoration, Transform decoObject)
    {
        thisTransform = transform;
        Eye = Camera.main;
        Head = Eye.transform;
        freeCamera = Eye.GetComponent<FreeCamera>();
        thisDecoration = decoration;
        DecoCanvas.GetComponent<Canvas>().worldCamera = Eye;

        Transform setDecoObject = Instantiate(decoObject, DecoParent);
        // Scale and angle are stored in thousandths: a scale of 1000 gives 1 and an angle of 90000
        // gives 90 degrees.
        setDecoObject.localScale = Vector3.one * decoration.scale * .001f;

        DecoParent.localEulerAngles = Vector3.up * decoration.angle * .001f;
        
        setDecoObject.localPosition = Vector3.zero;
        setDecoObject.tag = "Deco";

        float frameScale = 1f;

        if (setDecoObject.GetComponentInChildren<SphereCollider>())
        {
            SphereCollider sc = setDecoObject.GetComponentInChildren<SphereCollider>();
            // The model's collider is copied onto the handler and the original disabled, so clicks
            // hit the handler object.
            thisSphereCollider = gameObject.AddComponent<SphereCollider>();
            thisSphereCollider.enabled = true;
            thisSphereCollider.center = sc.center;
            thisSphereCollider.radius = sc.radius;
            frameScale = sc.radius;
            sc.enabled = false;
        }

        if (setDecoObject.GetComponentInChildren<CapsuleCollider>())
        {
            CapsuleCollider cc = setDecoObject.GetComponentInChildren<CapsuleCollider>();
            thisCapsuleCollider = gameObject.AddComponent<CapsuleCollider>();
            thisCapsuleCollider.enabled = true;
            thisCapsuleCollider.center = cc.center;
            thisCapsuleCollider.radius = cc.radius;
            thisCapsuleCollider.height = cc.height;
            // With both colliders present the capsule radius wins.
            frameScale = cc.radius;
            cc.enabled = false;
        }

        // A radius of 0.3 becomes 0.5 and halves the frame; below that the frame never shrinks
        // further.
        frameScale = Mathf.Max(frameScale, .5f);
        Frame.sizeDelta *= Vector2.one * frameScale;
    }

    public void Activate(bool isOn)
    {
        DecoCanvas.gameObject.SetActive(isOn);
        isActive = isOn;
    }

    public void Switch()
    {
        MyHomeController.Instance.DeactivateHandlers();
        // The new state comes from the canvas's current visibility, after all handlers are
        // deactivated.
        DecoCanvas.gameObject.SetActive(!DecoCanvas.gameObject.activeInHierarchy);
        isActive = !isActive;
    }

    void LateUpdate()
    {
        if(!isActive)
            return;

        if(isMoving)
        {
            // The stored offset keeps the grabbed point under the cursor instead of jumping the
            // pivot to it.
            thisTransform.position = startDecoDelta + GetMouseOnGround();
        }
        else if(isTurning)
        {
            // A drag across the full screen width turns 720 degrees, and a leftward drag increases
            // the angle.
            float angle = startAngle + 720 * (startMousePosition.x - Input.mousePosition.x)/Screen.width;
            
            if(angle > 360)
                angle -= 360;
            
            DecoParent.localEulerAngles = Vector3.up * angle;
        }

        DecoCanvas.LookAt(Head);

        // Keeping only yaw stops the canvas tilting when the camera looks down on it.
        DecoCanvas.localEulerAngles = Vector3.up * DecoCanvas.localEulerAngles.y;
    }

    Vector3 GetMouseOnGround()
    {
        // On a miss within 99 units the last hit point is reused, starting at the zero vector.
        Vector3 tempV = oldGroundPosition;
        RaycastHit hit;
        if (Physics.Raycast(Eye.ScreenPointToRay(Input.mousePosition), out hit, 99, GroundMask))
        {
            tempV = hit.point;
            oldGroundPosition = tempV;
        }

        return tempV;
    }

    public void StartMove()
    {
        startGroundPosition = GetMouseOnGround();
        startDecoDelta = thisTransform.position - startGroundPosition;
        isMoving = true;
        freeCamera.enabled = false;
    }

    public void EndMove()
    {
        isMoving = false;
        freeCamera.enabled = true;
        // Rounded to thousandths: x 1.2346 is stored as 1235.
        thisDecoration.pos = Vector3Int.RoundToInt(thisTransform.position * 1000);
        MyHomeController.Instance.SaveDecos();
        QualityManager.Instance.RefreshReflection();
    }

    public void StartTurn()
    {
        startAngle = DecoParent.localEulerAngles.y;
        startMousePosition = Input.mousePosition;
        isTurning = true;
        freeCamera.enabled = false;
    }

    public void EndTurn()
    {
        isTurning = false;
        freeCamera.enabled = true;
        thisDecoration.angle = Mathf.RoundToInt(DecoParent.localEulerAngles.y * 1000);
        MyHomeController.Instance.SaveDecos();
        QualityManager.Instance.RefreshReflection();
    }

    public void Delete()
    {
        MyHomeController.Instance.Delete(thisDecoration);
        // The object is hidden rather than destroyed.
        gameObject.SetActive(false);
        QualityManager.Instance.RefreshReflection();
    }
}
