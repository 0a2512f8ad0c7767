/*
 * Fills a shadowing inspector panel from a Terrazza's shadowing data. The panel has five sections
 * held in the parallel Headers and Contents arrays: verticals (0), PlazaViva verticals (1), subs
 * (2), tops (3) and roof (4). Set shows or hides each section's header and content and records the
 * result in one bool per section. It then configures that section's InspectorItem rows through
 * SetToggle, SetSlider, SetDropdown, SetFabricButton and SetInt calls, most pointing at methods on
 * the TerrazzaController and ShadowingController singletons. The bools go to
 * InspectorSwitcherScript before Switch is called, and LanguageController.Refresh runs last.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShadowingInspector : MonoBehaviour {
    /// <summary>
    /// Receives which sections are available and is switched after Set has configured every
    /// section.
    /// </summary>
    public InspectorSwitcher InspectorSwitcherScript;
    /// <summary>
    /// Headers and Contents are indexed by section number. Set writes indices 0 through 4, so both
    /// arrays need at least five entries.
    /// </summary>
    [Space(20)]public GameObject[] Headers;
    public GameObject[] Contents;

    /// <summary>
    /// Rows of each section are addressed by position, because Set decides what each index shows.
    /// Reordering these arrays in the scene changes which row gets which control.
    /// </summary>
    [Space(20)]public InspectorItem[] RoofItems;
    public InspectorItem[] VerticalItems;
    public InspectorItem[] PlazaVivaItems;
    public InspectorItem[] SubItems;
    public InspectorItem[] TopItems;

    /// <summary>
    /// Passed as an argument to the roof extend SetInt call in Set.
    /// </summary>
    private readonly string mm = "# [mm]";

    private readonly string[] roofLabelKeys = new string[] {
        "nrOfRoofsegments",
        "pergotexSegmentWidth",
        "nrOfroofFramesPergotex2",
        "previewState",
        "pergotexSegmentWidth",
        "nrOfroofFramesPergotex2",
        "previewState"
    };

    /// <summary>
    /// Rebuilds the panel for terrazza on every call by hiding rows and re-showing only those whose
    /// condition holds, so rows from an earlier terrazza do not linger except where Set leaves a
    /// row's active state untouched. terrazza.shadowing must be non-null.
    /// </summary>
    public void Set(Terrazza terrazza) {
        Shadowing shadowing = terrazza.shadowing;

        // Sized to Headers.Length so it lines up with the switcher's sections. Each branch below
        // writes exactly one entry, whether the section is shown or hidden.
        bool[] bools = new bool[Headers.Length];

        //Verticals
        if(shadowing.verticals == null) {
            Headers[0].gameObject.SetActive(false);
            Contents[0].gameObject.SetActive(false);
            bools[0] = false;
        }
        else {
            Headers[0].gameObject.SetActive(true);
            Contents[0].gameObject.SetActive(true);
            bools[0] = true;

            // Every vertical row is hidden first, and the switch below re-enables only the rows
            // whose condition holds.
            for(int i = 0; i < VerticalItems.Length; i++) {
                VerticalItems[i].gameObject.SetActive(false);
            }

            //For the verti height preview sliders
            float verticalSliderOffset = ShadowingController.Instance.verticalSliderOffset;
            
            // Row index i picks the control: 0 and 1 are the type and form dropdowns, then toggle
            // and slider pairs for front (2, 3), X1 (4, 5), Port (6, 7) and Starb (8, 9), then the
            // fabric button (10) and the Vertipl toggle (11). Front uses verticals[2], X1
            // verticals[3], Port verticals[0] and Starb verticals[1].
            for(int i = 0; i < VerticalItems.Length; i++) {
                // Reset for each row, so only the toggle cases can ever pass true.
                bool lockTimeout = false;
                switch(i) {
                    case 0:
                        // The dropdown is shown only when there is more than one possible type.
                        // With a single possible type the row stays hidden.
                        if(terrazza.shadowing.verticals[2].possibleTypes.Length > 1) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetDropdown(TerrazzaController.Instance.VerticalsType, TerrazzaController.Instance.vertitexTypeOptions[LanguageController.Instance.actualLng], shadowing.verticals[0].type, "guides");
                        }
                        break;
                    case 1:
                        if(terrazza.shadowing.verticals[2].possibleForms.Length > 1) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetDropdown(TerrazzaController.Instance.VerticalsForm, TerrazzaController.Instance.vertitexFormOptions[LanguageController.Instance.actualLng], shadowing.verticals[0].form, "cassette");
                        }
                        break;
                    case 2://Front
                        if(shadowing.verticals[2].available) {
                            // With a single front, all widths are summed. For example, widths of
                            // 3500 and 3000 give 6500, which exceeds 6000, so lockTimeout is true
                            // if the front vertical is selected. Otherwise only the first width is
                            // checked.
                            if(TerrazzaController.Instance.actualTerrazzas.singleFront) {
                                int width = 0;
                                for (int w = 0; w < terrazza.widths.Length; w++) {
                                    width += terrazza.widths[w].vector.z;
                                }
                                lockTimeout = width > 6000 && shadowing.verticals[2].selected;
                            }
                            else {
                                lockTimeout = terrazza.widths[0].vector.z > 6000 && shadowing.verticals[2].selected;
                            }

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 2, shadowing.verticals[2].selected,
                                shadowing.verticals[2].key, null, lockTimeout);
                        }
                        break;
                    case 3:
                        // The height slider appears only while its vertical is selected, so it
                        // follows the toggle row above it.
                        if(shadowing.verticals[2].selected) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[1].vector.z - verticalSliderOffset, shadowing.verticals[2].inOut, 2, "vertitexHeightPreview");
                        }
                        break;
                    case 4://X1
                        // X1 rows read verticals[3] only when a fourth vertical exists. Shorter
                        // arrays leave rows 4 and 5 hidden instead of indexing past the end.
                        if(shadowing.verticals.Length >= 4) {
                            if(shadowing.verticals[3].available) {
                                lockTimeout = terrazza.widths[1].vector.z > 6000 && shadowing.verticals[3].selected;

                                VerticalItems[i].gameObject.SetActive(true);
                                VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 3, shadowing.verticals[3].selected,
                                    shadowing.verticals[3].key, null, lockTimeout);
                            }
                        }
                        break;
                    case 5:
                        if(shadowing.verticals.Length >= 4) {
                            if(shadowing.verticals[3].selected) {
                                VerticalItems[i].gameObject.SetActive(true);
                                VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[1].vector.z - verticalSliderOffset, shadowing.verticals[3].inOut, 3, "vertitexHeightPreview");
                            }
                        }
                        break;
                    case 6://Port
                        if(shadowing.verticals[0].available) {
                            // Unlike front and X1, Port's lock does not depend on selected. It is
                            // the first depth plus the first building wall, so 5000 + 1200 = 6200
                            // gives true.
                            lockTimeout = terrazza.depths[0].vector.z + terrazza.bldgWalls[0].vector.z > 6000;

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 0, shadowing.verticals[0].selected,
                                shadowing.verticals[0].key, null, lockTimeout);
                        }
                        break;
                    case 7:
                        if(shadowing.verticals[0].selected) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[0].vector.z - verticalSliderOffset, shadowing.verticals[0].inOut, 0, "vertitexHeightLeftPreview");
                        }
                        break;
                    case 8://Starb
                        if(shadowing.verticals[1].available) {
                            // Uses the last depth and last building wall when there are several,
                            // else the first. For example, depths 3000 and 4000 with one wall of
                            // 2500 give 4000 + 2500 = 6500, so lockTimeout is true. Both arrays
                            // need at least one entry.
                            int depth = 0;
                            if(terrazza.depths.Length > 1) {
                                depth = terrazza.depths[terrazza.depths.Length - 1].vector.z;
                            }
                            else {
                                depth = terrazza.depths[0].vector.z;
                            }
                            if(terrazza.bldgWalls.Length > 1) {
                                depth += terrazza.bldgWalls[terrazza.bldgWalls.Length - 1].vector.z;
                            }
                            else {
                                depth += terrazza.bldgWalls[0].vector.z;
                            }
                            lockTimeout = depth > 6000;

                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance, "SelectVertical", 1, shadowing.verticals[1].selected,
                                shadowing.verticals[1].key, null, lockTimeout);
                        }
                        break;
                    case 9:
                        if(shadowing.verticals[1].selected) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", terrazza.heightFront.vector.z - terrazza.walls[2].vector.z - verticalSliderOffset, shadowing.verticals[1].inOut, 1, "vertitexHeightPreviewRightSide");
                        }
                        break;
                    case 10:
                        // The fabric button row is shown whenever the verticals section is shown.
                        VerticalItems[i].gameObject.SetActive(true);
                        VerticalItems[i].SetFabricButton(1, -1, terrazza.shadowing.verticalFabric.fabric, ProjectController.Instance.VerticalMaterials[0].mainTexture, "fabricTexture");
                        break;
                    case 11://Vertipl
                        if(terrazza.shadowing.verticals[2].plus.available) {
                            VerticalItems[i].gameObject.SetActive(true);
                            VerticalItems[i].SetToggle(TerrazzaController.Instance.VertiPlus, terrazza.shadowing.verticals[0].plus.selected, "VertiPlus");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        //PlazaViva Verticals
        if(terrazza.cat == 3 && terrazza.index == 0) {
            // A negative combi hides the section. Otherwise combi indexes PlazaVivaCombis and
            // combiKeys below, so it must stay within their lengths.
            if(shadowing.pvCombi.combi < 0) {
                Headers[1].gameObject.SetActive(false);
                Contents[1].gameObject.SetActive(false);
                bools[1] = false;
            }
            else {
                Headers[1].gameObject.SetActive(true);
                Contents[1].gameObject.SetActive(true);
                bools[1] = true;

                // Starts at 1, so row 0 keeps its current active state and is only refreshed with
                // the current combi.
                for(int i = 1; i < PlazaVivaItems.Length; i++) {
                    PlazaVivaItems[i].gameObject.SetActive(false);
                }

                // Every PlazaViva slider gets the front height less 115 and a fixed 1000 as
                // arguments, not the per-vertical inOut values that the regular vertical sliders
                // use.
                float height = terrazza.heightFront.vector.z - 115.0f;
                float offset = 1000.0f;
                for(int i = 0; i < PlazaVivaItems.Length; i++) {
                    switch(i) {
                        case 0:
                            PlazaVivaItems[i].SetVoidButton(ShadowingController.Instance.ShowCombiMenu, ShadowingController.Instance.PlazaVivaCombis[shadowing.pvCombi.combi], null, "plazaVivaCombis", ShadowingController.Instance.combiKeys[shadowing.pvCombi.combi]);
                            break;
                        case 1:
                            // With combi 0 only the combi button row changes. The form and fabric
                            // rows need a combi above 0.
                            if(shadowing.pvCombi.combi > 0) {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetDropdown(TerrazzaController.Instance.VerticalsFormPV,
                                    TerrazzaController.Instance.vertitexFormOptions[LanguageController.Instance.actualLng], shadowing.pvCombi.form, "cassette");
                            }
                            break;
                        case 2:
                            if(shadowing.pvCombi.combi > 0) {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetFabricButton(1, -1, terrazza.shadowing.verticalFabric.fabric, ProjectController.Instance.VerticalMaterials[0].mainTexture, "fabricTexture");
                            }
                            break;
                        case 3:
                            // The combi value picks which sides get a slider: front (vertical 2)
                            // for 1, 3, 4, 7 and 8; left (0) for 1, 2, 3 and 5; right (1) for 1,
                            // 2, 4 and 6. For example, combi 3 shows front and left but not right,
                            // and combi 7 shows only front.
                            if(shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 3 || shadowing.pvCombi.combi == 4 || shadowing.pvCombi.combi == 7 || shadowing.pvCombi.combi == 8) {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", height, offset, 2, "vertitexHeightPreview");
                            }
                            break;
                        case 4:
                            if(shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 2 || shadowing.pvCombi.combi == 3 || shadowing.pvCombi.combi == 5) {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", height, offset, 0, "vertitexHeightPreviewLeftSide");
                            }
                            break;
                        case 5:
                            if(shadowing.pvCombi.combi == 1 || shadowing.pvCombi.combi == 2 || shadowing.pvCombi.combi == 4 || shadowing.pvCombi.combi == 6) {
                                PlazaVivaItems[i].gameObject.SetActive(true);
                                PlazaVivaItems[i].SetSlider(ShadowingController.Instance, "VerticalsInOut", height, offset, 1, "vertitexHeightPreviewRightSide");
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else {
            Headers[1].gameObject.SetActive(false);
            Contents[1].gameObject.SetActive(false);
            bools[1] = false;
        }

        //Subs
        if(shadowing.subs == null) {
            Headers[2].gameObject.SetActive(false);
            Contents[2].gameObject.SetActive(false);
            bools[2] = false;
        }
        else {
            Headers[2].gameObject.SetActive(true);
            Contents[2].gameObject.SetActive(true);
            bools[2] = true;

            // The last SubItems entry is the fabric button, so both loops stop one short and that
            // row is never hidden here.
            int items = SubItems.Length;

            for(int i = 0; i < items - 1; i++) {
                SubItems[i].gameObject.SetActive(false);
            }

            // Rows come in blocks of four per sub: j*4 is the sub toggle, +1 its LED toggle, +2
            // the LED switch and +3 its slider, so sub j = 1 uses rows 4 to 7. Rows past the last
            // block stay hidden. The LED toggle and slider need the sub selected, and the switch
            // also needs its LED selected.
            for(int i = 0; i < items - 1; i++) {
                for(int j = 0; j < terrazza.shadowing.subs.Length; j++) {
                    if(i == j * 4) {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SelectSubber", j, terrazza.shadowing.subs[j].selected, terrazza.shadowing.subs[j].key);
                    }
                    else if(i == (j * 4) + 1 && terrazza.shadowing.subs[j].selected) {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SelectLed", j, terrazza.shadowing.subs[j].led.selected, terrazza.shadowing.subs[j].led.key);
                    }
                    else if(i == (j * 4) + 2 && terrazza.shadowing.subs[j].selected && terrazza.shadowing.subs[j].led.selected) {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetToggle(ShadowingController.Instance, "SwitchLed", j, terrazza.shadowing.subs[j].led.isOn, "switchLED");
                    }
                    else if(i == (j * 4) + 3 && terrazza.shadowing.subs[j].selected) {
                        SubItems[i].gameObject.SetActive(true);
                        SubItems[i].SetSlider(ShadowingController.Instance, "SubsInOut", terrazza.shadowing.subs[j].inOut.vector.y, terrazza.shadowing.subs[j].inOut.vector.z, j, "vertitexHeightPreview");
                    }
                }
            }

            // Configured whether or not any sub rows are shown. Its active state is left as it is.
            SubItems[items - 1].SetFabricButton(2, -1, terrazza.shadowing.subFabric.fabric, ProjectController.Instance.SubMaterials[0].mainTexture, "fabricTexture");
        }

        //Tops
        if(shadowing.tops == null) {
            Headers[3].gameObject.SetActive(false);
            Contents[3].gameObject.SetActive(false);
            bools[3] = false;
        }
        else {
            Headers[3].gameObject.SetActive(true);
            Contents[3].gameObject.SetActive(true);
            bools[3] = true;

            // Uses the same layout as subs but with blocks of three per top: toggle at j*3, extend
            // field at +1 and slider at +2, with the last row kept for the fabric button. Top j =
            // 2 uses rows 6, 7 and 8.
            int items = TopItems.Length;

            for(int i = 0; i < items - 1; i++) {
                TopItems[i].gameObject.SetActive(false);
            }

            for(int i = 0; i < items - 1; i++) {
                for(int j = 0; j < terrazza.shadowing.tops.Length; j++) {
                    if(i == j * 3) {
                        TopItems[i].gameObject.SetActive(true);
                        TopItems[i].SetToggle(ShadowingController.Instance, "SelectTopper", j, terrazza.shadowing.tops[j].selected, terrazza.shadowing.tops[j].key);
                    }
                    else if(i == (j * 3) + 1 && terrazza.shadowing.tops[j].selected) {
                        // A top index found in topExtendClamped is passed once as clamped and then
                        // removed from the list. The next Set for that top passes false unless the
                        // index is added again.
                        bool clamped = false;
                        if(ProjectController.Instance.topExtendClamped.Contains(j)) {
                            clamped = true;
                            ProjectController.Instance.topExtendClamped.Remove(j);
                        }

                        TopItems[i].gameObject.SetActive(true);
                        TopItems[i].SetInt(ShadowingController.Instance, "TopsExtend", new object[] { j }, false, clamped, "pvOverhang", null, terrazza.shadowing.tops[j].extend.vector.z.ToString());
                    }
                    else if(i == (j * 3) + 2 && terrazza.shadowing.tops[j].selected) {
                        TopItems[i].gameObject.SetActive(true);
                        TopItems[i].SetSlider(ShadowingController.Instance, "TopsInOut", terrazza.shadowing.tops[j].inOut.vector.y, terrazza.shadowing.tops[j].inOut.vector.z, j, "vertitexHeightPreview");
                    }
                }
            }

            TopItems[items - 1].SetFabricButton(3, -1, terrazza.shadowing.topFabric.fabric, ProjectController.Instance.TopMaterials[0].mainTexture, "fabricTexture");
        }

        //Roof
        if(terrazza.cat == 99) {
            if(!shadowing.roof.available) {
                Headers[4].gameObject.SetActive(false);
                Contents[4].gameObject.SetActive(false);
                bools[4] = false;
            }
            else {
                Headers[4].gameObject.SetActive(true);
                Contents[4].gameObject.SetActive(true);
                bools[4] = true;

                // Rows 0 to 10 are each shown or hidden on every call, so none keeps its state
                // from an earlier terrazza.
                for(int i = 0; i < RoofItems.Length; i++) {
                    switch(i) {
                        case 0:
                            RoofItems[i].gameObject.SetActive(true);
                            RoofItems[i].SetFabricButton(0, -1, shadowing.roof.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture");
                            break;
                        case 1:
                            if(shadowing.roof.extraColor.available) {
                                RoofItems[i].gameObject.SetActive(true);
                                RoofItems[i].SetToggle(null, shadowing.roof.extraColor.selected, "useShadowingBarColor");
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 2:
                            // The colour row is active only when extraColor is both available and
                            // selected. Its button is configured even while it is hidden.
                            if(shadowing.roof.extraColor.available) {
                                RoofItems[i].gameObject.SetActive(shadowing.roof.extraColor.selected);
                                RoofItems[i].SetColorButton(2, shadowing.roof.color, "shadowingBarColor");
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 3:
                            // Row 3 depends on the y segment count, while rows 4, 5, 7, 8 and 9
                            // depend on the z count. A count of 1 or less hides them, and row 9
                            // reads inOuts[1] only when the z count is above 1.
                            if(shadowing.roof.segments.vector.y > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 4:
                            if(shadowing.roof.segments.vector.z > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 5:
                            if(shadowing.roof.segments.vector.z > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 6:
                            RoofItems[i].gameObject.SetActive(true);
                            // The first roof slider is always shown and reads inOuts[0], so the
                            // roof needs at least one inOut entry.
                            RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", shadowing.roof.inOuts[0].vector.y, shadowing.roof.inOuts[0].vector.z, 0, "vertitexBetweenPillarsHeightPreview");
                            break;
                        case 7:
                            if(shadowing.roof.segments.vector.z > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 8:
                            if(shadowing.roof.segments.vector.z > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 9:
                            if(shadowing.roof.segments.vector.z > 1) {
                                RoofItems[i].gameObject.SetActive(true);
                                RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", shadowing.roof.inOuts[1].vector.y, shadowing.roof.inOuts[1].vector.z, 1, "vertitexBetweenPillarsHeightPreview");
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }
                            break;
                        case 10:
                            if(terrazza.cat == 3) {
                                // Entry 0 in roofExtendClamped is consumed in the same way as the
                                // top entries above.
                                bool clamped = false;
                                if(ProjectController.Instance.roofExtendClamped.Contains(0)) {
                                    clamped = true;
                                    ProjectController.Instance.roofExtendClamped.Remove(0);
                                }

                                RoofItems[i].gameObject.SetActive(true);
                                RoofItems[i].SetInt(TerrazzaController.Instance.RoofExtend, false, clamped, shadowing.roof.extend.key, mm, shadowing.roof.extend.vector.z.ToString());
                            }
                            else {
                                RoofItems[i].gameObject.SetActive(false);
                            }

                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else {
            Headers[4].gameObject.SetActive(false);
            Contents[4].gameObject.SetActive(false);
            bools[4] = false;
        }

        // Availability is passed before Switch so the switcher works from the bools just computed.
        InspectorSwitcherScript.SetAvailables(bools);
        InspectorSwitcherScript.Switch();

        // Runs after every row has received its key, once all sections are configured.
        LanguageController.Instance.Refresh();
    }
}
