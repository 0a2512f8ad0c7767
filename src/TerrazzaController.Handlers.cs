/*
 * Handles the terrazza configurator's input: it lays out the product picker, spawns the chosen
 * model under this controller, and applies UI edits to
 * ProjectController.Instance.actualProject.terrazza. Most numeric fields are Vector3Int values
 * that hold a minimum in x, a maximum in y and the current value in z. Text handlers parse the
 * input, clamp it into x..y, and add the field's index to a ProjectController clamp list when the
 * entry was out of range. Most handlers call AddUndo before changing anything and
 * RefreshTerrazza(true) afterwards, and many call ShadowingController.Instance.ResetVerticals in
 * between. terrazzaModel and actualTerrazzas hold the spawned model and its Terrazzas component;
 * InstantiatePrefab sets them, and the pillar and roof-vent handlers read them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;


public partial class TerrazzaController : MonoBehaviour
{
    #region UI

    /// <summary>
    /// Builds exactly two groups for BuildUI. The first holds Terrazzas 0 to 3, and the second
    /// holds Terrazzas 9 up to terrazzaCount-1; entries 4 to 8 go into neither group. Because
    /// BuildUI indexes groupKeys and groupIcons by group position, both arrays need at least two
    /// entries. For example, terrazzaCount 12 puts entries 9, 10 and 11 into the second group.
    /// </summary>
    void CreateTerrazzaUI(string[] groupKeys, Sprite[] groupIcons, Sprite[] productIcons)
    {
        List<Terrazza> terrazzaGroup = new List<Terrazza>();
        List<Terrazza> uberTerrazzaGroup = new List<Terrazza>();

        // The bound is fixed, so Terrazzas must hold at least four entries.
        for (int i = 0; i < 4; i++)
        {
            terrazzaGroup.Add(Terrazzas[i]);
        }

        // BuildUI reads element 0 of every group, so terrazzaCount must be above 9 for this group
        // to have an entry.
        for (int i = 9; i < terrazzaCount; i++)
        {
            uberTerrazzaGroup.Add(Terrazzas[i]);
        }

        Terrazza[][] productGroups = new Terrazza[2][];
        productGroups[0] = terrazzaGroup.ToArray();
        productGroups[1] = uberTerrazzaGroup.ToArray();
        BuildUI(productGroups, groupKeys, groupIcons, productIcons);
    }

    /// <summary>
    /// Rebuilds the product list from scratch. The list is one UIGroup per product group, and each
    /// group's height comes from its product count; after that the container is resized and
    /// scrolled to the top.
    /// </summary>
    void BuildUI(Terrazza[][] productGroups, string[] groupKeys, Sprite[] groupIcons, Sprite[] productIcons)
    {
        // Unity's Destroy takes effect at the end of the frame, so this loop only queues the old
        // groups; their replacements are added in the same frame.
        for (int i = GroupParent.childCount - 1; i >= 0; i--)
        {
            Destroy(GroupParent.GetChild(i).gameObject);
        }

        // Starts the running height at one layout spacing per group. For example, spacing 20 with
        // two groups starts at 40.
        float totalHeight = GroupParent.GetComponent<VerticalLayoutGroup>().spacing * productGroups.Length;

        for (int i = 0; i < productGroups.Length; i++)
        {
            // Uses the index field of the group's first Terrazza, not the loop counter, as the
            // group's identifier for UIGroup.Set.
            int actualIndex = productGroups[i][0].index;
            RectTransform tempGroup = Instantiate(GroupPrefab, GroupParent);
            tempGroup.localPosition = Vector3.zero;
            tempGroup.localScale = Vector3.one;

            // Products are laid out two per row at 180 units per row, rounded up. For example, 4
            // products give ceil(2) × 180 = 360, and 3 products give ceil(1.5) × 180 = 360 as
            // well.
            float tempHeight = Mathf.Ceil(productGroups[i].Length * 0.5f) * 180;
            UIGroup tempGroupScript = tempGroup.GetComponent<UIGroup>();
            tempGroupScript.ProductSprites = productIcons;
            // Set receives the product area height alone; the extra 200 is added only to the
            // RectTransform below.
            tempGroupScript.Set(productGroups[i], groupKeys[i], groupIcons[i], tempHeight, this, actualIndex);
            // The group's own rect is 200 taller than its product area. For example, 360 becomes
            // 560, and that value is also added to totalHeight.
            tempHeight += 200;
            tempGroup.sizeDelta = new Vector2(tempGroup.sizeDelta.x, tempHeight);
            totalHeight += tempHeight;
        }

        // The container height is the spacing start plus every group's full height. For example,
        // 40 + 560 + 560 = 1160 for two groups of four.
        GroupParent.sizeDelta = new Vector2(GroupParent.sizeDelta.x, totalHeight);
        // In a ScrollRect, a normalized y of 1 is the top, so the freshly built list opens at its
        // first group.
        ProductScroller.normalizedPosition = new Vector2(ProductScroller.normalizedPosition.x, 1);
    }

    #endregion

    #region Choose Products

    /// <summary>
    /// Makes the chosen product the project's only structure: the awning is cleared and the
    /// terrazza is set. Both happen before StartConfiguration runs, so the configuration starts
    /// with the new terrazza already in place.
    /// </summary>
    public void SelectProduct(int index)
    {
        ProductsUI.SetActive(false);

        ProjectController.Instance.isTerrazza = true;
        ProjectController.Instance.actualProject.awning = null;

        ProjectController.Instance.actualProject.terrazza = Terrazzas[index];
        ProjectController.Instance.StartConfiguration();
    }

    /// <summary>
    /// Spawns a new model only for an initial setup. Otherwise it reuses actualTerrazzas from the
    /// last InstantiatePrefab call, so a model must already exist.
    /// </summary>
    public void TerrazzaSetup(Terrazza terrazza, bool initialSetup)
    {
        if (initialSetup)
        {
            InstantiatePrefab(terrazza.index, terrazza.cat);
        }

        actualTerrazzas.Setup(terrazza, initialSetup);
    }

    /// <summary>
    /// Does the same work as TerrazzaSetup with initialSetup true: it spawns the model for the
    /// stored terrazza and then runs a full setup.
    /// </summary>
    public void LoadExiting(Terrazza terrazza)
    {
        InstantiatePrefab(terrazza.index, terrazza.cat);
        actualTerrazzas.Setup(terrazza, true);
    }

    /// <summary>
    /// Spawns the model for a category and a per-category prefab index. Category 0 uses
    /// TerrazzaPrefabs, 1 uses SempraPrefabs, 2 uses PurePrefabs, and both 3 and 4 use
    /// PergolaPrefabs.
    /// </summary>
    private void InstantiatePrefab(int index, int catefory)
    {
        // Puts this controller at the origin with unit scale before spawning, so the child model's
        // placement is not offset or scaled by an earlier transform.
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;

        // A category outside 0 to 4 spawns nothing and leaves terrazzaModel unchanged; the lines
        // after the switch then act on the previous model.
        switch (catefory)
        {
            case 0:
                terrazzaModel = Instantiate(TerrazzaPrefabs[index], transform);
                break;
            case 1:
                terrazzaModel = Instantiate(SempraPrefabs[index], transform);
                break;
            case 2:
                terrazzaModel = Instantiate(PurePrefabs[index], transform);
                break;
            case 3:
                terrazzaModel = Instantiate(PergolaPrefabs[index], transform);
                break;
            case 4:
                terrazzaModel = Instantiate(PergolaPrefabs[index], transform);
                break;
        }

        // Sets the model's world position to zero; because the parent was placed at the origin
        // just above, this matches a local position of zero.
        terrazzaModel.transform.localScale = Vector3.one;
        terrazzaModel.transform.position = Vector3.zero;
        // The later handlers read this component for pillar active counts and roof systems; it is
        // replaced on every spawn.
        actualTerrazzas = terrazzaModel.GetComponent<Terrazzas>();
    }

    /// <summary>
    /// Removes the spawned model if there is one and returns the controller to the origin with unit
    /// scale, the same state InstantiatePrefab sets before spawning.
    /// </summary>
    public void ClearTerrazzas()
    {
        if (terrazzaModel != null)
        {
            Destroy(terrazzaModel.gameObject);
        }

        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;
    }
    #endregion

    #region Modifiers

    /// <summary>
    /// Core of the text handlers. It parses the text, clamps the result into vector.x..vector.y,
    /// and keeps the bounds while replacing z. For example, (100, 5000, 2000) with "6000" flags the
    /// index and returns (100, 5000, 5000). Unparsable text reads as 0, so it lands on the minimum
    /// and is flagged whenever x is above 0.
    /// </summary>
    public Vector3Int SetDefaultInVector(Vector3Int vector, string stringValue, int index, List<int> clampList)
    {
        int newValue = CheckConditions(StringToInt(stringValue), vector, index, clampList);
        return new Vector3Int(vector.x, vector.y, newValue);
    }

    void SetDefaultInVector(Vector3Int vector, int value)
    {
        vector = new Vector3Int(vector.x, vector.y, value);
    }

    /// <summary>
    /// Parses with NumberStyles.Float in the language's culture, which accepts a sign, surrounding
    /// spaces, that culture's decimal separator and an exponent. For example, "1e3" gives 1000.
    /// Text with nonzero fractional digits, text outside the int range, or text with group
    /// separators fails to parse and returns 0.
    /// </summary>
    int StringToInt(string stringValue)
    {
        int result;

        if (int.TryParse(stringValue, System.Globalization.NumberStyles.Float,
                                      LanguageController.Instance.culture, out result))
        {
            return result;
        }

        return 0;
    }

    /// <summary>
    /// Both bounds are inclusive, so a value equal to x or y is not flagged. The index is appended
    /// on every out-of-range call, so the list can hold duplicates.
    /// </summary>
    public int CheckConditions(int value, Vector3Int vector, int index, List<int> clampList)
    {
        //If value is out of range, add index to highlight input
        if (value < vector.x || value > vector.y)
        {
            clampList.Add(index);
        }

        //Clamp value between min and max
        return Mathf.Clamp(value, vector.x, vector.y);
    }

    #endregion
    
    #region ParameterDeclaration

    public void BoolAction(bool isBool)
    {
        Debug.Log(isBool);
    }

    #region BasicsSizes

    public void Widths(object[] message)
    {
        // message carries the field index as an int at [0] and the text at [1]. Both are cast
        // directly, so other types throw.
        string text = (string)message[1];

        // Empty text is ignored completely, so no undo step is recorded for it.
        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];
            ProjectController.Instance.AddUndo();

            Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;

            // basicsClamped is shared by several handlers, each in its own range. Widths use the
            // raw index, BuildingDepths index+3, Depths index+6, Height 9 and FrontHeight 10. The
            // ranges stay apart only while each array has three entries or fewer.
            actualTerrazza.widths[index].vector = SetDefaultInVector(actualTerrazza.widths[index].vector,
                                                                    text,
                                                                    index,
                                                                    ProjectController.Instance.basicsClamped);

            // The combined-width limit applies only to categories 0 and 1, and only when there are
            // at least two widths.
            if(actualTerrazza.widths.Length > 1 && actualTerrazza.cat < 2)
            {
                int summarizedWidth = 0;

                for (int i = 0; i < actualTerrazza.widths.Length; i++)
                {
                    summarizedWidth += actualTerrazza.widths[i].vector.z;
                }

                if(summarizedWidth > maxOverallWidths[actualTerrazza.cat])
                {
                    // When the sum exceeds the limit, the edited width is kept and the rest of the
                    // limit is shared evenly among the others with integer division. For example,
                    // a limit of 14000 and widths 6000, 5000 and 5000 (sum 16000) give (14000 −
                    // 6000) / 2 = 4000 for each of the other two. Those other indices are flagged
                    // as clamped.
                    int remainder = (maxOverallWidths[actualTerrazza.cat] - actualTerrazza.widths[index].vector.z) / (actualTerrazza.widths.Length - 1);
                    for (int i = 0; i < actualTerrazza.widths.Length; i++)
                    {
                        if (i != index)
                        {
                            actualTerrazza.widths[i].vector.z = remainder;
                            ProjectController.Instance.basicsClamped.Add(i);
                        }
                    }
                }
            }

            // Recomputes every roof frame count from its width, which replaces any counts set
            // earlier through SetRoofFrames. roofFrames needs at least as many entries as widths.
            if(actualTerrazza.roofFrames != null)
            {
                for (int i = 0; i < actualTerrazza.widths.Length; i++)
                {
                    // Computes ceil(width / 1000) for positive widths. For example, 4500 gives
                    // 4499/1000 + 1 = 5, and 4000 gives 3999/1000 + 1 = 4. The range becomes (n,
                    // 2n, n), so 5 frames may be raised up to 10.
                    int roofFrameVal = ((actualTerrazza.widths[i].vector.z - 1) / 1000) + 1;
                    actualTerrazza.roofFrames[i].vector = new Vector3Int(roofFrameVal, roofFrameVal * 2, roofFrameVal);
                }

            }
             
            // A width change discards pillar counts, offsets and hidden flags, and also the front
            // and under-system choices stored in ube, before the shadowing and the model are
            // rebuilt.
            ResetPillars(true);
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        }           
    }

    public void BuildingDepths(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];
            ProjectController.Instance.AddUndo();
            // Building wall entries go into basicsClamped at index+3 so they do not collide with
            // the width entries.
            ProjectController.Instance.actualProject.terrazza.bldgWalls[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.bldgWalls[index].vector,
                                                                                                           text,
                                                                                                           index+3,
                                                                                                           ProjectController.Instance.basicsClamped);
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        } 
    }

    public void Depths(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];
            ProjectController.Instance.AddUndo();
            Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;
            // Depth entries go into basicsClamped at index+6.
            actualTerrazza.depths[index].vector = SetDefaultInVector(actualTerrazza.depths[index].vector,
                                                                    text,
                                                                    index + 6,
                                                                    ProjectController.Instance.basicsClamped);

            ShadowingController.Instance.ResetVerticals();

            // Uses the clamped depth. For categories 0 and 1, a depth above 3000 forces roof
            // girder option 1; a depth of 3000 or less leaves the current girder choice as it is.
            // For example, 3200 sets the girder to 1.
            if(actualTerrazza.cat < 2 && actualTerrazza.depths[index].vector.z > 3000)
            {
                actualTerrazza.roofGirder.index = 1;
            }

            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    /// <summary>
    /// After clamping the height, this shrinks the front height's range so the front stays below
    /// the height by minOffset. minOffset is 0 for category 2 and minFrontOffset otherwise.
    /// </summary>
    public void Height(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.height.vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.height.vector,
                                                                                                   value,
                                                                                                   9,
                                                                                                   ProjectController.Instance.basicsClamped);
            int minOffset;

            if(ProjectController.Instance.actualProject.terrazza.cat == 2)
            {
                minOffset = 0;
            }
            else
            {
                minOffset = minFrontOffset;
            }

            // Only the maximum and the value of heightFront change, and the minimum is kept. For
            // example, height 2800 with minFrontOffset 200 and front 2700 gives a front of (x,
            // 2600, 2600).
            ProjectController.Instance.actualProject.terrazza.heightFront.vector = new Vector3Int(ProjectController.Instance.actualProject.terrazza.heightFront.vector.x,
                                                                                                    ProjectController.Instance.actualProject.terrazza.height.vector.z - minOffset,
                                                                                                    Mathf.Min(ProjectController.Instance.actualProject.terrazza.heightFront.vector.z, ProjectController.Instance.actualProject.terrazza.height.vector.z - minOffset));
            
            // This handler passes the terrazza to HeightSevenTeen only for category 2, while
            // FrontHeight does so for any category that has a ube.
            if(ProjectController.Instance.actualProject.terrazza.cat == 2 && ProjectController.Instance.actualProject.terrazza.ube != null)
            {
                UbeController.Instance.HeightSevenTeen(ProjectController.Instance.actualProject.terrazza);
            }

            ShadowingController.Instance.ResetVerticals();

            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    /// <summary>
    /// Clamps the front height into its range, then re-applies the upper bound of height −
    /// minOffset, and caps every wall by the new front height.
    /// </summary>
    public void FrontHeight(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;

            actualTerrazza.heightFront.vector = SetDefaultInVector(actualTerrazza.heightFront.vector,
                                                                   value,
                                                                   10,
                                                                   ProjectController.Instance.basicsClamped);

            int minOffset;

            if (actualTerrazza.cat == 2)
            {
                minOffset = 0;
            }
            else
            {
                minOffset = minFrontOffset;
            }

            // Rebuilds y from the current height, so the bound is correct even if heightFront's
            // stored maximum was out of date.
            actualTerrazza.heightFront.vector = new Vector3Int(actualTerrazza.heightFront.vector.x, 
                                                               actualTerrazza.height.vector.z - minOffset, 
                                                               Mathf.Min(actualTerrazza.heightFront.vector.z, 
                                                                         actualTerrazza.height.vector.z - minOffset));

            if (actualTerrazza.walls != null)
            {
                for (int i = 0; i < actualTerrazza.walls.Length; i++)
                {
                    // Each wall gets a range from 0 to the front height, and its value is lowered
                    // if needed. For example, front 2400 and wall 2600 give (0, 2400, 2400).
                    // WallHeights later clamps user input into this range.
                    actualTerrazza.walls[i].vector = new Vector3Int(0, actualTerrazza.heightFront.vector.z, Mathf.Min(actualTerrazza.walls[i].vector.z, actualTerrazza.heightFront.vector.z));
                }
            }

            if (actualTerrazza.ube != null)
            {
                UbeController.Instance.HeightSevenTeen(actualTerrazza);
            }

            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    public void RoofPitch()
    {
        Debug.Log("RoofPitch");
    }

    /// <summary>
    /// Stores the user's girder choice; a later Depths edit above 3000 in categories 0 and 1
    /// overwrites it with 1.
    /// </summary>
    public void RoofGirder(int index)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.roofGirder.index = index;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void Bearings(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.bearings.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void BearingsOffset(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];

            ProjectController.Instance.AddUndo();

            // Bearing offsets record their indices in bearingsClamped, a list separate from the
            // basic sizes.
            ProjectController.Instance.actualProject.terrazza.addOns.bearings.centerOffsets[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.addOns.bearings.centerOffsets[index].vector,
                                                                    text,
                                                                    index,
                                                                    ProjectController.Instance.bearingsClamped);

            ProjectController.Instance.RefreshTerrazza(true);
        }       
    }

    public void Model(int index)
    {
        ProjectController.Instance.AddUndo();

        ProjectController.Instance.actualProject.terrazza.model.index = index;

        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Unlike most text handlers, this one has no empty-text guard and records an undo step first.
    /// Empty or unparsable text therefore reads as 0 and is clamped to the overhang's minimum.
    /// </summary>
    public void RoofOverhangs(object[] message)
    {
        ProjectController.Instance.AddUndo();

        int index = (int)message[0];
        string text = (string)message[1];

        ProjectController.Instance.actualProject.terrazza.model.roofOverhangs[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.model.roofOverhangs[index].vector,
                                                                                                               text,
                                                                                                               index,
                                                                                                               ProjectController.Instance.roofOverhangsClamped);
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void WallHeights(object[] message)
    {
        string text = (string)message[1];

        if(!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];

            ProjectController.Instance.AddUndo();
            // The range used here is the one FrontHeight last set for this wall.
            ProjectController.Instance.actualProject.terrazza.walls[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.walls[index].vector,
                                                                                                           text,
                                                                                                           index,
                                                                                                           ProjectController.Instance.wallsClamped);
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        }

        
    }

    /// <summary>
    /// selected and isOn are separate flags on each LED system; this handler sets selected, and
    /// SwitchLeds sets isOn.
    /// </summary>
    public void ShowLeds(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];

        ProjectController.Instance.actualProject.terrazza.addOns.ledSystems[index].selected = isOn;

        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SwitchLeds(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        bool isOn = (bool)message[1];

        ProjectController.Instance.actualProject.terrazza.addOns.ledSystems[index].isOn = isOn;

        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void ShowLedDesign(bool selected)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.ledDesign.selected = selected;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void SwitchLedDesign(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.ledDesign.isOn = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// type is a position in allowedTypes, and the stored value is the element found there. For
    /// example, allowedTypes {0, 2, 3} with type 1 stores 2.
    /// </summary>
    public void SelectHeating(int type)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.heating.type = ProjectController.Instance.actualProject.terrazza.addOns.heating.allowedTypes[type];
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void HeatingsCountBack(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];

            ProjectController.Instance.AddUndo();

            // Back and front heating counts each use their own clamp list, so the same index can
            // be flagged in both lists independently.
            ProjectController.Instance.actualProject.terrazza.addOns.heating.backCounts[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.addOns.heating.backCounts[index].vector,
                                                                    text,
                                                                    index,
                                                                    ProjectController.Instance.heatingsBackClamped);

            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    public void HeatingsCountFront(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];

            ProjectController.Instance.AddUndo();

            ProjectController.Instance.actualProject.terrazza.addOns.heating.frontCounts[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.addOns.heating.frontCounts[index].vector,
                                                                    text,
                                                                    index,
                                                                    ProjectController.Instance.heatingsFrontClamped);

            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    public void BackHeatingHeight(string height)
    {
        if (!string.IsNullOrEmpty(height))
        {
            ProjectController.Instance.AddUndo();
            // The back heating height is a single field, so it always records slot 0 in
            // backHeatingsClamped.
            ProjectController.Instance.actualProject.terrazza.addOns.heating.backHeight.vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.addOns.heating.backHeight.vector,
                                                                    height,
                                                                    0,
                                                                    ProjectController.Instance.backHeatingsClamped);
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    /// <summary>
    /// Changes no project data, so no undo step is recorded; the refresh shows the icons from the
    /// new flag.
    /// </summary>
    public void ShowRoofVentIcons()
    {
        ProjectController.Instance.showRoofVentIcons = true;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Hides the toggles directly on each roof of the spawned model without a refresh. It skips
    /// systems that have no roof, and does nothing beyond clearing the flag when no model exists.
    /// </summary>
    public void HideRoofVentIcons()
    {
        ProjectController.Instance.showRoofVentIcons = false;

        if (actualTerrazzas != null)
        {
            for (int i = 0; i < actualTerrazzas.Systems.Length; i++)
            {
                if (actualTerrazzas.Systems[i].roof != null)
                {
                    actualTerrazzas.Systems[i].roof.HideToggles();
                }
            }
        }
    }

    public void ToggleRoofVents(object[] message)
    {
        ProjectController.Instance.AddUndo();
        // message holds the roof-vent group index, the vent index inside that group, and the new
        // state, in that order.
        int outerIndex = (int)message[0];
        int innerIndex = (int)message[1];
        bool isOn = (bool)message[2];

        ProjectController.Instance.actualProject.terrazza.addOns.roofVents[outerIndex].vents[innerIndex].selected = isOn;

        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Does nothing when the terrazza has no ube. Otherwise it sets every front position to 1 and
    /// clears the type choices of every under system.
    /// </summary>
    void ResetUBE()
    {
        if (ProjectController.Instance.actualProject.terrazza.ube != null)
        {
            for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.ube.frontPos.Length ; i++)
            {
                ProjectController.Instance.actualProject.terrazza.ube.frontPos[i] = 1;
            }

            UnderSystem[] tempArray = ProjectController.Instance.actualProject.terrazza.ube.underSystems;

            for (int s = 0; s < tempArray.Length; s++)
            {
                UnderSystem underSystem = tempArray[s];

                // Only under systems 2 and 4 have their front types cleared. These are the same
                // indices PillarType passes to ResetFrontTypes for front positions 0 and 1.
                if(s == 2 || s == 4)
                {
                    for (int i = 0; i < underSystem.frontTypes.Length; i++)
                    {
                        underSystem.frontTypes[i] = 0;
                    }
                }

                underSystem.classicType = 0;
                underSystem.lowerType = 0;
            }
        }
    }
    #endregion

    #region Pillars

    /// <summary>
    /// Clears the per-pillar placement of every pillar set, and optionally the ube choices that
    /// depend on it. Width changes and the steel-in-gutter toggle call it.
    /// </summary>
    void ResetPillars(bool resetUbe)
    {
        for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets.Length; i++)
        {
            for (int o = 0; o < ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[i].pillars.Length; o++)
            {
                ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[i].pillars[o].sideOffset.vector.z = 0;
                // useLeftRight is cleared inside the pillar loop, so a set with an empty pillars
                // array keeps its flag.
                ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[i].useLeftRight.selected = false;
                ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[i].pillars[o].hidden = false;
            }

            // Writes -1 straight into the count value without going through the x..y clamp.
            ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[i].count.vector.z = -1;
        }

        if(resetUbe)
        {
            ResetUBE();
        }
    }

    public void ToggleSteelInGutter(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.terrazzaPillars.steelInGutter.selected = isOn;
        ResetPillars(true);
        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Changing the pillar type in category 0 with a ube clears any front position still set to 1.
    /// It resets under system 2 for position 0, and under system 4 for position 1 when two
    /// positions exist. frontPos needs at least one entry.
    /// </summary>
    public void PillarType(int index)
    {
        ProjectController.Instance.AddUndo();
        Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;
        actualTerrazza.terrazzaPillars.typeIndex = index;

        if (actualTerrazza.cat == 0 && actualTerrazza.ube != null)
        {
            if (actualTerrazza.ube.frontPos[0] == 1)
            {
                UbeController.Instance.ResetFrontTypes(actualTerrazza, 2);
                actualTerrazza.ube.frontPos[0] = 0;
            }

            if (actualTerrazza.ube.frontPos.Length == 2 && actualTerrazza.ube.frontPos[1] == 1)
            {
                UbeController.Instance.ResetFrontTypes(actualTerrazza, 4);
                actualTerrazza.ube.frontPos[1] = 0;
            }
        }

        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void PillarCount(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int outerIndex = (int)message[0];

            ProjectController.Instance.AddUndo();

            // Pillar counts are flagged by set index in pillarCountClamped. Only the ube choices
            // are reset here; the offsets of the individual pillars are kept.
            ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[outerIndex].count.vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[outerIndex].count.vector,
                                                                    text,
                                                                    outerIndex,
                                                                    ProjectController.Instance.pillarCountClamped);

            ResetUBE();
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        }       
    }

    public void LeftRightPillar(object[] message)
    {
        ProjectController.Instance.AddUndo();
        int outerIndex = (int)message[0];
        bool isOn = (bool)message[1];

        ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[outerIndex].useLeftRight.selected = isOn;
        ResetUBE();
        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Opens the pillar inspector through Set(0); the pillar handlers below read
    /// PillarInspector.Instance.actualIndices, where [0] is the pillar set and [1] the pillar
    /// inside it.
    /// </summary>
    public void EnablePillarSettings()
    {
        PillarInspectorScript.Set(0);
    }

    /// <summary>
    /// Aligning a pillar cancels its manual offset by zeroing the value and clearing useOffset. For
    /// categories above 0, an edge pillar also deselects its side vertical through
    /// CheckSideVerticals.
    /// </summary>
    public void AlignFirstPillar(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;
        int[] indices = PillarInspector.Instance.actualIndices;

        actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].alignPillar.selected = isOn;
        actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector.z = 0;
        actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].useOffset.selected = false;

        if (actualTerrazza.cat > 0)
        {
            CheckSideVerticals(actualTerrazza, indices);
        }

        ResetUBE();
        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Turning the offset off zeroes the stored value and resets the verticals. Turning it on keeps
    /// the old value until PillarSideOffset sets a new one.
    /// </summary>
    public void EnablePillarOffset(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        int[] indices = PillarInspector.Instance.actualIndices;
        ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].useOffset.selected = isOn;

        if(!isOn)
        {
            ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector.z = 0;
            ShadowingController.Instance.ResetVerticals();
        }

        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void PillarSideOffset(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            int[] indices = PillarInspector.Instance.actualIndices;

            ProjectController.Instance.AddUndo();

            Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;

            // The last active pillar of a set takes its offset as a negative number, based on
            // activeCount from the spawned model. For example, "150" becomes "-150" before
            // parsing, which then clamps into the range (such as -500..500).
            if (indices[1] == actualTerrazzas.PillarSystems[indices[0]].activeCount - 1)
            {
                value = value.Insert(0, "-");
            }

            // Every side offset records slot 0 in pillarSideOffsetClamped, whatever pillar is
            // being edited.
            actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector = SetDefaultInVector(actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector,
                                                                                                           value,
                                                                                                           0,
                                                                                                           ProjectController.Instance.pillarSideOffsetClamped);


            // Only a nonzero offset deselects a side vertical; setting the offset back to 0 does
            // not select it again.
            if(actualTerrazza.cat > 0 && actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector.z != 0)
            {
                CheckSideVerticals(actualTerrazza, indices);
            }

            // In category 2, this one pillar's offset governs every special. A nonzero offset
            // makes all specials unavailable and deselects them. A zero offset makes them
            // available again but leaves them unselected.
            if(actualTerrazza.cat == 2)
            {
                for (int i = 0; i < actualTerrazza.specials.Length; i++)
                {
                    if(actualTerrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].sideOffset.vector.z != 0)
                    {
                        actualTerrazza.specials[i].available = false;
                        actualTerrazza.specials[i].selected = false;
                    }
                    else
                    {
                        actualTerrazza.specials[i].available = true;
                    }
                }
            }

            ResetUBE();
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        } 
    }

    /// <summary>
    /// Maps the two edge pillars to the side verticals. The first pillar of the first set maps to
    /// vertical 0, and the last active pillar of the last set maps to vertical 1. Other pillars
    /// change nothing, and a vertical of type 2 stays selected.
    /// </summary>
    void CheckSideVerticals(Terrazza actualTerrazza, int[] indices)
    {
        int lastPillarSet = actualTerrazza.terrazzaPillars.pillarSets.Length - 1;


        if (indices[0] == 0 && indices[1] == 0)
        {
            if(actualTerrazza.shadowing.verticals[0].type != 2)
            {
                actualTerrazza.shadowing.verticals[0].selected = false;
            }
        }
        else if (indices[0] == lastPillarSet && indices[1] == actualTerrazzas.PillarSystems[lastPillarSet].activeCount - 1)
        {
            if (actualTerrazza.shadowing.verticals[1].type != 2)
            {
                actualTerrazza.shadowing.verticals[1].selected = false;
            }
        }
    }

    public void PillarDischarge(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        int[] indices = PillarInspector.Instance.actualIndices;
        ProjectController.Instance.actualProject.terrazza.terrazzaPillars.pillarSets[indices[0]].pillars[indices[1]].useDischarge.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }
    #endregion

    /// <summary>
    /// Roof frame counts set here last until the next Widths edit, which recomputes them from the
    /// widths.
    /// </summary>
    public void SetRoofFrames(object[] message)
    {
        string text = (string)message[1];

        if (!string.IsNullOrEmpty(text))
        {
            int index = (int)message[0];
            ProjectController.Instance.AddUndo();

            ProjectController.Instance.actualProject.terrazza.roofFrames[index].vector = SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.roofFrames[index].vector,
                                                                                                                 text,
                                                                                                                 index,
                                                                                                                 ProjectController.Instance.roofFramesClamped);
            ShadowingController.Instance.ResetVerticals();
            ProjectController.Instance.RefreshTerrazza(true);
        }
    }

    public void SelectVertical(object[] message)
    {
        ProjectController.Instance.AddUndo();

        int index = (int)message[0];
        bool isOn = (bool)message[1];
        // Unlike the other handlers, this one resets the verticals before the change rather than
        // after it.
        ShadowingController.Instance.ResetVerticals();

        Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;

        // Only vertical 0's type is checked. VerticalsType gives all verticals the same type, so
        // the check holds for both sides.
        if(actualTerrazza.shadowing.verticals[0].type != 2)
        {
            Pillar pillarToCheck = null;
            if (index == 0)
            {
                pillarToCheck = actualTerrazza.terrazzaPillars.pillarSets[0].pillars[0];
            }
            else if (index == 1)
            {
                // Index 1 maps to the last pillar in the array of the last set, while
                // CheckSideVerticals uses the model's active count for that set.
                pillarToCheck = actualTerrazza.terrazzaPillars.pillarSets[actualTerrazza.terrazzaPillars.pillarSets.Length - 1].pillars[actualTerrazza.terrazzaPillars.pillarSets[actualTerrazza.terrazzaPillars.pillarSets.Length - 1].pillars.Length - 1];
            }

            if (pillarToCheck != null)
            {
                // Undoes the same pillar settings that CheckSideVerticals reacts to, so an edge
                // pillar cannot keep an alignment or offset together with a selected vertical of a
                // type other than 2.
                pillarToCheck.alignPillar.selected = false;
                pillarToCheck.sideOffset.vector.z = 0;
            }
        }

        actualTerrazza.shadowing.verticals[index].selected = isOn;

        // In category 2, each side vertical and the special at the same index are selected
        // together; specials therefore needs entries at 0 and 1.
        if(actualTerrazza.cat == 2)
        {
            actualTerrazza.specials[index].selected = isOn;
        }

        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Applies one type to every vertical; any type other than 0 clears the plus option, which
    /// VertiPlus can only use with type 0.
    /// </summary>
    public void VerticalsType(int type)
    {
        ProjectController.Instance.AddUndo();

        Terrazza actualTerrazza = ProjectController.Instance.actualProject.terrazza;

        for (int i = 0; i < actualTerrazza.shadowing.verticals.Length; i++)
        {
            actualTerrazza.shadowing.verticals[i].type = type;

            if (type != 0)
            {
                actualTerrazza.shadowing.verticals[i].plus.selected = false;
            }
        }

        if(actualTerrazza.cat > 0 && type != 2)
        {
            if(actualTerrazza.shadowing.verticals[0].selected)
            {
                Debug.Log("Left Vertitex II selected - nor rope");
            }

            if (actualTerrazza.shadowing.verticals[1].selected)
            {
                Debug.Log("Right Vertitex II selected - nor rope");
            }           
        }

        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void VerticalsFormPV(int form)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.shadowing.pvCombi.form = form;
        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// A form other than 0 clears plus and raises any vertical with type 0 to type 1. For example,
    /// form 2 on a vertical of type 0 leaves it at type 1 with plus off.
    /// </summary>
    public void VerticalsForm(int form)
    {
        ProjectController.Instance.AddUndo();

        for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.shadowing.verticals.Length; i++)
        {
            ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].form = form;

            if (form != 0)
            {
                ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].plus.selected = false;

                if (ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].type == 0)
                {
                    ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].type = 1;
                }
            }
        }

        ShadowingController.Instance.ResetVerticals();
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Plus excludes the other choices, so type and form are reset to 0 for every vertical even
    /// when plus is switched off.
    /// </summary>
    public void VertiPlus(bool isOn)
    {
        ProjectController.Instance.AddUndo();

        for (int i = 0; i < ProjectController.Instance.actualProject.terrazza.shadowing.verticals.Length; i++)
        {
            ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].plus.selected = isOn;
            ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].type = 0;
            ProjectController.Instance.actualProject.terrazza.shadowing.verticals[i].form = 0;
        }

        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// The LED roof stripe and the roof decor are mutually exclusive. Turning the stripe on
    /// deselects the decor when decor exists and is available, while turning it off changes only
    /// the stripe.
    /// </summary>
    public void LedStripeRoof(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        if (isOn && ProjectController.Instance.actualProject.terrazza.addOns.decor != null && ProjectController.Instance.actualProject.terrazza.addOns.decor.decorRoof.available)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.decor.decorRoof.selected = false;
        }
            
        ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.roofSelected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Any stripe type above 0 deselects the pillar decor when that decor exists and is available;
    /// type 0 leaves the decor as it is.
    /// </summary>
    public void LedStripePillars(int index)
    {
        ProjectController.Instance.AddUndo();
        if (index > 0 && ProjectController.Instance.actualProject.terrazza.addOns.decor != null && ProjectController.Instance.actualProject.terrazza.addOns.decor.decorPillar.available)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.decor.decorPillar.selected = false;
        }
        ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.type = index;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void LedColor(float value)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.colorValue = value;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Turning the pillar decor on sets the LED stripe type to 0. This is the counterpart of
    /// LedStripePillars; unlike that handler, it does not check an availability flag.
    /// </summary>
    public void DecorPillars(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        if (isOn && ProjectController.Instance.actualProject.terrazza.addOns.ledStripe != null)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.type = 0;
        }
        ProjectController.Instance.actualProject.terrazza.addOns.decor.decorPillar.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Turning the roof decor on clears the stripe's roof selection only when the stripe exists and
    /// its roof option is available.
    /// </summary>
    public void DecorRoof(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        if (isOn && ProjectController.Instance.actualProject.terrazza.addOns.ledStripe != null && ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.roofAvailable)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.roofSelected = false;
        }
        ProjectController.Instance.actualProject.terrazza.addOns.decor.decorRoof.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    public void DecorSides(bool isOn)
    {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.decor.decorSide.selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Writes into the same specials array that SelectVertical mirrors for category 2 and that
    /// PillarSideOffset can lock. The message is cast before the undo step, so a bad message throws
    /// before any undo entry is recorded.
    /// </summary>
    public void SelectRiegel(object[] message)
    {
       int index = (int)message[0];
       bool isOn = (bool)message[1];
       ProjectController.Instance.AddUndo();
       ProjectController.Instance.actualProject.terrazza.specials[index].selected = isOn;
       ProjectController.Instance.RefreshTerrazza(true);
    }

    #endregion
}
