/*
 * Lays out one under-roof side or front panel. SetSide or SetFront shows the matching transform
 * and resizes the PartScaler parts through SetParts. It then works out how many segments fit the
 * width from per-type minimum and maximum segment widths, and writes the allowed range into the
 * caller's count vector. Sizes are in millimetres and become scene units through the factor 0.001.
 * The side path also rebuilds both glass meshes from the GlassPositions markers and scales each
 * divider centre to the sloped height. Parts and meshes are prepared once, on first use.
 */
using UnityEngine;

public class ClassicSetter : MonoBehaviour
{
    /// <summary>
    /// Segment width limits in millimetres, indexed by type - 1, so only types 1 to 3 are valid
    /// here.
    /// </summary>
    private readonly int[] minWidths     = new int[3] { 700, 700, 700 };
    private readonly int[] maxSideWidths = new int[3] {1000, 2500, 1000 };
    private readonly int[] maxFrontWidths = new int[3] {1000, 1000, 1000 };
	/// <summary>
	/// Upper bar height per type, indexed directly by type 0 to 3; the bar is scaled by the
	/// negative value, so it extends below its zero position.
	/// </summary>
	private readonly float[] upperBarScales = new float[4] { 0f, 0.035f, 0.035f, 0.06f };

    public Transform Front;
    public Transform Side;

    public PartScaler[] Parts;
    public PartScaler LowerPart;

    public GameObject ClassicLowerBar;
    public GameObject LiteLowerBar;
    public GameObject LiteUpperBar;

    public Distributor FrontDividers;
    public Distributor ClassicDividers;
    public Distributor LiteDividers;
    private bool partsInitialized;

    public MeshFilter SideFrontGlass;
    public MeshFilter SideBackGlass;
    private bool meshesInitialized;
    public Transform[] GlassPositions;
    private Mesh frontMesh;
    private Mesh backMesh;
    private Distributor sideDividers;


    /// <summary>
    /// Type 0 hides the side. Types 1 and 2 use the lite dividers with the classic or lite lower
    /// bar, and type 3 uses the classic dividers. The lower part gets 0 for type 1 and heightFront
    /// otherwise, and only type 1 raises the divider base by heightFront.
    /// </summary>
    public void SetSide(UbeClassic classic, int cat, int width, int height, int heightFront, int frontGutterOffset, Vector3 startPosition, int type)
    {
        // All divider sets are hidden first, so that only the set chosen by type is shown again.
        Front.gameObject.SetActive(false);
        ClassicDividers.Show(false);
        LiteDividers.Show(false);

        Side.localPosition = startPosition;
        int dividerHeightFrontOffset = 0;
        if (LiteUpperBar != null)
        {
            // The bar's y is reset before rescaling, so its height depends only on
            // upperBarScales[type].
            var transform = LiteUpperBar.transform;
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            transform.localScale = new Vector3(transform.localScale.x, -upperBarScales[type], transform.localScale.z);
        }

        switch (type)
        {
            case 0:
                Side.gameObject.SetActive(false);
                if(LiteUpperBar != null)
                {
                    LiteUpperBar.SetActive(false);
                }
                break;

            case 1:
                Side.gameObject.SetActive(true);

                ClassicLowerBar.SetActive(true);
                LiteLowerBar.SetActive(false);
                if (LiteUpperBar != null)
                {
                    LiteUpperBar.SetActive(cat == 0);
                }

                sideDividers = LiteDividers;
                dividerHeightFrontOffset = heightFront;
                SetParts(width, height, heightFront + frontGutterOffset, 0);
                CalculateSideGlass();
                break;

            case 2:
                Side.gameObject.SetActive(true);

                ClassicLowerBar.SetActive(false);
                LiteLowerBar.SetActive(true);
                if (LiteUpperBar != null)
                {
                    LiteUpperBar.SetActive(cat == 0);
                }

                sideDividers = LiteDividers;
                SetParts(width, height, heightFront + frontGutterOffset, heightFront);
                CalculateSideGlass();
                break;

            case 3:
                Side.gameObject.SetActive(true);

                ClassicLowerBar.SetActive(true);
                LiteLowerBar.SetActive(false);
                if (LiteUpperBar != null)
                {
                    LiteUpperBar.SetActive(true);
                }

                sideDividers = ClassicDividers;
                SetParts(width, height, heightFront + frontGutterOffset, heightFront);
                CalculateSideGlass();
                break;
        }

        if (type > 0)
        {
            sideDividers.Show(true);
            int count = classic.count.vector.z;
            // Ceiling division gives the fewest segments that stay within the max width and the
            // most that stay at least 700 wide; width 3000 with type 3 gives (2999 / 1000) + 1 = 3
            // and (2999 / 700) + 1 = 5.
            classic.count.vector.x = (width - 1) / maxSideWidths[type - 1] + 1;
            classic.count.vector.y = (width - 1) / minWidths[type - 1] + 1;

            // The stored count is clamped into that range and written back, so a width change can
            // override the earlier choice.
            count = Mathf.Clamp(count, classic.count.vector.x, classic.count.vector.y);
            classic.count.vector.z = count;
            int seg = width / count;
            // h is the part of height above heightFront plus the gutter offset; divider heights
            // are interpolated across it.
            int h = height - heightFront - frontGutterOffset;
            if (type == 3)
            {
                // Type 3 scales count + 1 centres. With count 4, h 200 and gutter 100, the y
                // scales run 0.3, 0.25, 0.2, 0.15, 0.1.
                sideDividers.Set(count, seg, 0);
                for (int i = 0; i < count + 1; i++)
                {
                    float y = frontGutterOffset + dividerHeightFrontOffset + (((float)h * (count - i)) / count);
                    sideDividers.Centers[i].localScale = new Vector3(sideDividers.Centers[i].localScale.x, y * 0.001f, sideDividers.Centers[i].localScale.z);
                }
            }
            else
            {
                // Here the factor is (count - i - 1), so the last centre sits at the base of
                // frontGutterOffset plus dividerHeightFrontOffset.
                sideDividers.Set(count - 1, seg, 0);
                for (int i = 0; i < count; i++)
                {
                    float y = frontGutterOffset + dividerHeightFrontOffset + (((float)h * (count - i - 1)) / count);
                    sideDividers.Centers[i].localScale = new Vector3(sideDividers.Centers[i].localScale.x, y * 0.001f, sideDividers.Centers[i].localScale.z);
                }
            }
        }
    }

