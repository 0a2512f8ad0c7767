/*
 * Moves, rotates and scales an object with the mouse while isActive is set, and rebuilds its
 * transform every frame from the montagePosition, angleCorrection and scale fields. A left drag
 * applies the current tool and a right drag applies rotation corrections. Holding Shift turns a
 * left drag into shiftX and a right drag into rotationCorrectYZ. Mouse motion is measured as a
 * fraction of the screen size and scaled by imageWidth or imageHeight.
 */
using UnityEngine;

public class PictureThis : MonoBehaviour {
	public enum Tool { shiftYZ, shiftX, rotationCorrectX, rotationCorrectYZ };
	public Tool selectedTool;
	/// <summary>
	/// The tool applied during dragging; selectedTool is copied in only on a left press without
	/// Shift or when the right button or Shift is released.
	/// </summary>
	private Tool activeTool = Tool.shiftYZ;
	public float rotationY = 270;
	public float scale = 1;
	public Vector3 montagePosition = new Vector3(0, 0, 0);
	public Vector3 offsetVector = Vector3.zero;
	public bool offsetSideUp = true;

	private bool dragged;
	private bool rightDragged;
	private bool shiftDown;

	public bool isActive;
	public float lastX;
	public float lastY;
	public float imageWidth;
	public float imageHeight;
	public bool rotated;
	public float basicRotation;
	public float offsetX;
	public bool disabled;
	public bool offsetDepth;
	public bool isDraggable;
	public bool wasDraggable;

	public Vector3 angleCorrection;

	public float scaleCorrection;
	public float scaleAdd;

	private Vector3 originalPosition;
	public float previousSunRotation;
	private Transform thisTransform;

	private void Awake() {
		thisTransform = transform;
		originalPosition = thisTransform.position;
	}

	private void Update() {
		if (!isActive) {
			return;
		}

		// DRAGGING
		if (isActive && !disabled && isDraggable) {
			// A left press starts a drag and records the start point as screen fractions; if Shift
			// is already held, the tool stays shiftX.
			if (Input.GetMouseButtonDown(0)) {
				dragged = true;
				lastX = Input.mousePosition.x / Screen.width;
				lastY = Input.mousePosition.y / Screen.height;

				if (!shiftDown) {
					activeTool = selectedTool;
				}
			}
			if (Input.GetMouseButtonUp(0)) {
				dragged = false;
			}

			// A right press is ignored while a left drag is in progress.
			if (Input.GetMouseButtonDown(1) && !dragged) {
				rightDragged = true;
				lastX = Input.mousePosition.x / Screen.width;
				lastY = Input.mousePosition.y / Screen.height;

				if (shiftDown) {
					activeTool = Tool.rotationCorrectYZ;
				} else {
					activeTool = Tool.rotationCorrectX;
				}
			}
			if (Input.GetMouseButtonUp(1)) {
				rightDragged = false;

				if (shiftDown) {
					activeTool = Tool.shiftX;
				} else {
					activeTool = selectedTool;
				}
			}

			// Shift works as a modifier both before and during a drag, and releasing it returns to
			// the tool that matches the right button's state.
			if ((Input.GetKeyDown(KeyCode.LeftShift)) || (Input.GetKeyDown(KeyCode.RightShift))) {
				shiftDown = true;

				if (rightDragged) {
					activeTool = Tool.rotationCorrectYZ;
				} else {
					activeTool = Tool.shiftX;
				}
			}
			if ((Input.GetKeyUp(KeyCode.LeftShift)) || (Input.GetKeyUp(KeyCode.RightShift))) {
				shiftDown = false;

				if (rightDragged) {
					activeTool = Tool.rotationCorrectX;
				} else {
					activeTool = selectedTool;
				}
			}

			if (dragged) {
				if (activeTool == Tool.shiftYZ) {
					// rotationY decides which axis horizontal motion drives: at 270 (270 % 180 =
					// 90) it moves X, and at 180 it moves Z. With imageWidth 10, moving right by a
					// tenth of the screen lowers that coordinate by 1; moving up a tenth with
					// imageHeight 10 raises Y by 0.5.
					if ((rotationY % 180) != 0) {
						montagePosition -= new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth, (lastY - Input.mousePosition.y / Screen.height) * imageHeight * 0.5f, 0);
					} else {
						montagePosition -= new Vector3(0, (lastY - Input.mousePosition.y / Screen.height) * imageHeight * 0.5f, -(lastX - Input.mousePosition.x / Screen.width) * imageWidth);
					}
				}
				if (activeTool == Tool.shiftX) {
					if ((rotationY % 180) != 0) {
						// Horizontal and vertical motion are summed and doubled onto a single
						// axis, Z or X depending on rotationY.
						montagePosition -= new Vector3(0, 0, (-(lastX - Input.mousePosition.x / Screen.width) * imageWidth - (lastY - Input.mousePosition.y / Screen.height) * imageHeight) / 0.5f);
					} else {
						montagePosition -= new Vector3((-(lastX - Input.mousePosition.x / Screen.width) * imageWidth - (lastY - Input.mousePosition.y / Screen.height) * imageHeight) / 0.5f, 0, 0);
					}
				}

				if (activeTool == Tool.rotationCorrectX) {
					angleCorrection += new Vector3(0, (lastX - Input.mousePosition.x / Screen.width) * imageWidth, 0);
				}

				if (activeTool == Tool.rotationCorrectYZ) {
					angleCorrection += new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth * 2f, 0, -(lastY - Input.mousePosition.y / Screen.height) * imageHeight * 2f);
				}

				// The start point moves to the current mouse position every frame, so each frame
				// adds only the motion since the previous one.
				lastX = Input.mousePosition.x / Screen.width;
				lastY = Input.mousePosition.y / Screen.height;

			} else if (rightDragged) {
				if (activeTool == Tool.rotationCorrectYZ) {
					angleCorrection += new Vector3(-(lastX - Input.mousePosition.x / Screen.width) * imageWidth * 2f, 0, -(lastY - Input.mousePosition.y / Screen.height) * imageHeight * 2f);
				}
				if (activeTool == Tool.rotationCorrectX) {
					angleCorrection += new Vector3(0, (lastX - Input.mousePosition.x / Screen.width) * imageWidth, 0);
				}

				lastX = Input.mousePosition.x / Screen.width;
				lastY = Input.mousePosition.y / Screen.height;
			}

