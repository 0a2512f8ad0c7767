/*
 * Lays out a glass roof from millimetre dimensions, converting to Unity units with a factor of
 * 0.001. Set sizes one glass pane per segment along local z, places a middle bar and an overhang
 * glass when their conditions hold, and, when vent data is given, shows and fits the vent pieces
 * and their toggle icons. AddToggleBehavior must run before Set draws icons, because it fills the
 * ventToggles and ventToggleGraphics arrays that Set uses. Toggle changes go to another component
 * through SendMessage("ToggleRoofVents") with the system number, the segment index and the new
 * state.
 */
using UnityEngine;
using UnityEngine.UI;


public class SystemRoof : MonoBehaviour
{
    public Transform[] MainGlasses;
    public Transform[] VentToggles;
    public Transform[] Vents;
    public Transform[] VentLasts;
    public Transform[] VentScalers;

    public Transform PlusGlass;
    public Transform MidBar;

    int roofSegments = 0;
    Toggle[] ventToggles;
    ToggleGraphic[] ventToggleGraphics;

    /// <summary>
    /// Layout offsets in millimetres.
    /// </summary>
    readonly int minExtend = 3000;
    readonly int gutterOffset = 40;
    readonly int ventDepthOffset = 500;
    readonly int ventWidthOffset = 5;
    readonly int mainGlassOffset = 50;

    /// <summary>
    /// Vents, VentLasts, VentScalers and VentToggles are indexed together, and selectedVents needs
    /// an entry for each active segment.
    /// </summary>
    public void Set(int overallExtend, int localExtend, int roofOverhang, int width, int segments, bool singleFront, BoolValue[] selectedVents = null)
    {
        roofSegments = segments;

        // Division is done in integer millimetres before converting, e.g. width 5001 and 2
        // segments give 2500, so 2.5 units and the remainder is dropped.
        float glassSegWidth = ((width / segments)) * 0.001f;

        //Main Glasses
        for (int i = 0; i < MainGlasses.Length; i++)
        {
            if (i < segments)
            {
                MainGlasses[i].gameObject.SetActive(true);

                // Each pane sits at localExtend + 50 mm in x and at its segment start in z. A
                // selected vent shortens the pane by 500 mm, e.g. localExtend 3500 gives depth
                // 3.55, or 3.05 with a vent.
                MainGlasses[i].localPosition = new Vector3((localExtend + mainGlassOffset) * 0.001f, MainGlasses[i].localPosition.y, glassSegWidth * i);
                float extra = localExtend + mainGlassOffset;
                if (selectedVents != null)
                {
                    if (selectedVents[i].selected)
                    {
                        extra -= ventDepthOffset;
                    }
                }
                MainGlasses[i].localScale = new Vector3(extra * 0.001f, MainGlasses[i].localScale.y, glassSegWidth);
            }
            else
            {
                MainGlasses[i].gameObject.SetActive(false);
            }
        }

        // The bar appears only when both extends exceed 3000. With singleFront it sits at
        // localExtend minus half of overallExtend, e.g. 3500 - 2000 = 1.5; otherwise at half of
        // overallExtend, 2.0 for 4000.
        if ((overallExtend > minExtend) && (localExtend > minExtend))
        {
            MidBar.gameObject.SetActive(true);
            float barX = 0f;
            if (singleFront)
            {
                barX = (localExtend - (overallExtend * 0.5f)) * 0.001f;
            }
            else
            {
                barX = (overallExtend * 0.5f) * 0.001f;
            }
            MidBar.localPosition = new Vector3(barX, MidBar.localPosition.y, MidBar.localPosition.z);
        }
        else
        {
            MidBar.gameObject.SetActive(false);
        }

        if (PlusGlass != null)
        {
            if (roofOverhang > 0)
            {
                PlusGlass.gameObject.SetActive(true);
                // The overhang is reduced by the 40 mm gutter, e.g. 300 gives 0.26.
                float plusDepth = (roofOverhang - gutterOffset) * 0.001f;
                PlusGlass.localScale = new Vector3(plusDepth, PlusGlass.localScale.y, PlusGlass.localScale.z);
            }
            else
            {
                PlusGlass.gameObject.SetActive(false);
            }
        }

        if (selectedVents != null)
        {
            for (int i = 0; i < Vents.Length; i ++)
            {
                if (i < segments)
                {
                    Vents[i].gameObject.SetActive(selectedVents[i].selected);

                    // Vents are inset 5 mm on each side, so a 2.5 segment gives a vent starting
                    // 0.005 in and 2.49 long.
                    float operationalOffsetZ = ventWidthOffset * 0.001f;

                    Vents[i].localPosition = new Vector3(Vents[i].localPosition.x, Vents[i].localPosition.y, glassSegWidth * i + operationalOffsetZ);
                    VentLasts[i].localPosition = new Vector3(VentLasts[i].localPosition.x, VentLasts[i].localPosition.y, glassSegWidth - (operationalOffsetZ * 2f));
                    VentScalers[i].localScale = new Vector3(VentScalers[i].localScale.x, VentScalers[i].localScale.y, glassSegWidth - (operationalOffsetZ * 2f));

                    // An icon is shown only for available vents while icons are enabled.
                    // SetIsOnWithoutNotify syncs the toggle without firing ToggleRoofVents again.
                    if (ProjectController.Instance.showRoofVentIcons)
                    {
                        VentToggles[i].gameObject.SetActive(selectedVents[i].available);

                        VentToggles[i].localPosition = new Vector3(VentToggles[i].localPosition.x, VentToggles[i].localPosition.y, glassSegWidth * i);
                        ventToggles[i].SetIsOnWithoutNotify(selectedVents[i].selected);
                        ventToggleGraphics[i].Switch(!selectedVents[i].selected);
                    }
                    else
                    {
                        VentToggles[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    Vents[i].gameObject.SetActive(false);
                    VentToggles[i].gameObject.SetActive(false);               
                }
            }
        }
    }

    public void HideToggles()
    {
        if (VentToggles != null)
        {
            for (int i = 0; i < VentToggles.Length; i++)
            {
                VentToggles[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clearing the listeners first keeps repeated calls from stacking duplicate callbacks on the
    /// same toggle.
    /// </summary>
    public void AddToggleBehavior(MonoBehaviour behaviour, int system)
    {
        ventToggles = new Toggle[VentToggles.Length];
        ventToggleGraphics = new ToggleGraphic[VentToggles.Length];

        for (int i = 0; i < VentToggles.Length; i++)
        {
            Toggle toggle = VentToggles[i].GetComponentInChildren<Toggle>();
            ventToggles[i] = toggle;
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener(ToggleListener(behaviour, "ToggleRoofVents", system, i));

            ventToggleGraphics[i] = VentToggles[i].GetComponent<ToggleGraphic>();
        }
    }

    UnityEngine.Events.UnityAction<bool> ToggleListener(MonoBehaviour behaviour, string method, int system, int index)
    {
        // The delegate captures its own copies of system and index, so each toggle reports its own
        // segment.
        return delegate (bool val) { ToggleSender(behaviour, method, system, index, val); };
    }

    void ToggleSender(MonoBehaviour behaviour, string method, int system, int index, bool isOn)
    {
        // SendMessage passes a single value, so the receiving method gets all three values packed
        // in one object array.
        behaviour.SendMessage(method, new object[] { system, index, isOn });
    }
}