    /// <summary>
    /// Height -1 makes SetParts leave Height parts unchanged; the clamped count sizes the front
    /// dividers but is not stored back into count.vector.z.
    /// </summary>
    public void SetFront(UbeClassic classic, int type, int width, int heightFront, Vector3 startPosition)
    {
        Front.gameObject.SetActive(true);
        Side.gameObject.SetActive(false);

        Front.localPosition = startPosition;
        SetParts(width, -1, heightFront, 0);

        int count = classic.count.vector.z;

        classic.count.vector.x = (width - 1) / maxFrontWidths[type - 1] + 1;
        classic.count.vector.y = (width - 1) / minWidths[type - 1] + 1;

        count = Mathf.Clamp(count, classic.count.vector.x, classic.count.vector.y);
        int seg = width / count;

        FrontDividers.Set(count - 1, seg, 0);
    }

    private void InitParts()
    {
        partsInitialized = true;
        for(int i = 0; i < Parts.Length; i++)
        {
            Parts[i].Offsets();
        }
        LowerPart.Offsets();
    }

    /// <summary>
    /// Each part gets the dimension that matches its direction, and LowerPart always gets
    /// lowerHeight.
    /// </summary>
    private void SetParts(int width, int height, int heightFront, int lowerHeight)
    {
        if(partsInitialized == false)
        {
            InitParts();
        }
        for(int i = 0; i < Parts.Length; i++)
        {
            switch (Parts[i].direction)
            {
                case ProjectController.Directions.Width:
                    Parts[i].Set(width);
                    break;
                case ProjectController.Directions.Height:
                    if(height >= 0)
                    {
                        Parts[i].Set(height);
                    }
                    break;
                case ProjectController.Directions.HeightFront:
                    Parts[i].Set(heightFront);
                    break;
            }
        }
        LowerPart.Set(lowerHeight);
    }

    /// <summary>
    /// Runs after SetParts in SetSide and copies the marker positions into both meshes; the quad's
    /// triangles use indices 0 to 3, so four markers are needed.
    /// </summary>
    private void CalculateSideGlass()
    {
        if(meshesInitialized == false)
        {
            InitMeshes();
        }
        Vector3[] positions = new Vector3[GlassPositions.Length];
        for(int i = 0; i < positions.Length; i++)
        {
            positions[i] = GlassPositions[i].localPosition;
        }

        frontMesh.vertices = positions;
        frontMesh.RecalculateBounds();
        frontMesh.RecalculateNormals();

        backMesh.vertices = positions;
        backMesh.RecalculateBounds();
        backMesh.RecalculateNormals();
    }

    private void InitMeshes()
    {
        meshesInitialized = true;
        frontMesh = NewMesh(false);
        SideFrontGlass.mesh = frontMesh;
        backMesh = NewMesh(true);
        SideBackGlass.mesh = backMesh;
    }

    /// <summary>
    /// Builds a unit quad in the XZ plane whose vertices CalculateSideGlass replaces; the back mesh
    /// reverses the winding so the pane faces the other way.
    /// </summary>
    private Mesh NewMesh(bool back)
    {
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[4]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 1),
            new Vector3(1, 0, 1),
            new Vector3(1, 0, 0)
        };
        mesh.vertices = vertices;

        Vector2[] uv = new Vector2[4]
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
        };
        mesh.uv = uv;

        if (back)
        {
            mesh.triangles = new int[6] { 0, 2, 1, 2, 0, 3 };
        }
        else
        {
            mesh.triangles = new int[6] { 0, 1, 2, 2, 3, 0 };
        }

        return mesh;
    }
}