			// Position Y and Z are multiplied by the clamped scale while X is not, and scale is
			// kept between 0.05 and 100.
			thisTransform.rotation = Quaternion.Euler(new Vector3(0, (rotationY + basicRotation), 0) + angleCorrection);
			thisTransform.localScale = Vector3.one * Mathf.Clamp(scale + scaleCorrection + scaleAdd, 0.05f, 100);
			thisTransform.localPosition = new Vector3((montagePosition + offsetVector).x, (montagePosition + offsetVector).y * thisTransform.localScale.x, (montagePosition + offsetVector).z * thisTransform.localScale.x);
		}

		// Correction
		if (disabled) {
			disabled = false;
		}
		// Active objects that are not draggable still have their transform rebuilt from the fields
		// every frame.
		if (isActive && !isDraggable) {
			thisTransform.rotation = Quaternion.Euler(new Vector3(0, (rotationY + basicRotation), 0) + angleCorrection);
			thisTransform.localScale = Vector3.one * Mathf.Clamp(scale + scaleCorrection + scaleAdd, 0.05f, 100);
			thisTransform.localPosition = new Vector3((montagePosition + offsetVector).x, (montagePosition + offsetVector).y * thisTransform.localScale.x, (montagePosition + offsetVector).z * thisTransform.localScale.x);
		}
	}

	/// <summary>
	/// Puts the transform back to its Awake position with only basicRotation. The fields stay as
	/// they are, so the next active Update reapplies them unless ResetChanges cleared them.
	/// </summary>
	public void Reset() {
		thisTransform.position = originalPosition;
		thisTransform.rotation = Quaternion.Euler(0, basicRotation, 0);
		thisTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// scaleAdd and offsetVector are not cleared here.
	/// </summary>
	public void ResetChanges() {
		montagePosition = Vector3.zero;
		angleCorrection = Vector3.zero;
		scaleCorrection = 0;
		Reset();  
	}
}
