/*
 * Builds a parametric awning from an Awning record. On the initial Setup, part references are
 * copied from AwningVariablesScript, each moving part's starting offset is recorded and the fabric
 * meshes are created. CalculateAll then scales, moves and tilts the parts for the current width,
 * extension, angle and height. The arms are solved after the tilt and the fabric is rebuilt from
 * world positions afterwards, so the order of steps matters. Results are written back to the
 * awning (heightFront, depth) and to shared singletons and the metal material.
 */
using UnityEngine;

public class Awnings : MonoBehaviour
{
    public AwningsArm[] LeftArms;
    public AwningsArm[] RightArms;

    public Transform CoupleArms;

    public Transform[] ScaleWithParts;
    public Transform[] MoveWithParts;
    public Transform[] CenterParts;

    public Transform[] ScaleDepthParts;
    public Transform[] MoveDepthParts;

    public Transform[] RotaryParts;
    public Transform RotaryPivot;

    public Transform[] LeftOffsets;

    public Transform LedBar;
    public float ledBarOffset;

    public GameObject[] RoofParts;

    public Variant[] Variants;

    public Renderer[] FrontLowRenderers;

    public Transform FabricRoll;
    public float fabricRollOffset;

    public Distributor HeatingsBack;
    public HeatingSwitcher[] Heatings;

    public AnimationCurve RotationCurve;

    [Space(20)]
    public Renderer[] FrontFabrics;
    public Renderer[] BackFabrics;
    public Transform[] FabricPositions;

    [Space(20)]
    public AwningVariables AwningVariablesScript;
    public LedController LedControllerScript;

    [Header("Dimensioning")]
    public Dimensioning[] Dimensions;
    public Transform[] WithDimensions;
    public Transform[] DepthDimensions;
    public Transform[] HeigthDimensions;
    public Transform[] HeigthFrontDimensions;

    private Transform thisTransform;
    /// <summary>
    /// Starting local offsets captured on the initial Setup; CalculateAll adds the new size to
    /// these, so repeated recalculations do not accumulate.
    /// </summary>
    private float[] moveWithPartsZOffsets, leftZOffsets, moveDepthPartsXOffsets;

    /// <summary>
    /// Each mesh is shared by every front or back fabric renderer, so one vertex update reshapes
    /// them all.
    /// </summary>
    private Mesh frontFabricMesh, backFabricMesh;
    private Vector2 scaledUVs;
    
    /// <summary>
    /// Its world bounds give the awning's lowest front point; it defaults to the first entry and
    /// may be replaced by SwitchVariants.
    /// </summary>
    private Renderer actualFrontLowRenderer;

    /// <summary>
    /// Hides every variant's parts, then shows the chosen one's; type must index Variants. The
    /// front low renderer changes only when a matching entry exists.
    /// </summary>
    public void SwitchVariants(int type)
    {
        for (int i = 0; i < Variants.Length; i++)
        {
            for (int j = 0; j < Variants[i].Parts.Length; j++)
            {
                Variants[i].Parts[j].SetActive(false);
            }
        }

        for (int i = 0; i < Variants[type].Parts.Length; i++)
        {
            Variants[type].Parts[i].SetActive(true);
        }

        if (FrontLowRenderers.Length > type)
        {
            actualFrontLowRenderer = FrontLowRenderers[type];
        }
    }

