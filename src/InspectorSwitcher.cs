/*
 * Runs a tabbed inspector panel. Awake sorts this object's children into header buttons (children
 * with a Button) and content panels (all others), pairs them by order, and wires each header to
 * Switch. Switch records the chosen tab in ProjectController, falls back to the first allowed tab
 * from SetAvailables, colors the headers and shows only the matching content. Resize then sums the
 * visible heights and stretches the content, this panel and its parent to fit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InspectorSwitcher : MonoBehaviour
{
    /// <summary>
    /// Index 0 is this object's parent and index 1 is this object; Resize gives both the same total
    /// height.
    /// </summary>
    private RectTransform[] parents;
    private Button[] headerButtons;
    private Image[] headerImages;
    private RectTransform[] contents;
    /// <summary>
    /// An empty list disables the fallback in Switch, so every index is shown as requested.
    /// </summary>
    private List<int> availableIndexes = new List<int>();
    public Color On, Off;

    private void Awake()
    {
        var selfRect = GetComponent<RectTransform>();
        parents = new RectTransform[] { selfRect.parent.GetComponent<RectTransform>(), selfRect.GetComponent<RectTransform>()};

        List<Button> headersTemp = new List<Button>();
        List<RectTransform> contentsTemp = new List<RectTransform>();
        for (int i = 0; i < selfRect.childCount; i++)
        {
            if (selfRect.GetChild(i).GetComponent<Button>())
            {
                headersTemp.Add(selfRect.GetChild(i).GetComponent<Button>());
            }
            else
            {
                contentsTemp.Add(selfRect.GetChild(i).GetComponent<RectTransform>());
            }
        }
        headerButtons = headersTemp.ToArray();
        contents = contentsTemp.ToArray();

        headerImages = new Image[headerButtons.Length];
        for (int i = 0; i < headerButtons.Length; i++)
        {
            headerImages[i] = headerButtons[i].GetComponent<Image>();
            // Copied into a local so each lambda captures its own index rather than the shared
            // loop variable.
            int index = i;
            headerButtons[i].onClick.AddListener(() => { Switch(index); });
        }
    }

    /// <summary>
    /// Keeps the indexes whose flag is true and does not redraw. For example, {false, true, true}
    /// keeps 1 and 2, so a later Switch(0) shows tab 1. All false leaves the list empty.
    /// </summary>
    public void SetAvailables(bool[] availables)
    {
        availableIndexes.Clear();
        for (int i = 0; i < availables.Length; i++)
        {
            if(availables[i])
            {
                availableIndexes.Add(i);
            }
        }
    }

    public void Switch(int index, bool animate = true)
    {
        // The side effects run only when the stored index changes. The stored index is the
        // requested one, even if the fallback below displays a different tab.
        if(index != ProjectController.Instance.inspectorIndex)
        {
            TerrazzaController.Instance.HideRoofVentIcons();
            MyHomeController.Instance.DeactivateHandlers();
            PictureComposer.Instance.Close();
            QualityManager.Instance.SetBloom(true);
            ProjectController.Instance.inspectorIndex = index;
        }

        if (availableIndexes.Count > 0 && !availableIndexes.Contains(index))
        {
            index = availableIndexes[0];
        }
        for (int i = 0; i < headerImages.Length; i++)
        {
            headerImages[i].color = Off;
        }
        // Header i and content i must refer to the same tab, which depends on the child order seen
        // in Awake.
        headerImages[index].color = On;

        //Activate options according to index
        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].gameObject.SetActive((i == index) ? true : false);
        }

        Resize(index);
    }

    public void Switch()
    {
        if (gameObject.activeInHierarchy)
        {
            Switch(ProjectController.Instance.inspectorIndex);
        }
    }

    /// <summary>
    /// Adds up the active children's heights plus layout spacing and padding to get the content
    /// height, and adds 82 per visible header plus 4 for the panel. Example: three headers, two
    /// 100-high children, spacing 10, padding 5+5 give content 220 and panel 246+220+4=470. A given
    /// parentRect is measured instead, without activating any tab. The measured rect needs a
    /// VerticalLayoutGroup.
    /// </summary>
    public void Resize(int index, RectTransform parentRect = null)
    {
        var parent = parentRect;
        if (parentRect != null)
        {
            parent = parentRect;
        }
        else if (index >= 0)
        {
            parent = contents[index];
            contents[index].gameObject.SetActive(true);
            headerButtons[index].gameObject.SetActive(true);
        }        

        float total = 0;

        //Sets height of active content
        var childCount = 0f;
        var sizeDelta = 0f;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeInHierarchy)
            {
                childCount++;
                sizeDelta += parent.GetChild(i).GetComponent<RectTransform>().sizeDelta.y;
            }
        }

        //Set Total Height To The Selected Option
        for (int i = 0; i < headerButtons.Length; i++)
        {
            if (headerButtons[i].gameObject.activeInHierarchy)
            {
                total += 82;
            }
        }

        VerticalLayoutGroup contentLayoutGroup = parent.GetComponent<VerticalLayoutGroup>();

        // There are childCount-1 gaps between the counted children.
        sizeDelta += (childCount - 1f) * contentLayoutGroup.spacing;
        sizeDelta += contentLayoutGroup.padding.top + contentLayoutGroup.padding.bottom;

        total += sizeDelta;
        //Sets Parent Range To The Maximum Display
        //Inspector is now set to pixel perfect so it doesnt need to calculate the scale factor

        total += 4f;

        //For Contents
        parent.sizeDelta = new Vector2(parent.sizeDelta.x, sizeDelta);
        //For Background
        for (int i = 0; i < parents.Length; i++)
        {
            parents[i].sizeDelta = new Vector2(parents[i].sizeDelta.x, total);
        }
    }

    /// <summary>
    /// Deactivates every object in all inactive groups first, then activates the active list, so an
    /// object that appears in both ends up active.
    /// </summary>
    private void Activate(GameObject[] activeObjects, List<GameObject[]> inactiveObjects)
    {
        for (int i = 0; i < inactiveObjects.Count; i++)
        {
            for (int o = 0; o < inactiveObjects[i].Length; o++)
            {
                inactiveObjects[i][o].SetActive(false);
            }
        }

        for (int i = 0; i < activeObjects.Length; i++)
        {
            activeObjects[i].SetActive(true);
        }
    }
}
