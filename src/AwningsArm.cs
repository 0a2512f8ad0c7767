/*
 * Solves a two-segment folding arm between a wall handle and a front handle. Setup creates both
 * bars and fixes the segment length; Calculate then places the elbow connectors and stretches the
 * bars to the handles.
 */
using UnityEngine;

public class AwningsArm : MonoBehaviour
{
    public bool isRight;

    public Transform WallHandle;
    public Transform WallConnector;
    public Transform WallConnectorHandle;

    private Transform armBack;
    public Transform CenterConnectorBack;
    public Transform CenterConnectorBackHandle;
    private Vector3 center;
    public Transform CenterConnectorFront;
    public Transform CenterConnectorFrontHandle;
    private Transform armFront;

    public Transform FrontConnector;
    public Transform FrontConnectorHandle;
    public Transform FrontHandle;

    [Space(20)]
    public Transform ArmBarPrefab;

    private float c;

    public void Setup(float maxDepth)
    {
        // Earlier bars are destroyed immediately, so repeated Setup calls leave only one pair.
        if (armBack != null)
        {
            DestroyImmediate(armBack.gameObject);
            armBack = null;
        }
        if (armFront != null)
        {
            DestroyImmediate(armFront.gameObject);
            armFront = null;
        }

        // Each segment is 0.51 of the maximum extension, just over half, so the elbow can still
        // form with the handles that far apart.
        c = maxDepth * 0.51f;

        armBack = Instantiate(ArmBarPrefab, transform);
        armBack.GetComponentInChildren<Renderer>().sharedMaterial = ProjectController.Instance.MetalMaterial;
        armFront = Instantiate(ArmBarPrefab, transform);
        armFront.GetComponentInChildren<Renderer>().sharedMaterial = ProjectController.Instance.MetalMaterial;

        foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            renderer.sharedMaterial = ProjectController.Instance.MetalMaterial;
        }
    }

    public void Calculate()
    {
        // Uses half the handle gap in the X-Y plane: with c 1.53 and distance 1.0, small = √(1.53²
        // − 1.0²) ≈ 1.158 and bigAngle = asin(1.158 / 1.53) ≈ 49°.
        float distance = Vector2.Distance(new Vector2(FrontHandle.position.x, FrontHandle.position.y), new Vector2(WallHandle.position.x, WallHandle.position.y)) * 0.5f;
        float small = Mathf.Sqrt((c * c) - (distance * distance));
        float bigAngle = Mathf.Rad2Deg * Mathf.Asin(small / c);
        float smallAngle = 90 - bigAngle;

        // Right arms negate the offset and the angles so they fold the other way along z.
        if (isRight)
        {
            small *= -1;
            smallAngle *= -1;
            bigAngle *= -1;
        }

        // The elbow sits at the handles' midpoint, pushed along z by small and dropped by a tenth
        // of distance.
        center = Vector3.Lerp(WallHandle.position, FrontHandle.position, 0.5f) + Vector3.forward * small;
        center -= Vector3.up * distance * 0.1f;

        CenterConnectorBack.position = center;
        CenterConnectorBack.localEulerAngles = Vector3.up * -bigAngle;
        CenterConnectorFront.position = center;
        CenterConnectorFront.localEulerAngles = Vector3.up * bigAngle;

        // Each bar is scaled along z by its gap to the handle and aimed with LookAt, then its roll
        // is cleared.
        armBack.position = CenterConnectorBackHandle.position;
        armBack.localScale = new Vector3(1f, 1f, Vector3.Distance(CenterConnectorBackHandle.position, WallHandle.position));
        armBack.LookAt(WallHandle);
        armBack.localEulerAngles = new Vector3(armBack.localEulerAngles.x, armBack.localEulerAngles.y, 0);

        armFront.position = CenterConnectorFrontHandle.position;
        armFront.localScale = new Vector3(1f, 1f, Vector3.Distance(CenterConnectorFrontHandle.position, FrontHandle.position));
        armFront.LookAt(FrontHandle);
        armFront.localEulerAngles = new Vector3(armFront.localEulerAngles.x, armFront.localEulerAngles.y, 0);
    }
}