    /// <summary>
    /// With initialSetup true, caches references and base offsets and creates the fabric meshes,
    /// which every later CalculateAll relies on; later calls only reapply options and geometry.
    /// </summary>
    public void Setup(Awning awning, bool initialSetup)
    {
        if (initialSetup)
        {
            thisTransform = transform;

            CopyVariables();

            SetColor(awning.color);

            moveWithPartsZOffsets = new float[MoveWithParts.Length];
            for (int i = 0; i < moveWithPartsZOffsets.Length; i++)
            {
                moveWithPartsZOffsets[i] = MoveWithParts[i].localPosition.z;
            }

            leftZOffsets = new float[LeftOffsets.Length];
            for (int i = 0; i < LeftOffsets.Length; i++)
            {
                leftZOffsets[i] = LeftOffsets[i].localPosition.z;
            }

            moveDepthPartsXOffsets = new float[MoveDepthParts.Length];
            for (int i = 0; i < moveDepthPartsXOffsets.Length; i++)
            {
                moveDepthPartsXOffsets[i] = MoveDepthParts[i].localPosition.x;
            }

            frontFabricMesh = NewMesh(false);
            for (int i = 0; i < FrontFabrics.Length; i++)
            {
                FrontFabrics[i].GetComponent<MeshFilter>().mesh = frontFabricMesh;
            }

            backFabricMesh = NewMesh(true);
            for (int i = 0; i < BackFabrics.Length; i++)
            {
                BackFabrics[i].GetComponent<MeshFilter>().mesh = backFabricMesh;
            }

            if (awning.led.available)
            {
                LedControllerScript.Init(awning);
            }
        }

        if (awning.volant.available)
        {
            VolantController.Instance.Init(awning.volant);
        }

        if (awning.led.available)
        {
            LedControllerScript.SetBars(awning.led.selected);
            LedControllerScript.Switch(awning.led.isOn);
        }

        // Arms are rebuilt on every Setup so their segment length follows the current extension,
        // e.g. ext.z 3000 gives 3.0.
        for (int i = 0; i < LeftArms.Length; i++)
        {
            LeftArms[i].Setup(awning.ext.z * 0.001f);
        }

        for (int i = 0; i < RightArms.Length; i++)
        {
            RightArms[i].Setup(awning.ext.z * 0.001f);
        }

        actualFrontLowRenderer = FrontLowRenderers[0];
        
        if (awning.index == 3)
        {
            SwitchVariants(awning.type);
        }

        // A sheet volant forces variant 1 and any other volant type forces variant 0, overriding
        // the variant chosen from awning.type above.
        if (awning.volant.plus)
        {
            if (awning.volant.type == (int) AwningVolant.Types.Sheet)
            {
                SwitchVariants(1);
                VolantController.Instance.ShowPlus(0, true, awning.volant.ext > 0);
            }
            else
            {
                SwitchVariants(0);
            }
        }

        CalculateAll(awning);
    }

    public void SetColor(FenveroColor fenveroColor)
    {
        SetColor(ColorFabricController.Instance.GetColor(fenveroColor));
    }

    /// <summary>
    /// Changes the shared metal material, so every renderer using it, including the arm bars, takes
    /// the new colour.
    /// </summary>
    public void SetColor(Color newColor)
    {
        ProjectController.Instance.MetalMaterial.color = newColor;
    }

