/*
 * Fills an inspector panel from one Terrazza. Set walks fixed slots of several InspectorItem
 * arrays, shows or hides each slot, and binds visible ones to a controller method (by delegate, or
 * by target plus method name and arguments) together with the current value and a text key. Each
 * section's visibility is gathered into an availables array whose indices match Headers and
 * Contents, then handed to InspectorSwitcherScript before it switches. The clamped index lists on
 * ProjectController are shared state: every entry read here is removed, so a clamp mark is
 * reported once. Visible numeric items in the basics, back-heating and wall groups are chained
 * into wrap-around selection rings by SetNextSelectors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// The slot position inside each item array, not the item itself, decides what a slot shows, so
/// reordering array entries in the scene changes the meaning of every case in Set.
/// </summary>
public class TerrazzaInspector : MonoBehaviour
{
    /// <summary>
    /// Target for the string-named bindings such as "Widths" or "PillarCount", and source of most
    /// delegate bindings handed to the items.
    /// </summary>
    public TerrazzaController TerrazzaControllerScript;
    /// <summary>
    /// Receives the availables array and is switched at the end of Set.
    /// </summary>
    public InspectorSwitcher InspectorSwitcherScript;
    public EventSystem eventSystem;
    /// <summary>
    /// Unit suffixes passed to SetInt: mm for length fields, degree only for the roof pitch slot.
    /// </summary>
    readonly string mm = "# [mm]";
    readonly string degree = "# [°]";

    [Space(20)]
    public GameObject[] Headers;
    public GameObject[] Contents;

    [Space(20)]
    public InspectorItem[] BasicItems;
    /// <summary>
    /// Slots 0 post design, 1 steel in gutter, 2 first set count, 3 first set left/right, 4 second
    /// set count, 5 second set left/right, 6 pillar settings button.
    /// </summary>
    public InspectorItem[] PillarItems;
    public InspectorItem[] RoofframeItems;
    public InspectorItem ColorItem;
    public InspectorItem[] ExtensionItems;
    /// <summary>
    /// Slot 0 is the model dropdown; the following slots hold one roof overhang each.
    /// </summary>
    public InspectorItem[] ProductModelItems;
    /// <summary>
    /// Slot map used by Set: 0 bearings, 1-8 LED systems in show/switch pairs, 9-10 LED design,
    /// 11-14 heating, 18-21 volant, 22-23 fabric bars, 24 roof vents, 25-27 LED stripe, 28-31
    /// decor, 32-34 bearing offsets, 35 back heating height, 36 housing. Slots 15-17 have no case
    /// and stay hidden.
    /// </summary>
    public InspectorItem[] AddOnItems;
    public InspectorItem[] WallItems;
    /// <summary>
    /// Slots 0 fabric, 1 in/out slider, 2 roof extend; only used for category 3.
    /// </summary>
    public InspectorItem[] RoofItems;
    /// <summary>
    /// Icon of the roof-vent button (add-on slot 24); PillarSettingsSprite is the icon of pillar
    /// slot 6.
    /// </summary>
    public Sprite AddSprite;
    public Sprite PillarSettingsSprite;

    /// <summary>
    /// Arrays it indexes without a null check (widths, depths, roofGirder.types, model.types,
    /// pillarSets, addOns.bearings) must be present, while sections behind null checks (bldgWalls,
    /// roofFrames, walls, most add-ons) are simply hidden when absent. Item arrays must be at least
    /// as long as the data they mirror where Set loops over the data, e.g. WallItems.Length at
    /// least walls.Length.
    /// </summary>
    public void Set(Terrazza terrazza)
    {
        // The pillar detail UI is rebuilt only when it is already open in the hierarchy; a closed
        // one is left alone.
        if (PillarInspector.Instance.PillarUI.activeInHierarchy)
        {
            PillarInspector.Instance.BuildUI();
        }

        // One flag per header; entries never set stay false. Basics (index 0) is always offered.
        bool[] availables = new bool[Headers.Length];
        availables[0] = true;

        // Collects only the basic slots shown through SetInt in cases 0-10 for the selection ring;
        // the pitch and girder slots are never added.
        List<InspectorItem> inspectorItems = new List<InspectorItem>();

        for (int i = 0; i < BasicItems.Length; i++)
        {
            // Consumed even for slots that end up hidden, so a pending clamp for a hidden slot is
            // dropped.
            bool clamped = IsClamped(ProjectController.Instance.basicsClamped, i);

            switch (i)
            {
                case 0:
                case 1:
                case 2:
                    // Length >= i + 1 means slot i has a width: with two widths, slots 0 and 1
                    // show and slot 2 hides.
                    if (terrazza.widths.Length >= i + 1)
                    {
                        BasicItems[i].gameObject.SetActive(true);
                        // The object[] carries the width index alongside the method name; key is
                        // the label key and vector.z the shown value.
                        BasicItems[i].SetInt(TerrazzaControllerScript, "Widths", new object[] { i }, false, clamped, terrazza.widths[i].key, mm, terrazza.widths[i].vector.z.ToString());
                        inspectorItems.Add(BasicItems[i]);
                    }
                    else
                    {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 3:
                case 4:
                case 5:
                    if (terrazza.bldgWalls != null)
                    {
                        // Building depths need at least two building walls; otherwise slots 3-5
                        // all hide.
                        if (terrazza.bldgWalls.Length > 1)
                        {
                            // Slot i maps to wall i - 3 and shows only if that wall's vector.y is
                            // positive. The length test runs first, so with two walls slot 5
                            // (needs 3) hides without indexing past the end.
                            if (terrazza.bldgWalls.Length >= i - 2 && terrazza.bldgWalls[i - 3].vector.y > 0)
                            {
                                BasicItems[i].gameObject.SetActive(true);
                                BasicItems[i].SetInt(TerrazzaControllerScript, "BuildingDepths", new object[] { i - 3 }, false, clamped, terrazza.bldgWalls[i - 3].key, mm, terrazza.bldgWalls[i - 3].vector.z.ToString());
                                inspectorItems.Add(BasicItems[i]);
                            }
                            else
                            {
                                BasicItems[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            BasicItems[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 6:
                case 7:
                case 8:
                    // Slot i maps to depth i - 6: with one depth, slot 6 passes (1 >= 1) and slots
                    // 7 and 8 hide.
                    if (terrazza.depths.Length >= i - 5)
                    {
                        BasicItems[i].gameObject.SetActive(true);
                        BasicItems[i].SetInt(TerrazzaControllerScript, "Depths", new object[] { i - 6 }, false, clamped, terrazza.depths[i - 6].key, mm, terrazza.depths[i - 6].vector.z.ToString());
                        inspectorItems.Add(BasicItems[i]);
                    }
                    else
                    {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 9:
                    BasicItems[i].gameObject.SetActive(true);
                    // Height is always shown and bound by delegate rather than by method name.
                    BasicItems[i].SetInt(TerrazzaControllerScript.Height, false, clamped, terrazza.height.key, mm, terrazza.height.vector.z.ToString());
                    inspectorItems.Add(BasicItems[i]);
                    break;
                case 10:
                    BasicItems[i].gameObject.SetActive(true);
                    // Front height stays visible but is passed as disabled for category 2, the
                    // same category that hides the pitch slot below.
                    bool frontDisable = terrazza.cat == 2;
                    BasicItems[i].SetInt(TerrazzaControllerScript.FrontHeight, frontDisable, clamped, terrazza.heightFront.key, mm, terrazza.heightFront.vector.z.ToString());
                    inspectorItems.Add(BasicItems[i]);
                    break;
                case 11:
                    if (terrazza.cat != 2)
                    {
                        BasicItems[i].gameObject.SetActive(true);
                        // Pitch is display only: no target and the disabled flag set. It is
                        // formatted to one decimal, so 12.34 shows as "12.3".
                        BasicItems[i].SetInt(null, true, clamped, "roofPitch01", degree, String.Format("{0:0.0}", terrazza.pitch));
                    }
                    else
                    {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 12:
                    if (terrazza.roofGirder.types.Length > 1)
                    {
                        // The girder choice is offered only with more than one type and a deepest
                        // depth of at most 3000; depths 2500 and 3200 give 3200, which hides the
                        // slot.
                        int depth = 0;

                        for (int k = 0; k < terrazza.depths.Length; k++)
                        {
                            depth = Mathf.Max(depth, terrazza.depths[k].vector.z);
                        }

                        if (depth <= 3000)
                        {
                            BasicItems[i].gameObject.SetActive(true);
                            BasicItems[i].SetDropdown(TerrazzaControllerScript.RoofGirder, terrazza.roofGirder.types, terrazza.roofGirder.index, "roofGirder01", null);
                        }
                        else
                        {
                            BasicItems[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        BasicItems[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }

        // Links the shown basic items into a ring; with fewer than two nothing is linked.
        SetNextSelectors(inspectorItems);

        // Category 3 has no pillar section: its header is hidden and every pillar slot below is
        // hidden too.
        if (terrazza.cat == 3)
        {
            availables[1] = false;
            Headers[1].SetActive(false);
        }
        else
        {
            availables[1] = true;
            Headers[1].SetActive(true);
        }

        for (int i = 0; i < PillarItems.Length; i++)
        {
            if (terrazza.cat != 3)
            {
                switch (i)
                {
                    case 0:
                        // Post design dropdown only when there is more than one pillar type to
                        // choose.
                        if (terrazza.terrazzaPillars.types.Length > 1)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            // Options come from the postDesignOptions row for the current
                            // language; the selected index is the pillar typeIndex.
                            PillarItems[0].SetDropdown(TerrazzaControllerScript.PillarType, TerrazzaController.Instance.postDesignOptions[LanguageController.Instance.actualLng], terrazza.terrazzaPillars.typeIndex, "postDesign", null);
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }

                        break;
                    case 1:
                        // Steel-in-gutter toggle appears only when available; it is bound by
                        // delegate, so no index is passed.
                        if (terrazza.terrazzaPillars.steelInGutter.available)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetToggle(TerrazzaControllerScript.ToggleSteelInGutter, terrazza.terrazzaPillars.steelInGutter.selected, "useSteel01", null, false);
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        PillarItems[i].gameObject.SetActive(true);
                        // The first pillar set's count is always shown, so pillarSets must hold at
                        // least one entry; its clamp uses pillarCountClamped index 0.
                        PillarItems[i].SetInt(TerrazzaControllerScript, "PillarCount", new object[] { 0 }, false, IsClamped(ProjectController.Instance.pillarCountClamped, 0), terrazza.terrazzaPillars.pillarSets[0].count.key, null, terrazza.terrazzaPillars.pillarSets[0].count.vector.z.ToString());
                        break;
                    case 3:
                        // Slots 3-5 belong to a two-set layout; any other set count hides them.
                        if (terrazza.terrazzaPillars.pillarSets.Length == 2)
                        {
                            if (terrazza.terrazzaPillars.pillarSets[0].useLeftRight.available)
                            {
                                PillarItems[i].gameObject.SetActive(true);
                                // The integer 0 is the pillar-set index passed to
                                // "LeftRightPillar"; slot 5 passes 1 for the second set.
                                PillarItems[i].SetToggle(TerrazzaControllerScript, "LeftRightPillar", 0, terrazza.terrazzaPillars.pillarSets[0].useLeftRight.selected, terrazza.terrazzaPillars.pillarSets[0].leftRightKey, null, false);
                            }
                            else
                            {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 4:
                        if (terrazza.terrazzaPillars.pillarSets.Length == 2)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetInt(TerrazzaControllerScript, "PillarCount", new object[] { 1 }, false, IsClamped(ProjectController.Instance.pillarCountClamped, 1), terrazza.terrazzaPillars.pillarSets[1].count.key, null, terrazza.terrazzaPillars.pillarSets[1].count.vector.z.ToString());
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 5:
                        if (terrazza.terrazzaPillars.pillarSets.Length == 2)
                        {
                            if (terrazza.terrazzaPillars.pillarSets[1].useLeftRight.available)
                            {
                                PillarItems[i].gameObject.SetActive(true);
                                PillarItems[i].SetToggle(TerrazzaControllerScript, "LeftRightPillar", 1, terrazza.terrazzaPillars.pillarSets[1].useLeftRight.selected, terrazza.terrazzaPillars.pillarSets[1].leftRightKey, null, false);
                            }
                            else
                            {
                                PillarItems[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 6:
                        PillarItems[i].gameObject.SetActive(true);
                        // Opens the pillar settings through EnablePillarSettings; apart from the
                        // category it has no data condition.
                        PillarItems[i].SetVoidButton(TerrazzaControllerScript.EnablePillarSettings, PillarSettingsSprite, null, "pillarSettings", "open", null);
                        break;
                }
            }
            else
            {
                PillarItems[i].gameObject.SetActive(false);
            }
        }

        // Slot i shows frame i: with 3 frames and 5 slots, slots 3 and 4 hide, and frames beyond
        // the slot count get no slot.
        if (terrazza.roofFrames != null)
        {
            Headers[2].gameObject.SetActive(true);
            Contents[2].gameObject.SetActive(true);
            availables[2] = true;

            for (int i = 0; i < RoofframeItems.Length; i++)
            {
                // Consumed per slot, including slots that hide.
                bool clamped = IsClamped(ProjectController.Instance.roofFramesClamped,i);

                if (i < terrazza.roofFrames.Length)
                {
                    RoofframeItems[i].gameObject.SetActive(true);
                    RoofframeItems[i].SetInt(TerrazzaControllerScript, "SetRoofFrames", new object[] { i }, false, clamped, terrazza.roofFrames[i].key, null, terrazza.roofFrames[i].vector.z.ToString());
                }
                else
                {
                    RoofframeItems[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Headers[2].gameObject.SetActive(false);
            Contents[2].gameObject.SetActive(false);
            availables[2] = false;
        }

        // Color is always offered; its button is filled without a visibility change.
        availables[3] = true;
        ColorItem.SetColorButton(0, terrazza.color, "color", null);

        // The extension section and all its items are always hidden.
        Headers[4].gameObject.SetActive(false);
        Contents[4].gameObject.SetActive(false);
        availables[4] = false;

        for (int i = 0; i < ExtensionItems.Length; i++)
        {
            ExtensionItems[i].gameObject.SetActive(false);
        }

        // The product model section appears only when there is more than one model to pick.
        if (terrazza.model.types.Length > 1)
        {
            Headers[5].gameObject.SetActive(true);
            Contents[5].gameObject.SetActive(true);
            availables[5] = true;

            // Overhang slots start hidden; only model index 1 turns them back on.
            for (int i = 1; i < ProductModelItems.Length; i++)
            {
                ProductModelItems[i].gameObject.SetActive(false);
            }

            ProductModelItems[0].SetDropdown(TerrazzaControllerScript.Model, terrazza.model.types, terrazza.model.index, "productModel", null);

            if(terrazza.model.index == 1)
            {
                // One overhang per slot, offset by one because slot 0 holds the model dropdown, so
                // ProductModelItems needs roofOverhangs.Length + 1 entries.
                for (int i = 0; i < terrazza.model.roofOverhangs.Length; i++)
                {
                    ProductModelItems[i + 1].gameObject.SetActive(true);
                    // Same consume-on-read as IsClamped, written inline for this list.
                    bool clamped = ProjectController.Instance.roofOverhangsClamped.Contains(i);
                    if (clamped)
                    {
                        ProjectController.Instance.roofOverhangsClamped.Remove(i);
                    }
                    ProductModelItems[i + 1].SetInt(TerrazzaControllerScript, "RoofOverhangs", new object[] { i }, false, clamped, terrazza.model.roofOverhangs[i].key, mm, terrazza.model.roofOverhangs[i].vector.z.ToString());
                }
            }
        }
        else
        {
            Headers[5].gameObject.SetActive(false);
            Contents[5].gameObject.SetActive(false);
            availables[5] = false;
        }

        // The add-on section is always offered, even when no add-on slot ends up visible.
        availables[7] = true;

        // Collects the back-heating count items (slots 12-14) for their own selection ring.
        List<InspectorItem> heatingInspectors = new List<InspectorItem>();

        // Every add-on slot starts hidden, so the cases below only need to turn slots on; a failed
        // condition leaves the slot off.
        for (int i = 0; i < AddOnItems.Length; i++)
        {
            AddOnItems[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < AddOnItems.Length; i++)
        {
            switch (i)
            {
                case 0:
                    if (terrazza.addOns.bearings.available)
                    {
                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetToggle(TerrazzaControllerScript.Bearings, terrazza.addOns.bearings.selected, "twa", null, false);
                    }
                    else
                    {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    if (terrazza.addOns.ledSystems != null)
                    {
                        for (int k = 0; k < terrazza.addOns.ledSystems.Length; k++)
                        {
                            if (terrazza.addOns.ledSystems[k].available)
                            {
                                // LED system k owns slots 2k + 1 (show toggle) and 2k + 2 (on/off
                                // switch, only while that system is selected): system 2 uses slots
                                // 5 and 6, so slots 1-8 cover at most four systems. Each of these
                                // slots scans all systems and reacts only to the one whose pair
                                // contains it.
                                if (k * 2 + 1 == i)
                                {
                                    AddOnItems[i].gameObject.SetActive(true);
                                    AddOnItems[i].SetToggle(TerrazzaControllerScript, "ShowLeds", k, terrazza.addOns.ledSystems[k].selected, terrazza.addOns.ledSystems[k].key, null, false);
                                }
                                else if (k * 2 + 2 == i)
                                {
                                    if (terrazza.addOns.ledSystems[k].selected)
                                    {
                                        AddOnItems[i].gameObject.SetActive(true);
                                        AddOnItems[i].SetToggle(TerrazzaControllerScript, "SwitchLeds", k, terrazza.addOns.ledSystems[k].isOn, "switchLED", null, false);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 9:
                    if (terrazza.addOns.ledDesign != null)
                    {
                        if (terrazza.addOns.ledDesign.available)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.ShowLedDesign, terrazza.addOns.ledDesign.selected, terrazza.addOns.ledDesign.key, null, false);
                        }
                    }
                    break;
                case 10:
                    if (terrazza.addOns.ledDesign != null)
                    {
                        // The design on/off switch appears only once the LED design itself is
                        // selected.
                        if (terrazza.addOns.ledDesign.selected)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.SwitchLedDesign, terrazza.addOns.ledDesign.isOn, "switchLED", null, false);
                        }
                    }
                    break;
                case 11:
                    if (terrazza.addOns.heating != null)
                    {
                        AddOnItems[i].gameObject.SetActive(true);

                        // The dropdown lists only allowed heating types, translated through
                        // tempuraTypes for the current language, and actualIndex turns the stored
                        // type into its position in that list: allowedTypes {0, 2, 3} with type 3
                        // gives index 2. A type missing from the list leaves index 0.
                        string[] tempuraTypes = new string[terrazza.addOns.heating.allowedTypes.Length];
                        int actualIndex = 0;

                        for (int k = 0; k < terrazza.addOns.heating.allowedTypes.Length; k++)
                        {
                            tempuraTypes[k] = TerrazzaController.Instance.tempuraTypes[LanguageController.Instance.actualLng][terrazza.addOns.heating.allowedTypes[k]];

                            if (terrazza.addOns.heating.type == terrazza.addOns.heating.allowedTypes[k])
                            {
                                actualIndex = k;
                            }
                        }

                        AddOnItems[i].SetDropdown(TerrazzaControllerScript.SelectHeating, tempuraTypes, actualIndex, "heatingSystem", null);
                    }
                    break;
                case 12:
                case 13:
                case 14:
                    if (terrazza.addOns.heating != null)
                    {
                        // The clamp entry for slot i - 12 is consumed whenever heating exists,
                        // even when type is 0 and nothing is shown.
                        bool clamped = IsClamped(ProjectController.Instance.heatingsBackClamped, i - 12);
                        if (terrazza.addOns.heating.type > 0)
                        {
                            // Slot 12 + k shows back count k; with two back counts, slot 14 stays
                            // hidden.
                            for (int k = 0; k < terrazza.addOns.heating.backCounts.Length; k++)
                            {
                                if (k + 12 == i)
                                {
                                    AddOnItems[i].gameObject.SetActive(true);
                                    AddOnItems[i].SetInt(TerrazzaControllerScript, "HeatingsCountBack", new object[] { k }, false, clamped, terrazza.addOns.heating.backCounts[k].key, null, terrazza.addOns.heating.backCounts[k].vector.z.ToString());
                                    heatingInspectors.Add(AddOnItems[i]);
                                }
                            }
                        }
                    }
                    break;
                case 18:
                    if (terrazza.addOns.volant != null)
                    {
                        if (terrazza.addOns.volant.available)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            // Sprite and caption key are both looked up by volant.type, so type
                            // must be a valid index into VolantSprites and volantKeys.
                            AddOnItems[i].SetVoidButton(VolantController.Instance.ShowMenu, VolantController.Instance.VolantSprites[terrazza.addOns.volant.type], null, "volantType", VolantController.Instance.volantKeys[terrazza.addOns.volant.type], null);
                        }
                    }
                    break;
                case 19:
                    if (terrazza.addOns.volant != null)
                    {
                        // Fabric, extension and preview slots 19-21 appear only for volant type 5.
                        if (terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetFabricButton(1, -1, terrazza.addOns.volant.fabric, ProjectController.Instance.PlusFrontMaterials[0].mainTexture, "fabricTexture", null);
                        }
                    }
                    break;
                case 20:
                    if(terrazza.addOns.volant != null)
                    {
                        if (terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5)
                        {
                            AddOnItems[i].gameObject.SetActive(true);

                            // Extension choices are stored in millimetres and shown in metres:
                            // 2500 becomes "2.5m". The selected index is volant.ext.
                            string[] options = new string[terrazza.addOns.volant.possibleExt.Length];
                            for (int k = 0; k < options.Length; k++)
                            {
                                options[k] = (terrazza.addOns.volant.possibleExt[k] * 0.001f).ToString()+"m";                            }
                            AddOnItems[i].SetDropdown(VolantController.Instance.SwitchExtend, options, terrazza.addOns.volant.ext, "volantHeight", null);
                        }
                    }
                    break;
                case 21:
                    if (terrazza.addOns.volant != null)
                    {
                        if (terrazza.addOns.volant.available && terrazza.addOns.volant.type == 5)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            // The slider's range comes from the currently selected extension
                            // length and its value from inOut.
                            AddOnItems[i].SetSlider(VolantController.Instance, "IndexInOut", terrazza.addOns.volant.possibleExt[terrazza.addOns.volant.ext], terrazza.addOns.volant.inOut, 0, "previewState", null);
                        }
                    }
                    break;
                case 22:
                    // Fabric bars, like housing in slot 36, exist only for a category 3 terrazza
                    // with index 0; their handlers live on actualTerrazzas.
                    if (terrazza.cat == 3 && terrazza.index == 0)
                    {
                        if (terrazza.addOns.fabricBars[0].available)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.actualTerrazzas.SetFabricBarTop, terrazza.addOns.fabricBars[0].selected, "distanceBarTop", null, false);
                        }
                        else
                        {
                            AddOnItems[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 23:
                    if (terrazza.cat == 3 && terrazza.index == 0)
                    {
                        if (terrazza.addOns.fabricBars[1].available)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.actualTerrazzas.SetFabricBarLow, terrazza.addOns.fabricBars[1].selected, "distanceBarBottom", null, false);
                        }
                        else
                        {
                            AddOnItems[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        AddOnItems[i].gameObject.SetActive(false);
                    }
                    break;
                case 24:
                    if(terrazza.addOns.roofVents != null)
                    {
                        AddOnItems[i].gameObject.SetActive(true);
                        // The roof-vent slot is a button that only needs roofVents to exist; it
                        // carries no value.
                        AddOnItems[i].SetVoidButton(TerrazzaControllerScript.ShowRoofVentIcons, AddSprite, null, "useDL", null, null);
                    }
                    break;
                case 25:
                    if (terrazza.addOns.ledStripe != null)
                    {
                        if (terrazza.addOns.ledStripe.roofAvailable)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaControllerScript.LedStripeRoof, terrazza.addOns.ledStripe.roofSelected, "ledStripColor", null, false);
                        }
                    }
                    break;
                case 26:
                    if (terrazza.addOns.ledStripe != null)
                    {
                        if (terrazza.addOns.ledStripe.possibleTypes.Length>1)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetDropdown(TerrazzaControllerScript.LedStripePillars, TerrazzaController.Instance.pillarLEDOptions[LanguageController.Instance.actualLng], terrazza.addOns.ledStripe.type, "ledPostType", null);
                        }
                    }
                    break;
                case 27:
                    if (terrazza.addOns.ledStripe != null)
                    {
                        // The stripe color slider appears when the roof stripe is selected or a
                        // pillar stripe type other than 0 is chosen.
                        if (terrazza.addOns.ledStripe.roofSelected || terrazza.addOns.ledStripe.type > 0)
                        {

                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetColorSlider(TerrazzaControllerScript.LedColor, terrazza.addOns.ledStripe.colorValue, "chooseColor");
                        }
                    }
                    break;
                case 28:
                    if(terrazza.addOns.decor != null)
                    {
                        AddOnItems[i].gameObject.SetActive(true);
                        // Decor sprite and caption key are looked up by decor.mat, which must
                        // index DecorSprites and decorKeys.
                        AddOnItems[i].SetVoidButton(ColorFabricController.Instance.CreateDecorMenu, ColorFabricController.Instance.DecorSprites[terrazza.addOns.decor.mat], null, "decorSelect", ColorFabricController.Instance.decorKeys[terrazza.addOns.decor.mat], null);
                    }
                    break;
                case 29:
                    if (terrazza.addOns.decor != null)
                    {
                        // Decor material 0 hides the three decor placement toggles in slots 29-31.
                        if(terrazza.addOns.decor.mat > 0)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorSides, terrazza.addOns.decor.decorSide.selected, "outerSupports", null, false);
                        }
                    }
                    break;
                case 30:
                    if (terrazza.addOns.decor != null)
                    {
                        if (terrazza.addOns.decor.mat > 0)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorRoof, terrazza.addOns.decor.decorRoof.selected, "centreSupports", null, false);
                        }
                    }
                    break;
                case 31:
                    if (terrazza.addOns.decor != null)
                    {
                        if (terrazza.addOns.decor.mat > 0)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaController.Instance.DecorPillars, terrazza.addOns.decor.decorPillar.selected, "outerPosts", null, false);
                        }
                    }
                    break;
                case 32:
                case 33:
                case 34:
                    // Offset slots 32-34 map to width index i - 32 and need bearings selected,
                    // that width present, and a center bearing at that index.
                    if (terrazza.addOns.bearings.selected)
                    {
                        int displayIndex = i - 32;
                        if (terrazza.widths.Length > displayIndex)
                        {
                            if (terrazza.addOns.bearings.centers[displayIndex])
                            {
                                bool clamped = IsClamped(ProjectController.Instance.bearingsClamped, displayIndex);
                                AddOnItems[i].gameObject.SetActive(true);

                                AddOnItems[i].SetInt(TerrazzaControllerScript, "BearingsOffset", new object[] { displayIndex }, false, clamped, terrazza.addOns.bearings.centerOffsets[displayIndex].key, null, terrazza.addOns.bearings.centerOffsets[displayIndex].vector.z.ToString());

                            }
                        }
                    }
                    break;
                case 35:
                    if (terrazza.addOns.heating != null && terrazza.addOns.heating.type>0)
                    {
                        // The back heating height uses a single clamp entry, index 0 of
                        // backHeatingsClamped.
                        bool clamped = IsClamped(ProjectController.Instance.backHeatingsClamped, 0);

                        AddOnItems[i].gameObject.SetActive(true);
                        AddOnItems[i].SetInt(TerrazzaControllerScript.BackHeatingHeight, false, clamped, "montageWallHeightKey", null, terrazza.addOns.heating.backHeight.vector.z.ToString());

                    }
                    break;
                case 36:
                    if(terrazza.cat == 3 && terrazza.index == 0)
                    {
                        if (terrazza.addOns.housing.available)
                        {
                            AddOnItems[i].gameObject.SetActive(true);
                            AddOnItems[i].SetToggle(TerrazzaController.Instance.ShowHousing, terrazza.addOns.housing.selected, "xRoof", null, false);
                        }
                    }
                    break;
            }
        }

        // Rings the back-heating count items shown above; fewer than two leaves them unlinked.
        SetNextSelectors(heatingInspectors);

        // All wall slots are hidden, then one is shown per wall, so WallItems needs at least
        // walls.Length entries.
        if (terrazza.walls != null)
        {
            Headers[8].gameObject.SetActive(true);
            Contents[8].gameObject.SetActive(true);
            availables[8] = true;

            List<InspectorItem> wallInspectors = new List<InspectorItem>();

            for (int i = 0; i < WallItems.Length; i++)
            {
                WallItems[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < terrazza.walls.Length; i++)
            {
                WallItems[i].gameObject.SetActive(true);
                wallInspectors.Add(WallItems[i]);

                bool clamped = IsClamped(ProjectController.Instance.wallsClamped,i);

                // Bound to "WallHeights" with the wall index; the clamp is consumed per wall.
                WallItems[i].SetInt(TerrazzaControllerScript, "WallHeights", new object[] { i }, false, clamped, terrazza.walls[i].key, mm, terrazza.walls[i].vector.z.ToString());
            }

            SetNextSelectors(wallInspectors);
        }
        else
        {
            Headers[8].gameObject.SetActive(false);
            Contents[8].gameObject.SetActive(false);
            availables[8] = false;
        }

        // The roof fabric section (index 6) exists only for category 3.
        if (terrazza.cat == 3)
        {
            Headers[6].gameObject.SetActive(true);
            Contents[6].gameObject.SetActive(true);
            availables[6] = true;

            for (int i = 0; i < RoofItems.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        RoofItems[i].gameObject.SetActive(true);
                        RoofItems[i].SetFabricButton(0, -1, terrazza.shadowing.roof.fabric, ProjectController.Instance.FabricMaterials[0].mainTexture, "fabricTexture", null);
                        break;
                    case 1:
                        RoofItems[i].gameObject.SetActive(true);
                        // Uses the first in/out entry, with vector.y and vector.z in the positions
                        // the volant slider fills with its range and value.
                        RoofItems[i].SetSlider(ShadowingController.Instance, "RoofsInOut", terrazza.shadowing.roof.inOuts[0].vector.y, terrazza.shadowing.roof.inOuts[0].vector.z, 0, "vertitexBetweenPillarsHeightPreview", null);
                        break;
                    case 2:
                        // cat is already 3 inside this branch, so slot 2 is shown here.
                        if (terrazza.cat == 3)
                        {
                            // Same inline consume-on-read as the overhang clamps.
                            bool clamped = ProjectController.Instance.roofExtendClamped.Contains(0);
                            if (clamped)
                            {
                                ProjectController.Instance.roofExtendClamped.Remove(0);
                            }
                            RoofItems[i].gameObject.SetActive(true);
                            RoofItems[i].SetInt(TerrazzaController.Instance.RoofExtend, false, clamped, terrazza.shadowing.roof.extend.key, mm, terrazza.shadowing.roof.extend.vector.z.ToString());
                        }
                        else
                        {
                            RoofItems[i].gameObject.SetActive(false);
                        }
                        break;
                }
            }
        }
        else
        {
            Headers[6].gameObject.SetActive(false);
            Contents[6].gameObject.SetActive(false);
            availables[6] = false;
        }

        // Availability is handed over before Switch so the switcher acts on this terrazza's
        // sections; the language refresh runs last, after every item has received its key.
        InspectorSwitcherScript.SetAvailables(availables);
        InspectorSwitcherScript.Switch();
        LanguageController.Instance.Refresh();
    }

    /// <summary>
    /// Links each item to a next and a previous neighbour in a closed ring: with A, B, C, A gets
    /// (B, C), B gets (C, A) and C gets (A, B). Lists with zero or one item are left unlinked.
    /// </summary>
    void SetNextSelectors(List<InspectorItem> inspectorItems)
    {
        if (inspectorItems.Count > 1)
        {
            for (int i = 0; i < inspectorItems.Count; i++)
            {
                if (i == 0)
                {
                    inspectorItems[i].SelectNext(inspectorItems[i+1], inspectorItems[inspectorItems.Count-1]);
                }
                else if (i == inspectorItems.Count-1)
                {
                    inspectorItems[i].SelectNext(inspectorItems[0], inspectorItems[i-1]);
                }
                else
                {
                    inspectorItems[i].SelectNext(inspectorItems[i+1], inspectorItems[i-1]);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the index is stored, and removes it from the shared list, so the next
    /// call for that index reports false unless something adds it again. Remove drops one
    /// occurrence, so a duplicated index reports true once more.
    /// </summary>
    bool IsClamped(List<int> clampedList, int index)
    {
        if (clampedList.Contains(index))
        {
            clampedList.Remove(index);
            return true;
        }
        else
        {
            return false;
        }
    }
}
