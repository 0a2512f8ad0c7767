/*
 * Single inspector for two kinds of terrace parts. Type 0 covers the pillars of every pillar
 * system, counted as one list. Type 1 covers the elements of one fifty inside one UBE system. Set
 * picks the type, highlights the scene objects, counts them and selects the first one. Last and
 * Next cycle with wrap-around, and Select(object[]) takes clicks from the scene. Each selection
 * highlights one part and runs BuildUI, which rebuilds the cycle text and shows only the items
 * that fit the selected part. Close undoes the highlighting and brings back the top menus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class PillarInspector : MonoBehaviour
{
    public ClickObject ClickObjectScript;

    public GameObject PillarUI;
    public GameObject[] TopMenus;
    public Text CycleText;
    public LanguageEntry Header;
    public LanguageEntry InfoText;
    public InspectorItem[] PillarItems;
    public InspectorItem[] UbeItems;

    /// <summary>
    /// Type 0 uses two entries, set and pillar. Type 1 uses three: system, fifty and element.
    /// </summary>
    public int[] actualIndices;
    /// <summary>
    /// Zero-based position within actualCount, used for cycling and for the counter text.
    /// </summary>
    private int actualIndex;
    private int actualCount;
    private int type;

    /// <summary>
    /// Indexed by type, then by the language index; each row has one entry for each of four
    /// languages.
    /// </summary>
    private readonly string[][] lngObjects = new string[][]
    {
        new string[] {"Pillar", "Pfosten", "Montant", "Staander"},
        new string[] {"GE", "UBE", "Châssis", "OBE"}
    };

    /// <summary>
    /// Indexed by type, so type must be 0 or 1.
    /// </summary>
    private readonly string[] lngHeaderKeys = new string[] { "usePillarOffset", "w50fixed" };

    private readonly string[] lngInfoKeys = new string[] { "pillarOffset-help", "w50fixed-help" };
    private readonly string[] lngOf = new string[]{"of", "von", "sur", "van"};

    public static PillarInspector Instance;

    public enum Type
    {
        /// <summary>
        /// Matches type 1, the UBE fifty elements.
        /// </summary>
        Fifty = 1
    }

    void Awake()
    {
        // A second instance removes its whole GameObject, which keeps Instance pointing at the
        // first.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void Set(int type, int system, int part)
    {
        // The element index starts at 0, so the first element of that fifty is selected.
        actualIndices = new int[] { system, part, 0 };
        Set(type);
    }

    public void Set(int newType)
    {
        type = newType;
        ClickObjectScript.Set(type);
        // Setting the key and adding the entry lets the language controller translate the header.
        Header.key = lngHeaderKeys[type];
        LanguageController.Instance.AddEntry(Header);
        InfoText.key = lngInfoKeys[type];
        LanguageController.Instance.AddEntry(InfoText);

        PillarUI.SetActive(true);
        // Top menus are hidden while the inspector is open; Close turns them back on.
        for (int i = 0; i < TopMenus.Length; i++)
        {
            TopMenus[i].SetActive(false);
        }
        // Reset here because the pillar branch selects [0,0] without recomputing actualIndex.
        actualIndex = 0;
        actualCount = 0;
        if (type == 0)
        {
            ProjectController.Instance.BeautyShot(ProjectController.Instance.actualProject.terrazza, true);
            for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.PillarSystems.Length; i++)
            {
                TerrazzaController.Instance.actualTerrazzas.PillarSystems[i].ClickMe(true);
                // Pillars of all systems are counted as one list: sets with 4 and 3 active pillars
                // give a count of 7.
                actualCount += TerrazzaController.Instance.actualTerrazzas.PillarSystems[i].activeCount;
            }
            // new int[2] is [0,0], the first pillar of the first set. An int[] cannot be converted
            // to object[], so this calls the private Select(int[]).
            Select(new int[2]);
        }
        else
        {
            for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems.Length; i++)
            {
                // Only the chosen UBE system stays clickable.
                TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[i].ClickMe(false);
            }
            TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[actualIndices[0]].ClickMe(true);

            // The count is the z component of the fifty's stored count vector.
            actualCount = ProjectController.Instance.actualProject.terrazza.ube.underSystems[actualIndices[0]].fiftys[actualIndices[1]].count.vector.z;
            Select(actualIndices);
        }
    }

    public void Last()
    {
        actualIndex--;
        if (actualIndex < 0)
        {
            // Wraps from the first part to the last: with 7 parts, index -1 becomes 6.
            actualIndex = actualCount - 1;
        }
        Select(GetIndices(actualIndex));
    }

    public void Next()
    {
        actualIndex++;
        if (actualIndex >= actualCount)
        {
            // Wraps from the last part back to 0.
            actualIndex = 0;
        }
        Select(GetIndices(actualIndex));
    }

    public void Close()
    {
        // The highlights and the panel are reset only while a terrace is active, but the top menus
        // are turned back on in every case.
        if (ProjectController.Instance.isTerrazza)
        {
            ClickObjectScript.SetDefault();

            PillarUI.SetActive(false);
            if (type == 0)
            {
                for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.PillarSystems.Length; i++)
                {
                    TerrazzaController.Instance.actualTerrazzas.PillarSystems[i].Highlight(false, true);
                    TerrazzaController.Instance.actualTerrazzas.PillarSystems[i].ClickMe(false);
                }
            }
            else
            {
                for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems.Length; i++)
                {
                    for (int j = 0; j < TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[i].Fifties.Length; j++)
                    {
                        TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[i].Fifties[j].Highlight(false, true);
                    }
                }
            }
        }
        for (int i = 0; i < TopMenus.Length; i++)
        {
            TopMenus[i].SetActive(true);
        }
    }

    /// <summary>
    /// Handles a click message of boxed ints. For type 0 the two indices are turned into the flat
    /// index. For type 1 the third value is already the element index.
    /// </summary>
    public void Select(object[] message)
    {
        int[] indices;
        if (type == 0)
        {
            indices = new int[2] { (int)message[0], (int)message[1] };
            actualIndex = GetActualIndex(indices);
        }
        else
        {
            indices = new int[3] { (int)message[0], (int)message[1], (int)message[2] };
            actualIndex = (int)message[2];
        }
        Select(indices);
    }

    private void Select(int[] indices)
    {
        // Stores the given array itself, so a later change to it also changes actualIndices.
        actualIndices = indices;
        if (type == 0)
        {
            // For pillars, highlights are cleared across all systems before one pillar is lit.
            for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.PillarSystems.Length; i++)
            {
                TerrazzaController.Instance.actualTerrazzas.PillarSystems[i].Highlight(false, true);
            }
            TerrazzaController.Instance.actualTerrazzas.PillarSystems[indices[0]].Highlight(indices[1]);
        }
        else
        {
            // For UBE, only the fifties of the selected system are cleared.
            for (int i = 0; i < TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[indices[0]].Fifties.Length; i++)
            {
                TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[indices[0]].Fifties[i].Highlight(false, true);
            }
            TerrazzaController.Instance.actualTerrazzas.ube.UbeSystems[indices[0]].Fifties[indices[1]].Highlight(indices[2]);
        }
        BuildUI();
    }

    public void BuildUI()
    {
        // Rich text: with actualIndex 2 and 7 parts it shows the localized noun, a size-36 3, the
        // localized word for "of", then a size-36 7.
        CycleText.text = lngObjects[type][LanguageController.Instance.actualLng] + "<size=36> " + ((actualIndex) + 1).ToString() + " </size>" + lngOf[LanguageController.Instance.actualLng] + "<size=36> " + actualCount.ToString() + "</size>";

        if (type==0)
        {

            for (int i = 0; i < UbeItems.Length; i++)
            {
                UbeItems[i].gameObject.SetActive(false);
            }
            // The pillar data is looked up with the same two indices used for the scene highlight.
            Pillar actual = ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[actualIndices[0]].pillars[actualIndices[1]];

            for (int i = 0; i < PillarItems.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        if (actual.alignPillar.available)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetToggle(TerrazzaController.Instance.AlignFirstPillar, actual.alignPillar.selected, "alignPillar", null, false);
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 1:
                        // The offset toggle is hidden while the pillar is aligned.
                        if (actual.alignPillar.selected)
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetToggle(TerrazzaController.Instance.EnablePillarOffset, actual.useOffset.selected, "usePillarOffset", null, false);
                        }
                        break;
                    case 2:
                        // The offset value appears when the pillar is aligned or uses an offset.
                        // In the aligned case the value is shown as stored.
                        if (actual.alignPillar.selected)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetInt(TerrazzaController.Instance.PillarSideOffset, true, false, "pillarOffsetValue", "# [mm]", actual.sideOffset.vector.z.ToString());
                        }
                        else if (actual.useOffset.selected)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            int pillarOffset = actual.sideOffset.vector.z;
                            // For the last active pillar of its set the displayed offset is
                            // negated: stored 30 shows -30.
                            if (actualIndices[1] == TerrazzaController.Instance.actualTerrazzas.PillarSystems[actualIndices[0]].activeCount - 1)
                            {
                                pillarOffset = pillarOffset * -1;
                            }
                            // The clamp flag for pillar offsets is always read at index 0.
                            PillarItems[i].SetInt(TerrazzaController.Instance.PillarSideOffset, false, IsClamped(ProjectController.Instance.pillarSideOffsetClamped, 0), "pillarOffsetValue", "# [mm]", pillarOffset.ToString());
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        if (actual.useDischarge.available)
                        {
                            PillarItems[i].gameObject.SetActive(true);
                            PillarItems[i].SetToggle(TerrazzaController.Instance.PillarDischarge, actual.useDischarge.selected, "useDischarge", null, false);
                        }
                        else
                        {
                            PillarItems[i].gameObject.SetActive(false);
                        }
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < PillarItems.Length; i++)
            {
                PillarItems[i].gameObject.SetActive(false);
            }
            int index = actualIndices[2];
            WFiftyElement actual = ProjectController.Instance.actualProject.terrazza.ube.underSystems[actualIndices[0]].fiftys[actualIndices[1]].elements[index];

            // The indices are boxed once and passed with a UbeController method name to each item.
            object[] args = new object[] { actualIndices[0], actualIndices[1], actualIndices[2] };
            for (int i = 0; i < UbeItems.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        UbeItems[i].gameObject.SetActive(true);
                        UbeItems[i].SetDropdown(UbeController.Instance, "WFiftyElementType", args, UbeController.Instance.fiftyTypes[LanguageController.Instance.actualLng],actual.type, "type");
                        break;
                    case 1:
                        // Element type 0 hides the auto-width toggle.
                        if (actual.type==0)
                        {
                            UbeItems[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            UbeItems[i].gameObject.SetActive(true);
                            UbeItems[i].SetToggle(UbeController.Instance, "WFiftyElementAutoWidth", args, actual.autoWidth, "w50fixedAuto", null, false);
                        }
                        break;
                    case 2:
                        // A width field appears only for element types other than 0 with auto
                        // width off.
                        if (actual.type==0 || actual.autoWidth)
                        {
                            UbeItems[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            UbeItems[i].gameObject.SetActive(true);
                            UbeItems[i].SetInt(UbeController.Instance, "WFiftyElementWidth", args, true, IsClamped(ProjectController.Instance.ubeElementWidthClamped, index), "width", "# [mm]", actual.width.vector.z.ToString());
                        }
                        break;
                    case 3:
                        // A height field appears only for element type 2.
                        if (actual.type==2)
                        {
                            UbeItems[i].gameObject.SetActive(true);
                            UbeItems[i].SetInt(UbeController.Instance, "WFiftyElementHeight", args, false, IsClamped(ProjectController.Instance.ubeElementHeightClamped, index), "w50fixedHeight", "# [mm]", actual.height.vector.z.ToString());
                        }
                        else
                        {
                            UbeItems[i].gameObject.SetActive(false);
                        }
                        break;
                }
            }
        }

        LanguageController.Instance.Refresh();
    }

    /// <summary>
    /// Turns a flat index into indices. For pillars it assumes at most two sets: if set 0 has 4
    /// active pillars, index 5 gives [1,1].
    /// </summary>
    private int[] GetIndices(int index)
    {
        int[] indices;
        if (type == 0)
        {
            indices = new int[2];
            if (index < TerrazzaController.Instance.actualTerrazzas.PillarSystems[0].activeCount)
            {
                indices[0] = 0; indices[1] = index;
            }
            else
            {
                indices[0] = 1; indices[1] = index - TerrazzaController.Instance.actualTerrazzas.PillarSystems[0].activeCount;
            }
        }
        else
        {
            // This is the same array as actualIndices, so the element index is written into it
            // before Select stores it again.
            indices = actualIndices;
            indices[2] = index;
        }
        return indices;
    }

    /// <summary>
    /// Inverse of GetIndices for pillars: [1,1] with 4 active pillars in set 0 gives 5.
    /// </summary>
    private int GetActualIndex(int[] indices)
    {
        int value = 0;
        if (indices[0] == 0)
        {
            value = indices[1];
        }
        else
        {
            value = TerrazzaController.Instance.actualTerrazzas.PillarSystems[0].activeCount + indices[1];
        }
        return value;
    }

    /// <summary>
    /// Reading a clamp flag uses it up: the index is removed, so the next check for it returns
    /// false until it is added again.
    /// </summary>
    private bool IsClamped(List<int> clampedList, int index)
    {
        if (clampedList.Contains(index))
        {
            clampedList.Remove(index);
            return true;
        }

        return false;
    }
}