    /// <summary>
    /// Zeroing the position and rotations first means the world positions read later by the arms
    /// and fabric come from a known pose, before the final offset is applied at the end.
    /// </summary>
    public void CalculateAll(Awning awning)
    {
        thisTransform.position = Vector3.zero;

        for (int i = 0; i < RotaryParts.Length; i++)
        {
            RotaryParts[i].localEulerAngles = Vector3.zero;
        }

        // Depth is the smaller of extension and inOut, scaled by 0.001: ext.z 3500 with inOut 3000
        // gives 3.0.
        float depthInMeters = Mathf.Min(awning.ext.z, awning.inOut) * 0.001f;

        for (int i = 0; i < ScaleDepthParts.Length; i++)
        {
            ScaleDepthParts[i].localScale = new Vector3(depthInMeters, 1f, ScaleDepthParts[i].localScale.z);
        }

        for (int i = 0; i < MoveDepthParts.Length; i++)
        {
            MoveDepthParts[i].localPosition = new Vector3(depthInMeters + moveDepthPartsXOffsets[i], MoveDepthParts[i].localPosition.y, MoveDepthParts[i].localPosition.z);
        }

        for (int i = 0; i < ScaleWithParts.Length; i++)
        {
            ScaleWithParts[i].localScale = new Vector3(ScaleWithParts[i].localScale.x, 1f, awning.width.z * 0.001f);
        }

        if (FabricRoll != null)
        {
            // The roll shrinks as the awning extends: depth 3.0 with ext.y 4000 gives 1 - 0.75 *
            // 0.7 = 0.475. Its length is the width minus fabricRollOffset at each end.
            float multiplier = 1f - depthInMeters / (awning.ext.y * 0.001f) * 0.7f;
            FabricRoll.localScale = new Vector3(multiplier, multiplier, awning.width.z * 0.001f - fabricRollOffset * 2f);
        }

        if (awning.led.available)
        {
            LedControllerScript.Set(awning.width.z * 0.001f, awning.led.distance * 0.001f);
        }

        for (int i = 0; i < MoveWithParts.Length; i++)
        {
            MoveWithParts[i].localPosition = new Vector3(MoveWithParts[i].localPosition.x, MoveWithParts[i].localPosition.y, awning.width.z * 0.001f + moveWithPartsZOffsets[i]);
        }

        for (int i = 0; i < LeftOffsets.Length; i++)
        {
            // These are scaled rather than moved: the width minus twice their starting z keeps
            // them inset by that z on both sides.
            LeftOffsets[i].localScale = new Vector3(LeftOffsets[i].localScale.x, 1f, awning.width.z * 0.001f - leftZOffsets[i] * 2f);
        }

        if (CenterParts != null && CenterParts.Length > 0)
        {
            // Consoles spread evenly over the width: width 5000 with consoleMinDist 2000 gives 2
            // consoles spaced 5000 / 3 → 1.667, at z 1.667 and 3.333; any extra CenterParts are
            // hidden.
            int numberOfConsoles = Mathf.FloorToInt(awning.width.z / awning.consoleMinDist);

            float spacing = ((float)awning.width.z / (numberOfConsoles + 1)) * 0.001f;

            for (int i = 0; i < CenterParts.Length; i++)
            {
                if (i < numberOfConsoles)
                {
                    CenterParts[i].transform.localPosition = new Vector3(CenterParts[i].transform.localPosition.x, CenterParts[i].transform.localPosition.y, spacing * (i + 1));
                    CenterParts[i].gameObject.SetActive(true);
                }
                else
                {
                    CenterParts[i].gameObject.SetActive(false);
                }
            }
        }

        // Back heaters are spaced the same way, width / (count + 1), and are shown only when a
        // heating type is set.
        int numberOfHeatingsBack = awning.heating.backCounts[0].vector.z;
        HeatingsBack.Set(numberOfHeatingsBack, awning.width.z / (numberOfHeatingsBack + 1), 0);
        HeatingsBack.Show(awning.heating.type > 0);

        for (int i = 0; i < Heatings.Length; i++)
        {
            Heatings[i].Set(awning.heating.type);
        }

        float customAngle = 0f;

        // For indices 0, 1, 3 and 5 the tilt follows RotationCurve: depth 3.0 and angle 15
        // evaluate the curve at 0.2 and scale the result by 15. Other indices use the angle as is.
        if (awning.index == 0 || awning.index == 1 || awning.index == 3 || awning.index == 5)
        {
            customAngle = RotationCurve.Evaluate(depthInMeters / awning.angle.z) * awning.angle.z;
        }
        else
        {
            customAngle = awning.angle.z;
        }

        for (int i = 0; i < RotaryParts.Length; i++)
        {
            RotaryParts[i].localEulerAngles = Vector3.forward * -customAngle;
        }

        // A second arm pair is used only when twoArms is positive and the width exceeds it; 0
        // turns the feature off.
        bool twoArms = awning.width.z > awning.twoArms && awning.twoArms > 0;
        CoupleArms.gameObject.SetActive(twoArms);

        // Right arms and the coupled pair return to z 0 before solving, so each solve starts from
        // the same place and an earlier split is undone.
        for (int i = 0; i < RightArms.Length; i++)
        {
            Transform current = RightArms[i].transform;
            current.localPosition = new Vector3(current.localPosition.x, current.localPosition.y, 0f);
        }

        CoupleArms.localPosition = new Vector3(CoupleArms.localPosition.x, CoupleArms.localPosition.y, 0f);

        for (int i = 0; i < LeftArms.Length; i++)
        {
            LeftArms[i].Calculate();
        }

        for (int i = 0; i < RightArms.Length; i++)
        {
            RightArms[i].Calculate();

            // With two arms, each right arm is solved first and then moved to minus half the
            // width, while the coupled pair goes to plus half.
            if (twoArms)
            {
                Transform current = RightArms[i].transform;
                current.localPosition = new Vector3(current.localPosition.x, current.localPosition.y, -awning.width.z * 0.0005f);
            }
        }

        if (twoArms)
        {
            CoupleArms.localPosition = new Vector3(CoupleArms.localPosition.x, CoupleArms.localPosition.y, awning.width.z * 0.0005f);
        }

        if (awning.volant != null)
        {
           VolantController.Instance.SetVertical(customAngle);
        }

        // Must follow the tilt and the arm solve, since it reads the world positions of
        // FabricPositions.
        CalculateFabrics();

        VolantController.Instance.SetTiling();

        float xOffset = 0f;

        if (awning.index == 3)
        {
            if (awning.type == 2)
            {
                xOffset = -0.127f;
            }
        }

        // Lifts the awning by its height and shifts it by half the width so it is centred on z 0;
        // e.g. width 5000 gives z -2.5.
        thisTransform.localPosition = new Vector3(xOffset, awning.height.z * 0.001f, awning.width.z * -0.0005f);

        if (awning.index != 0 && awning.index != 4)
        {
            HeatingsBack.AddOnObjects[0].transform.position = new Vector3(xOffset, 2.1f, awning.width.z * -0.0005f);
        }

        // Bounds are in world space and are read after the final placement, so heightFront is the
        // absolute height of the lowest front point.
        Bounds lowBounds = actualFrontLowRenderer.bounds;

        awning.heightFront = lowBounds.min.y;
        // Horizontal reach of the extension: ext.z 3000 at angle 15 gives 3.0 * sin 75° ≈ 2.898.
        awning.depth = awning.ext.z * 0.001f * Mathf.Sin((90 - awning.angle.z) * Mathf.Deg2Rad);

        if (awning.heightFront < 0.01f) 
        {
            ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.HeightUKW);
            ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.RoofPitch);
        }

        QualityManager.Instance.RefreshReflection();

        for (int i = 0; i < Dimensions.Length; i++)
        {
            // Depth and heightFront are multiplied by 1000 and truncated, e.g. depth 2.898 becomes
            // 2898.
            Dimensions[i].Set(awning.width.z, (int)(awning.depth * 1000f), awning.height.z, (int)(awning.heightFront * 1000f), ProjectController.Instance.showDimensions);

            if (ProjectController.Instance.showDimensions)
            {
                // Markers are placed in awning space; yOffset cancels the awning's height so they
                // sit at the level the awning was raised from.
                float yOffset = awning.height.z * -0.001f;

                for (int j = 0; j < WithDimensions.Length; j++)
                {
                    WithDimensions[j].localPosition = new Vector3(WithDimensions[j].localPosition.x, yOffset, awning.width.z * 0.001f);
                }

                for (int j = 0; j < DepthDimensions.Length; j++)
                {
                    DepthDimensions[j].localPosition = new Vector3(lowBounds.max.x, yOffset, DepthDimensions[j].localPosition.z);
                }

                for (int j = 0; j < HeigthDimensions.Length; j++)
                {
                    HeigthDimensions[j].localPosition = new Vector3(0f, 0f, HeigthDimensions[j].localPosition.z);
                }

                for (int j = 0; j < HeigthFrontDimensions.Length; j++)
                {
                    HeigthFrontDimensions[j].localPosition = new Vector3(lowBounds.max.x, yOffset + awning.heightFront, HeigthFrontDimensions[j].localPosition.z);
                }
            }
        }
    }

    /// <summary>
    /// Copies the world positions into both shared meshes, then caches the edge lengths from corner
    /// 0 to 1 and from 0 to 3 for tiling. FabricPositions needs four entries in the quad's vertex
    /// order.
    /// </summary>
    private void CalculateFabrics()
    {
        Vector3[] positions = new Vector3[FabricPositions.Length];

        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = FabricPositions[i].position;
        }

        frontFabricMesh.vertices = positions;
        frontFabricMesh.RecalculateBounds();
        frontFabricMesh.RecalculateNormals();

        backFabricMesh.vertices = positions;
        backFabricMesh.RecalculateBounds();
        backFabricMesh.RecalculateNormals();

        scaledUVs = new Vector2(Vector3.Distance(positions[0], positions[1]), Vector3.Distance(positions[0], positions[3]));

        SetTiling();
    }

    public void SetTiling()
    {
        // Texture repeats scale with fabric size: edges of 4.0 by 3.0 with tiling 50 give 4 / 50 *
        // 100 = 8 by 6. Only the front fabrics' shared materials change.
        Vector2 finalUVs = scaledUVs / ProjectController.Instance.actualProject.awning.tiling * 100f;

        for (int i = 0; i < FrontFabrics.Length; i++)
        {
            FrontFabrics[i].sharedMaterial.SetTextureScale("_MainTex", finalUVs);
        }
    }

    /// <summary>
    /// Overwrites the last four RotaryParts slots with the arm transforms. Arrays are shared by
    /// reference, so this also writes into AwningVariablesScript's array; it needs at least four
    /// slots and two arms per side.
    /// </summary>
    private void CopyVariables()
    {
        ScaleWithParts = AwningVariablesScript.ScaleWithParts;
        MoveWithParts = AwningVariablesScript.MoveWithParts;
        ScaleDepthParts = AwningVariablesScript.ScaleDepthParts;
        MoveDepthParts = AwningVariablesScript.MoveDepthParts;
        RotaryParts = AwningVariablesScript.RotaryParts;
        RotaryPivot = AwningVariablesScript.RotaryPivot;
        CenterParts = AwningVariablesScript.CenterParts;

        RotaryParts[RotaryParts.Length - 4] = LeftArms[0].transform;
        RotaryParts[RotaryParts.Length - 3] = LeftArms[1].transform;
        RotaryParts[RotaryParts.Length - 2] = RightArms[0].transform;
        RotaryParts[RotaryParts.Length - 1] = RightArms[1].transform;

        LeftOffsets = AwningVariablesScript.LeftOffsets;

        for (int i = 0; i < LeftArms.Length; i++)
        {
            LeftArms[i].WallHandle = AwningVariablesScript.WallHandleLeft;
            LeftArms[i].FrontHandle = AwningVariablesScript.FrontHandleLeft;
        }

        for (int i = 0; i < RightArms.Length; i++)
        {
            RightArms[i].WallHandle = AwningVariablesScript.WallHandleRight;
            RightArms[i].FrontHandle = AwningVariablesScript.FrontHandleRight;
        }

        FabricPositions = AwningVariablesScript.FabricPositions;

        LedControllerScript.LedBars = AwningVariablesScript.LedBars;
        LedControllerScript.LedParent = AwningVariablesScript.LedParent;
        LedBar = AwningVariablesScript.LedBar;
        ledBarOffset = AwningVariablesScript.ledBarOffset;

        RoofParts = AwningVariablesScript.RoofParts;
        Variants = AwningVariablesScript.Variants;
        FrontLowRenderers = AwningVariablesScript.FrontLowRenderers;

        VolantController.Instance.VolantStandard = AwningVariablesScript.VolantStandard;
        VolantController.Instance.PlusSetters = AwningVariablesScript.VolantPlusSetters;
        VolantController.Instance.StandardRenderer = AwningVariablesScript.StandardRenderer;

        FabricRoll = AwningVariablesScript.FabricRoll;
        fabricRollOffset = AwningVariablesScript.fabricRollOffset;

        HeatingsBack = AwningVariablesScript.HeatingsBack;
        Heatings = AwningVariablesScript.Heatings;
    }

    /// <summary>
    /// Creates a unit quad with four vertices and corner UVs; CalculateFabrics later replaces its
    /// vertices. The back mesh uses the opposite winding, so its faces point the other way.
    /// </summary>
    private Mesh NewMesh(bool back)
    {
        Mesh newMesh = new Mesh();

        Vector3[] newVertices = new Vector3[]
        {
            new Vector3(0f, 0f, 0f),
            new Vector3(0f, 0f, 1f),
            new Vector3(1f, 0f, 1f),
            new Vector3(1f, 0f, 0f)
        };
        newMesh.vertices = newVertices;

        Vector2[] uv = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(1f, 0f),
            new Vector2(1f, 1f),
            new Vector2(0f, 1f)
        };
        newMesh.uv = uv;

        if (back) 
        {
            newMesh.triangles = new int[]
            {
                0, 2, 1,
                2, 0, 3
            };
        }
        else
        {
            newMesh.triangles = new int[]
            {
                0, 1, 2,
                2, 3, 0
            };
        }

        return newMesh;
    }
}
