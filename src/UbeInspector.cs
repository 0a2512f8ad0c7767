/*
 * Fills the ube inspector for one terrazza by turning item widgets on or off and binding each one
 * to a method name on UbeControllerScript, or on TerrazzaController for the riegel toggles, with {
 * underSystem, field } arguments. The underSystems slots are fixed: left 0, right 1, lower front
 * 2, middle 3, upper front 4. Each item list is hidden first, then re-enabled case by case from
 * the current types, counts and frontPos values. Section flags go to InspectorSwitcherScript
 * before Switch, and the language refresh runs last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UbeInspector : MonoBehaviour
{
    public InspectorSwitcher InspectorSwitcherScript;

    public UbeController UbeControllerScript;

    public UnityEngine.EventSystems.EventSystem eventSystem;

    [Space(20)]
    public GameObject[] Headers;

    /// <summary>
    /// Parallel to Headers; Set shows or hides only entries 2 and 3.
    /// </summary>
    public GameObject[] Contents;

    /// <summary>
    /// The slot order comes from the switch in Set: 0 classic dropdown, 1 classic count, 2 lower
    /// type, 3 W17 count, 4 stulp toggle, 5 W50 count, 6 W50 button, 7 riegel toggle. Any slot past
    /// 7 stays hidden.
    /// </summary>
    public InspectorItem[] LeftItems;

    /// <summary>
    /// Slot 0 is the position dropdown. Zero-based field n then owns slots 4n+1 (type), 4n+2
    /// (count), 4n+3 (stulp toggle) and 4n+4 (W50 button), up to slot 32 for eight fields.
    /// </summary>
    public InspectorItem[] FrontZeroItems;

    /// <summary>
    /// Only slot 0 is configured, as the classic type dropdown for underSystems[3].
    /// </summary>
    public InspectorItem[] MiddleOneItems;

    /// <summary>
    /// Uses the same slot layout as FrontZeroItems, bound to underSystems[4], frontPos[1] and
    /// pillarOffsets[1].
    /// </summary>
    public InspectorItem[] FrontOneItems;

    /// <summary>
    /// Uses the same slot order as LeftItems, bound to underSystems[1] and specials[1].
    /// </summary>
    public InspectorItem[] RightItems;

    public GameObject TopMenuEntry;

    /// <summary>
    /// Icon shared by every W50 settings button in all sections.
    /// </summary>
    public Sprite WFiftySettingsSprite;

    public void Set(Terrazza terrazza)
    {
        // One flag per header; the entries Set does not write stay false.
        bool[] available = new bool[Headers.Length];

        // Without an ube the method returns here, so the switcher and the language refresh are not
        // called on this path.
        if (terrazza.ube == null)
        {
            TopMenuEntry.SetActive(false);
            return;
        }
        else
        {
            TopMenuEntry.SetActive(true);


            int fieldCount = 1;
            //0 = left
            available[0] = true;
            //LEFT ITEMS
           
            object[] atts;
            // Hiding every slot first keeps widgets from an earlier Set visible only if the
            // current data turns them on again.
            for (int i = 0; i < LeftItems.Length; i++)
            {

                LeftItems[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < LeftItems.Length; i++)
            {
                switch (i)
                {
                    // The options are the full classicTypes row for the current language, not
                    // filtered through possibleClassics as in the middle section.
                    case 0:
                        //setc klasyky
                        if (terrazza.ube.underSystems[0].possibleClassics.Length > 1 && terrazza.cat != 2)
                        {
                            LeftItems[i].gameObject.SetActive(true);

                            LeftItems[i].SetDropdown(UbeControllerScript, "ClassicType", new object[] { 0, 0 }, UbeControllerScript.classicTypes[LanguageController.Instance.actualLng], terrazza.ube.underSystems[0].classicType, "left", null);
                        }
                        break;
                    case 1:
                        //SET KLASYKY PPOCET
                        if (terrazza.ube.underSystems[0].classicType > 0)
                        {
                            LeftItems[i].gameObject.SetActive(true);

                            // Left and right both check index 0 of ubeClassicCountClamped. The
                            // left check runs first and removes that entry when this item is
                            // shown, so the right side then reads false.
                            LeftItems[i].SetInt(UbeControllerScript, "ClassicCount", new object[] { 0, 0 }, false, IsClamped(ProjectController.Instance.ubeClassicCountClamped, 0), terrazza.ube.underSystems[0].classics[0].count.key, null, terrazza.ube.underSystems[0].classics[0].count.vector.z.ToString());
                        }
                        break;
                    // Shown when classicType is above 1, or always for cat 2, which also hides the
                    // classic items through the cat != 2 checks.
                    case 2:
                        //SET lower typ
                       
                        if (terrazza.ube.underSystems[0].classicType > 1 || terrazza.cat == 2)
                        {
                            string[] options;
                            // The dropdown lists only the allowed lower types, in possibleLowers
                            // order.
                            options = Options(terrazza.ube.underSystems[0].possibleLowers, UbeControllerScript.lowerTypes);
                            LeftItems[i].gameObject.SetActive(true);
                            LeftItems[i].SetDropdown(UbeControllerScript, "LowerType", new object[] { 0, 0 }, options, terrazza.ube.underSystems[0].lowerType, "leftU", null);
                        }
                        break;
                    // Lower type 1 shows the W17 count and the stulp toggle; lower type 2 shows
                    // the W50 count and settings button. Both read element 0 of their list.
                    case 3:
                        //SET W17 pocet
                        if (terrazza.ube.underSystems[0].lowerType == 1)
                        {
                            LeftItems[i].gameObject.SetActive(true);

                            LeftItems[i].SetInt(UbeControllerScript, "WSevenTeenCount", new object[] { 0, 0 }, false, IsClamped(ProjectController.Instance.ubeCountClamped[0], 0), terrazza.ube.underSystems[0].sevenTeens[0].count.key,null , terrazza.ube.underSystems[0].sevenTeens[0].count.vector.z.ToString());
                        }
                        break;
                    case 4:
                        //SET stulp toggle 
                        if (terrazza.ube.underSystems[0].lowerType == 1)
                        {
                            LeftItems[i].gameObject.SetActive(true);
                            LeftItems[i].SetToggle(UbeControllerScript, "UseStulp", new object[] { 0, 0 }, terrazza.ube.underSystems[0].sevenTeens[0].useStulp.selected, "useStulp",null, false);

                        }
                        break;
                    case 5:
                        //SET W50 pocet
                        if (terrazza.ube.underSystems[0].lowerType == 2)
                        {
                            LeftItems[i].gameObject.SetActive(true);

                            LeftItems[i].SetInt(UbeControllerScript, "WFiftyCount", new object[] { 0, 0 }, false, IsClamped(ProjectController.Instance.ubeCountClamped[0], 0), terrazza.ube.underSystems[0].fiftys[0].count.key, null, terrazza.ube.underSystems[0].fiftys[0].count.vector.z.ToString());
                        }
                        break;
                    case 6:
                        //SET W50 SETTINGS
                        if (terrazza.ube.underSystems[0].lowerType == 2)
                        {
                            LeftItems[i].gameObject.SetActive(true);
                            LeftItems[i].SetSystemPartButton(0, 0, WFiftySettingsSprite, "w50", "open", null);
                        }
                        break;
                    case 7:
                        //SET LEFT RIEGEL
                        if (terrazza.cat == 2 && terrazza.specials[0].available)
                        {
                            LeftItems[i].gameObject.SetActive(true);
                            LeftItems[i].SetToggle(TerrazzaController.Instance, "SelectRiegel", 0, terrazza.specials[0].selected, "pureRiegel", null, false);
                        }
                        break;
                    default: break;
                }
            }
            //11 - front dolu
            available[1] = true;
            //FRONT DOLU ITEMS
            for (int i = 0; i < FrontZeroItems.Length; i++)
            {

                FrontZeroItems[i].gameObject.SetActive(false);
            }
            // One field is the default. When frontPos[0] is 1, each gap between pillar offsets is
            // a field: 5 offsets give 4 fields, and 12 offsets give 11, which is capped to 8.
            fieldCount = 1;
            if (terrazza.ube.frontPos[0] == 1)
            {
                fieldCount = TerrazzaController.Instance.actualTerrazzas.pillarOffsets[0].Length - 1;

                {
                    //4n+1-4n+3
                    if (fieldCount < 8) { fieldCount = fieldCount; }
                    else { fieldCount = 8; }
                }
            }
            // Each check of the form i <= fieldCount * 4 - k passes only for fields below
            // fieldCount. With 2 fields, the type slots 1 and 5 pass, but 9 fails because 9 > 5.
            for (int i = 0; i < FrontZeroItems.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        //set pozice dolu
                        FrontZeroItems[i].gameObject.SetActive(true);
                        FrontZeroItems[i].SetDropdown(UbeControllerScript.LowerPositionFrontZeros, UbeControllerScript.lowerPositions[LanguageController.Instance.actualLng], terrazza.ube.frontPos[0], "frontUBEType", null);
                        break;
                    case 1:
                    case 5:
                    case 9:
                    case 13:
                    case 17:
                    case 21:
                    case 25:
                    case 29:
                        //set type
                        if (i <= (fieldCount) * 4 - 3)
                        {
                            FrontZeroItems[i].gameObject.SetActive(true);
                            // Maps the type slot to its field: slot 5 gives (5 + 3) / 4 - 1 = 1.
                            // The label shown is "# 2".
                            int frontIndex = ((i + 3) / 4) - 1;
                            atts = new object[] { 2, frontIndex };
                            string[] values;
                            // A frontPos of 0 offers the possibleBehinds types; any other value
                            // offers possibleBetweens.
                            if (terrazza.ube.frontPos[0] == 0) { values = Options(terrazza.ube.underSystems[2].possibleBehinds, UbeControllerScript.frontTypes); }
                            else { values = Options(terrazza.ube.underSystems[2].possibleBetweens, UbeControllerScript.frontTypes); }
                            FrontZeroItems[i].SetDropdown(UbeControllerScript, "FrontType", atts, values, terrazza.ube.underSystems[2].frontTypes[frontIndex], "field", "# " + (frontIndex + 1).ToString());
                        }
                        break;

                    case 2:
                    case 6:
                    case 10:
                    case 14:
                    case 18:
                    case 22:
                    case 26:
                    case 30:
                        //set W7 pocet
                        if (i <= (fieldCount) * 4 - 2)
                        {

                            // Slot 6 gives (6 + 2) / 4 - 1 = 1. Front type 1 shows a W17 count,
                            // type 2 a W50 count, and any other type leaves the slot hidden.
                            int index = ((i + 2) / 4) - 1;
                            if (terrazza.ube.underSystems[2].frontTypes[index] == 1)
                            {
                                FrontZeroItems[i].gameObject.SetActive(true);
                                FrontZeroItems[i].SetInt(UbeControllerScript, "WSevenTeenCount", new object[] { 2, index }, false, IsClamped(ProjectController.Instance.ubeCountClamped[2], index), terrazza.ube.underSystems[2].sevenTeens[index].count.key,null , terrazza.ube.underSystems[2].sevenTeens[index].count.vector.z.ToString());
                            }
                            else if (terrazza.ube.underSystems[2].frontTypes[index] == 2)
                            {
                                FrontZeroItems[i].gameObject.SetActive(true);
                                FrontZeroItems[i].SetInt(UbeControllerScript, "WFiftyCount", new object[] { 2, index }, false, IsClamped(ProjectController.Instance.ubeCountClamped[2], index), terrazza.ube.underSystems[2].fiftys[index].count.key, null, terrazza.ube.underSystems[2].fiftys[index].count.vector.z.ToString());
                            }
                        }
                        break;
                    case 3:
                    case 7:
                    case 11:
                    case 15:
                    case 19:
                    case 23:
                    case 27:
                    case 31:
                        //set stulp use toggle
                        if (i <= (fieldCount) * 4 - 1)
                        {

                            // The stulp toggle belongs to W17 fields only, so it shows only for
                            // front type 1.
                            int index = ((i + 1) / 4) - 1;
                            if (terrazza.ube.underSystems[2].frontTypes[index] == 1)
                            {
                                FrontZeroItems[i].gameObject.SetActive(true);
                                FrontZeroItems[i].SetToggle(UbeControllerScript, "UseStulp", new object[] { 2, index }, terrazza.ube.underSystems[2].sevenTeens[index].useStulp.selected, "useStulp",null, false);
                            }
                        }
                        break;
                    case 4:
                    case 8:
                    case 12:
                    case 16:
                    case 20:
                    case 24:
                    case 28:
                    case 32:
                        //ubrat
                        if (i <= (fieldCount) * 4)
                        {

                            // Slot 8 gives 8 / 4 - 1 = 1. The settings button shows only for W50
                            // fields (type 2).
                            int index = (i / 4) - 1;
                            if (terrazza.ube.underSystems[2].frontTypes[index] == 2)
                            {
                                FrontZeroItems[i].gameObject.SetActive(true);
                                FrontZeroItems[i].SetSystemPartButton(2, index, WFiftySettingsSprite, "w50", "open", null);
                            }
                        }
                        break;
                    default: break;
                }
            }



            //12 - mid dolu
            if (terrazza.ube.underSystems.Length > 3)
            {
                Headers[2].SetActive(true);
                Contents[2].SetActive(true);
                available[2] = true;

                // Unlike the side sections, these options are filtered through possibleClassics.
                MiddleOneItems[0].SetDropdown(UbeControllerScript, "ClassicType", new object[] { 3, 0 }, Options(terrazza.ube.underSystems[3].possibleClassics, UbeControllerScript.classicTypes), terrazza.ube.underSystems[3].classicType, "mid", null);
            }
            else
            {
                Headers[2].SetActive(false);
                Contents[2].SetActive(false);
                available[2] = false;
            }
            //13 - front up
            if (terrazza.ube.underSystems.Length > 4)
            {
                Headers[3].SetActive(true);
                Contents[3].SetActive(true);
                available[3] = true;
                //FRONT UP ITEMS
                for (int i = 0; i < FrontOneItems.Length; i++)
                {

                    FrontOneItems[i].gameObject.SetActive(false);
                }
                // fieldCount is reset so the lower front's field count does not carry over into
                // this section.
                fieldCount = 1;
                if (terrazza.ube.frontPos[1] == 1)
                {
                    fieldCount = TerrazzaController.Instance.actualTerrazzas.pillarOffsets[1].Length - 1;

                    {
                        //4n+1-4n+3
                        if (fieldCount < 8) { fieldCount = fieldCount; }
                        else { fieldCount = 8; }
                    }
                }
                for (int i = 0; i < FrontOneItems.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            //set pozice hore
                            FrontOneItems[i].gameObject.SetActive(true);
                            FrontOneItems[i].SetDropdown(UbeControllerScript.LowerPositionFrontOnes, UbeControllerScript.lowerPositions[LanguageController.Instance.actualLng], terrazza.ube.frontPos[1], "frontUBEType", null);
                            break;
                        case 1:
                        case 5:
                        case 9:
                        case 13:
                        case 17:
                        case 21:
                        case 25:
                        case 29:
                            //set type
                            if (i <= (fieldCount) * 4 - 3)
                            {
                                FrontOneItems[i].gameObject.SetActive(true);
                                int frontIndex = ((i + 3) / 4) - 1;
                                atts = new object[] { 4, frontIndex };
                                string[] values;
                                if (terrazza.ube.frontPos[1] == 0) { values = Options(terrazza.ube.underSystems[4].possibleBehinds, UbeControllerScript.frontTypes); }
                                else { values = Options(terrazza.ube.underSystems[4].possibleBetweens, UbeControllerScript.frontTypes); }
                                FrontOneItems[i].SetDropdown(UbeControllerScript, "FrontType", atts, values, terrazza.ube.underSystems[4].frontTypes[frontIndex], "field", "# " + (frontIndex + 1).ToString());
                            }
                            break;

                        case 2:
                        case 6:
                        case 10:
                        case 14:
                        case 18:
                        case 22:
                        case 26:
                        case 30:
                            //set W7 pocet
                            if (i <= (fieldCount) * 4 - 2)
                            {

                                int index = ((i + 2) / 4) - 1;
                                if (terrazza.ube.underSystems[4].frontTypes[index] == 1)
                                {
                                    FrontOneItems[i].gameObject.SetActive(true);
                                    FrontOneItems[i].SetInt(UbeControllerScript, "WSevenTeenCount", new object[] { 4, index }, false, IsClamped(ProjectController.Instance.ubeCountClamped[4], index), terrazza.ube.underSystems[4].sevenTeens[index].count.key, null, terrazza.ube.underSystems[4].sevenTeens[index].count.vector.z.ToString());
                                }
                                else if (terrazza.ube.underSystems[4].frontTypes[index] == 2)
                                {
                                    FrontOneItems[i].gameObject.SetActive(true);
                                    FrontOneItems[i].SetInt(UbeControllerScript, "WFiftyCount", new object[] { 4, index }, false, IsClamped(ProjectController.Instance.ubeCountClamped[4], index), terrazza.ube.underSystems[4].fiftys[index].count.key, null, terrazza.ube.underSystems[4].fiftys[index].count.vector.z.ToString());
                                }
                            }
                            break;
                        case 3:
                        case 7:
                        case 11:
                        case 15:
                        case 19:
                        case 23:
                        case 27:
                        case 31:
                            //set stulp use toggle
                            if (i <= (fieldCount) * 4 - 1)
                            {

                                int index = ((i + 1) / 4) - 1;
                                if (terrazza.ube.underSystems[4].frontTypes[index] == 1)
                                {
                                    FrontOneItems[i].gameObject.SetActive(true);
                                    FrontOneItems[i].SetToggle(UbeControllerScript, "UseStulp", new object[] { 4, index }, terrazza.ube.underSystems[4].sevenTeens[index].useStulp.selected, "useStulp",null, false);
                                }
                            }
                            break;
                        case 4:
                        case 8:
                        case 12:
                        case 16:
                        case 20:
                        case 24:
                        case 28:
                        case 32:
                            //ubrat
                            if (i <= (fieldCount) * 4)
                            {

                                int index = (i / 4) - 1;
                                if (terrazza.ube.underSystems[4].frontTypes[index] == 2)
                                {
                                    FrontOneItems[i].gameObject.SetActive(true);
                                    FrontOneItems[i].SetSystemPartButton(4, index, WFiftySettingsSprite, "w50","open",null );
                                }
                            }
                            break;
                        default: break;
                    }
                }

            }
            else
            {
                Headers[3].SetActive(false);
                Contents[3].SetActive(false);
                available[3] = false;
            }

            //14 - right
            available[4] = true;
            for (int i = 0; i < RightItems.Length; i++)
            {

                RightItems[i].gameObject.SetActive(false);
            }
            //RIGHT ITEMS
            atts = new object[] { 1, 0 };
            for (int i = 0; i < RightItems.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        //setc klasyky
                        if (terrazza.ube.underSystems[1].possibleClassics.Length > 1 && terrazza.cat != 2)
                        {
                            RightItems[i].gameObject.SetActive(true);

                            RightItems[i].SetDropdown(UbeControllerScript, "ClassicType", atts, UbeControllerScript.classicTypes[LanguageController.Instance.actualLng], terrazza.ube.underSystems[1].classicType, "right",null );
                        }
                        break;
                    case 1:
                        //SET KLASYKY PPOCET
                        if (terrazza.ube.underSystems[1].classicType > 0)
                        {
                            RightItems[i].gameObject.SetActive(true);

                            RightItems[i].SetInt(UbeControllerScript, "ClassicCount", atts, false, IsClamped(ProjectController.Instance.ubeClassicCountClamped, 0), terrazza.ube.underSystems[1].classics[0].count.key, null, terrazza.ube.underSystems[1].classics[0].count.vector.z.ToString());
                        }
                        break;
                    case 2:
                        //SET lower typ

                        if (terrazza.ube.underSystems[1].classicType > 1 || terrazza.cat == 2)
                        {
                            string[] options;
                            options = Options(terrazza.ube.underSystems[1].possibleLowers, UbeControllerScript.lowerTypes);

                            RightItems[i].gameObject.SetActive(true);
                            RightItems[i].SetDropdown(UbeControllerScript, "LowerType", atts, options, terrazza.ube.underSystems[1].lowerType, "rightU", null);
                        }
                        break;
                    case 3:
                        //SET W17 pocet
                        if (terrazza.ube.underSystems[1].lowerType == 1)
                        {
                            RightItems[i].gameObject.SetActive(true);

                            RightItems[i].SetInt(UbeControllerScript, "WSevenTeenCount", atts, false, IsClamped(ProjectController.Instance.ubeCountClamped[1], 0), terrazza.ube.underSystems[1].sevenTeens[0].count.key, null, terrazza.ube.underSystems[1].sevenTeens[0].count.vector.z.ToString());
                        }
                        break;
                    case 4:
                        //SET stulp toggle 
                        if (terrazza.ube.underSystems[1].lowerType == 1)
                        {
                            RightItems[i].gameObject.SetActive(true);
                            RightItems[i].SetToggle(UbeControllerScript, "UseStulp", atts, terrazza.ube.underSystems[1].sevenTeens[0].useStulp.selected, "useStulp",null, false);
                        }
                        break;
                    case 5:
                        //SET W50 pocet
                        if (terrazza.ube.underSystems[1].lowerType == 2)
                        {

                            RightItems[i].gameObject.SetActive(true);
                            RightItems[i].SetInt(UbeControllerScript, "WFiftyCount", atts, false, IsClamped(ProjectController.Instance.ubeCountClamped[1], 0), terrazza.ube.underSystems[1].fiftys[0].count.key, null, terrazza.ube.underSystems[1].fiftys[0].count.vector.z.ToString());
                        }
                        break;
                    case 6:
                        //SET W50 SETTINGS
                        if (terrazza.ube.underSystems[1].lowerType == 2)
                        {
                            RightItems[i].gameObject.SetActive(true);
                            RightItems[i].SetSystemPartButton(1, 0, WFiftySettingsSprite, "w50","open", null);
                        }
                        break;
                    case 7:
                        //SET RIGHT RIEGEL
                        if (terrazza.cat == 2 && terrazza.specials[1].available)
                        {
                            RightItems[i].gameObject.SetActive(true);
                            RightItems[i].SetToggle(TerrazzaController.Instance, "SelectRiegel", 1, terrazza.specials[1].selected, "pureRiegel",null ,false);
                        }
                        break;
                    default: break;
                }
            }

        }
        
        // The flags are handed over before Switch, so the switch sees this terrazza's sections.
        InspectorSwitcherScript.SetAvailables(available);
        InspectorSwitcherScript.Switch();
       
        // Runs after every item has been given its language key.
        LanguageController.Instance.Refresh();
    }



    /// <summary>
    /// Returns true and removes the first matching entry, so each entry reports a clamp once.
    /// Duplicate entries for one index give one true per copy.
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

    /// <summary>
    /// Turns allowed indices into labels in the current language: possibles {0, 2} with a row ["a",
    /// "b", "c"] give ["a", "c"]. Each index must be valid for that row.
    /// </summary>
    string[] Options(int[] posibbles, string[][] types)
    {
        string[] options = new string[posibbles.Length];
        for (int i = 0; i < options.Length; i++)
        {
            options[i] = types[LanguageController.Instance.actualLng][posibbles[i]];
        }
        return options;
    }

    

    
}
