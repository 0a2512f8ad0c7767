/*
 * Manages the saved configuration projects: loading them from the persistent data folder, listing
 * and sorting them in the UI, saving, autosaving, deleting and undoing. A single Instance is kept,
 * and later duplicates destroy themselves. LoadAllProjects starts one load coroutine per file, and
 * WaitForProjects waits until every file has been added or counted as failed, then finds the
 * autosave entry, sorts and builds the buttons. StartConfiguration decides between awning and
 * terrazza mode from which part of the project is filled. It then hands that part to the matching
 * controllers and inspectors and starts the two-minute autosave loop. Undo snapshots are JSON deep
 * copies capped at twenty, and AddTask/RemoveTask keep a counter that shows and hides the loading
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Vectrosity;
using Newtonsoft.Json.Serialization;

public class ProjectController : MonoBehaviour
{
    [HideInInspector]
    public readonly string appVersion = "2.0";
    /// <summary>
    /// Receives the version text built in Start.
    /// </summary>
    public LanguageEntry AppVersion;

    public List<Project> AllProjects;
    public Project actualProject;

    [Space(20)]
    public RectTransform ProjectParent;
    public RectTransform ProjectPrefab;
    public Sprite AutoSaveIcon;
    public Sprite DefaultIcon;
    public Button SelectButton;

    [Space(20)]
    public InputField NameInput;
    public Text ProjectName;
    
    [Space(20)]
    public MenuSwitcher MenuSwitcherScript;
    public AwningInspector AwningInspectorScript;
    public AwningsController AwningsControllerScript;
    public TerrazzaController TerrazzaControllerScript;
    public TerrazzaInspector TerrazzaInspectorScript;
    public UbeInspector UbeInspectorScript;
    public ShadowingInspector ShadowingInspectorScript;
    public MyHomeInspector MyHomeInspectorScript;
    public Sharing SharingScript;

    [Space(20)]
    public Intro IntroScript;
    public GameObject LoadingScreen;

    [Space(20)]
    public Transform Head;
    public Camera Eye;
    public FreeCamera FreeCameraScript;

    [Header("Dimensioning")]
    public Texture2D LineTexture;
    public Texture2D ArrowTexture;
    public float lineWidth = 2f;
    public float arrowSize = 6f;

    private UIProject[] ProjectButtons;
    private string tempName;
    private Project autosaveProject;
    [HideInInspector]
    public readonly string autosaveFileName = "autosave";
    /// <summary>
    /// Used both as the search pattern when loading and as the suffix when saving or deleting.
    /// </summary>
    private readonly string fileExtension = ".wko2";
    private bool isNew;
    private bool dateSorted;
    /// <summary>
    /// Shared by all load coroutines. Each deserialization clears it first, and the error handler
    /// fills it in, so it is checked right after each call.
    /// </summary>
    private string deserializationError;
    /// <summary>
    /// Number of files still expected by WaitForProjects. Each failed load lowers it, so the wait
    /// can end.
    /// </summary>
    private int projectCount;
    /// <summary>
    /// Holds the undo snapshots. It is created in StartConfiguration, so AddUndo and Undo depend on
    /// a configuration having been started.
    /// </summary>
    private List<Project> UndoList;
    /// <summary>
    /// Fabric group keys removed from the vertical fabric choices in GetAllowedFabricKeys.
    /// </summary>
    private readonly string[] noZipFabric = new string[1] { "soltis" };

    //arrays for clamp
    public List<int> basicsClamped = new List<int>();
    public List<int> roofOverhangsClamped = new List<int>();
    public List<int> roofFramesClamped = new List<int>();
    public List<int> wallsClamped = new List<int>();
    public List<int> heatingsFrontClamped = new List<int>();
    public List<int> heatingsBackClamped = new List<int>();
    public List<int> roofExtendClamped = new List<int>();
    public List<int> pillarCountClamped = new List<int>();
    public List<int> pillarSideOffsetClamped = new List<int>();
    public List<int> topExtendClamped = new List<int>();
    /// <summary>
    /// Rebuilt in Start with five empty inner lists.
    /// </summary>
    public List<List<int>> ubeCountClamped = new List<List<int>>();
    public List<int> ubeClassicCountClamped = new List<int>();
    public List<int> ubeElementWidthClamped = new List<int>();
    public List<int> ubeElementHeightClamped = new List<int>();
    public List<int> bearingsClamped = new List<int>();
    public List<int> backHeatingsClamped = new List<int>();

    public enum Directions
    {
        Width,
        Height,
        HeightFront,
        Extend,
        ExtendInOut,
        Depth,
        DepthAsWidth,
        RoofExtend
    }

    //static vars for project
    public static ProjectController Instance = null;

    [Space(20)]
    [Header("Static vars")]
    public bool isTablet;
    public bool isTerrazza;
    public int taskCounter;
    public bool isDirty;
    public int customerVersion;
    public bool retailerSignedIn;
    public Material MetalMaterial;
    public string actualFabricPath;
    public Material[] FabricMaterials;

    public Material[] VolantMaskMaterials;
    public string actualVolantPath;
    public Material[] PlusFrontMaterials;
    public Material[] PlusBackMaterials;
    public Material[] VerticalMaterials;
    public Material[] SubMaterials;
    public Material[] TopMaterials;
    public Material LedColorMaterial;
    public Material DecorRoofMaterial;
    public Material DecorSideMaterial;
    public Material DecorPillarMaterial;

    public bool showRoofVentIcons;
    public int inspectorIndex;
    public bool showDimensions;

    /// <summary>
    /// A second controller destroys its own GameObject, so Instance keeps pointing at the first.
    /// isTablet is true on every platform except the Windows player and the macOS editor.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        
        //lets try to go 60fps all the time
        Application.targetFrameRate = 60;

        //let raycasts hit backfaces too
        Physics.queriesHitBackfaces = true;

        //is tablet?
        isTablet = Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXEditor;
    }

    private void OnApplicationQuit()
    {
        //no need for another instance then
        Instance = null;
    }

    private void Start()
    {
        dateSorted = false;
        LoadAllProjects();
        VectorLineSetup();

        AppVersion.inlineString = "# " + appVersion + "\n© 2022 Fenvero";

        //build clamp lists
        ubeCountClamped = new List<List<int>>();
        int countHeights = 5;
        for (int i = 0; i < countHeights; i++)
        {
            ubeCountClamped.Add(new List<int>());
        }
    }

    /// <summary>
    /// Runs again by string name so that StopCoroutine("AutoSave") elsewhere can cancel the pending
    /// wait. Restarting it resets the 120-second timer.
    /// </summary>
    private IEnumerator AutoSave()
    {
        yield return new WaitForSeconds(120f);
        SaveActualProject(true);
        StartCoroutine("AutoSave");
    }

    /// <summary>
    /// The loading screen stays up until WaitForProjects finishes. ProjectButtons is sized by file
    /// count, which can exceed the number of projects that load.
    /// </summary>
    public void LoadAllProjects()
    {
        AddTask();
        actualProject = null;
        SelectButton.interactable = false;
        ProjectnameToUI(true);
        string[] projectFiles = Directory.GetFiles(Application.persistentDataPath, "*" + fileExtension);
        projectCount = projectFiles.Length;
        AllProjects = new List<Project>();
        ProjectButtons = new UIProject[projectFiles.Length];

        for (int i = 0; i < projectFiles.Length; i++)
        {
            StartCoroutine(LoadProjectCo(AllProjects, projectFiles[i]));
        }

        StartCoroutine("WaitForProjects");
    }

    /// <summary>
    /// Projects are added as their loads complete, so their order is arbitrary until sorting. The
    /// autosave entry is found by a case-insensitive name match, because SaveNow stores it under
    /// the upper-case name. Setting taskCounter to 0 before RemoveTask hides the loading screen
    /// even if other tasks were counted.
    /// </summary>
    private IEnumerator WaitForProjects()
    {
        while (AllProjects.Count < projectCount)
        {
            yield return new WaitForEndOfFrame();
        }
        autosaveProject = null;
        for (int i = 0; i < AllProjects.Count; i++)
        {
            if (!string.IsNullOrEmpty(AllProjects[i].name) && AllProjects[i].name.ToLower() == autosaveFileName)
            {
                autosaveProject = AllProjects[i];
            }
        }

        if (dateSorted)
        {
            SortDate();
        }
        else
        {
            SortAlphabet();
        }
        taskCounter = 0;
        RemoveTask();
    }

    private void BuildUI()
    {
        for (int i = ProjectParent.childCount - 1; i >= 0; i--)
        {
            Destroy(ProjectParent.GetChild(i).gameObject);
        }

        // Height allows half the project count rounded up times 180, plus 40. For example, 5
        // projects give 40 + 3*180 = 580.
        float height = 40 + Mathf.Ceil(AllProjects.Count * 0.5f) * 180;
        for (int i = 0; i < AllProjects.Count; i++)
        {
            RectTransform newProject = Instantiate(ProjectPrefab, ProjectParent);
            newProject.localPosition = Vector3.zero;
            newProject.localScale = Vector3.one;
            Sprite icon;
            if (AllProjects[i] == autosaveProject)
            {
                icon = AutoSaveIcon;
            }
            else
            {
                icon = DefaultIcon;
            }
            UIProject projectUI = newProject.GetComponent<UIProject>();
            // Button indices follow the sorted AllProjects order, which SelectProject relies on.
            projectUI.Set(AllProjects[i], i, icon);
            ProjectButtons[i] = projectUI;
        }
        ProjectParent.sizeDelta = new Vector2(ProjectParent.sizeDelta.x, height);
    }

    private IEnumerator LoadProjectCo(List<Project> projects, string fileName)
    {
        // GetFiles already returns full paths, and Path.Combine returns a rooted second path
        // unchanged.
        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        yield return AsyncLoader.GetBytesAsync(filePath, "GET", returnData =>
        {
            if (returnData != null)
            {
                string JSONContent = Encoding.UTF8.GetString(returnData, 0, returnData.Length);
                deserializationError = "";
                // The handler marks errors as handled, so a bad file does not throw. A non-empty
                // message instead drops the project and lowers projectCount.
                var project = JsonConvert.DeserializeObject<Project>(JSONContent, new JsonSerializerSettings { Error = HandleDeserializationError });
                if (string.IsNullOrEmpty(deserializationError))
                {
                    projects.Add(project);
                }
                else
                {
                    Debug.Log(deserializationError);
                    projectCount--;
                }
            }
            else
            {
                Debug.Log("No data for " + fileName);
                projectCount--;
            }
        });
    }

    //now handle it
    private void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
    {
        deserializationError = errorArgs.ErrorContext.Error.Message;
        errorArgs.ErrorContext.Handled = true;
    }

    /// <summary>
    /// Sorting by name is culture-aware and ignores case. The autosave is then moved to the top,
    /// and dateSorted remembers the mode for the next reload.
    /// </summary>
    public void SortAlphabet()
    {
        AllProjects.Sort(delegate (Project x, Project y)
        {
            return string.Compare(x.name, y.name, StringComparison.CurrentCultureIgnoreCase);
        });

        if (autosaveProject != null)
        {
            AllProjects.Remove(autosaveProject);
            AllProjects.Insert(0, autosaveProject);
        }

        dateSorted = false;
        BuildUI();
    }

    public void SortDate()
    {
        AllProjects.Sort(delegate (Project x, Project y)
        {
            // Dates are stored as yyyy-MM-dd_HHmm, so an ordinal compare is chronological. The
            // reverse puts the newest first: 2023-05-01_0930 comes before 2023-04-30_2359.
            return string.Compare(x.date, y.date, StringComparison.Ordinal);
        });
        AllProjects.Reverse();

        if (autosaveProject != null)
        {
            AllProjects.Remove(autosaveProject);
            AllProjects.Insert(0, autosaveProject);
        }

        dateSorted = true;
        BuildUI();
    }

    public void SetTempName(string newName)
    {
        tempName = newName;
    }

    public void SaveProjectAndRestart()
    {
        SaveNow(false, true);
    }

    public void SaveActualProject(bool autosave)
    {
        SaveNow(autosave, false);
    }

    /// <summary>
    /// Only one of awning and terrazza is kept, based on the current mode. The name is captured
    /// before a pending tempName is applied, so a rename is detected. A manual save keeps the file
    /// name when the name is unchanged and otherwise writes a new GUID-named file. An autosave
    /// writes to the autosave file under the upper-case name, then restores the project's own name
    /// and file name.
    /// </summary>
    public void SaveNow(bool autosave, bool restart)
    {
        if (actualProject != null)
        {
            //no null values than
            if (isTerrazza)
            {
                actualProject.awning = null;
            }
            else
            {
                actualProject.terrazza = null;
            }

            string lastName = actualProject.name;
            string lastFileName = actualProject.fileName;
            if (!string.IsNullOrEmpty(tempName))
            {
                SaveName();
            }

            string fileName = "";
            if (autosave)
            {
                actualProject.name = autosaveFileName.ToUpper();
                fileName = autosaveFileName;
            }
            else
            {
                if(lastName == actualProject.name)
                {
                    fileName = actualProject.fileName;
                }
                else
                {
                    fileName = System.Guid.NewGuid().ToString();
                }
                // A manual save restarts the autosave countdown and clears the dirty flag;
                // autosaves leave both alone.
                StopCoroutine("AutoSave");
                StartCoroutine("AutoSave");
                isDirty = false;
            }
            actualProject.fileName = fileName;

            DateTime dateTime = System.DateTime.Now;
            actualProject.date = dateTime.ToString("yyyy-MM-dd_HHmm");

            string projectJson = JsonConvert.SerializeObject(actualProject, Formatting.None);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName + fileExtension), projectJson);

            if (autosave)
            {
                actualProject.name = lastName;
                actualProject.fileName = lastFileName;
            }
        }

        // Restart runs even when there is no project to save.
        if (restart)
        {
            IntroScript.Restart();
        }
    }

    public void SaveName()
    {
        actualProject.name = tempName;
        isDirty = true;
    }

    public void CreateNew()
    {
        actualProject = new Project();
        isNew = true;
        isDirty = false;
    }

    /// <summary>
    /// Assumes ProjectButtons holds a button for every index in AllProjects.
    /// </summary>
    public void SelectProject(int index)
    {
        actualProject = AllProjects[index];
        isNew = false;
        isDirty = true;

        for (int i = 0; i < AllProjects.Count; i++)
        {
            ProjectButtons[i].Select(false);
        }
        ProjectButtons[index].Select(true);
        SelectButton.interactable = true;
    }

    /// <summary>
    /// Cancels autosave first so a pending save cannot recreate the file. Picture compositions are
    /// removed before the project file, and the list is then reloaded.
    /// </summary>
    public void Delete()
    {
        StopCoroutine("AutoSave");
        if (actualProject != null)
        {
            //delete also picture compositions
            if (actualProject.myHome.comps != null)
                PictureComposer.Instance.DeleteProjectFiles(actualProject.myHome.comps);

            string fileName = Path.Combine(Application.persistentDataPath, actualProject.fileName + fileExtension);

            File.Delete(fileName);
            actualProject = null;
            actualFabricPath = null;
            actualVolantPath = null;
            LoadAllProjects();
        }
    }

    /// <summary>
    /// Removes every file in the persistent data folder, not only project files.
    /// </summary>
    public void DeleteAll()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);

        foreach (FileInfo fi in dir.GetFiles())
        {
            fi.Delete();
        }
        LoadAllProjects();
    }

    public void StartConfiguration()
    {
        if(actualProject != null)
        {
            StopCoroutine("AutoSave");
            StartCoroutine("AutoSave");
            
            ProjectnameToUI(isNew);
            isDirty = false;

            UndoList = new List<Project>();

            // Mode selection: a missing awning, or one without a name, means terrazza mode. A
            // terrazza without a key then forces awning mode, and that second check wins if both
            // apply. The unused part is set to null.
            isTerrazza = actualProject.awning == null;
            if (actualProject.awning != null && actualProject.awning.name == null)
            {
                isTerrazza = true;
                actualProject.awning = null;
            }
            if (actualProject.terrazza != null && actualProject.terrazza.key == null)
            {
                isTerrazza = false;
                actualProject.terrazza = null;
            }

            if (!isTerrazza)
            {
                //set path of fabric as corresponding fabric
                if (actualProject.awning.volant.available)
                {
                    actualVolantPath = ColorFabricController.Instance.GetFabricGroupPath(actualProject.awning.volant.fabric);
                    VolantController.Instance.Set();
                }
                else
                {
                    actualVolantPath = null;
                }

                ColorFabricController.Instance.LoadOnProjectStart(actualProject.awning);

                // New projects go through the setup path with its first-time flag. Loaded ones go
                // through LoadExiting.
                if (isNew)
                {
                    //first inits for data
                    AwningsControllerScript.AwningSetup(actualProject.awning, true);
                }
                else
                {
                    //load editable awnings from file
                    AwningsControllerScript.LoadExiting(actualProject.awning);
                }

                AwningInspectorScript.Set(actualProject.awning);

                BeautyShot(actualProject.awning, false);
            }
            else
            {
                if (isNew)
                {
                    //first inits for data
                    TerrazzaControllerScript.TerrazzaSetup(actualProject.terrazza, true);
                }
                else
                {
                    //load editable terrazzas from file
                    TerrazzaControllerScript.LoadExiting(actualProject.terrazza);
                }

                TerrazzaInspectorScript.Set(actualProject.terrazza);
                UbeInspectorScript.Set(actualProject.terrazza);
                ShadowingInspectorScript.Set(actualProject.terrazza);

                BeautyShot(actualProject.terrazza, false);
            }
            MyHomeController.Instance.Set(isNew);
            MyHomeInspectorScript.Set(actualProject.myHome);
            MenuSwitcherScript.Set();
            MenuSwitcherScript.ActivateMenus(true, isTerrazza, 0);

            QualityManager.Instance.Init();
            SharingScript.Reset();
        }
    }

    /// <summary>
    /// Clears the 3D objects for the current mode before dropping the project reference.
    /// </summary>
    public void ClearProject()
    {
        StopCoroutine("AutoSave");
        if(isTerrazza)
            TerrazzaControllerScript.ClearTerrazzas();
        else
            AwningsControllerScript.ClearAwnings();
        tempName = "";
        actualProject = null;
        ProjectnameToUI(true);
        isDirty = false;
        SharingScript.Reset();
    }

    /// <summary>
    /// With all true the awning scene is rebuilt; otherwise only the inspectors and the MyHome
    /// inspector are refreshed.
    /// </summary>
    public void RefreshAwning(bool all)
    {
        if (all)
        {
            AwningsControllerScript.AwningSetup(actualProject.awning, false);
        }
        RefreshMyHome(all);
        AwningInspectorScript.Set(actualProject.awning);
        isDirty = true;
    }

    public void RefreshTerrazza(bool all = true)
    {
        if (all)
        {
            TerrazzaControllerScript.TerrazzaSetup(actualProject.terrazza, false);
        }
        RefreshMyHome(all);
        TerrazzaInspectorScript.Set(actualProject.terrazza);
        UbeInspectorScript.Set(actualProject.terrazza);
        ShadowingInspectorScript.Set(actualProject.terrazza);
        isDirty = true;
    }

    public void RefreshMyHome(bool all)
    {
        if (all)
        {
            MyHomeController.Instance.Set(false);
        }
        MyHomeInspectorScript.Set(actualProject.myHome);
        isDirty = true;
    }

    /// <summary>
    /// Type 0 gives the roof or awning fabrics, and type 1 the vertical or volant fabrics. Types 2
    /// and 3 read terrazza data and assume terrazza mode; any other type returns an empty array.
    /// For category 1 or 2 with a first vertical of type 0, noZipFabric keys are removed, and
    /// Except also drops duplicate keys.
    /// </summary>
    public string[] GetAllowedFabricKeys(int type, bool isVolant)
    {
        string[] fabricKeys;

        switch (type)
        {
            case 0:
                if (isTerrazza)
                    fabricKeys = actualProject.terrazza.shadowing.roof.fabricGroupKeys;
                else
                    fabricKeys = actualProject.awning.fabricGroupKeys;
                break;
            case 1:
                if (isTerrazza)
                {
                    fabricKeys = actualProject.terrazza.shadowing.verticalFabric.fabricGroupKeys;
                    if ((actualProject.terrazza.cat == 1 || actualProject.terrazza.cat == 2) && actualProject.terrazza.shadowing.verticals[0].type == 0)
                    {
                        fabricKeys = fabricKeys.Except(noZipFabric).ToArray();
                    }
                }
                else
                {
                    fabricKeys = actualProject.awning.volant.fabricGroupKeys;
                }
                break;
            case 2:
                fabricKeys = actualProject.terrazza.shadowing.subFabric.fabricGroupKeys;
                break;
            case 3:
                fabricKeys = actualProject.terrazza.shadowing.topFabric.fabricGroupKeys;
                break;
            default:
                fabricKeys = new string[0];
                break;
        }

        return fabricKeys;
    }

    /// <summary>
    /// The label's LanguageEntry is registered with LanguageController while the name is blank and
    /// removed once a project name is shown.
    /// </summary>
    private void ProjectnameToUI(bool newProject)
    {
        LanguageEntry langScript = ProjectName.GetComponent<LanguageEntry>();
        if (newProject)
        {
            NameInput.text = "";
            ProjectName.text = "";
            LanguageController.Instance.AddEntry(langScript);
        }
        else
        {
            NameInput.text = actualProject.name;
            ProjectName.text = actualProject.name;
            LanguageController.Instance.RemoveEntry(langScript);
        }
    }

    public void BeautyShot(Awning awning, bool frontView)
    {
        // The pivot sits at 30% of the extension and half the height. All values are converted
        // from millimetres by 0.001.
        Vector3 pivot = new Vector3(awning.ext.x * 0.3f, awning.height.y * 0.5f, 0);
        BeautyShot(pivot * 0.001f, awning.width.z * 0.001f, awning.ext.x * 0.001f, frontView);
    }

    /// <summary>
    /// Uses the largest segment depth and the sum of all segment widths, so the shot frames the
    /// whole terrazza.
    /// </summary>
    public void BeautyShot(Terrazza terrazza, bool frontView)
    {
        //first get dimensions
        float maxDepth = 0f;
        for (int i = 0; i < terrazza.depths.Length; i++)
        {
            maxDepth = Mathf.Max(maxDepth, terrazza.depths[i].vector.z);
        }
        Vector3 pivot = new Vector3(maxDepth * 0.3f, terrazza.heightFront.vector.z * 0.5f, 0);

        //width from all segments together
        float totalWidth = 0;
        for (int i = 0; i < terrazza.widths.Length; i++)
        {
            totalWidth += terrazza.widths[i].vector.z;
        }
        BeautyShot(pivot * 0.001f, totalWidth * 0.001f, maxDepth * 0.001f, frontView);
    }

    private void BeautyShot(Vector3 targetPosition, float width, float depth, bool frontView)
    {
        FreeCameraScript.enabled = false;
        //first get distance for width
        float distance = Mathf.Abs(width * 0.5f * (1f / Mathf.Tan(Eye.fieldOfView * 0.5f * Mathf.Deg2Rad)));
        //now add depth to given distance
        distance += depth;

        //magic add
        distance += (1/distance) * 10;

        //set new clamps
        FreeCameraScript.pivotPoint = targetPosition;
        FreeCameraScript.MinMaxDistance = new Vector2(distance * 0.3f, distance * 1.5f);

        //set camera up and look at
        Head.position = new Vector3(distance, targetPosition.y, 0);
        // Unless a front view is asked for, the head is orbited 50 degrees around up and 20 around
        // forward before looking at the pivot. FreeCamera stays disabled while the head is placed.
        if (!frontView)
        {
            Head.RotateAround(targetPosition, Vector3.up, 50);
            Head.RotateAround(targetPosition, Vector3.forward, 20);
        }
        Head.LookAt(targetPosition);

        FreeCameraScript.enabled = true;
    }

    /// <summary>
    /// Serializing and deserializing makes a deep copy, so later edits do not change the snapshot.
    /// Replace makes Newtonsoft swap default collections instead of appending to them. Past twenty
    /// entries the oldest is dropped.
    /// </summary>
    public void AddUndo()
    {
        var settings = new JsonSerializerSettings();
        settings.ObjectCreationHandling = ObjectCreationHandling.Replace;

        Project tempProject = JsonConvert.DeserializeObject<Project>(JsonConvert.SerializeObject(actualProject), settings);
        if(UndoList.Count >= 20 )
        {
            UndoList.RemoveAt(0);
        }
        UndoList.Add(tempProject);
    }

    public void Undo()
    {
        if (UndoList.Count > 0)
        {
            var settings = new JsonSerializerSettings();
            settings.ObjectCreationHandling = ObjectCreationHandling.Replace;

            // Copies the snapshot again before removing it, then reloads fabrics and does a full
            // rebuild for the current mode.
            actualProject = JsonConvert.DeserializeObject<Project>(JsonConvert.SerializeObject(UndoList[UndoList.Count - 1]), settings);
            UndoList.RemoveAt(UndoList.Count - 1);
            if (isTerrazza)
            {
                ColorFabricController.Instance.LoadOnProjectStart(actualProject.terrazza);
                RefreshTerrazza(true);
            }
            else
            {
                ColorFabricController.Instance.LoadOnProjectStart(actualProject.awning);
                RefreshAwning(true);
            }
        }
        else
        {
            // An empty undo list clears the dirty flag.
            isDirty = false;
        }
    }

    /// <summary>
    /// Both overloads force a full rebuild so dimension lines appear or vanish at once.
    /// </summary>
    public void SwitchDimensions()
    {
        showDimensions = !showDimensions;
        if (isTerrazza)
            RefreshTerrazza(true);
        else
            RefreshAwning(true);
    }

    public void SwitchDimensions(bool isOn)
    {
        showDimensions = isOn;
        if (isTerrazza)
            RefreshTerrazza(true);
        else
            RefreshAwning(true);
    }

    private void VectorLineSetup()
    {
        // Registers the named end caps "Ends" and "Arrow" for dimension lines drawn with this
        // camera.
        VectorLine.SetCamera3D(Eye);
        VectorLine.SetEndCap("Ends", EndCap.Mirror, arrowSize * 0.5f, LineTexture, LineTexture);
        VectorLine.SetEndCap("Arrow", EndCap.Mirror, -arrowSize, -arrowSize, arrowSize, arrowSize, LineTexture, ArrowTexture);
    }
    
    /// <summary>
    /// Calls must be paired with RemoveTask. The loading screen stays visible while the counter is
    /// above zero, and RemoveTask clamps it back to zero.
    /// </summary>
    public void AddTask()
    {
        taskCounter++;
        if (!LoadingScreen.activeInHierarchy)
        {
            LoadingScreen.SetActive(true);
        }
    }

    public void RemoveTask()
    {
        taskCounter--;
        if(taskCounter <= 0)
        {
            LoadingScreen.SetActive(false);
            taskCounter = 0;
        }

    }
}
