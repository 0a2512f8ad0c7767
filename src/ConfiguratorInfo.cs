/*
 * Draws labelled dimension lines in the 3D view, places add-on objects at regular spacing along
 * one axis, declares serializable data containers, and builds a two-column text summary of the
 * current project. Dimensioning creates its two Vectrosity lines on the first Set call, refills
 * their point lists in an end-of-frame coroutine, and keeps its label over the arrow's midpoint in
 * LateUpdate. Distributor converts millimetre offsets to local positions and reads them back as
 * millimetres. ExportInfo clears both column parents, then adds rows in pairs, one to each column,
 * so a label and its value sit at the same height. Rows given a key are registered with
 * LanguageController under that key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vectrosity;
using Newtonsoft.Json;
using System.Collections;

/// <summary>
/// One dimension marker: a line with end caps through the LinePositions anchors, an arrow line
/// between the two ArrowLinePositions anchors, and a screen-space text label placed at the arrow's
/// midpoint.
/// </summary>
public class Dimensioning:MonoBehaviour
{
    /// <summary>
    /// Both lists are filled by BuildPositionLists and passed to the VectorLine constructors in
    /// Init.
    /// </summary>
    List<Vector3> linePositions = new List<Vector3>();
    List<Vector3> arrowLinePositions = new List<Vector3>();

    /// <summary>
    /// Chooses which of Set's values the label shows, and whether LateUpdate rotates the label to
    /// follow the arrow.
    /// </summary>
    public ProjectController.Directions direction;
    public GameObject DimensionUI;
    public Text DimensionText;
    [Space(20)]
    public RectTransform TextTransform;
    public Transform[] LinePositions;
    /// <summary>
    /// Only indexes 0 and 1 are read, so this needs at least two elements.
    /// </summary>
    public Transform[] ArrowLinePositions;

    /// <summary>
    /// Fetched in Init and fetched again in Set if it is null at that point.
    /// </summary>
    private Camera Eye;
    /// <summary>
    /// Holds the last show value given to Set; LateUpdate moves the label only while it is true.
    /// </summary>
    private bool visibile;

    /// <summary>
    /// Label prefixes indexed by LanguageController.Instance.actualLng, so that index must be in 0
    /// to 3 for these four-entry arrays.
    /// </summary>
    readonly string[] lngHeight = new string[4] { "LEW", "UKW", "BIM", "OKWA" };
    readonly string[] lngHeightFrontTerraza = new string[4] { "LEE", "UKR", "BIG", "OKG" };
    readonly string[] lngHeightFrontAwning = new string[4] { "UK", "UK", "UK", "UK" };
    readonly string[] lngHeightTop = new string[4] { "TEW", "OKW", "OKW", "BKWA" };

    /// <summary>
    /// Runs once, from the first Set call. The coroutine reaches its end-of-frame yield before any
    /// points are added, so the lines are built while both lists are still as they were; the points
    /// arrive at the end of the frame.
    /// </summary>
    void Init()
    {
        initialized = true;

        Eye = Camera.main;

        StartCoroutine("BuildPositionLists");

        // endCap takes the name of a cap set up through VectorLine.SetEndCap.
        line = new VectorLine("Line", linePositions, ProjectController.Instance.LineTexture, ProjectController.Instance.lineWidth, LineType.Discrete);
        line.endCap = "Ends";

        arrowLine = new VectorLine("ArrowLine", arrowLinePositions, ProjectController.Instance.lineWidth, LineType.Continuous);
        arrowLine.endCap = "Arrow";

        // Draw3DAuto makes Vectrosity redraw the lines every frame, so later changes to the points
        // show without another Draw call.
        line.Draw3DAuto();
        arrowLine.Draw3DAuto();

        // Both lines start hidden; Set then calls Refresh, which shows them only when show is
        // true.
        line.active = false;
        arrowLine.active = false;

    }

    private bool initialized;

    /// <summary>
    /// Shows or hides the whole marker. Only the value that matches direction reaches the label.
    /// Example: with direction Height, actualLng 1 and height 2500, the label becomes lngHeight[1]
    /// + " 2500".
    /// </summary>
    public void Set(int width, int depth, int height, int heightFront, bool show)
    {
        if(!initialized)
        {
            Init();
        }

        // Stored before Refresh and the label setup, so LateUpdate starts or stops following the
        // arrow in step with the lines.
        visibile = show;

        Refresh(show);

        if(show)
        {
            DimensionUI.SetActive(true);

            // Init read Camera.main only once, so this covers a main camera that was missing then
            // or was replaced later.
            if (Eye == null)
            {
                Eye = Camera.main;
            }

            string dimString = "";

            // Directions not listed here, such as Extend, leave dimString empty, so the label is
            // blank.
            switch (direction)
            {
                case ProjectController.Directions.Width: dimString = width.ToString(); break;
                case ProjectController.Directions.Depth: dimString = depth.ToString(); break;
                case ProjectController.Directions.Height: dimString = lngHeight[LanguageController.Instance.actualLng] + " " + height.ToString(); break;
                case ProjectController.Directions.HeightFront:
                    string prefix = "";
                    // A terrazza whose cat is not 3 gets the lngHeightFrontTerraza prefix. Cat 3
                    // and every awning get the lngHeightFrontAwning prefix.
                    if (ProjectController.Instance.isTerrazza)
                    {
                        if (ProjectController.Instance.actualProject.terrazza.cat != 3)
                        {
                            prefix = lngHeightFrontTerraza[LanguageController.Instance.actualLng];
                        }
                        else
                        {
                            prefix = lngHeightFrontAwning[LanguageController.Instance.actualLng];
                        }
                    }
                    else
                    {
                        prefix = lngHeightFrontAwning[LanguageController.Instance.actualLng];
                    }
                    dimString = prefix + " " + heightFront.ToString(); break;
            }

            DimensionText.text = dimString;
        }

        else
        {
            // Only the UI is hidden here; Refresh(false) has already deactivated both lines.
            DimensionUI.SetActive(false);
        }
        
    }

    /// <summary>
    /// Can be called by itself to re-read the anchor positions after they move, without touching
    /// the label text. Refresh(false) only deactivates the lines and leaves DimensionUI and
    /// visibile as they were.
    /// </summary>
    public void Refresh(bool show)
    {
        if (show)
        {
            // Each call starts a new coroutine instance. Every instance clears and refills the
            // lists, so several finishing in the same frame produce the same points.
            StartCoroutine("BuildPositionLists");
            line.active = true;
            arrowLine.active = true;
        }

        else
        {
            line.active = false;
            arrowLine.active = false;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, so the anchors are read after this frame's updates have
    /// moved them.
    /// </summary>
    IEnumerator BuildPositionLists()
    {
        yield return new WaitForEndOfFrame();



        // Clearing first keeps the lists from growing with each refresh.
        linePositions.Clear();
        arrowLinePositions.Clear();

        for (int i = 0; i < LinePositions.Length; i++)
        {
            linePositions.Add(LinePositions[i].position);
        }

        // Samples points in steps of 0.2 from anchor 0 toward anchor 1, so the continuous arrow
        // line is made of several short straight pieces along the same path.
        for (float f = 0; f <= 1; f += 0.2f)
        {
            arrowLinePositions.Add(Vector3.Lerp(ArrowLinePositions[0].position, ArrowLinePositions[1].position, f));
        }
    }


    /// <summary>
    /// Runs after all Update calls, so the label follows camera and anchor moves made earlier in
    /// the same frame.
    /// </summary>
    private void LateUpdate()
    {
        if (visibile)
        {
            // The label goes to the screen position of the arrow's world-space midpoint.
            TextTransform.position = Eye.WorldToScreenPoint(Vector3.Lerp(ArrowLinePositions[0].position, ArrowLinePositions[1].position, 0.5f));

            if (direction == ProjectController.Directions.Height || direction == ProjectController.Directions.HeightFront)
            {
                // For the two height directions, the label is rotated about z by the unsigned
                // angle between screen right and the arrow's on-screen direction. Example: if
                // anchor 1 is straight above anchor 0 on screen, the difference points along +y,
                // the angle is 90, and the label turns 90 degrees.
                TextTransform.localEulerAngles = Vector3.forward * Vector3.Angle(Vector3.right, Eye.WorldToScreenPoint(ArrowLinePositions[1].position) - Eye.WorldToScreenPoint(ArrowLinePositions[0].position));
            }
        }
    }

    /// <summary>
    /// VectorLine.Destroy takes the line by ref and destroys it. OnDestroy calls this so the lines
    /// go away with this component.
    /// </summary>
    public void Remove()
    {
        VectorLine.Destroy(ref line);
        VectorLine.Destroy(ref arrowLine);
    }

    private void OnDestroy()
    {
        Remove();
    }

    VectorLine line;
    VectorLine arrowLine;
    bool dimensionWasActive;

    /// <summary>
    /// Stopping by name before starting again restarts the timer. Repeated calls keep the text
    /// hidden until 0.5 s after the latest call.
    /// </summary>
    public void Pause()
    {
        StopCoroutine("PauseCo");
        StartCoroutine("PauseCo");
    }

    private IEnumerator PauseCo()
    {
        DimensionText.enabled = false;
        yield return new WaitForSeconds(0.5f);
        DimensionText.enabled = true;
    }
}

/// <summary>
/// Lays out the Centers transforms along one local axis, with distances given in millimetres and
/// multiplied by 0.001 to get local units. Width moves local z; Depth and Extend move local x. Any
/// other direction still switches centers on and off but leaves their positions alone.
/// </summary>
public class Distributor : MonoBehaviour
{
    public ProjectController.Directions direction;
    public Transform[] Centers;
    public GameObject[] AddOnObjects;
    public AddOnSwitcher[] AddOnSwitchers;
    /// <summary>
    /// When true, Centers[0] sits at firstOffset itself, the following centers start one spacing
    /// after it, and one extra center is active.
    /// </summary>
    public bool useFirst;

    /// <summary>
    /// Lays out count centers with firstOffset 0, then returns the first and last centers' offsets
    /// in millimetres. count must be between 1 and Centers.Length. Example: useFirst false, count
    /// 3, distance 1000 puts Centers 0 to 2 at 1.0, 2.0 and 3.0 and returns {1000, 3000}. With
    /// useFirst, Set activates count + 1 centers, but only the first count are read here, starting
    /// with Centers[0] at 0.
    /// </summary>
    public int[] GetOffsets(int count, int distance)
    {
        int[] offsets = new int[count];
        Set(count, distance, 0);

        for (int i = 0; i < count; i++)
        {
            switch (direction)
            {
                case ProjectController.Directions.Width:
                    // Local units times 1000 give millimetres, floored to an int.
                    offsets[i] = Mathf.FloorToInt(Centers[i].localPosition.z * 1000f);
                    break;
                case ProjectController.Directions.Depth:
                case ProjectController.Directions.Extend:
                    offsets[i] = Mathf.FloorToInt(Centers[i].localPosition.x * 1000f);
                    break;
            }
        }

        // With one center, the start and end are the same value.
        if (count == 1)
        {
            return new int[2] { offsets[0], offsets[0] };
        }

        else
        {
            return new int[2] { offsets[0], offsets[count - 1] };
        }
    }

    /// <summary>
    /// Example: useFirst true, count 2, distance 500, firstOffset 100. count becomes 3 and
    /// Centers[0] goes to 0.1. Centers[1] goes to 0.1 + 1 × 0.5 = 0.6 and Centers[2] to 0.1 + 2 ×
    /// 0.5 = 1.1.
    /// </summary>
    public void Set(int count, int distance, int firstOffset)
    {
        int i0 = 0;
        if (useFirst)
        {
            i0 = 1;
            count += 1;
            switch (direction)
            {
                case ProjectController.Directions.Width:
                    Centers[0].localPosition = new Vector3(Centers[0].localPosition.x, Centers[0].localPosition.y, firstOffset * 0.001f);
                    break;
                case ProjectController.Directions.Depth:
                case ProjectController.Directions.Extend:
                    Centers[0].localPosition = new Vector3(firstOffset * 0.001f, Centers[0].localPosition.y, Centers[0].localPosition.z);
                    break;
            }
        }
        for (int i = i0; i < Centers.Length; i++)
        {
            // Centers at or past count are deactivated but are still moved along the axis by the
            // lines below.
            Centers[i].gameObject.SetActive(i < count);

            // (i - i0 + 1) counts spacings from firstOffset, so the first non-fixed center is
            // always one full distance beyond firstOffset.
            float offset = firstOffset * 0.001f + (i - i0 + 1) * distance * 0.001f;
            switch (direction)
            {
                case ProjectController.Directions.Width:
                    Centers[i].localPosition = new Vector3(Centers[i].localPosition.x, Centers[i].localPosition.y, offset); break;
                case ProjectController.Directions.Depth:
                case ProjectController.Directions.Extend:
                    Centers[i].localPosition = new Vector3(offset, Centers[i].localPosition.y, Centers[i].localPosition.z); break;
            }  
        }
    }

    /// <summary>
    /// Turns every object in AddOnObjects on or off together.
    /// </summary>
    public void Show(bool isOn)
    {
        for (int i = 0; i < AddOnObjects.Length; i++)
        {
            AddOnObjects[i].SetActive(isOn);
        }
    }

    /// <summary>
    /// Passes the flag on to each AddOnSwitcher in order.
    /// </summary>
    public void Switch(bool isOn)
    {
        for (int i = 0; i < AddOnSwitchers.Length; i++)
        {
            AddOnSwitchers[i].Switch(isOn);
        }
    }
}

/// <summary>
/// [System.Serializable] lets Unity serialize this class's public fields, for example in the
/// Inspector. This class holds an array of fabric groups.
/// </summary>
[System.Serializable]
public class FenveroFabrics
{
    public FabricGroup[] groups;
}

/// <summary>
/// A named group of fabrics, with key, path and the fabrics in it.
/// </summary>
[System.Serializable]
public class FabricGroup
{
    public string key;
    public string path;
    public FenveroFabric[] fabrics;
}

/// <summary>
/// One fabric entry, with name, front and back strings and an int tile value.
/// </summary>
[System.Serializable]
public class FenveroFabric
{
    public string name;
    public string front;
    public string back;
    public int tile;
}

/// <summary>
/// A pair of flags, available and selected, for one option.
/// </summary>
[System.Serializable]
public class BoolValue
{
    public bool available;
    public bool selected;
}

/// <summary>
/// Pairs a string key with an integer vector.
/// </summary>
[System.Serializable]
public class ConditionsVector
{
    public string key;
    public Vector3Int vector;
}

/// <summary>
/// A chosen fabric name, the group keys it may come from, and a tiling value.
/// </summary>
[System.Serializable]
public class FabricModel
{
    public string fabric;
    public string[] fabricGroupKeys;
    public int tiling;
}

/// <summary>
/// Mesh objects for a pillar type, plus separate object sets for the discharges and noDischarges
/// cases.
/// </summary>
[System.Serializable]
public class PillarType
{
    public GameObject[] meshes;
    public GameObject[] discharges;
    public GameObject[] noDischarges;
}

/// <summary>
/// Wraps the translation rows, so a JSON object with an "entry" array maps onto it.
/// </summary>
[System.Serializable]
public class LanguageEntries
{
    public Entry[] entry;
}

/// <summary>
/// One translation row: a key and one string for each of four languages.
/// </summary>
[System.Serializable]
public class Entry
{
    public string _key;
    public string en;
    public string de;
    public string fr;
    public string nl;
}

[System.Serializable]
public class PVSystem
{
    public GameObject[] objects;
}

/// <summary>
/// Groups Verticaller and Extender references for the "one" and "two" layouts, plus the
/// VertiPlusser setters.
/// </summary>
[System.Serializable]
public class VerticalShadow
{
    public Verticaller[] oneFronts;
    public Extender[] oneExtenderFronts;

    public Verticaller twoLeft;
    public Verticaller twoRight;
    public Verticaller[] twoFronts;
    public Extender twoExtenderLeft;
    public Extender twoExtenderRight;
    public Extender[] twoExtenderFronts;

    public VertiPlusser[] VertiPlusSetter;
}

/// <summary>
/// A plain set of GameObjects that belong together.
/// </summary>
[System.Serializable]
public class Combination
{
    public GameObject[] objects;
}

/// <summary>
/// Main objects plus alternative FormObject sets.
/// </summary>
[System.Serializable]
public class VerticalObject
{
    public GameObject[] mainObjects;
    public FormObject[] formObjects;
}

[Serializable]
public class FormObject
{
    public GameObject[] objects;
}

/// <summary>
/// Fills the Left and Right column parents with a text summary of the current project. Label rows
/// with a key are translated through LanguageController; value rows mostly carry plain text.
/// </summary>
public class ExportInfo:MonoBehaviour
{
    /// <summary>
    /// Source of heating type names on the awning path; the terrazza path reads them from
    /// TerrazzaController.Instance instead.
    /// </summary>
    public AwningsController AwningsControllerScript;

    /// <summary>
    /// Must have a Text in its hierarchy and, for rows built with a key, a LanguageEntry as well.
    /// </summary>
    public RectTransform TextPrefab;
    public RectTransform EmptyLinePrefab;
    /// <summary>
    /// Rows are added to both parents in step, so each label on the left is matched by a value or
    /// blank on the right.
    /// </summary>
    public RectTransform Left;
    public RectTransform Right;

    public Text Version;

    public Font Regular;
    public Font Bold;



    /// <summary>
    /// Per-language labels indexed by LanguageController.Instance.actualLng, four entries each.
    /// </summary>
    public readonly string[] widthDepth = new string[4] {"Width × depth", "Breite × Tiefe", "Largeur × profondeur", "Breedte × diepte" };
    public readonly string[] widthExtend = new string[4] { "Width × projection", "Breite × Ausfall", "Largeur × projection", "Breedte × uitval" };

    /// <summary>
    /// Pillar labels: quad is used when terrazzaPillars.typeIndex is 0, round for any other index.
    /// </summary>
    public readonly string[] quad = new string[4] { "115 (square)", "115 (eckig)", "115 (carré)", "115 (hoekig)" };
    public readonly string[] round = new string[4] { "90 (round)", "90 (rund)", "90 (rond)", "90 (rond)" };
    public readonly string[] gutterHeader = new string[4] { "Eave type", "Dachrinnen-Typ", "Chéneau", "Dakgoot type"};
    public readonly string[] gutterType = new string[4] { "Eave 160", "Dachrinne 160", "Chéneau 160", "Dakgoot 160" };

    public readonly string[] options = new string[4] { "Options", "Optionen", "Options", "Opties"};
    public readonly string[] lightHeader = new string[4] { "Light", "Licht", "Lumière", "Licht" };
    public readonly string[] ledBar = new string[4] { "LED light bar warm white ", "LED Lichtleisten Warmweiß", "Barre lumineuse LED blanc chaud", "LED lichtlijst warm wit" };
    public readonly string[] ledLight = new string[4] { "LED lighting warm white", "LED Beleuchtung Warmweiß", "Éclairage LED", "LED verlichting warm wit" };
    public readonly string[] dessin = new string[4] { "Pattern", "Dessin", "Motif", "Dessin" };
    public readonly string[] decoStrips = new string[4] { "Decorative strips", "Dekorleisten", "Baguettes décorative", "Sierlijst" };
    public readonly string[] roofgirderLight = new string[4] { "Roofgirder light", "Licht Dachträger", "Lumière de support de toit", "Dakdrager licht" };
    public readonly string[] rgbColorStrips = new string[4] { "RGB colour ribbons", "RGB Farbbänder", "Rubans RGB", "RGB-kleurenlinten" };
    public readonly string[] pillarLights = new string[4] { "Light posts", "Licht Pfosten", "Lumière montant", "Licht post" };
    public readonly string[] roofWindowHeader = new string[4] { "Roof-light", "Dachfenster", "Fenêtre de toit", "Dakramen" };
    public readonly string[] roofWindows = new string[4] { "Permanent roof vents", "Dachlüfter permanent", "Aérateur de toiture permanent", "Dakventilator permanent" };

    public readonly string[] ubeHeader = new string[4] { "Glazing elements", "Unterbauelemente", "Châssis en verre", "Onderbouwelementen" };
    public readonly string[] volantForm = new string[4] { "Volant shape", "Volant-Form", "orme de la volant", "Vorm van volant" };

    /// <summary>
    /// Rebuilds the whole summary from ProjectController.Instance.actualProject; projectDate is
    /// shown opposite the title.
    /// </summary>
    public void Setup(string projectDate)
    {
        int lng = LanguageController.Instance.actualLng;

        //Destroy Children
        for (int i = (Left.childCount - 1); i >= 0; i--)
        {
            // DestroyImmediate removes the old rows at once, so they are gone before new rows are
            // added in this same call. Counting down keeps the child indexes valid while children
            // are removed.
            DestroyImmediate(Left.GetChild(i).gameObject);
        }
        for (int i = (Right.childCount - 1); i >= 0; i--)
        {
            DestroyImmediate(Right.GetChild(i).gameObject);
        }

        Version.text = "fenvero 3D Designer " + ProjectController.Instance.appVersion;

        string projectName = "";

        // Only the project name is lowercased here, so it matches autosaveFileName only if that
        // value is itself lowercase. An empty or autosave name falls back to the fixed title.
        if (!string.IsNullOrEmpty(ProjectController.Instance.actualProject.name) && ProjectController.Instance.actualProject.name.ToLower() != ProjectController.Instance.autosaveFileName)
        {
            projectName = ProjectController.Instance.actualProject.name;
        }
        else
        {
            projectName = "fenvero 3D Designer";
        }
        InstantiateText(projectName, "", Left, true);
        InstantiateText(projectDate, "", Right);

        EmptyLine();
        EmptyLine();

        if (ProjectController.Instance.isTerrazza)
        {
            Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
            string catName = "";
            // cat 0 to 4 pick a name, and cat 3 uses the terrazza's own key. Any other value
            // leaves the name empty.
            switch (terrazza.cat)
            {
                case 0: catName = "Terrazza Originale"; break;
                case 1: catName = "Terrazza Sempra"; break;
                case 2: catName = "Terrazza Pure"; break;
                case 3: catName = terrazza.key; break;
                case 4: catName = "Artares"; break;
            }
            // model.index 1 appends " Plus" to whichever name was chosen.
            if (terrazza.model.index == 1)
            {
                catName = catName + " Plus";
            }


            InstantiateText(catName, null, Left, true);
            // Null text with no key gives an empty partner row that keeps the columns aligned.
            InstantiateText(null, null, Right);
            EmptyLine();

            int totalWidth = 0;
            // Total width is the sum of all width segments, while depth is the largest single
            // depth. Example: widths 3000 and 4000 with depths 3000 and 3500 give 7000 mm × 3500
            // mm.
            for (int i = 0; i < terrazza.widths.Length; i++)
            {
                totalWidth += terrazza.widths[i].vector.z;
            }

            int totalDepth = 0;

            for (int i = 0; i < terrazza.depths.Length; i++)
            {
                totalDepth = Mathf.Max(totalDepth, terrazza.depths[i].vector.z);
            }

            //Breite × Tiefe
            InstantiateText(widthDepth[lng], null, Left);
            InstantiateText(totalWidth.ToString() + " mm" + " × " + totalDepth.ToString() + " mm", null, Right);

            EmptyLine();

            //Höhe
            InstantiateText(null, "height", Left);
            InstantiateText(terrazza.height.vector.z.ToString() + " mm", null, Right);

            EmptyLine();

            //Vorderkantenhöhe
            InstantiateText(null, "heightFront", Left);
            InstantiateText(terrazza.heightFront.vector.z.ToString() + " mm", null, Right);

            EmptyLine();


            InstantiateText(null, "color", Left);
            // The colour name is passed as a key, so it is registered for translation rather than
            // shown as plain text.
            InstantiateText(null, terrazza.color.name, Right);

            //Terrazza Original
            if (terrazza.cat == 0)
            {
                EmptyLine();
                InstantiateText(null, "basic02", Left);
                string pillar = "";
                if (terrazza.terrazzaPillars.typeIndex == 0)
                {
                    pillar = quad[lng];
                }
                else
                {
                    pillar = round[lng];
                }
                InstantiateText(pillar, null, Right);

                EmptyLine();

                InstantiateText(gutterHeader[lng], null, Left);
                InstantiateText(gutterType[lng], null, Right);
            }


            EmptyLine();
            EmptyLine();

            InstantiateText(options[lng], null, Left, true);
            InstantiateText(null, null, Right);


            //Licht
            if (terrazza.cat < 2)
            {
                bool lightAdded = false;
                if (terrazza.addOns.ledDesign.selected)
                {
                    lightAdded = true;
                }

                for (int i = 0; i < terrazza.addOns.ledSystems.Length; i++)
                {
                    if (terrazza.addOns.ledSystems[i].selected)
                    {
                        lightAdded = true;
                    }
                }

                if (lightAdded)
                {
                    EmptyLine();

                    InstantiateText(lightHeader[lng], null, Left);
                    InstantiateText(ledBar[lng], null, Right);
                }
            }


            //Tenda special options
            if (terrazza.cat == 2)
            {
                if (terrazza.addOns.ledStripe.roofSelected)
                {
                    //Licht Dachträger
                    InstantiateText(roofgirderLight[lng], null, Left);
                    InstantiateText(rgbColorStrips[lng], null, Right);
                }

                if (terrazza.addOns.ledStripe.type > 0)
                {
                    //Licht Pfosten
                    InstantiateText(pillarLights[lng], null, Left);
                    // The selected type indexes possibleTypes, and the result is used as a
                    // translation key.
                    InstantiateText(null, terrazza.addOns.ledStripe.possibleTypes[terrazza.addOns.ledStripe.type], Right);
                }

                if (terrazza.addOns.decor.decorRoof.selected || terrazza.addOns.decor.decorSide.selected || terrazza.addOns.decor.decorPillar.selected)
                {
                    //Dekorleisten
                    InstantiateText(decoStrips[lng], null, Left);
                    InstantiateText(null, terrazza.addOns.decor.possibleDecors[terrazza.addOns.decor.mat], Right);
                }
            }

            //Roofly
            else if (terrazza.cat < 2 && terrazza.addOns.roofVents != null)
            {
                bool roflyWasUsed = false;
                for (int i = 0; i < terrazza.addOns.roofVents.Length; i++)
                {
                    for (int j = 0; j < terrazza.addOns.roofVents[i].vents.Length; j++)
                    {
                        if (terrazza.addOns.roofVents[i].vents[j].selected)
                        {
                            roflyWasUsed = true;
                        }
                    }
                }

                if (roflyWasUsed)
                {
                    EmptyLine();

                    //Dachfenster
                    InstantiateText(roofWindowHeader[lng], null, Left);

                    //Dachlüfter permanent
                    InstantiateText(roofWindows[lng], null, Right);
                }
            }

            // A heating type of 0 adds no row; other types index the per-language name list.
            if (terrazza.addOns.heating.type > 0)
            {
                EmptyLine();

                InstantiateText(null, "heatingSystem", Left);
                InstantiateText(TerrazzaController.Instance.tempuraTypes[lng][terrazza.addOns.heating.type], null, Right);
            }

            // Each shadowing kind (subs, tops, verticals) is checked only if its array exists, and
            // gets a section only if at least one element is selected.
            if (terrazza.shadowing != null)
            {
                if (terrazza.shadowing.subs != null)
                {
                    bool shadowSubYes = false;
                    bool shadowSubLed = false;
                    for (int i = 0; i < terrazza.shadowing.subs.Length; i++)
                    {
                        if (terrazza.shadowing.subs[i].selected)
                        {
                            shadowSubYes = true;
                            // LED is counted only on selected subs.
                            if (terrazza.shadowing.subs[i].led.selected)
                            {
                                shadowSubLed = true;
                            }
                        }
                    }

                    if (shadowSubYes)
                    {
                        EmptyLine();

                        InstantiateText(null, "shadowing", Left);
                        InstantiateText("Sottezza II", null, Right);
                        if (shadowSubLed)
                        {
                            InstantiateText(lightHeader[lng], null, Left);
                            InstantiateText(ledLight[lng], null, Right);
                        }

                        InstantiateText(dessin[lng], null, Left);

                        InstantiateText(terrazza.shadowing.subFabric.fabric, null, Right);
                    }
                }

                if (terrazza.shadowing.tops != null)
                {
                    bool shadowTopYes = false;
                    for (int i = 0; i < terrazza.shadowing.tops.Length; i++)
                    {
                        if (terrazza.shadowing.tops[i].selected)
                        {
                            shadowTopYes = true;
                        }
                    }

                    if (shadowTopYes)
                    {
                        EmptyLine();

                        InstantiateText(null, "shadowing", Left);
                        InstantiateText("WGM Top", null, Right);
                        InstantiateText(dessin[lng], null, Left);

                        InstantiateText(terrazza.shadowing.topFabric.fabric, null, Right);
                    }
                }

                if (terrazza.shadowing.verticals != null)
                {
                    bool shadowVertiYes = false;
                    bool shadowVertiPlus = false;
                    int type = 0;
                    int form = 0;
                    // type and form come from the last selected vertical, while the plus flag is
                    // set if any selected one has it. Example: verticals 0 and 2 selected with
                    // types 1 and 2 give type 2.
                    for (int i = 0; i < terrazza.shadowing.verticals.Length; i++)
                    {
                        if (terrazza.shadowing.verticals[i].selected)
                        {
                            shadowVertiYes = true;
                            if (terrazza.shadowing.verticals[i].plus.selected)
                            {
                                shadowVertiPlus = true;
                            }
                            type = terrazza.shadowing.verticals[i].type;
                            form = terrazza.shadowing.verticals[i].form;
                        }
                    }

                    if (shadowVertiYes)
                    {
                        EmptyLine();

                        // The text is built as a prefix, the type option, then the form option
                        // and, when set, ", VertiPlus" inside parentheses.
                        string vertiString = "VertiTex II ";
                        vertiString += TerrazzaController.Instance.vertitexTypeOptions[lng][type];

                        vertiString = vertiString + " (" + TerrazzaController.Instance.vertitexFormOptions[lng][form];
                        if (shadowVertiPlus)
                        {
                            vertiString += ", VertiPlus";
                        }
                        vertiString += ")";

                        InstantiateText(null, "shadowing", Left);
                        InstantiateText(vertiString, null, Right);


                        InstantiateText(dessin[lng], null, Left);
                        InstantiateText(terrazza.shadowing.verticalFabric.fabric, null, Right);
                    }
                }
            }

            // Cat 3 projects skip the glazing section entirely.
            if (terrazza.cat != 3)
            {
                if (terrazza.ube != null)
                {
                    // One flag per under-system. Indexes 0, 1 and 3 count if classicType or
                    // lowerType is above 0, and 2 and 4 count if any frontTypes entry is above 0.
                    // Any index above 4 stays false.
                    bool[] ubeYes = new bool[terrazza.ube.underSystems.Length];

                    for (int i = 0; i < terrazza.ube.underSystems.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                            case 1:
                            case 3:
                                ubeYes[i] = terrazza.ube.underSystems[i].classicType > 0 || terrazza.ube.underSystems[i].lowerType > 0;
                                break;
                            case 2:
                            case 4:
                                for (int j = 0; j < terrazza.ube.underSystems[i].frontTypes.Length; j++)
                                {
                                    if (terrazza.ube.underSystems[i].frontTypes[j] > 0)
                                    {
                                        ubeYes[i] = true;
                                    }
                                }
                                break;
                        }                       
                    }

                    bool ubeAdded = false;

                    for (int i = 0; i < ubeYes.Length; i++)
                    {
                        if (ubeYes[i])
                        {
                            ubeAdded = true;
                        }
                    }


                    if (ubeAdded)
                    {
                        EmptyLine();
                        EmptyLine();
                        InstantiateText(ubeHeader[lng], null, Left, true);
                        InstantiateText(null, null, Right);
                        EmptyLine();

                        // Translation keys for the side labels, looked up by under-system index,
                        // so they cover indexes 0 to 4.
                        string[] ubeNames = new string[5] { "left", "right", "front", "mid", "frontRight" };

                        for (int i = 0; i < terrazza.ube.underSystems.Length; i++)
                        {
                            bool added = false;

                            switch (i)
                            {
                                case 0:
                                case 1:
                                case 3:
                                    added = false;
                                    if (ubeYes[i])
                                    {
                                        InstantiateText(null, ubeNames[i], Left);
                                    }
                                    if (terrazza.ube.underSystems[i].classicType > 0)
                                    {
                                        added = true;
                                        InstantiateText(null, UbeController.Instance.classicTypes[lng][terrazza.ube.underSystems[i].classicType], Right);
                                    }

                                    if (terrazza.ube.underSystems[i].lowerType > 0)
                                    {
                                        if (added)
                                        {
                                            // When an under-system has both a classic and a lower
                                            // type, a blank left row keeps the second value
                                            // aligned in its own row.
                                            InstantiateText(null, null, Left);
                                        }
                                        InstantiateText(UbeController.Instance.lowerTypes[lng][terrazza.ube.underSystems[i].lowerType], null, Right);

                                    }
                                    break;
                                case 2:
                                case 4:
                                    added = false;
                                    if (ubeYes[i])
                                    {
                                        InstantiateText(null, ubeNames[i], Left);
                                    }
                                    for (int j = 0; j < terrazza.ube.underSystems[i].frontTypes.Length; j++)
                                    {
                                        if (terrazza.ube.underSystems[i].frontTypes[j] > 0)
                                        {
                                            // After the first front type, each further one gets a
                                            // blank left row, so the values stack under one side
                                            // label.
                                            if (added)
                                            {
                                                InstantiateText(null, null, Left);
                                            }
                                            added = true;
                                            InstantiateText(UbeController.Instance.frontTypes[lng][terrazza.ube.underSystems[i].frontTypes[j]], null, Right);
                                        }
                                    }

                                    break;
                            }
                        }
                    }

                }
            }
        }
        else
        {
            // Awning branch: title, size, colour and fabric, then options.
            Awning awning = ProjectController.Instance.actualProject.awning;

            InstantiateText(awning.name, null, Left, true);
            // Empty text and empty key make a blank partner row for the bold title.
            InstantiateText("", "", Right);
            EmptyLine();

            //Ausfall
            InstantiateText(widthExtend[lng], null, Left);
            InstantiateText(awning.width.z.ToString() + " mm" + " × " + awning.ext.z.ToString() + " mm", null, Right);
            EmptyLine();

            InstantiateText(null, "color", Left);
            InstantiateText(null, awning.color.name, Right);

            EmptyLine();

            //Dessin
            InstantiateText(dessin[lng], null, Left);
            InstantiateText(awning.fabric, null, Right);

            // Volant type 5 is listed under options further down; other available types show their
            // form key here.
            if (awning.volant.available && awning.volant.type != 5)
            {
                EmptyLine();

                InstantiateText(volantForm[lng], null, Left);
                InstantiateText(null, VolantController.Instance.volantKeys[awning.volant.type], Right);
            }

            EmptyLine();
            EmptyLine();

            //Options
            InstantiateText(options[lng], null, Left, true);
            InstantiateText(null, null, Right);

            //Licht
            if (awning.led.selected)
            {
                EmptyLine();

                InstantiateText(lightHeader[lng], null, Left);
                InstantiateText(ledLight[lng], null, Right);
            }

            //Volant Plus
            if (awning.volant.available && awning.volant.type == 5)
            {
                EmptyLine();

                //Volant Plus
                InstantiateText(null, "VolantPlus", Left);
                InstantiateText(null, null, Right);

                //Raumtiefe
                InstantiateText(null, "wgmDepth", Left);
                // possibleExt is indexed by the selected ext and shown in millimetres.
                InstantiateText(awning.volant.possibleExt[awning.volant.ext].ToString() + " mm", null, Right);

                //Dessin
                InstantiateText(dessin[lng], null, Left);
                InstantiateText(awning.volant.fabric, null, Right);
            }


            //Tempura
            if (awning.heating.type > 0)
            {
                EmptyLine();

                InstantiateText(null, "heatingSystem", Left);
                InstantiateText(AwningsControllerScript.tempuraTypes[lng][awning.heating.type], null, Right);
            }
        }
    }

    /// <summary>
    /// Adds a spacer to both columns at the given height (28 by default). The width is kept from
    /// the prefab's sizeDelta.
    /// </summary>
    private void EmptyLine(float height = 28f)
    {
        RectTransform rectLeft = Instantiate(EmptyLinePrefab, Left);
        rectLeft.sizeDelta = new Vector2(rectLeft.sizeDelta.x, height);

        RectTransform rectRight = Instantiate(EmptyLinePrefab, Right);
        rectRight.sizeDelta = new Vector2(rectRight.sizeDelta.x, height);
    }

    /// <summary>
    /// Writes a keyed, inline label with its number; oneDigit formats with "f1", so 2.345 becomes
    /// "2.3".
    /// </summary>
    private void InstantiateFloat(string keyInfo, float floatInfo, bool oneDigit = false)
    {
        string floatInfoString = floatInfo.ToString();

        if (oneDigit)
        {
            floatInfoString = floatInfo.ToString("f1");
        }

        InstantiateText("", keyInfo, Left, false, true);
        InstantiateText(floatInfoString, "", Right);
    }

    /// <summary>
    /// Same as InstantiateFloat, but the value arrives already formatted.
    /// </summary>
    private void InstantiateFloatString(string keyInfo, string floatString)
    {
        InstantiateText("", keyInfo, Left, false, true);
        InstantiateText(floatString, "", Right);
    }

    /// <summary>
    /// textInfo is always written to the Text, even when a key is given. With a non-empty key, the
    /// row's LanguageEntry gets that key and is passed to LanguageController.AddEntry; a null or
    /// empty key skips registration. inline sets the entry's inlineString.
    /// </summary>
    private void InstantiateText(string textInfo, string keyInfo, RectTransform parent, bool isBold = false, bool inline = false)
    {
        RectTransform rect = Instantiate(TextPrefab, parent);
        // GetComponentInChildren also checks the row's own GameObject and returns the first Text
        // it finds.
        Text textInstance = rect.GetComponentInChildren<Text>();
        if (isBold)
        {
            textInstance.font = Bold;
        }
        else
        {
            textInstance.font = Regular;
        }
        textInstance.text = textInfo;

        if (!string.IsNullOrEmpty(keyInfo))
        {
            LanguageEntry entry = rect.GetComponentInChildren<LanguageEntry>();
            entry.key = keyInfo;
            if(inline)
            {
                entry.inlineString = "        #";
            }
            LanguageController.Instance.AddEntry(entry);
        }
    }
}
