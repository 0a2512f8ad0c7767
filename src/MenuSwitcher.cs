/*
 * Shows and hides a set of menus and switches between inspector panels through buttons. Awake
 * wires each button to Me with its index, and OnEnable or ActivateMenus can press a button by
 * code. Me marks the chosen button with a checkmark or a colour and shows the matching entry of
 * SwitchObjects. Set chooses which of two switchers fills slot 0 of that array.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSwitcher : MonoBehaviour
{
    public GameObject[] AllMenus;
    public GameObject[] DefaultItems;
    public GameObject[] SpecialItemsItems;
    public InspectorSwitcher[] SwitchObjects;
    public GameObject[] Checkmarks;
    public Button[] Buttons;
    public Color OnColor;
    public Color OffColor;
    public bool activeOnEnable;
    public bool specialsActiveOnEnable;
    public int indexActiveOnEnable = -1;
    public InspectorSwitcher AwningSwitcher;
    public InspectorSwitcher TerrazzaSwitcher;
    private Image[] ButtonImages;

    private void Awake()
    {
        // Turns on all menus and specials before the buttons are wired; an index of -1 presses no
        // button.
        ActivateMenus(true, true, -1);

        ButtonImages = new Image[Buttons.Length];
        for (int i = 0; i < Buttons.Length; i++)
        {
            ButtonImages[i] = Buttons[i].GetComponent<Image>();

            // The loop variable is copied so each lambda keeps its own index; capturing i would
            // give every listener the final value of i.
            int index = i;
            Buttons[i].onClick.AddListener(() => Me(index));
        }
    }

    private void OnEnable()
    {
        if (activeOnEnable)
        {
            // Awake has already added the listeners, so pressing a button here reaches Me.
            ActivateMenus(true, specialsActiveOnEnable, indexActiveOnEnable);
        }
        else
        {
            ActivateMenus(false, true, -1);
        }
    }

    public void Set()
    {
        if (ProjectController.Instance.isTerrazza)
        {
            SwitchObjects[0] = TerrazzaSwitcher;
            AwningSwitcher.gameObject.SetActive(false);
        }
        else
        {
            SwitchObjects[0] = AwningSwitcher;
            TerrazzaSwitcher.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Menus and default items follow active, special items follow specials. An index of 0 or more
    /// clicks that button, which runs Me through its listener.
    /// </summary>
    public void ActivateMenus(bool active, bool specials, int index = -1)
    {
        for (int i = 0; i < AllMenus.Length; i++)
        {
            AllMenus[i].SetActive(active);
        }

        for (int i = 0; i < DefaultItems.Length; i++)
        {
            DefaultItems[i].SetActive(active);
        }

        for (int i = 0; i < SpecialItemsItems.Length; i++)
        {
            SpecialItemsItems[i].SetActive(specials);
        }

        // When the terrace has cat 3 and index 0, the first special item stays hidden even though
        // specials were requested.
        if (specials && ProjectController.Instance.actualProject.terrazza.cat == 3 && ProjectController.Instance.actualProject.terrazza.index == 0)
        {
            SpecialItemsItems[0].SetActive(false);
        }


        if (index >= 0)
        Buttons[index].onClick.Invoke();
    }

    /// <summary>
    /// SwitchObjects must be at least as long as Checkmarks, or as Buttons when there are no
    /// checkmarks, because the same index addresses both arrays.
    /// </summary>
    public void Me(int index)
    {
        // Sets the shared inspector index to -1 on every switch.
        ProjectController.Instance.inspectorIndex = -1;
        // With checkmarks present they mark the selection; otherwise the button images are tinted
        // with OnColor and OffColor.
        if (Checkmarks.Length > 0)
        {
            for (int i = 0; i < Checkmarks.Length; i++)
            {
                Checkmarks[i].SetActive(false);
                SwitchObjects[i].gameObject.SetActive(false);
            }
            Checkmarks[index].SetActive(true);
        }
        else
        {
            for (int i = 0; i < ButtonImages.Length; i++)
            {
                ButtonImages[i].color = OffColor;
                SwitchObjects[i].gameObject.SetActive(false);
            }
            ButtonImages[index].color = OnColor;
        }
        SwitchObjects[index].gameObject.SetActive(true);
        // The chosen panel is shown and told to switch to entry 0.
        SwitchObjects[index].Switch(0, false);
    }
}
