/*
 * Filters colour and fabric buttons by a typed label and resizes the scroll content to fit. A fill
 * step calls Reset, then Add for each button with its group, then Finish, which copies the list
 * into the array searched later. SearchNow hides everything and Repaint shows the matches and
 * their groups. Repaint then adds up the group heights, with CalculateContent sizing each group by
 * its visible buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Searcher : MonoBehaviour
{
    [HideInInspector]
    public List<Searchable> ColorList = new List<Searchable>();
    [HideInInspector]
    public List<Searchable> FabricList = new List<Searchable>();
    public RectTransform ColorContent;
    public InputField ColorInput;
    private Searchable[] Colors;
    public RectTransform FabricContent;
    public InputField FabricInput;
    private Searchable[] Fabrics;

    public static Searcher Instance;
    void Awake()
    {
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

    public void ResetColors()
    {
        ColorList.Clear();
        ColorInput.text = "";
    }

    public void ResetFabrics()
    {
        FabricList.Clear();
        FabricInput.text = "";
    }

    public void FinishColors()
    {
        // Searches read this array, not the list, so entries added after Finish are not found
        // until Finish runs again.
        Colors = ColorList.ToArray();
    }

    public void FinishFabrics()
    {
        Fabrics = FabricList.ToArray();
    }

    public void AddColor(string newLabel, GameObject newGroup, GameObject newButton)
    {
        Searchable newSearchable = new Searchable { label = newLabel, group = newGroup, button = newButton };
        ColorList.Add(newSearchable);
    }

    public void AddFabric(string newLabel, GameObject newGroup, GameObject newButton)
    {
        Searchable newSearchable = new Searchable { label = newLabel, group = newGroup, button = newButton };
        FabricList.Add(newSearchable);
    }

    public void SearchColor(string label)
    {
        SearchNow(label, 0, Colors, ColorContent);
    }

    public void SearchFabric(string label)
    {
        SearchNow(label, 1, Fabrics, FabricContent);
    }

    private void SearchNow(string label, int type, Searchable[] searchables, RectTransform content)
    {
        // An empty query shows every entry again without hiding anything first.
        if (string.IsNullOrEmpty(label))
        {
            Repaint(searchables, content);
        }
        else
        {
            label = label.ToLower();
            if (type==1)
            {
                // For fabrics one leading 'a' or 'p' is dropped: "p123" searches for "123".
                if (label.StartsWith('a') || label.StartsWith('p'))
                {
                    label = label.Remove(0, 1);
                }
            }

            // A query that was only that letter, such as "a", changes nothing on screen.
            if (string.IsNullOrEmpty(label))
            {
                return;
            }


            List<Searchable> matches = new List<Searchable>();

            for (int i = 0; i < searchables.Length; i++)
            {
                // Contains is case-sensitive, so the lowercased query matches only lowercase text
                // in the labels.
                if (searchables[i].label.Contains(label))
                {
                    matches.Add(searchables[i]);
                }
            }
            // Everything is hidden first, so only matches and their groups come back.
            for (int i = 0; i < searchables.Length; i++)
            {
                searchables[i].group.SetActive(false);
                searchables[i].button.SetActive(false);
            }
            Repaint(matches.ToArray(), content);
        }
    }

    private void Repaint(Searchable[] matches, RectTransform content)
    {
        // Each group is listed once even when several of its buttons match, so its height is
        // counted once.
        List<GameObject> groups = new List<GameObject>();

        for (int i = 0; i < matches.Length; i++)
        {
            if (!groups.Contains(matches[i].group))
            {
                groups.Add(matches[i].group);
            }

            matches[i].group.SetActive(true);
            matches[i].button.SetActive(true);
        }

        float total = 0;
        for (int i = 0; i < groups.Count; i++)
        {
            total += CalculateContent(groups[i], content == ColorContent);
            // 40 units are added for each visible group on top of its own height.
            total += 40;
        }

        content.sizeDelta = new Vector2(content.sizeDelta.x, total);
    }

    private float CalculateContent(GameObject group, bool isColor)
    {
        float newHeight = 0;


        int count = 0;
        // Counts children active in the hierarchy; the group was just turned on, so only the
        // matching buttons count.
        Transform parent = group.GetComponent<ColorFabricGroup>().ColorFabricParent;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeInHierarchy)
            {
                count++;
            }
        }


        if (isColor)
        {
            // Buttons sit two to a row, 180 units per row: 5 colours make 3 rows, 540 plus 90
            // gives 630.
            newHeight = Mathf.Ceil(count * 0.5f) * 180;
            newHeight += 90;

        }
        else
        {
            newHeight = Mathf.Ceil(count * 0.5f) * 180;
            // Fabric groups add 390 instead of 90.
            newHeight += 390;
        }

        RectTransform rect = group.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, newHeight);

        return newHeight;
    }


}
/// <summary>
/// One searchable entry: the label text, the group that holds the button, and the button.
/// </summary>
[System.Serializable]
public class Searchable
{
    public string label;
    public GameObject group;
    public GameObject button;
}
