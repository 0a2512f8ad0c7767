/*
 * Receives UI messages for the current terrazza's shadowing options and applies them either to
 * ProjectController's project data or directly to the scene's vertical shadow system. The select
 * and switch handlers and TopsExtend record an undo step, change the model and ask
 * ProjectController to refresh the terrazza. The in/out slider handlers skip the undo step, and
 * VerticalsInOut and RoofsInOut move scene objects without touching the model. It also builds the
 * Plaza Viva combination menu once and, when a combination is chosen, locks the volant add-on and
 * resets the verticals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowingController : MonoBehaviour
{
    [Header("Plaza Viva")]
    public Sprite[] PlazaVivaCombis;
    public GameObject PlazaVivaMenu;
    public RectTransform PlazaVivaParent;
    public RectTransform PlazaVivaPrefab;

    /// <summary>
    /// Index i names the combination at PlazaVivaCombis[i], and index 0 is the no-combination
    /// choice, so at most nine sprites can be listed.
    /// </summary>
    public readonly string[] combiKeys = new string[9]
    { "None", "combi01", "combi02", "combi03", "combi04", "combi05", "combi06", "combi07", "combi08" };

    /// <summary>
    /// This offset is subtracted from the heights in ResetVerticals, so the largest vertical value
    /// there is 1000 - 50 = 950.
    /// </summary>
    public readonly int verticalSliderOffset = 50;
    public static ShadowingController Instance;


    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }


    /// <summary>
    /// message carries a boxed int index and a bool state, and unboxing either as another type
    /// throws InvalidCastException; the next three handlers use the same layout.
    /// </summary>
    public void SelectTopper(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        ProjectController.Instance.actualProject.terrazza.shadowing.tops[index].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SelectSubber(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        ProjectController.Instance.actualProject.terrazza.shadowing.subs[index].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SelectLed(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        ProjectController.Instance.actualProject.terrazza.shadowing.subs[index].led.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SwitchLed(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];
        ProjectController.Instance.actualProject.terrazza.shadowing.subs[index].led.isOn = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }


    public void SubsInOut(object[] message)
    {
        int index = (int)message[0];
        float value = (float)message[1];
        // The slider value is truncated, not rounded, so 12.9 is stored as 12.
        ProjectController.Instance.actualProject.terrazza.shadowing.subs[index].inOut.vector.z = (int)value;
        ProjectController.Instance.RefreshTerrazza(true);
    }


    public void TopsInOut(object[] message)
    {
        int index = (int)message[0];
        float value = (float)message[1];
        ProjectController.Instance.actualProject.terrazza.shadowing.tops[index].inOut.vector.z = (int)value;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void TopsExtend(object[] message)
    {
        string text = (string)message[1];
        // Here message[1] is the typed text as a string, and an empty entry changes nothing and
        // records no undo step.
        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.shadowing.tops[index].extend.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.shadowing.tops[index].extend.vector, text, index, ProjectController.Instance.topExtendClamped);
            ProjectController.Instance.RefreshTerrazza(true);
        }

    }


    public void VerticalsInOut(object[] message)
    {
        int index = (int)message[0];
        float value = (float)message[1];
        int cat = ProjectController.Instance.actualProject.terrazza.cat;
        // Indexes 0 and 1 address the left and right verticals and act only when cat is above 0,
        // while 2 and 3 map to front 0 and 1 of the two or one system depending on cat. These
        // calls move scene objects without writing to the project data.
        switch (index)
        {
            case 0:
                if (cat > 0)
                {
                    TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem.twoLeft.InOut(value);
                }
                break;
            case 1:
                if (cat > 0)
                {
                    TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem.twoRight.InOut(value);
                }
                break;
            case 2:
            case 3:
                if (cat > 0)
                {
                    TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem.twoFronts[index - 2].InOut(value);
                }
                else
                {
                    TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem.oneFronts[index - 2].InOut(value);
                }

                break;
            default:
                break;
        }
    }

    public void RoofsInOut(object[] message)
    {
        TerrazzaController.Instance.actualTerrazzas.InOut((int)message[0], (float)message[1]);
    }

    public void SetCombiMenu()
    {
        // The menu is built only while the parent is empty, so later calls reuse the existing
        // buttons.
        if (PlazaVivaParent.childCount == 0)
        {
            for (int i = 0; i < PlazaVivaCombis.Length; i++)
            {
                RectTransform combi = Instantiate(PlazaVivaPrefab, PlazaVivaParent);
                combi.localPosition = Vector3.zero;
                combi.localScale = Vector3.one;
                combi.GetComponent<VolantButton>().Set(PlazaVivaCombis[i], combiKeys[i], i, this);
            }

            GridLayoutGroup glp = PlazaVivaParent.GetComponent<GridLayoutGroup>();
            float pos = glp.padding.top;
            // Rows are half the combinations rounded up, two per row: nine combis with 100-high
            // buttons, spacing 10 and top padding 20 give 20 + 5 * 110 = 570.
            pos += Mathf.Ceil(PlazaVivaCombis.Length * 0.5f) * (PlazaVivaPrefab.sizeDelta.y + glp.spacing.y);
            PlazaVivaParent.sizeDelta = new Vector2(PlazaVivaParent.sizeDelta.x, pos);
        }
    }

    public void ShowCombiMenu()
    {
        PlazaVivaMenu.SetActive(true);
    }

    public void Select(int index)
    {
        PlazaVivaMenu.SetActive(false);

        ProjectController.Instance.AddUndo();
        //Disable or enable volant and hard setting for verticals
        if (index > 0)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.volant.available = false;
            ResetVerticals();
        }
        else
        {
            ProjectController.Instance.actualProject.terrazza.addOns.volant.available = true;
        }



        ProjectController.Instance.actualProject.terrazza.shadowing.pvCombi.combi = index;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void ResetVerticals()
    {
        VerticalShadow verticals = TerrazzaController.Instance.actualTerrazzas.VerticalShadowSystem;
        Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
        // A front height of 2500 gives 2450, and with wall 0 at z 0 the left vertical is capped at
        // 950.
        float frontHeight = terrazza.heightFront.vector.z - verticalSliderOffset;
        float maxHeight = 1000 - verticalSliderOffset;
        //3x3 no verticals
        if (terrazza.cat != 3)
        {
            // Each side is set only when its extender exists, and the heights use walls 0, 2 and 1
            // for the left, right and front.
            if (verticals.twoExtenderLeft != null)
            {
                verticals.twoLeft.InOut(Mathf.Min(maxHeight, frontHeight - terrazza.walls[0].vector.z));
            }
            if (verticals.twoExtenderRight != null)
            {
                verticals.twoRight.InOut(Mathf.Min(maxHeight, frontHeight - terrazza.walls[2].vector.z));
            }

            if (terrazza.cat > 0)
            {
                for (int i = 0; i < verticals.twoFronts.Length; i++)
                {
                    verticals.twoFronts[i].InOut(Mathf.Min(maxHeight, frontHeight - terrazza.walls[1].vector.z));
                }
            }
            else
            {
                // The loop length comes from oneExtenderFronts, so oneFronts needs at least as
                // many entries.
                for (int i = 0; i < verticals.oneExtenderFronts.Length; i++)
                {
                    verticals.oneFronts[i].InOut(Mathf.Min(maxHeight, frontHeight - terrazza.walls[1].vector.z));
                }
            }
        }
        else
        {
            // In cat 3 the two-system left, right and first front are set to 1000, above the 950
            // cap used for the other cats.
            verticals.twoLeft.InOut(1000f);
            verticals.twoRight.InOut(1000f);
            verticals.twoFronts[0].InOut(1000f);
        }
    }




}
