/*
 * Fits a building model beside the awning, with width along local Z and depth along local X. Set
 * is the single entry point: it toggles the object and positions it, then scales the floor pieces
 * and wall scalers and lays out the openings. With myHome it fills the width with fixed-width door
 * or window frames through SetParts; otherwise it stretches the two outer walls and hides every
 * opening. ShowBuilding only hides or shows the Building child and does not undo any layout.
 */
using UnityEngine;

public class BuildingSystem : MonoBehaviour {

    // BUILDING
    public Transform Building;
    public Transform GroundPlus;
    public Transform GroundMinus;
    public Transform[] Scalers;
    public Transform[] OffsetScalers;
    public Transform[] OuterWalls;
    public Transform[] Slidedoors;
    public Transform[] WindowDoors;
    public bool hasWindows;

    /// <summary>
    /// Depth already covered by the unscaled model; scalers only stretch by the amount beyond it.
    /// </summary>
    readonly float standardDepth = 3.0f;
    readonly float frameWidth = 1.5f;
    readonly float frontDepth = 0.2f;

    public void Set(bool active, float width = 3.0f, float depth = 3.0f, float ext = 3.0f, float leftPosition = 0.0f, bool myHome = false, int type = 1) {
        gameObject.SetActive(active);
        if (active) {
            // Shifts the whole building along Z by leftPosition before any child is laid out.
            transform.localPosition = Vector3.forward * leftPosition;
            Building.localPosition = Vector3.right * -depth;

            for (int i = 0; i < OffsetScalers.Length; i++) {
                OffsetScalers[i].localPosition = new Vector3(-frontDepth, OffsetScalers[i].localPosition.y, OffsetScalers[i].localPosition.z);
                // Offset scalers sit frontDepth (0.2) forward, so their X scale grows by the same
                // amount to keep their back edge aligned with the plain scalers.
                OffsetScalers[i].localScale = new Vector3(-standardDepth + depth + frontDepth, OffsetScalers[i].localScale.y, width);
            }
            for (int i = 0; i < Scalers.Length; i++) {
                // With the default depth of 3 this X scale is 0. With depth 4.5 it is 1.5.
                Scalers[i].localScale = new Vector3(-standardDepth + depth, Scalers[i].localScale.y, width);
            }

            GroundPlus.localScale = new Vector3(ext + 1, GroundPlus.localScale.y, width);
            // Fixed negative X scale mirrors this ground piece to the other side, independent of
            // depth.
            GroundMinus.localScale = new Vector3(-standardDepth, GroundMinus.localScale.y, width);

            if (hasWindows) {
                if (myHome) {
                    // Frame count and leftover split. For width 5: floor(5/1.5)=3 frames,
                    // outerWidth (5-4.5)*0.5=0.25 on each side.
                    int partCount = Mathf.FloorToInt(width / frameWidth);
                    float outerWidth = (width - partCount * frameWidth) * 0.5f;
                    if (type == 0) {
                        // Type 0 lays out window doors and hides slide doors. Any other type does
                        // the reverse.
                        SetParts(outerWidth, partCount, WindowDoors, Slidedoors);
                    }
                    else {
                        SetParts(outerWidth, partCount, Slidedoors, WindowDoors);
                    }
                    // Requires at least two outer walls. The second is placed at the far edge, z =
                    // width.
                    OuterWalls[1].localPosition = Vector3.forward * width;
                }
                else {
                    // Without myHome, both outer walls take half the width each and cover the
                    // whole span.
                    OuterWalls[0].localScale = new Vector3(OuterWalls[0].localScale.x, OuterWalls[0].localScale.y, width * 0.5f);
                    OuterWalls[1].localScale = new Vector3(OuterWalls[1].localScale.x, OuterWalls[1].localScale.y, width * 0.5f);
                    OuterWalls[1].localPosition = new Vector3(OuterWalls[1].localPosition.x, OuterWalls[1].localPosition.y, width);
                    for (int i = 0; i < WindowDoors.Length; i++) {
                        WindowDoors[i].gameObject.SetActive(false);
                    }
                    for (int i = 0; i < Slidedoors.Length; i++) {
                        Slidedoors[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void ShowBuilding(bool isOn) {
        Building.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Scales every outer wall to outerWidth, then shows the first count active frames at
    /// outerWidth + 1.5·i. With the example above, frames sit at 0.25, 1.75 and 3.25. Extra active
    /// frames and all inactive ones are hidden. A count larger than the array simply fills it.
    /// </summary>
    void SetParts(float outerWidth, int count, Transform[] activeTransforms, Transform[] inactiveTransforms) {
        for (int i = 0; i < OuterWalls.Length; i++) {
            OuterWalls[i].gameObject.SetActive(true);
            OuterWalls[i].localScale = new Vector3(OuterWalls[i].localScale.x, OuterWalls[i].localScale.y, outerWidth);
        }
        for (int i = 0; i < activeTransforms.Length; i++) {
            if (i < count) {
                activeTransforms[i].gameObject.SetActive(true);
                activeTransforms[i].localPosition = Vector3.forward * (outerWidth + frameWidth * i);
            }
            else {
                activeTransforms[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < inactiveTransforms.Length; i++) {
            inactiveTransforms[i].gameObject.SetActive(false);
        }
    }
}
