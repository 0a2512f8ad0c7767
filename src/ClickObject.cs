/*
 * Turns a short tap or click that is not over UI into a raycast from Eye, limited to the current
 * layer mask. It sends "Switch" to whatever collider it hits. Set picks the mask from LayerMasks
 * by index and SetDefault restores DefaultMask, which Start also applies.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickObject : MonoBehaviour {
    public Camera Eye;
    public LayerMask[] LayerMasks;
    public LayerMask DefaultMask;

    Vector2 startTouchPos;
    Vector3 startMousePos;
    LayerMask layerMask;

    readonly float screenScaler = 0.01f;

    void Start() {
        layerMask = DefaultMask;
    }

    /// <summary>
    /// Clears stale press positions so a release after re-enabling is not measured from an old
    /// press.
    /// </summary>
    void OnEnable() {
        startTouchPos = Vector2.zero;
        startMousePos = Vector3.zero;
    }

    public void Set(int type) {
        layerMask = LayerMasks[type];
    }

    public void SetDefault() {
        layerMask = DefaultMask;
    }

    void Update() {
        // On mobile, only single-finger touches count; a second finger stops the touch from being
        // tracked.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            if (Input.touchCount == 1) {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) {
                    startTouchPos = touch.position;
                }
                if (touch.phase == TouchPhase.Ended) {
                    if (!EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
                        Vector2 diff = touch.position - startTouchPos;
                        RaycastHit hit;
                        // Drag threshold in squared pixels. With a 1080-pixel-wide screen the
                        // limit is 10.8, so movement of about 3.3 pixels or more is treated as a
                        // drag and ignored.
                        if (diff.sqrMagnitude < Screen.width * screenScaler) {
                            if (Physics.Raycast(Eye.ScreenPointToRay(touch.position), out hit, 99.0f, layerMask)) {
                                Click(hit);
                            }
                        }
                    }
                    startTouchPos = Vector2.zero;
                }
            }
        }
        else {
            if (Input.GetMouseButtonDown(0)) {
                startMousePos = Input.mousePosition;
                // Returning here means a press and release in the same frame is not handled until
                // a later frame.
                return;
            }
            if (Input.GetMouseButtonUp(0)) {
                if (!EventSystem.current.IsPointerOverGameObject()) {
                    Vector3 diff = Input.mousePosition - startMousePos;
                    RaycastHit hit;
                    if (diff.sqrMagnitude < Screen.width * screenScaler) {
                        if (Physics.Raycast(Eye.ScreenPointToRay(Input.mousePosition), out hit, 99.0f, layerMask)) {
                            Click(hit);
                        }
                    }
                }
                startMousePos = Vector3.zero;
            }
        }
    }

    void Click(RaycastHit hit) {
        // With SendMessage's default options, Unity logs an error if nothing on the hit object has
        // a Switch method.
        hit.collider.SendMessage("Switch");
    }
}
