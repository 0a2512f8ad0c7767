/*
 * Handles edits to the under-construction systems of the current terrace project. It also checks
 * whether the stored values are still valid. Handlers take an object[] message laid out as system
 * index, part index, then value (with an element index before the value for element edits). Each
 * edit records an undo step before it changes the project, then calls RefreshTerrazza to rebuild.
 * One rule runs through the file: the 17-type option is allowed only up to a front height of 2800
 * mm. Choices that exceed this fall back to type 0, and the related front choices are cleared.
 * Size rules for that option are enforced in CheckSeventeen, which corrects the stored counts in
 * place.
 */
using UnityEngine;

public class UbeController : MonoBehaviour {
    /// <summary>
    /// Largest front height, in millimetres, at which the 17-type option may be used.
    /// </summary>
    public const int sevenTeenMaxHeight = 2800;
    public float seventeenRailOffsetLeft, seventeenRailOffsetRight;

    public static UbeController Instance;

    /// <summary>
    /// Only one instance is kept. A second copy destroys its own GameObject, and the first
    /// registered instance stays in Instance.
    /// </summary>
    private void Awake() {
        if (Instance != null && Instance != this) {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// Clears the static reference on quit, so a stale destroyed instance is not reused.
    /// </summary>
    private void OnApplicationQuit() {
        Instance = null;
    }

    /// <summary>
    /// Message: [0] system index, [2] classic type. Index [1] is not read.
    /// </summary>
    public void ClassicType(object[] message) {
        ProjectController.Instance.AddUndo();
        int index = (int)message[0];
        int type = (int)message[2];
        ProjectController.Instance.actualProject.terrazza.ube.underSystems[index].classicType = type;
        
        // Types 0 and 1 cannot carry a lower system, so the lower type is reset to none.
        if (type < 2) {
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[index].lowerType = 0;
        }
        
        ProjectController.Instance.RefreshTerrazza();
    }

    public void LowerType(object[] message) {
        int typeIndex = (int)message[2];
        int height = ProjectController.Instance.actualProject.terrazza.heightFront.vector.z;
        // Type 1 is the 17-type option. Above 2800 mm front height it is replaced with 0; for
        // example, a height of 3000 stores 0. No undo is recorded for the rejection itself.
        if (typeIndex == 1) {
            if (height > sevenTeenMaxHeight) {
                typeIndex = 0;
            }
        }

        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.underSystems[(int)message[0]].lowerType = typeIndex;
        ProjectController.Instance.RefreshTerrazza();
    }

    /// <summary>
    /// Message: [0] system, [1] part, [2] front type. Undo is recorded before the height check, so
    /// a rejected choice still leaves an undo step.
    /// </summary>
    public void FrontType(object[] message) {
        ProjectController.Instance.AddUndo();
        int system = (int)message[0];
        int part = (int)message[1];
        int typeIndex = (int)message[2];
        int height = ProjectController.Instance.actualProject.terrazza.heightFront.vector.z;
        if (typeIndex == 1) {
            if (height > sevenTeenMaxHeight) {
                // Rejecting type 1 clears every part of this system, not just the edited part, and
                // also unselects all posts.
                ResetFrontTypes(ProjectController.Instance.actualProject.terrazza, system);
                typeIndex = 0;
            }
        }

        ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].frontTypes[part] = typeIndex;

        // Only the two front systems have a stored front position. Any other system falls back to
        // slot 0.
        int frontPosIndex = 0;
        if (system == (int)Ube.UnderSystems.FrontZeros) {
            frontPosIndex = 0;
        } else if (system == (int)Ube.UnderSystems.FrontOnesClassicType) {
            frontPosIndex = 1;
        }
        // Position value 1 triggers the pillar rule, which in the design category resets the
        // pillars to the normal type.
        if (ProjectController.Instance.actualProject.terrazza.ube.frontPos[frontPosIndex] == 1) {
            CheckPillarsForUBE();
        }
        
        // Any front element other than none sets the left wall's value to 0.
        if (typeIndex > 0) {
            ProjectController.Instance.actualProject.terrazza.walls[(int)Terrazza.Walls.Left].vector.z = 0;
        }

        ProjectController.Instance.RefreshTerrazza();
    }

    /// <summary>
    /// Changing the front position resets the part types because the number of parts changes with
    /// position. As UbeSystem's front Set shows, position 1 gives one part per gap between pillars.
    /// </summary>
    public void LowerPositionFrontZeros(int index) {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.frontPos[(int)Ube.FrontPos.FrontZeros] = index;
        ResetFrontTypes(ProjectController.Instance.actualProject.terrazza, (int)Ube.UnderSystems.FrontZeros);
        if (index == 1) {
            CheckPillarsForUBE();
        }

        ProjectController.Instance.RefreshTerrazza();
    }

    public void LowerPositionFrontOnes(int index) {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.frontPos[(int)Ube.FrontPos.FrontOneClassicType] = index;
        ResetFrontTypes(ProjectController.Instance.actualProject.terrazza, (int)Ube.UnderSystems.FrontOnesClassicType);
        if (index == 1) {
            CheckPillarsForUBE();
        }

        ProjectController.Instance.RefreshTerrazza();
    }

    private void CheckPillarsForUBE() {
        if (ProjectController.Instance.actualProject.terrazza.cat == (int)Terrazza.Cat.Design) {
            ProjectController.Instance.actualProject.terrazza.terrazzaPillars.typeIndex = (int)PillarTypes.TerrazzaPillars.Types.Normal;
        }
    }

    /// <summary>
    /// Resets every part of the given system to type 0 and unselects every post option. The two
    /// arrays are walked separately, so they may differ in length.
    /// </summary>
    public void ResetFrontTypes(Terrazza terrazza, int underSystem) {
        for (int i = 0; i < terrazza.ube.underSystems[underSystem].frontTypes.Length; i++) {
            terrazza.ube.underSystems[underSystem].frontTypes[i] = 0;
        }
        for (int i = 0; i < terrazza.ube.underSystems[underSystem].sevenTeens.Length; i++) {
            terrazza.ube.underSystems[underSystem].sevenTeens[i].useStulp.selected = false;
        }
    }

    public void UseStulp(object[] message) {
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.underSystems[(int)message[0]].sevenTeens[(int)message[1]].useStulp.selected = (bool)message[2];
        ProjectController.Instance.RefreshTerrazza();
    }

    /// <summary>
    /// Empty text is ignored before the undo step, so clearing the field neither records undo nor
    /// changes the count. Non-empty text is applied through SetDefaultInVector with this system's
    /// clamp set.
    /// </summary>
    public void WSevenTeenCount(object[] message) {
        string text = (string)message[2];
        if (!string.IsNullOrEmpty(text)) {
            int system = (int)message[0];
            int part = (int)message[1];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].sevenTeens[part].count.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].sevenTeens[part].count.vector, text, part, ProjectController.Instance.ubeCountClamped[system]);
            ProjectController.Instance.RefreshTerrazza();
        }
    }
    
    /// <summary>
    /// The trend category is measured by its main height and every other category by its front
    /// height. The limit is 2800 mm in both cases.
    /// </summary>
    public void HeightSevenTeen(Terrazza terrazza) {
        int height;
        if (terrazza.cat == (int)Terrazza.Cat.Trend) {
            height = terrazza.height.vector.z;
        } else {
            height = terrazza.heightFront.vector.z;
        }
        if (height > sevenTeenMaxHeight) {
            EnableSevenTeen(terrazza, false);
        } else {
            EnableSevenTeen(terrazza, true);
        }
    }

    /// <summary>
    /// Only does anything when isOn is false; passing true leaves the data unchanged. Systems 0 and
    /// 1 lose a 17-type lower choice. On the two front systems, any part set to the 17 type clears
    /// the whole system.
    /// </summary>
    private void EnableSevenTeen(Terrazza terrazza, bool isOn) {
        for (int i = 0; i < terrazza.ube.underSystems.Length; i++) {
            if (i < 2) {
                if (!isOn && terrazza.ube.underSystems[i].lowerType == (int)Ube.LowerTypes.SeventeenEasy) {
                    terrazza.ube.underSystems[i].lowerType = 0;
                }
            } else if (i == (int)Ube.UnderSystems.FrontZeros || i == (int)Ube.UnderSystems.FrontOnesClassicType) {
                for (int n = 0; n < terrazza.ube.underSystems[i].frontTypes.Length; n++) {
                    if (!isOn && terrazza.ube.underSystems[i].frontTypes[n] == (int)Ube.FrontTypes.SeventeenEasy) {
                        ResetFrontTypes(terrazza, i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as WSevenTeenCount, applied to the 50-type count of the given part.
    /// </summary>
    public void WFiftyCount(object[] message) {
        string text = (string)message[2];
        if (!string.IsNullOrEmpty(text)) {
            int system = (int)message[0];
            int part = (int)message[1];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].count.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].count.vector, text, part, ProjectController.Instance.ubeCountClamped[system]);
            ProjectController.Instance.RefreshTerrazza();
        }
    }
    
    /// <summary>
    /// Opens the pillar inspector in its 50-type mode for this system and part, without changing
    /// data.
    /// </summary>
    public void WFiftySettings(int system, int part) {
        PillarInspector.Instance.Set((int)PillarInspector.Type.Fifty, system, part);
    }

    /// <summary>
    /// Element edits carry four entries: system, part, element index and then the new value.
    /// </summary>
    public void WFiftyElementType(object[] message) {
        int system = (int)message[0];
        int part = (int)message[1];
        int element = (int)message[2];
        int index = (int)message[3];
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].type = index;
        ProjectController.Instance.RefreshTerrazza();
    }

    public void WFiftyElementAutoWidth(object[] message) {
        int system = (int)message[0];
        int part = (int)message[1];
        int element = (int)message[2];
        bool isAutoWidth = (bool)message[3];
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].autoWidth = isAutoWidth;
        ProjectController.Instance.RefreshTerrazza();
    }

    /// <summary>
    /// Width and height use a single clamp set shared by all systems, and the element index is
    /// passed as the clamp key.
    /// </summary>
    public void WFiftyElementWidth(object[] message) {
        string text = (string)message[3];
        if (!string.IsNullOrEmpty(text)) {
            int system = (int)message[0];
            int part = (int)message[1];
            int element = (int)message[2];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].width.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].width.vector, text, element, ProjectController.Instance.ubeElementWidthClamped);
            ProjectController.Instance.RefreshTerrazza();
        }
    }

    public void WFiftyElementHeight(object[] message) {
        string text = (string)message[3];
        if (!string.IsNullOrEmpty(text)) {
            int system = (int)message[0];
            int part = (int)message[1];
            int element = (int)message[2];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].height.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.ube.underSystems[system].fiftys[part].elements[element].height.vector, text, element, ProjectController.Instance.ubeElementHeightClamped);
            ProjectController.Instance.RefreshTerrazza();
        }
    }

    /// <summary>
    /// Classic counts use their own shared clamp set, with the part index as the key.
    /// </summary>
    public void ClassicCount(object[] message) {
        string text = (string)message[2];
        if (!string.IsNullOrEmpty(text)) {
            int underSystem = (int)message[0];
            int part = (int)message[1];
            ProjectController.Instance.AddUndo();
            ProjectController.Instance.actualProject.terrazza.ube.underSystems[underSystem].classics[part].count.vector = TerrazzaController.Instance.SetDefaultInVector(ProjectController.Instance.actualProject.terrazza.ube.underSystems[underSystem].classics[part].count.vector, text, part, ProjectController.Instance.ubeClassicCountClamped);
            ProjectController.Instance.RefreshTerrazza();
        }
    }
    
    /// <summary>
    /// Decides whether the 17-type option fits this width and front height, both in millimetres.
    /// When it fits, it writes the allowed board range and a corrected count back into sevenTeen.
    /// It returns false, leaving the data untouched, above 2800 mm height or above 10000 mm width.
    /// </summary>
    public bool CheckSeventeen(WSevenTeen sevenTeen, int width, int heightFront) {
        if (heightFront > sevenTeenMaxHeight) {
            return false;
        }
        
        // The upper board count is the whole number of metres of width. For example, 4200 gives 4.
        int maxBoard = Mathf.FloorToInt((float)width / 1000);
        int minBoard = maxBoard;
        // Bands are checked top-down, and the first match wins, so a band with a height limit only
        // applies when its height condition also holds. For example, 4200 wide and 2200 high fails
        // the 4100/2300 band on width but matches the 4400/2200 band, giving a minimum of 3.
        if (width <= 2400) {
            minBoard = 2;
        } else if (width <= 2700 && heightFront <= 2600) {
            minBoard = 2;
        } else if (width <= 3000 && heightFront <= 2200) {
            minBoard = 2;
        } else if (width <= 3500) {
            minBoard = 3;
        } else if (width <= 3800 && heightFront <= 2700) {
            minBoard = 3;
        } else if (width <= 4100 && heightFront <= 2300) {
            minBoard = 3;
        } else if (width <= 4400 && heightFront <= 2200) {
            minBoard = 3;
        } else if (width <= 4600) {
            minBoard = 4;
        } else if (width <= 4800) {
            minBoard = 4;
        } else if (width <= 4900 && heightFront <= 2700) {
            minBoard = 4;
        } else if (width <= 5100 && heightFront <= 2600) {
            minBoard = 4;
        } else if (width <= 5200 && heightFront <= 2600) {
            minBoard = 4;
        } else if (width <= 5400 && heightFront <= 2600) {
            minBoard = 4;
        } else if (width <= 5500 && heightFront <= 2300) {
            minBoard = 4;
        } else if (width <= 5800 && heightFront <= 2200) {
            minBoard = 4;
        } else if (width <= 6000) {
            minBoard = 5;
        } else if (width <= 6300 && heightFront <= 2600) {
            minBoard = 5;
        } else if (width <= 6600 && heightFront <= 2600) {
            minBoard = 5;
        } else if (width <= 7200) {
            minBoard = 6;
        } else if (width <= 7600 && heightFront <= 2600) {
            minBoard = 6;
        } else if (width <= 8800) {
            minBoard = 8;
        } else if (width <= 10000) {
            minBoard = 10;
        } else {
            return false;
        }

        // The post option is offered when either bound is an even number above 2. With 4200 and
        // 2200, max 4 is even, so it is available. With 3200 and 2500, both bounds are 3, so it is
        // not.
        bool avStulp = maxBoard > 2 && maxBoard % 2 == 0 || minBoard > 2 && minBoard % 2 == 0;
        bool selStulp = sevenTeen.useStulp.selected && avStulp;
        // The stored count is kept inside the range. For example, a stored 7 with range 3..4
        // becomes 4.
        int count = Mathf.Clamp(sevenTeen.count.vector.z, minBoard, maxBoard);
        // A selected post forces an even count. The even minimum is used if there is one,
        // otherwise the maximum; for 4200 and 2200 that gives 4.
        if (selStulp) {
            if (minBoard > 2 && minBoard % 2 == 0) {
                count = minBoard;
            } else {
                count = maxBoard;
            }
        }
        // Replaces the post option, so a selection that is not available is cleared rather than
        // kept.
        sevenTeen.useStulp = new BoolValue {available = avStulp, selected = selStulp};
        
        // The vector stores x as the minimum, y as the maximum and z as the chosen count. Callers
        // like UbeSystem read the corrected values from here.
        sevenTeen.count.vector.x = minBoard;
        sevenTeen.count.vector.y = maxBoard;
        sevenTeen.count.vector.z = count;
        
        return true;
    }

    private readonly string[] _ubeNames = { "w17 easy", "w50-c", "SuperLite", "Lite" };
    /// <summary>
    /// Each table has one row per language with the same column order. The column is the stored
    /// index, and column 0 is the none choice that type 0 represents.
    /// </summary>
    public readonly string[][] lowerPositions = {
        new string[]{ "Behind Pillars", "bet. posts" },
        new string[]{ "Hint. Pfosten", "zw. Pfosten" },
        new string[]{ "Derrière la poste", "Entre les montants" },
        new string[]{ "Achter de post", "Tussen staanders" }
    };
    public readonly string[][] classicTypes = {
        new string[]{ "None", "SuperLite", "Lite", "Classic" },
        new string[]{ "Keine", "SuperLite", "Lite", "Classic" },
        new string[]{ "Aucun", "SuperLite", "Lite", "Classic" },
        new string[]{ "Geen", "SuperLite", "Lite", "Classic" }
    };
    public readonly string[][] lowerTypes = {
        new string[]{ "None", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Keine", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Aucun", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Geen", "w17 easy", "w50-c", "SuperLite" }
    };
    public readonly string[][] frontTypes = {
        new string[]{ "None", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Keine", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Aucun", "w17 easy", "w50-c", "SuperLite" },
        new string[]{ "Geen", "w17 easy", "w50-c", "SuperLite" }
    };
    public readonly string[][] fiftyTypes = {
        new string[]{ "None", "Fixed Glas", "Window", "Door" },
        new string[]{ "Keine", "Festvergl.", "Fenster", "Tür" },
        new string[]{ "Aucun", "Vitrage fixe", "Fenêtre", "Porte" },
        new string[]{ "Geen", "Vaste beglazing", "Venster", "Deur" }
    };
    
    
}
