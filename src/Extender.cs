/*
 * Sizes a fabric piece by scaling transforms, places its end pieces to match, and keeps the fabric
 * texture tiled to the new size. InOut is the driver: it turns a millimetre value into a scale on
 * the second scaler, moves the Lasts to the same edge, then calls SetTiling. SetTiling decides
 * whether the texture runs rotated, swaps the UVs of the meshes through RotateUV, and writes a
 * texture scale derived from the scalers and the project's fabric tiling. SetOn runs on enable and
 * from Show, toggles the scalers and end pieces, and re-tiles too.
 */
using UnityEngine;

public class Extender : MonoBehaviour
{
    /// <summary>
    /// Chooses the axis InOut drives: Width scales Scalers[1] on y, Extend scales it on x.
    /// </summary>
    public ProjectController.Directions direction;
    /// <summary>
    /// Only indices 0 and 1 are read by SetTiling and InOut, so at least two entries are needed.
    /// </summary>
    public Transform[] Scalers;
    public Transform[] Lasts;
    public Renderer[] PlusRenderers;
    public MeshFilter[] MeshFilters;
    /// <summary>
    /// State applied by OnEnable each time the object is enabled.
    /// </summary>
    public bool activeOnEnable;
    [Space(20)]
    public bool vertical;
    public bool sub;
    public bool top;
    /// <summary>
    /// Set by SetTiling; true only for pieces that are neither top nor sub and only when the fabric
    /// controller asks for rotation on verticals.
    /// </summary>
    bool isRotate;

    /// <summary>
    /// Corner UVs for a four-vertex quad; the rotated set swaps the second and fourth entries,
    /// which swaps u and v across the face.
    /// </summary>
    readonly Vector2 [] standardUVs = {
Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0),
};

readonly Vector2 [] rotatedUVs = {
Vector2.zero, new Vector2(1, 0), Vector2.one, new Vector2(0, 1),
};

    private void OnEnable()
    {
        SetOn(activeOnEnable);
    }

    public void Show(bool isOn)
    {
        SetOn(isOn);
    }

    public void SetMaterial(Material material)
    {
        for (int i = 0; i < PlusRenderers.Length; i++)
        {
            PlusRenderers[i].sharedMaterial = material;
        }
    }

    public void SetTiling()
    {
        if (!top && !sub)
        {
            // Only side pieces follow the rotate setting; top and sub fabric always use unrotated
            // UVs.
            isRotate = ColorFabricController.Instance.rotateOnVerticals;
        }
        else
        {
            isRotate = false;
        }
        // UVs are swapped before the scale is computed so the tile swap below matches the mesh
        // orientation.
        RotateUV(isRotate);

        for (int i = 0; i < PlusRenderers.Length; i++)
        {
            // Default of 4 is kept when the piece is not vertical and is neither sub nor top.
            float tiling = 4;
            Vector2 tile = new Vector2();
            if (ProjectController.Instance.isTerrazza)
            {
                if (vertical)
                {
                    tiling = ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.tiling;
                    // Scale over tiling, times 100: with scale z 3, y 2 and tiling 50 this gives
                    // (6, 4).
                    tile = new Vector2(Scalers[0].localScale.z / tiling, Scalers[1].localScale.y / tiling)*100;
                }
                else
                {
                    if (sub)
                    {
                        tiling = ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.tiling;
                    }
                    else if (top)
                    {
                        tiling = ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.tiling;
                    }
                    
                    tile = new Vector2(Scalers[0].localScale.z / tiling, Scalers[1].localScale.x / tiling)*100;
                }

                if (isRotate)
                {
                    // With rotation the same example becomes (4, 6), so repeats follow the rotated
                    // UVs.
                    tile = new Vector2(tile.y, tile.x);
                }

                // Every renderer gets the same tile, and it is set on the shared material, so
                // anything else using that material changes with it.
                PlusRenderers[i].sharedMaterial.SetTextureScale("_MainTex", tile);
            }
            else
            {
                Debug.Log("Awning");
                //awning
            }
        }
    }

    public void InOut(float value)
    {
        // Millimetres to Unity units: 2500 becomes 2.5.
        value *= 0.001f;
        switch (direction)
        {
            case ProjectController.Directions.Width:
                Scalers[1].localScale = new Vector3(Scalers[1].localScale.x, value, Scalers[1].localScale.z);
                break;
            case ProjectController.Directions.Extend:
                Scalers[1].localScale = new Vector3(value, Scalers[1].localScale.y, Scalers[1].localScale.z);
                break;
        }

        if (Lasts != null)
        {
            for (int i = 0; i < Lasts.Length; i++)
            {
                switch (direction)
                {
                    case ProjectController.Directions.Width:
                        // End pieces go to the far edge of the scaled part; for Width that edge
                        // lies along negative y.
                        Lasts[i].localPosition = new Vector3(Lasts[i].localPosition.x, -value, Lasts[i].localPosition.z);
                        break;
                    case ProjectController.Directions.Extend:
                        Lasts[i].localPosition = new Vector3(value, Lasts[i].localPosition.y, Lasts[i].localPosition.z);
                        break;
                }
            }

        }
        // Re-tiles because the scaler sizes feed the texture scale.
        SetTiling();
    }

    void SetOn(bool isOn)
    {
        //ve fabric, türlerde uzunlukları göstermek için
        for (int i = 0; i < Scalers.Length; i++)
        {
            Scalers[i].gameObject.SetActive(isOn);
        }

        //önlerdeki beyaz püksürtü şeyler
        for (int i = 0; i < Lasts.Length; i++)
        {
            Lasts[i].gameObject.SetActive(isOn);
        }

        SetTiling();
    }


    public void RotateUV(bool isRotate)
    {
        for (int i = 0; i < MeshFilters.Length; i++)
        {
            // Meshes at indices 0 and 2 get the opposite UV set from all other meshes, so paired
            // faces stay consistent whichever way the fabric runs.
            if ((i == 0) || (i == 2))
            {
                if (isRotate)
                {
                    // The four-entry arrays suit meshes with exactly four vertices, as Unity needs
                    // one UV per vertex.
                    MeshFilters[i].mesh.uv = rotatedUVs;
                }
                else
                {
                    MeshFilters[i].mesh.uv = standardUVs;
                }
            }
            else
            {
                if (isRotate)
                {
                    MeshFilters[i].mesh.uv = standardUVs;
                }
                else
                {
                    MeshFilters[i].mesh.uv = rotatedUVs;
                }
            }

        }
    }

}
